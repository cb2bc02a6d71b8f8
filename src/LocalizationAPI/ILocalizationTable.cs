/*
 * A source of id-to-string pairs, fetched asynchronously and cancellable through the token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace LANNOLIX.Localization
{
	public interface ILocalizationTable
	{
		Task<Dictionary<string, string>> GetLocalizationsAsync(CancellationToken cancellationToken);
	}
}
