// Stand-in for Unity (the host engine, not rebuilt): its serializer, handed on to Newtonsoft.Json.
// It reads the fields that are public (not [NonSerialized]) or [SerializeField], calls
// OnAfterDeserialize after filling, and reads a UnityEngine.Object field as a Resources path or inline.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		private static readonly JsonSerializer _serializer = JsonSerializer.Create(new JsonSerializerSettings
		{
			ContractResolver = new FieldsResolver(),
			Converters = { new ObjectReferenceConverter() }
		});

		// The host uses it to set a component's serialized fields, as a scene would.
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			_serializer.Populate(new JsonTextReader(new StringReader(json)), objectToOverwrite);
		}

		internal static Object ReadObject(JToken fields, Type type, string name)
		{
			var obj = (Object)Activator.CreateInstance(type);
			_serializer.Populate(fields.CreateReader(), obj);
			if (name != null)
			{
				obj.name = name;
			}
			return obj;
		}

		private class FieldsResolver : DefaultContractResolver
		{
			// A type that has the callbacks is filled through its fields, even when it is a dictionary.
			protected override JsonContract CreateContract(Type objectType)
			{
				if (!typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
				{
					return base.CreateContract(objectType);
				}
				JsonObjectContract contract = CreateObjectContract(objectType);
				contract.OnDeserializedCallbacks.Add((obj, context) => ((ISerializationCallbackReceiver)obj).OnAfterDeserialize());
				return contract;
			}

			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				var fields = new List<MemberInfo>();
				for (Type type = objectType; type != null; type = type.BaseType)
				{
					fields.AddRange(type
						.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(field => field.IsPublic ? !field.IsNotSerialized : field.IsDefined(typeof(SerializeField))));
				}
				return fields;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.Readable = true;
				property.Writable = true;
				return property;
			}
		}

		private class ObjectReferenceConverter : JsonConverter
		{
			public override bool CanWrite { get { return false; } }

			public override bool CanConvert(Type objectType)
			{
				return typeof(Object).IsAssignableFrom(objectType);
			}

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				JToken token = JToken.Load(reader);
				switch (token.Type)
				{
					case JTokenType.String:
						return Resources.Load((string)token, objectType);
					case JTokenType.Object:
						return ReadObject(token, objectType, null);
					default:
						return null;
				}
			}

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
			{
				throw new NotSupportedException();
			}
		}
	}
}
