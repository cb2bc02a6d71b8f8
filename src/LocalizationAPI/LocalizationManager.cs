/*
 * Loads the localization tables and fonts for the current language, answers string and font
 * lookups, and tells subscribers when a load finishes. Awake registers the first instance as the
 * shared one and gives it empty tables, so lookups work before any load. The LoadLanguage
 * coroutine fills the current table, and the fallback table if the fallback rules call for it,
 * from an asset bundle or Resources. It then rebuilds the font and material caches from a
 * "<language>_fonts" bundle, using Resources when that fails. Last, it sets the status to Loaded
 * and dispatches LOCALE_CHANGE. String keys are lower-cased on both write and lookup, and
 * TryGetString wraps each result in the debug markers that the settings turn on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using LANNOLIX.EventDispatch;
using LANNOLIX.AssetBundleSystem;
using UnityEngine;
using UnityEngine.Serialization;

namespace LANNOLIX.Localization
{
	/// <summary>
	///	Static api interface for using the localization system.
	/// <para></para>
	/// The fallback table is used as a backup for strings, depending on the fallback rules in the localization settings.
	/// </summary>
	public class LocalizationManager : MonoBehaviour, ILocalizationManager, ICommandEventDispatcher<LocalizationEvent>
	{
		// Used As Purpose Param When Calling GetSubstitutionLanguage
		const string LOCALIZATION_PURPOSE_FONTS = "fonts";
		
		/// <summary>
		/// Backs the subscribe and dispatch methods below; LoadLanguage sends LOCALE_CHANGE through
		/// it once loading ends.
		/// </summary>
		private readonly CommandEventDispatcher<LocalizationEvent> _eventDispatcher = new CommandEventDispatcher<LocalizationEvent>();
		
		/// <summary>
		/// When false, LoadLanguage leaves both string tables untouched and only reloads fonts and
		/// materials.
		/// </summary>
		public bool loadLocalizationInternally = true;
		
		/// <summary>
		/// The values are bundle names; the next LoadLanguage unloads each of them and then
		/// replaces this map with the map from the font options.
		/// </summary>
		private FontDict _fontBundleNamesByFontId = new FontDict();
		/// <summary>
		/// Cleared at the start of each font load; the "fallback" key is refilled from Resources
		/// before any per-language fonts.
		/// </summary>
		private readonly Dictionary<string, TMP_FontAsset> _fontAssetsByFontID = new Dictionary<string, TMP_FontAsset>();
		/// <summary>
		/// Never cleared, and an existing name is never overwritten, so the first material loaded
		/// under a name wins and materials from earlier languages stay.
		/// </summary>
		private readonly Dictionary<string, Material> _fontMaterialsByName = new Dictionary<string, Material>();

		/// <summary>
		/// Set by the first instance to run Awake; any later instance removes itself.
		/// </summary>
		private static LocalizationManager _instance;
		[SerializeField] bool _dontDestroyOnLoad = true;

		#region Static
		/// <summary>
		/// Null until some instance has run Awake.
		/// </summary>
		public static LocalizationManager Instance
		{
			get
			{
				if (_instance == null)
				{
					return null;
				}
				return _instance;
			}
		}
		#endregion
		
		/// <summary>
		/// Chooses where LoadLanguage reads the string tables from.
		/// </summary>
		public enum LoadLocalizationDataFrom
		{
			LoadFromAssetBundlesFirstThenResources,
			LoadOnlyFromResources,
			/// <summary>
			/// Uses LoadLanguageOptions.overridelocalizationData when it is given, otherwise the
			/// asset bundle; the fallback table always comes from the bundle in this mode.
			/// </summary>
			LoadFromBuiltFile
		}
		public LoadLocalizationDataFrom loadLocalizationDataFrom;

		[SerializeField]
		private LocalizationSettings _localizationSettings;
		
		[SerializeField]
		private LocalizationData _loadedLocTable;
		
		[SerializeField, FormerlySerializedAs("_enFallbackLocTable")]
		private LocalizationData _fallbackLocTable;
		
		[SerializeField]
		private LocalizationFontMap _fontMap;
		
		/// <summary>
		/// Set to Loading when LoadLanguage starts and to Loaded when it ends.
		/// </summary>
		private LoadingStatus _loadingStatus;

		public void Awake()
		{
			if (_instance != null)
			{
				// DestroyImmediate on this removes only this component, not its GameObject.
				DestroyImmediate(this);
				return;
			}
			_instance = this;
			
			Type textType = typeof(TMP_Text);
			// When TMP_Text has a field named "localizationManager", this instance is stored in
			// it.
			FieldInfo localizationManagerField = textType.GetField("localizationManager");
			if (localizationManagerField!=null)
				localizationManagerField.SetValue(textType, _instance);

			// Runs before any table lookup, so the language tag and fallback rules are ready.
			localizationSettings.InitSettings();
			
			// Tables set in the inspector are kept; otherwise empty ones are made, so lookups and
			// the Set*Table methods never see a null table before the first load.
			if (_loadedLocTable == null)
			{
				_loadedLocTable = ScriptableObject.CreateInstance<LocalizationData>();
			}
			if (_fallbackLocTable == null)
			{
				_fallbackLocTable = ScriptableObject.CreateInstance<LocalizationData>();
			}
		}
		
		#region LocalizationSettings

		public ILocalizationSettings localizationSettings
		{
			get 
			{
				// Created lazily, so code that touches settings before Awake still gets an object,
				// though only with default values.
				if (_localizationSettings == null)
				{
					Debug.LogWarning("LocalizationManager Had To Create A Default Localization Settings.");
					_localizationSettings = ScriptableObject.CreateInstance<LocalizationSettings>();
				}
				return _localizationSettings;
			}
		}

		#region LocalizationTable

		public void SetLocalizationTable(Dictionary<string, string> locTable)
		{
			// Changes the existing table in place rather than swapping in a new data object.
			ReplaceLocTable(_loadedLocTable.locTable, locTable);
		}

		public void SetFallbackLocalizationTable(Dictionary<string, string> locTable)
		{
			ReplaceLocTable(_fallbackLocTable.locTable, locTable);
		}

		private void ReplaceLocTable(LocalizationData.LocTable locTable, Dictionary<string, string> replacement)
		{
			// Keys are lower-cased to match the lower-cased lookups in TryGetString. If two keys
			// differ only in case, the one enumerated last wins.
			locTable.Clear();
			foreach (var kvp in replacement)
			{
				locTable[kvp.Key.ToLower()] = kvp.Value;
			}
		}
		#endregion
		#endregion

		
		#region Methods
		public LocalizationFontMap fontMap { get { return _fontMap; } }
		public LoadingStatus loadingStatus
		{
			get
			{
				return _loadingStatus;
			}
			private set
			{
				_loadingStatus = value;
			}
		}
		/// <summary>
		/// Uses the default paths, "Localization/" for tables and "Fonts/" for fonts, with the
		/// single font ID "Display_Bd" mapped to a bundle of the same name.
		/// </summary>
		public IEnumerator LoadLanguage()
		{
			FontDict defaultDict = new FontDict()
			{
				{ "Display_Bd", "Display_Bd" },
			};

			var langOpt = new LoadLanguageOptions()
			{
				resourcesPath = "Localization/",
			};
			// default case
			yield return LoadLanguage(
				langOpt, 
				new LoadFontsOptions()
				{
					resourcesPath = "Fonts/",
					fontBundleNamesForFontIDs = defaultDict
				}
			);
		}
		
		/// <summary>
		/// Must be run as a coroutine. A call made while another load is running only logs a
		/// warning and goes on, so both runs write the same fields.
		/// </summary>
		public IEnumerator LoadLanguage(LoadLanguageOptions languageOptions, LoadFontsOptions fontsOptions)
		{
			if (loadingStatus == LoadingStatus.Loading)
			{
				Debug.LogWarning("TRYING TO LOAD A LANGUAGE WHILE LOAD IS ALREADY IN PROGRESS");
			}
			loadingStatus = LoadingStatus.Loading;

			if (loadLocalizationInternally)
			{
				// For example, language tag "en" gives "localization_en". The same string is used
				// as bundle name, asset name and Resources file name.
				string bundleName = "localization_" + localizationSettings.GetLanguageTag();

				// Waits one frame before any table loading starts.
				yield return null;

				switch (loadLocalizationDataFrom)
				{
					case LoadLocalizationDataFrom.LoadFromAssetBundlesFirstThenResources:
						{
							yield return LoadLocTableFromAssetBundle( false, bundleName, languageOptions.resourcesPath);
							break;
						}
					case LoadLocalizationDataFrom.LoadOnlyFromResources:
						{
							yield return LoadLocTableFromResources( false, bundleName, languageOptions.resourcesPath);
							break;
						}
					case LoadLocalizationDataFrom.LoadFromBuiltFile:
						{
							if(languageOptions.overridelocalizationData!=null)
							{
								// The override object is assigned as is, so later edits through
								// AddUpdateString change it.
								_loadedLocTable = languageOptions.overridelocalizationData;
							}
							else
							{
								yield return LoadLocTableFromAssetBundle( false, bundleName, languageOptions.resourcesPath);
							}
							break;
						}
				}

				// Load the default lang file as fall back.
				if ( localizationSettings.FallbackRules == (int)GetFallbackRules.Always || 
					localizationSettings.FallbackRules == (int)GetFallbackRules.OnMissing )
				{
					// Only the Always and OnMissing rules load a fallback table. Under Disable the
					// previous fallback table is kept but never read.
					string fallbackBundleName = "localization_" + localizationSettings.FallbackLanguageTag();

					switch (loadLocalizationDataFrom)
					{
						case LoadLocalizationDataFrom.LoadFromAssetBundlesFirstThenResources:
						case LoadLocalizationDataFrom.LoadFromBuiltFile:
						{
							yield return LoadLocTableFromAssetBundle(true, fallbackBundleName, languageOptions.resourcesPath);
							break;
						}
						case LoadLocalizationDataFrom.LoadOnlyFromResources:
						{
							yield return LoadLocTableFromResources( true, fallbackBundleName, languageOptions.resourcesPath);
							break;
						}
					}
				}
			}

			// The old fonts are dropped and their bundles unloaded before the new font map
			// replaces _fontBundleNamesByFontId.
			_fontAssetsByFontID.Clear();
			
			foreach( string fontBundleName in _fontBundleNamesByFontId.Values )
				AssetBundleManager.instance.UnloadAssetBundle(fontBundleName, fontBundleName, true, true, true);

			_fontAssetsByFontID["fallback"] = Resources.Load<TMP_FontAsset>("Fonts/fallback/fallback");

			_fontBundleNamesByFontId = fontsOptions.fontBundleNamesForFontIDs;
			// For example, substitution tag "ja" for the fonts purpose gives the bundle
			// "ja_fonts".
			string allFontsBundleName = GetSubstitutionLanguage(LOCALIZATION_PURPOSE_FONTS) + "_fonts";

			// The bundle is loaded only when it is not loaded yet or when settings force Resources
			// loading. When DoesAssetBundleExist reports false, nothing is loaded here and each
			// font tries its Resources path below.
			if(AssetBundleSettings.instance.loadMethod == AssetBundleSettings.LoadMethod.AlwaysLoadFromResourcesFolderInsteadOfBundle || !AssetBundleManager.instance.IsAssetBundleLoaded(allFontsBundleName))
			{
				if (AssetBundleManager.instance.DoesAssetBundleExist(allFontsBundleName))
					yield return AssetBundleManager.instance.LoadAssetBundle(
						new AssetBundleManager.LoadParams()
						{
							bundleKey	= allFontsBundleName,
							bundleName	= allFontsBundleName,
							keepAlive	= true
						}
					);
			}

			// With resourcesPath "Fonts/" and substitution tag "ja", this is "Fonts/ja/ja_".
			string resourcePath = fontsOptions.resourcesPath + $"{GetSubstitutionLanguage(LOCALIZATION_PURPOSE_FONTS)}/{GetSubstitutionLanguage(LOCALIZATION_PURPOSE_FONTS)}_";

			foreach( var fontBundleByFontIdPair in fontsOptions.fontBundleNamesForFontIDs )
			{
				// Continuing the example, the value "Display_Bd" gives "Fonts/ja/ja_Display_Bd/".
				string fontResourceLocation = resourcePath + fontBundleByFontIdPair.Value + "/";

				TMP_FontAsset loadedFontAsset = AssetBundleManager.instance.LoadAssetFromAssetBundle<TMP_FontAsset>(allFontsBundleName, fontBundleByFontIdPair.Value, out int errorCode, fontResourceLocation);

				if( loadedFontAsset)
					_fontAssetsByFontID[fontBundleByFontIdPair.Key] = loadedFontAsset;

				// Any error code triggers a direct Resources.Load at the same location. A font
				// found there overwrites the bundle result; if none is found, any asset loaded
				// above is kept.
				if( errorCode != (int)AssetBundleManager.ErrorCode.NoError )
				{
					Debug.Log($"Code {errorCode} Failed To Load {fontResourceLocation}");
					TMP_FontAsset fallbackTMPFontAsset = Resources.Load<TMP_FontAsset>(fontResourceLocation);

					if (fallbackTMPFontAsset)
						_fontAssetsByFontID[fontBundleByFontIdPair.Key] = fallbackTMPFontAsset;
				}
			}

			// With no asset name set, this asks for the Material assets of the fonts bundle; on an
			// error no material is added.
			AssetBundleManager.AssetRequest<Material> matReq = new AssetBundleManager.AssetRequest<Material>()
			{
				bundleName = allFontsBundleName,
			};

			yield return AssetBundleManager.instance.LoadAssetTypeFromAssetBundleAsync(matReq);

			if (matReq.error == (int)AssetBundleManager.ErrorCode.NoError)
			{
				foreach (Material mat in matReq.typeAssetArray)
				{
					if (!_fontMaterialsByName.ContainsKey(mat.name))
					{
						_fontMaterialsByName[mat.name] = mat;
					}
				}
			}
			
			// Reached even when a table load failed, since those loaders just keep the previous
			// table; subscribers always get LOCALE_CHANGE.
			loadingStatus = LoadingStatus.Loaded;
			Dispatch(
				Events.Obtain(
					LocalizationEvent.LOCALE_CHANGE, 
					this, 
					new LocalizationEvent()
					{
						name = LocalizationEvent.LOCALE_CHANGE
					}
				)
			);
		}

		/// <summary>
		/// The fallback bundle is registered under the fixed key "loc_fallback" and the
		/// current-language bundle under its own name. On any request error the previous table
		/// stays in place.
		/// </summary>
		private IEnumerator LoadLocTableFromAssetBundle(bool isFallback, string bundleName, string resourcesPath)
		{
			yield return AssetBundleManager.instance.LoadAssetBundle(
				new AssetBundleManager.LoadParams()
				{
					bundleKey	= isFallback ? "loc_fallback" : bundleName,
					bundleName	= bundleName,
					keepAlive	= true
				}
			);
			AssetBundleManager.AssetRequest<LocalizationData> loadedLocTableRequest = new AssetBundleManager.AssetRequest<LocalizationData>()
			{
				bundleName = bundleName,
				assetName = bundleName,
				resourcesPath = resourcesPath
			};
			yield return AssetBundleManager.instance.LoadAssetFromAssetBundleAsync(loadedLocTableRequest);

			if (loadedLocTableRequest.error != (int)AssetBundleManager.ErrorCode.NoError)
			{
				yield break;
			}
			
			if (!isFallback)
			{
				_loadedLocTable = loadedLocTableRequest.asset;
			}
			else
			{
				_fallbackLocTable = loadedLocTableRequest.asset;
			}
		}

		private IEnumerator LoadLocTableFromResources(bool isFallback, string bundleName, string resourcesPath)
		{
			// For example, "Localization/" + "localization_en". A missing asset leaves the
			// previous table unchanged.
			var resourceRequest = Resources.LoadAsync<LocalizationData>(resourcesPath+bundleName);
			yield return resourceRequest;

			if (resourceRequest.asset == null)
			{
				yield break;
			}
			
			if (!isFallback)
			{
				_loadedLocTable = resourceRequest.asset as LocalizationData ;
			}
			else
			{
				_fallbackLocTable = resourceRequest.asset as LocalizationData ;
			}
		}
		
		
		public string GetCurrentLanguage()
		{
			return localizationSettings.GetLanguageTag();
		}
		
		/// <summary>
		/// The purpose string picks which substitution rule the settings apply, such as "fonts" for
		/// font loading.
		/// </summary>
		public string GetSubstitutionLanguage(string forPurpose)
		{
			return localizationSettings.GetSubstitutionLanguageTag(forPurpose);
		}
		
		public bool HasString(string resourceID)
		{
			if (string.IsNullOrEmpty(resourceID))
			{
				return false;
			}
			
			// Only the loaded table is checked, never the fallback.
			return _loadedLocTable.locTable.Keys.Contains(resourceID.ToLower());
		}
		
		public void AddUpdateString(string resourceID, string value)
		{
			if (string.IsNullOrEmpty(resourceID))
			{
				return;
			}
			
			// Lower-cased first, so the key matches the stored form no matter how the caller cased
			// it.
			resourceID = resourceID.ToLower();
			
			if (HasString(resourceID))
			{
				_loadedLocTable.locTable.Remove(resourceID);
				_loadedLocTable.locTable[resourceID] = value;
			}
			else
			{
				// Writes only to the loaded table, and only in memory.
				_loadedLocTable.locTable.Add(resourceID, value);
			}
		}

		/// <returns>True if the resource was found.</returns>
		public bool TryGetString(string resourceID, out string value, bool outputDebugLog = false)
		{
			// An empty ID yields false with either "" or "(tag)", depending on
			// displayLanguageTagsInText.
			if (string.IsNullOrEmpty(resourceID))
			{
				Debug.LogWarning("resourceID is null or empty. Returning empty string.");
				
				if(localizationSettings.displayLanguageTagsInText)
				{
					value = $"({localizationSettings.GetLanguageTag()})";
				}
				else
				{
					value = "";
				}
				return false;
			}
			
			resourceID = resourceID.ToLower();

			// Markers wrap the value in this order. With tags, IDs and markMissingStrings all on,
			// ID "title" found only in the fallback as "Hello" gives
			// "(en)(<title>(Fallback)Hello)".
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			
			if (localizationSettings.displayLanguageTagsInText) sb.Append($"({localizationSettings.GetLanguageTag()})");

			if (localizationSettings.displayStringIds) sb.Append($"(<{resourceID}>");

			// The int from settings is cast directly, so it must equal one of the GetFallbackRules
			// values.
			var rules = (GetFallbackRules)localizationSettings.FallbackRules;

			GetStringResult result;

			Impl_GetString(resourceID, rules, out result);

			switch (result.resultCode)
			{
				case GetStringResultCode.FoundInLoaded:
				{
					break;
				}
				case GetStringResultCode.FoundInFallback:
				{
					if (localizationSettings.markMissingStrings)
					{
						sb.Append("(Fallback)");
					}
					break;
				}
				case GetStringResultCode.NotFound:
				{
					if (outputDebugLog)
					{
						Debug.LogWarning($"Unable to find String {resourceID} in either loaded or fallback locTable");
					}
					
					if (localizationSettings.markMissingStrings)
					{
						sb.Append("(Missing)");
						// When nothing is found, the value is null and appends nothing, so the
						// text is "(Missing)<title>", or "" with no markers on.
						sb.Append($"<{resourceID}>");
					}
					break;
				}
			}
			
			sb.Append(result.resultValue);

			if (localizationSettings.displayStringIds) sb.Append(")");

			value = sb.ToString();

			// True for strings found in either table.
			return result.resultCode != GetStringResultCode.NotFound;
		}

		/// <summary>
		/// Always logs a warning for missing IDs. The result is never null, but it may be empty or
		/// carry only markers.
		/// </summary>
		public string GetString(string resourceID)
		{
			TryGetString(resourceID, out string result, true);
			return result;
		}
		
		private enum GetStringResultCode : byte
		{
			FoundInLoaded,
			FoundInFallback,
			NotFound
		}

		private struct GetStringResult
		{
			internal string resultValue;
			internal GetStringResultCode resultCode;
		}
		
		/// <summary>
		/// The numbers match the int FallbackRules stored in settings.
		/// </summary>
		public enum GetFallbackRules : int
		{
			Disable = 0,
			Always = 1,		// Strings are always taken from the fallback locTable
			OnMissing = 2		// Strings are only taken from the fallback if they are missing from the loaded locTable
		}

		/// <summary>
		/// Disable reads only the loaded table. OnMissing reads the loaded table and then the
		/// fallback. Always reads only the fallback, so a key missing there is NotFound even when
		/// the loaded table has it.
		/// </summary>
		private void Impl_GetString(string resourceID, GetFallbackRules getFallbackRules, out GetStringResult result)
		{
			string value = null;
			
			var resultCode = GetStringResultCode.NotFound;

			LocalizationData tableLoc;
			// The loaded table is skipped when the fallback is always used.
			if (getFallbackRules == GetFallbackRules.Disable || getFallbackRules == GetFallbackRules.OnMissing)
			{
				tableLoc = _loadedLocTable;
				// Unity's bool test on the table is false for both null and destroyed objects.
				if (tableLoc)
				{
					if (tableLoc.locTable.TryGetValue(resourceID, out value))
					{
						resultCode = GetStringResultCode.FoundInLoaded;
					}
				}
			}


			if (getFallbackRules == GetFallbackRules.Always || (resultCode == GetStringResultCode.NotFound && getFallbackRules == GetFallbackRules.OnMissing))
			{
				tableLoc = _fallbackLocTable;
				if (tableLoc)
				{
					if (tableLoc.locTable.TryGetValue(resourceID, out value))
					{
						resultCode = GetStringResultCode.FoundInFallback;
					}
				}
			}

			result = new GetStringResult()
			{
				resultValue	= value,
				resultCode	= resultCode
			};
		}
		#endregion
		
		
		#region IEventDispatcher
		
		public void Subscribe(
			string eventName, 
			Commands.IParamCommand<CommandEvent<LocalizationEvent>> onEvent)
		{
			_eventDispatcher.Subscribe(eventName, onEvent);
		}

		public void Subscribe(
			string[] eventNames, 
			Commands.IParamCommand<CommandEvent<LocalizationEvent>> onEvent)
		{
			_eventDispatcher.Subscribe(eventNames, onEvent);
		}

		public void Unsubscribe(
			string eventName, 
			Commands.IParamCommand<CommandEvent<LocalizationEvent>> onEvent)
		{
			_eventDispatcher.Unsubscribe(eventName, onEvent);
		}
		
		public void UnsubscribeFromAll(
			Commands.IParamCommand<CommandEvent<LocalizationEvent>> onEvent)
		{
			_eventDispatcher.UnsubscribeFromAll(onEvent);
		}

		public void Dispatch(CommandEvent<LocalizationEvent> message)
		{
			_eventDispatcher.Dispatch(message);
		}
		
		public void Clear()
		{
			_eventDispatcher.Clear();
		}
		#endregion


		#region APIs used by TextTable Components
		
		public bool GetFontAsset(string fontAssetName, out UnityEngine.Object asset)
		{
			// False only when the fallback chain in GetFontAsset also ends in null.
			asset = GetFontAsset(fontAssetName);
			return asset != null;
		}
		public bool GetFontMaterial(string fontAssetName, out Material asset)
		{
			// Looks up by material name, not by font ID.
			return _fontMaterialsByName.TryGetValue(fontAssetName, out asset);
		}
		
		public TMP_FontAsset GetFontAsset(string fontAssetName)
		{
			_fontAssetsByFontID.TryGetValue(fontAssetName, out TMP_FontAsset asset);

			// Null if not loaded from asset bundle or external.
			if (!asset)
			{
				// An unknown or unloaded ID falls back to the cached "fallback" font, then to a
				// fresh Resources load. The result can still be null.
				_fontAssetsByFontID.TryGetValue("fallback", out asset);
				if (!asset)
				{
					asset = Resources.Load<TMP_FontAsset>("Fonts/fallback/fallback");
				}
			}
			
			return asset;
		}

		public FontDict GetFontIDsForCurrentLanguage()
		{
			if (_fontMap)
			{
				// Keyed by the current language tag, not by the fonts substitution tag. Returns
				// null when no map is assigned or the tag has no entry.
				if (_fontMap.fontTable.TryGetValue(localizationSettings.GetLanguageTag(), out FontDict result))
				{
					return result;
				}
				else
				{
					return null;
				}
			}
			return null;
		}

		#endregion
	}

	/// <summary>
	/// Passed to LoadLanguage. The map's keys are font IDs used for lookup, and its values are
	/// bundle and asset names.
	/// </summary>
	public struct LoadFontsOptions
	{
		public string resourcesPath;
		public FontDict fontBundleNamesForFontIDs;
	}

	/// <summary>
	/// resourcesPath is the Resources folder prefix for tables. The override data is read only in
	/// LoadFromBuiltFile mode.
	/// </summary>
	public struct LoadLanguageOptions
	{
		public string resourcesPath;
		public LocalizationData overridelocalizationData;
	}
}
