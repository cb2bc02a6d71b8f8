using System;
using System.Collections.Generic;
using UnityEngine;

namespace LANNOLIX.Collections
{
	/// <summary>
	/// A dictionary that keeps its pairs through Unity's serialization, as lists of keys and values.
	/// </summary>
	[Serializable]
	public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
	{
		[SerializeField]
		private List<TKey> _keys = new List<TKey>();

		[SerializeField]
		private List<TValue> _values = new List<TValue>();

		public void OnBeforeSerialize()
		{
			_keys.Clear();
			_values.Clear();
			foreach (var kvp in this)
			{
				_keys.Add(kvp.Key);
				_values.Add(kvp.Value);
			}
		}

		public void OnAfterDeserialize()
		{
			Clear();
			for (int i = 0; i < _keys.Count; i++)
			{
				this[_keys[i]] = _values[i];
			}
		}
	}
}
