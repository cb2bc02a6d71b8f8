/*
 * An asset that loads asynchronously as T and can be unloaded.
 */
using System.Threading.Tasks;

namespace LANNOLIX.GenericAssetsPackage
{
	public interface IAsset<T>
	{
		Task<T> LoadAsync();
		void Unload();
	}
}
