/*
 * Loads T from Resources at the given path and completes the task from the request's completed
 * handler. The result is kept so that Unload can release it.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace LANNOLIX.GenericAssetsPackage
{
	/// <summary>
	/// An asset read from the Resources folder by its path.
	/// </summary>
	public class ResourcesAsset<T> : IAsset<T> where T : Object
	{
		private readonly string _path;
		private T _asset;

		public ResourcesAsset(string path)
		{
			_path = path;
		}

		public Task<T> LoadAsync()
		{
			var completion = new TaskCompletionSource<T>();
			ResourceRequest request = Resources.LoadAsync<T>(_path);
			request.completed += operation =>
			{
				// The result is null when nothing of type T is at the path.
				_asset = request.asset as T;
				completion.SetResult(_asset);
			};
			return completion.Task;
		}

		public void Unload()
		{
			Resources.UnloadAsset(_asset);
			_asset = null;
		}
	}
}
