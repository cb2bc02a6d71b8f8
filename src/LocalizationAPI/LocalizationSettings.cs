/*
 * A ScriptableObject asset that holds localization debug options and a list of language maps, and
 * works out which language tag is active. GetLanguageTag makes that choice: a forced language wins
 * by going through ChangeLanguage. Otherwise, when the current value is empty or still the
 * placeholder, it reads a saved map index from PlayerPrefs, defaulting to the "en" map's index,
 * and falls back to fallbackLanguage. ChangeLanguage saves the chosen map's index and clears the
 * per-purpose cache that GetSubstitutionLanguageTag fills. InitSettings puts the placeholder back
 * so the next GetLanguageTag reloads from PlayerPrefs.
 */
using System.Collections.Generic;
using System.Text;
using LANNOLIX.Extensions.Editor;
using UnityEngine;

namespace LANNOLIX.Localization
{
	[CreateAssetMenu(fileName = "LocalizationSettings", menuName = "LocalizationSettings", order = 1)]
	/// <summary>
	///	Defines settings for the localization system and how the system should be accessed in the editor.
	/// </summary>
	public class LocalizationSettings : ScriptableObject, ILocalizationSettings
	{
		/// <summary>
		/// Cached position of the map whose languageId is "en". It stays -1 while no such map
		/// exists, so GetEnIndex searches again on every call until one is found.
		/// </summary>
		private int _enIndex = -1;
		/// <summary>
		/// Marker that GetLanguageTag treats as "not resolved yet", the same as an empty value.
		/// </summary>
		const string CURRENT_LANGUAGE_DEFAULT_VALUE = "Assigned At Runtime";

		[Header("Debug Options")]
		[SerializeField]
		private bool _displayLanguageTagsInText = false;
		[SerializeField]
		private string _forceLanguage = "en";
		[SerializeField]
		private bool _useForceLanguage = false;
		[SerializeField]
		private bool _displayStringIds = false;
		[SerializeField]
		private bool _markMissingStrings = true;
		[SerializeField]
		private LocalizationManager.GetFallbackRules _fallbackRules;

        [Header("Language Options")]
        [SerializeField, ShowOnly]
        private string _currentLanguage = CURRENT_LANGUAGE_DEFAULT_VALUE;

		[System.NonSerialized]
		private string _forceLocale;

		[SerializeField]
		private string _fallbackLanguage = "en";

		[System.Serializable]
		/// <summary>
		/// Defines a Localization to be applicable to multiple langauges.
		/// </summary>
		public class LanguageMap
		{
			/// <summary>
			/// Can be used on UI for language settings.
			/// Keep single words if changeing language in code
			/// </summary>
			public string languageId = "";
			
			/// <summary>
			/// If the user is playing in a language that isn't in this list the substitution rules will be applied.
			/// </summary>
			public List<SystemLanguage> applicableLanguages = new List<SystemLanguage>();
			
			/// <summary>
			/// Pairs a purpose with the locale tag to use for that purpose in place of the owning
			/// map's languageId.
			/// </summary>
			[System.Serializable]
			public class SubstitutionLanguage
			{
				public string forPurpose;
				public string localeSubstitution;
			};

			[SerializeField] 
			public List<SubstitutionLanguage> substitutionLanguages = new List<SubstitutionLanguage>();
		}
		
		[SerializeField]
		private List<LanguageMap> _languageMaps = new List<LanguageMap>();

		public bool displayLanguageTagsInText { get { return _displayLanguageTagsInText; } set { _displayLanguageTagsInText = value; } }
		public string forceLanguage { get { return _forceLanguage; } }
		public bool useForceLanguage { get { return _useForceLanguage; } }
		public bool displayStringIds { get { return _displayStringIds; } set { _displayStringIds = value; } }
		public bool markMissingStrings { get { return _markMissingStrings; } }
		public string fallbackLanguage { get { return _fallbackLanguage; } }

		/// <summary>
		/// Exposes the enum as its underlying integer value.
		/// </summary>
		public int FallbackRules { get { return (int)_fallbackRules; } }

		public List<LanguageMap> languageMaps
		{
			get
			{
				return _languageMaps;
			}
		}

		/// <summary>
		/// Returns -1 when no map has the id "en". GetLanguageTag uses the result as the
		/// PlayerPrefs default.
		/// </summary>
		private int GetEnIndex()
		{
			if (_enIndex < 0)
			{
				for (int i = 0; i < languageMaps.Count; i++)
				{
					if (languageMaps[i].languageId == "en")
					{
						_enIndex = i;
						break;
					}
				}
			}

			return _enIndex;
		}

		/// <summary>
		/// Returns the position of the first map whose id equals _forceLanguage, or -1.
		/// </summary>
		private int GetForceLanguageIndex()
		{
			for (int i = 0; i < languageMaps.Count; i++)
			{
				if (languageMaps[i].languageId == _forceLanguage)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Maps a purpose to its resolved tag. Entries are valid only for the language that was
		/// active when they were filled.
		/// </summary>
		Dictionary<string, string> _discoveredSubstitutionsForPurpose = new Dictionary<string, string>();
		
		public void ChangeLanguage(string newLanguage)
		{
			// Cached substitutions belong to the previous language, so they must be dropped before
			// switching.
			_discoveredSubstitutionsForPurpose.Clear();

			string setLanguage = newLanguage;

			if (_useForceLanguage)
			{
				setLanguage = _forceLanguage;
			}

			// If no map matches, index 0 is saved while _currentLanguage still holds the unmatched
			// tag. With maps ["en","fr"], ChangeLanguage("de") saves 0 and sets current to "de".
			int setLanguageIndex = 0;

			for (int i = 0; i < _languageMaps.Count; i++)
			{
				if (_languageMaps[i].languageId == setLanguage)
				{
					setLanguageIndex = i;
					break;
				}
			}

			// A position is stored, not an id, so reordering _languageMaps changes which language
			// a saved value names.
			PlayerPrefs.SetInt("LocalizationManager.SetLocale", setLanguageIndex);
			PlayerPrefs.Save();
			_currentLanguage = setLanguage;
		}

		public string FallbackLanguageTag()
		{
			return _fallbackLanguage;
		}

		private bool IsForceLanguageSameAsCurrentLanguage()
		{
			return _forceLanguage == _currentLanguage;
		}

		public string GetLanguageTag()
		{
			bool currentLanguageWasNull = string.IsNullOrEmpty(_currentLanguage);
			bool isSameAsDefaultValue	= _currentLanguage == CURRENT_LANGUAGE_DEFAULT_VALUE;

			// Once ChangeLanguage has stored the forced tag, this comparison holds, and later
			// calls just return it.
			if (_useForceLanguage && !IsForceLanguageSameAsCurrentLanguage())
			{
				ChangeLanguage(_forceLanguage);
			}
			else if (isSameAsDefaultValue || currentLanguageWasNull)
			{
				// Emptied first so that an out-of-range index leaves it empty and the fallback
				// applies.
				_currentLanguage = "";
				// With no saved pref and "en" at position 2, index 2 yields "en". With no "en" map
				// the default is -1, which fails the range check, so _fallbackLanguage is used.
				int languageIndex = PlayerPrefs.GetInt("LocalizationManager.SetLocale", GetEnIndex());
				if (languageIndex >= 0 && _languageMaps.Count > languageIndex)
				{
					_currentLanguage = _languageMaps[languageIndex].languageId;
				}

				if (string.IsNullOrEmpty(_currentLanguage))
				{
					_currentLanguage = _fallbackLanguage;
				}
			}

			return _currentLanguage;
		}

        public string GetSubstitutionLanguageTag(string forPurpose)
        {
			// Dictionary throws on a null purpose. An empty purpose is logged and then cached as
			// the plain language tag.
			if (!_discoveredSubstitutionsForPurpose.TryGetValue(forPurpose, out string replacement))
			{
				replacement = GetLanguageTag();

				bool foundSubstitution = false;

				if (!string.IsNullOrEmpty(forPurpose))
				{
					foreach (LanguageMap lm in languageMaps)
					{
						if (foundSubstitution)
						{
							break;
						}

						if (lm is null)
						{
							continue;
						}

						// Only the map whose id equals the current tag is searched, and its first
						// entry for the purpose wins. If current is "pt" and that map has
						// {"font","es"}, the call for "font" returns "es". Without an entry, the
						// plain tag is returned.
						if (replacement == lm.languageId)
						{
							foreach (LanguageMap.SubstitutionLanguage sl in lm.substitutionLanguages)
							{
								if (sl.forPurpose == forPurpose)
								{
									replacement = sl.localeSubstitution;
									foundSubstitution = true;
								}

								if (foundSubstitution)
								{
									break;
								}
							}
						}
					}
				}
				else
				{
					Debug.LogError("GetSubstitutionLanguageTag must be called with a purpose.");
				}

				// Misses are cached too, so later calls skip the search until ChangeLanguage
				// clears the cache.
				_discoveredSubstitutionsForPurpose[forPurpose] = replacement;
			}

			return replacement;
        }

        /// <summary>
        /// Forces the next GetLanguageTag call to re-resolve from PlayerPrefs instead of reusing
        /// the stored value.
        /// </summary>
        public void InitSettings()
		{
			_currentLanguage = CURRENT_LANGUAGE_DEFAULT_VALUE;
		}
		
		/// <summary>
		/// Groups all substitution entries by purpose, then by substitute locale, and logs each
		/// substitute with the language ids that use it. For example, a "font" heading is followed
		/// by "\tes &lt;: pt, gl".
		/// </summary>
		public static void PrintSubstitutionLanguageMapping(List<LanguageMap> languageMap)
		{
			var orderingLanguages = new Dictionary<string, Dictionary<string, ReplacementGroups> >();
			
			foreach (LanguageMap lm in languageMap)
			{
				foreach(LanguageMap.SubstitutionLanguage sl in lm.substitutionLanguages)
				{
					string forPurpose = sl.forPurpose;
					if(!orderingLanguages.ContainsKey(forPurpose))
					{
						orderingLanguages.Add(forPurpose, new Dictionary<string, ReplacementGroups>());
					}
					if(!orderingLanguages[forPurpose].ContainsKey(sl.localeSubstitution))
					{
						orderingLanguages[forPurpose].Add(sl.localeSubstitution, new ReplacementGroups(lm.languageId, sl.localeSubstitution));
					}
					else
					{
						orderingLanguages[forPurpose][sl.localeSubstitution].AddUserLanguage(lm.languageId);
					}
				}
			}

			var stringGroupedBuilder = new System.Text.StringBuilder();
			foreach(var purpose in orderingLanguages)
			{
				stringGroupedBuilder.AppendLine(purpose.Key);
				foreach(var lang in purpose.Value.Keys)
				{
					stringGroupedBuilder.Append('\t').Append(purpose.Value[lang].ReplacementLanguage).Append(" <: ");
					stringGroupedBuilder.AppendLine(string.Join(", ", purpose.Value[lang].OriginalLanguages));
				}

				stringGroupedBuilder.AppendLine();
			}
			Debug.Log(stringGroupedBuilder);
		}
		/// <summary>
		/// One substitute locale and the language ids redirected to it. The list starts with the
		/// first id seen.
		/// </summary>
		class ReplacementGroups
		{
			public string ReplacementLanguage { get; }
			public List<string> OriginalLanguages { get; }

			public ReplacementGroups(string userLanguageSetting, string replacementSetting)
			{
				this.ReplacementLanguage = replacementSetting;
				this.OriginalLanguages = new List<string> { userLanguageSetting };
			}
			public void AddUserLanguage(string userLanguage)
			{
				this.OriginalLanguages.Add(userLanguage);
			}
		}
	}

}
