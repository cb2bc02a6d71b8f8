/*
 * Holds the choice between asset bundles and the Resources folder. It is read once from Resources
 * as "AssetBundleSettings". When that asset is absent, a new instance is used whose loadMethod
 * defaults to LoadFromAssetBundles.
 */
using UnityEngine;

namespace LANNOLIX.AssetBundleSystem
{
	public class AssetBundleSettings : ScriptableObject
	{
		public enum LoadMethod
		{
			LoadFromAssetBundles,
			AlwaysLoadFromResourcesFolderInsteadOfBundle
		}

		private static AssetBundleSettings _instance;

		/// <summary>
		/// The settings asset from Resources, else the defaults.
		/// </summary>
		public static AssetBundleSettings instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = Resources.Load<AssetBundleSettings>("AssetBundleSettings");
					if (_instance == null)
					{
						_instance = CreateInstance<AssetBundleSettings>();
					}
				}
				return _instance;
			}
		}

		public LoadMethod loadMethod;
	}
}
