// Stand-in for Unity (the host engine, not rebuilt): Resources and asset bundles, read as JSON.
// Resources/<path>.json and StreamingAssets/<bundleName> lie beside the running program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		// The same object for the same path until it is unloaded; null when there is no such file.
		internal static Object Load(string path, Type type)
		{
			if (!_loaded.TryGetValue(path, out Object asset))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
				if (!File.Exists(file))
				{
					return null;
				}
				asset = JsonUtility.ReadObject(JToken.Parse(File.ReadAllText(file)), type, Path.GetFileName(path));
				_loaded[path] = asset;
			}
			return asset;
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return new ResourceRequest(Load<T>(path));
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (string path in _loaded.Keys.ToList())
			{
				if (ReferenceEquals(_loaded[path], assetToUnload))
				{
					_loaded.Remove(path);
				}
			}
		}
	}

	// Loads complete at once: a yielded operation waits one frame, and a handler runs as it is added.
	public class AsyncOperation
	{
		public bool isDone { get { return true; } }

		public event Action<AsyncOperation> completed
		{
			add { value(this); }
			remove { }
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal ResourceRequest(Object asset)
		{
			this.asset = asset;
		}

		public Object asset { get; }
	}

	// A bundle file: an object from type name to an object from asset name to that asset's fields.
	public class AssetBundle : Object
	{
		private JObject _assetsByType;

		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path))
			{
				return null;
			}
			return new AssetBundle { name = Path.GetFileName(path), _assetsByType = JObject.Parse(File.ReadAllText(path)) };
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return LoadAllAssets<T>().FirstOrDefault(asset => asset.name == name);
		}

		public T[] LoadAllAssets<T>() where T : Object
		{
			var assets = _assetsByType[typeof(T).Name] as JObject ?? new JObject();
			return assets.Properties().Select(entry => (T)JsonUtility.ReadObject(entry.Value, typeof(T), entry.Name)).ToArray();
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			DestroyImmediate(this);
		}
	}
}
