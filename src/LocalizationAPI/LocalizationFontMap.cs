/*
 * Maps each locale to a dictionary from font id to font asset name, all kept in a
 * ScriptableObject. Locales are registered at creation or through TryAddLocale, and fonts are
 * assigned per locale in edit mode only. The isValid check confirms that every locale defines
 * exactly the same set of font ids. It caches its result in a dirty flag, which edits set and a
 * validation pass clears.
 */
using UnityEngine;
using System;
using LANNOLIX.Collections;

namespace LANNOLIX.Localization
{
    [Serializable]
    public class FontDict : SerializableDictionary<string, string>
    {   
        [SerializeField]
        public string locale;

        [SerializeField]
        public FontTable fontTable;
        /// <summary>
        /// A null argument gives false. Otherwise the key sets must have equal counts and every key
        /// here must exist in the other, which together mean the sets are identical. Values are not
        /// compared.
        /// </summary>
        public bool CompareKeys(FontDict other)
        {
            bool isSame = other != null;
            
            if (isSame)
            {
                if(other.Count == Count)
                {
                    foreach (var kvp in this)
                    {
                        isSame = other.ContainsKey(kvp.Key);

                        if (!isSame)
                            break;
                    }
                }
                else
                {
                    return false;
                }
            }
            return isSame;
        }
    }

    [Serializable]
    public class FontTable : SerializableDictionary<string, FontDict>
    {
        
    }
   
    [Serializable]
    public class LocalizationFontMap : ScriptableObject
    {
        /// <summary>
        /// This field is not serialized, so a freshly loaded instance starts dirty and isValid
        /// validates on its first read.
        /// </summary>
        private bool _isDirty = true;

        [SerializeField]
        public FontTable fontTable;

        [SerializeField]
        private bool _isValid;

        /// <summary>
        /// Adds one empty font dictionary per given locale. The dictionary is keyed by locale and
        /// also records it in its locale field.
        /// </summary>
        public static LocalizationFontMap Create(string[] locales)
        {
            LocalizationFontMap obj = ScriptableObject.CreateInstance<LocalizationFontMap>();

            obj.fontTable = new FontTable();

            foreach(var locale in locales)
            {
                var font = new FontDict();
                font.locale = locale;
                obj.fontTable.Add(locale, font);
            }

            return obj;
        }

        public bool CanAddLocale(string locale)
        {
            return !fontTable.ContainsKey(locale);
        }

        public bool TryAddLocale(string locale)
        {
            if (CanAddLocale(locale))
            {
                FontDict font = new FontDict();
                font.locale = locale;
                fontTable.Add(locale, font);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checks if the fonts all have the same ids, and returns the result. True if valid.
        /// </summary>
        public bool isValid
        {
            get
            {
                if (_isDirty)
                    Validate();
                return _isValid;
            }
        }

        /// <summary>
        /// Every locale is compared with the first one, because previous is never reassigned after
        /// the first entry. For example, with A, B and C it checks A against B, then A against C. A
        /// table with zero or one locale is valid.
        /// </summary>
        void Validate()
        {
            _isDirty = false;
            _isValid = true;

            FontDict previous = null;

            foreach(var kvp in fontTable)
            {
                if (previous == null)
                    previous = kvp.Value;
                else
                {
                    _isValid = previous.CompareKeys(kvp.Value);
                    if (!_isValid)
                        break;
                }
            }
        }

        public void SetFontAtLocale(string locale, string fontID, string fontAssetName)
        {
            // The flag is set before the play-mode check, so even a call that is ignored at
            // runtime forces revalidation.
            _isDirty = true;

            if (Application.IsPlaying(this))
                return;

            FontDict font;

            if(fontTable.TryGetValue(locale, out font))
            {
                // An unknown locale or a blank asset name leaves the map unchanged. An existing
                // font id is overwritten.
                if (!string.IsNullOrWhiteSpace(fontAssetName))
                {
                    font[fontID] = fontAssetName;
                }
            }
        }
        public void Clear()
        {
            // Marked valid without running Validate, since emptying every locale leaves them all
            // with the same, empty, key set. While playing, the flags are still set but no entries
            // are removed.
            _isDirty = false;
            _isValid = true;

            if (Application.IsPlaying(this))
                return;

            foreach (var kvp in fontTable)
            {
                kvp.Value.Clear();
            }
        }
    }
}
