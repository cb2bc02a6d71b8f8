// Stand-in for Unity (the host engine, not rebuilt): its base object, only the members this project calls.
using System;

namespace UnityEngine
{
	public class Object
	{
		[SerializeField]
		private string m_Name;

		private bool _destroyed;

		public string name { get { return m_Name; } set { m_Name = value; } }

		// A destroyed object counts as null, as it does in the engine.
		public static implicit operator bool(Object obj)
		{
			return !(obj is null) && !obj._destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (!a || !b)
			{
				return !a && !b;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object obj && this == obj;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj)
			{
				obj.OnDestroyed();
				obj._destroyed = true;
			}
		}

		internal virtual void OnDestroyed()
		{
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return Activator.CreateInstance<T>();
		}
	}
}
