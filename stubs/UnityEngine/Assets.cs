// Stand-in for Unity (the host engine, not rebuilt): asset types, enums and attributes that this
// project names; the attributes carry no behaviour but SerializeField's, which the serializer reads.
using System;

namespace UnityEngine
{
	public class Material : Object
	{
	}

	public class Shader : Object
	{
	}

	public class Font : Object
	{
	}

	/// <summary>
	/// Only English and French here, unlike Unity's full language list.
	/// </summary>
	public enum SystemLanguage
	{
		English,
		French
	}

	public interface ISerializationCallbackReceiver
	{
		void OnBeforeSerialize();
		void OnAfterDeserialize();
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public abstract class PropertyAttribute : Attribute
	{
	}

	public class HeaderAttribute : PropertyAttribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string fileName;
		public string menuName;
		public int order;
	}

	public sealed class ExecuteInEditMode : Attribute
	{
	}
}

namespace UnityEngine.Serialization
{
	public class FormerlySerializedAsAttribute : Attribute
	{
		public FormerlySerializedAsAttribute(string oldName)
		{
		}
	}
}
