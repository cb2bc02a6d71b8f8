/*
 * Opens bundles from StreamingAssets, keeps them in a dictionary under caller-chosen keys, and
 * loads assets from them, falling back to Resources. Several keys can share one bundle, and
 * lookups by bundle name search across all keys. LoadAssetBundle opens nothing when the settings
 * choose Resources, so later asset loads go straight to the fallback. Unloading removes one key
 * and unloads the bundle only when no other key still holds it. The coroutine methods do their
 * work in their first step and write the results into the request object.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace LANNOLIX.AssetBundleSystem
{
	/// <summary>
	/// Opens the bundles in StreamingAssets, keeps them under keys, and loads assets from them,
	/// else from Resources.
	/// </summary>
	public class AssetBundleManager
	{
		/// <summary>
		/// These values are cast to int for the errorCode out parameter and for AssetRequest.error,
		/// where 0 means success.
		/// </summary>
		public enum ErrorCode
		{
			NoError = 0,
			BundleNotLoaded,
			AssetNotFound
		}

		public class LoadParams
		{
			public string bundleKey;
			public string bundleName;
			public bool keepAlive;
		}

		/// <summary>
		/// The caller fills bundleName, assetName and resourcesPath. The loaders fill asset or
		/// typeAssetArray, and error.
		/// </summary>
		public class AssetRequest<T> where T : Object
		{
			public string bundleName;
			public string assetName;
			public string resourcesPath;
			public T asset;
			public T[] typeAssetArray;
			public int error;
		}

		private static AssetBundleManager _instance;
		public static AssetBundleManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new AssetBundleManager();
				}
				return _instance;
			}
		}

		/// <summary>
		/// The same bundle object may sit under several keys, and UnloadAssetBundle depends on
		/// that.
		/// </summary>
		private readonly Dictionary<string, AssetBundle> _bundlesByKey = new Dictionary<string, AssetBundle>();

		public bool DoesAssetBundleExist(string bundleName)
		{
			return File.Exists(BundlePath(bundleName));
		}

		public bool IsAssetBundleLoaded(string bundleName)
		{
			return GetLoadedBundle(bundleName) != null;
		}

		/// <summary>
		/// Opens the bundle once by name and keeps it under the key; nothing when its file isn't there.
		/// </summary>
		public IEnumerator LoadAssetBundle(LoadParams loadParams)
		{
			// When Resources is forced, no bundle is registered, so GetLoadedBundle finds nothing
			// and asset loads fall through to Resources.
			bool fromBundles = AssetBundleSettings.instance.loadMethod != AssetBundleSettings.LoadMethod.AlwaysLoadFromResourcesFolderInsteadOfBundle;
			if (fromBundles && DoesAssetBundleExist(loadParams.bundleName))
			{
				// An already open bundle with this name is reused, so the new key shares it. For
				// example, keys "ui" and "menu" both loading "common" give two entries and one
				// AssetBundle.
				AssetBundle bundle = GetLoadedBundle(loadParams.bundleName);
				if (bundle == null)
				{
					bundle = AssetBundle.LoadFromFile(BundlePath(loadParams.bundleName));
				}
				_bundlesByKey[loadParams.bundleKey] = bundle;
			}
			// The work is synchronous; the yield only lets callers run it as a coroutine.
			yield break;
		}

		public void UnloadAssetBundle(string bundleKey, string bundleName, bool unloadAllLoadedObjects, bool unloadDependencies, bool force)
		{
			if (_bundlesByKey.TryGetValue(bundleKey, out AssetBundle bundle))
			{
				_bundlesByKey.Remove(bundleKey);
				// With "ui" and "menu" sharing "common", unloading "ui" leaves the bundle open,
				// and unloading "menu" afterwards unloads it.
				if (!_bundlesByKey.ContainsValue(bundle))
				{
					bundle.Unload(unloadAllLoadedObjects);
				}
			}
		}

		/// <summary>
		/// The asset from the loaded bundle, else from Resources at resourcesPath + assetName.
		/// </summary>
		public T LoadAssetFromAssetBundle<T>(string bundleName, string assetName, out int errorCode, string resourcesPath) where T : Object
		{
			AssetBundle bundle = GetLoadedBundle(bundleName);
			// A bundle that isn't loaded, or that lacks the asset, gives null here, which triggers
			// the Resources fallback.
			T asset = bundle != null ? bundle.LoadAsset<T>(assetName) : null;
			if (asset == null)
			{
				// For example, resourcesPath "Fonts/" and assetName "Display_Bd" load
				// "Fonts/Display_Bd".
				asset = Resources.Load<T>(resourcesPath + assetName);
			}
			// AssetNotFound is reported only when both sources miss. BundleNotLoaded never comes
			// from this method.
			errorCode = (int)(asset == null ? ErrorCode.AssetNotFound : ErrorCode.NoError);
			return asset;
		}

		public IEnumerator LoadAssetFromAssetBundleAsync<T>(AssetRequest<T> request) where T : Object
		{
			request.asset = LoadAssetFromAssetBundle<T>(request.bundleName, request.assetName, out request.error, request.resourcesPath);
			yield break;
		}

		/// <summary>
		/// Every asset of the type in the loaded bundle; an error when it isn't loaded.
		/// </summary>
		public IEnumerator LoadAssetTypeFromAssetBundleAsync<T>(AssetRequest<T> request) where T : Object
		{
			AssetBundle bundle = GetLoadedBundle(request.bundleName);
			request.error = (int)(bundle == null ? ErrorCode.BundleNotLoaded : ErrorCode.NoError);
			// Unlike the single-asset load, there is no Resources fallback; a missing bundle gives
			// an empty array.
			request.typeAssetArray = bundle == null ? new T[0] : bundle.LoadAllAssets<T>();
			yield break;
		}

		private static string BundlePath(string bundleName)
		{
			return Path.Combine(Application.streamingAssetsPath, bundleName);
		}

		private AssetBundle GetLoadedBundle(string bundleName)
		{
			// The bundle's name is compared with bundleName. Shared keys yield the same object, so
			// whichever match comes first is fine.
			return _bundlesByKey.Values.FirstOrDefault(bundle => bundle.name == bundleName);
		}
	}
}
