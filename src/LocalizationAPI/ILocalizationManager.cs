using UnityEngine;

namespace LANNOLIX.Localization
{
	/// <summary>
	/// What the manager offers text components.
	/// </summary>
	public interface ILocalizationManager
	{
		/// <summary>
		/// LocText reads the out asset only when this returns true.
		/// </summary>
		bool GetFontAsset(string fontAssetName, out Object asset);
		bool GetFontMaterial(string fontAssetName, out Material asset);
	}
}
