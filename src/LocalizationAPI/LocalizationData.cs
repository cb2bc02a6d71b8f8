/*
 * Stores one language's localized strings in a ScriptableObject, along with the language id, a
 * creation timestamp and a format version. LocTable serves as a string-to-string dictionary at
 * runtime. For Unity serialization it mirrors its contents into two parallel key and value lists
 * and rebuilds the dictionary from them on load. LoadValues fills the table from parsed CSV rows,
 * and Initialize stamps the metadata, but only outside play mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

namespace LANNOLIX.Localization
{
	public class LocalizationData : ScriptableObject
	{
		const int CURRENT_VERSION = 0;

        [SerializeField][FormerlySerializedAs("languageID")]
        private string _languageID = "";

        [SerializeField][FormerlySerializedAs("date")]
        private string _date;

        [SerializeField]
        [FormerlySerializedAs("version")]
        public int _version;

		/// <summary>
		/// Creates an in-memory instance and stamps it. Outside play mode the language id,
		/// timestamp and version are set. While playing, Initialize only logs and leaves the
		/// defaults.
		/// </summary>
		public static LocalizationData Create(string languageId)
		{
			var obj = CreateInstance<LocalizationData> ();
			obj.Initialize(languageId);
			return obj;
		}

		public void Initialize(string languageId)
		{
			if (!Application.IsPlaying(this))
			{
				_languageID = languageId;
				// Uses the local time in the general date/time format of the current culture.
				_date = DateTime.Now.ToString("G");
				version = CURRENT_VERSION;
			} else
			{
				Debug.Log("Cannot Re-initialize LocalizationData at runtime");
			}
		}
		#region Serialized Properties
		public string languageID
        {
            get { return _languageID; }
            set { _languageID = value; }
        }
        public string date
        {
            get { return _date; }
            set { _date = value; }
        }
        public int version
        {
            get { return _version; }
            set { _version = value; }
        }
		#endregion
		#region De-serialized Properties
        [Serializable]
        public class LocTable : IDictionary<string, string>, ISerializationCallbackReceiver
        {
            [SerializeField] private List<string> _keys;
            [SerializeField] private List<string> _values;

            Dictionary<string, string> _kvps;

            private List<string> keys
            {
                get
                {
                    return _keys == null ? _keys = new List<string>() : _keys;
                }
            }
            private List<string> values
            {
                get
                {
                    return _values == null ? _values = new List<string>() : _values;
                }
            }
            Dictionary<string, string> kvps
            {
                get
                {
                    return _kvps == null ? _kvps = new Dictionary<string, string>() : _kvps;
                }
            }
            public void Add(string key, string value)
            {
                kvps.Add(key, value);
            }

            public bool ContainsKey(string key)
            {
                return kvps.ContainsKey(key);
            }

            public bool Remove(string key)
            {
                return kvps.Remove(key);
            }

            public bool TryGetValue(string key, out string value)
            {
                return kvps.TryGetValue(key, out value);
            }

            public string this[string key]
            {
                get
                {
                    return kvps[key];
                }

                set
                {
                    kvps[key] = value;
                }
            }

            public ICollection<string> Keys
            {
                get
                {
                    return kvps.Keys;
                }
            }

            public ICollection<string> Values
            {
                get
                {
                    return kvps.Values;
                }
            }

            /// <summary>
            /// Rebuilds the lists from scratch in dictionary enumeration order, so index i in keys
            /// pairs with index i in values.
            /// </summary>
            public void OnBeforeSerialize()
            {
                keys.Clear();
                values.Clear();

                foreach (var kvp in kvps)
                {
                    keys.Add(kvp.Key);
                    values.Add(kvp.Value);
                }
            }

            public void OnAfterDeserialize()
            {
                // Calling the kvps getter here guarantees _kvps exists before the loop writes to
                // the field directly.
                kvps.Clear();

                for (int i = 0; i < keys.Count; i++)
                    _kvps[keys[i]] = values[i];
            }

            public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
            {
                return kvps.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }

            public void Add(KeyValuePair<string, string> item)
            {
                kvps.Add(item.Key, item.Value);
            }

            public void Clear()
            {
                kvps.Clear();
            }

            public bool Contains(KeyValuePair<string, string> item)
            {
                return kvps.Contains(item);
            }

            /// <summary>
            /// A null array or a negative index copies nothing. Copying stops silently once the
            /// array is full instead of throwing.
            /// </summary>
            public void CopyTo(KeyValuePair<string, string>[] array, int arrayIndex)
            {
                if (array == null || arrayIndex < 0)
                    return;

                foreach (var kvp in kvps)
                {
                    if (arrayIndex >= array.Length)
                        break;
                    array[arrayIndex++] = kvp;
                }
            }

            public bool Remove(KeyValuePair<string, string> item)
            {
                // Removes by key alone. The pair's value is not compared.
                return kvps.Remove(item.Key);
            }

            public int Count
            {
                get { return kvps.Count; }
            }

            public bool IsReadOnly
            {
                get { return false; }
            }
        }

        [SerializeField][FormerlySerializedAs("locTable")]
        private LocTable _locTable = new LocTable();

		public LocTable locTable { 
			get 
			{
				return _locTable; 
			}
			set
			{
				_locTable = value;
			}
		}
		#endregion

        /// <summary>
        /// Reads column 0 as the key and column 1 as the value, ignoring any further columns. Rows
        /// with fewer than two cells are skipped. For a repeated key, the first row wins: rows
        /// ["hi","Hello"] then ["hi","Hey"] store "Hello".
        /// </summary>
        public void LoadValues(List<List<string>> csvValues)
        {
            foreach (var csvEntry in csvValues)
            {
                if (csvEntry.Count < 2)
                    continue;

                if (!locTable.ContainsKey(csvEntry[0]))
                {
                    locTable.Add(csvEntry[0], csvEntry[1]);
                }
            }
        }
	}
}
