// Stand-in for UnityEngine (Unity engine): JsonUtility on public and [SerializeField] fields (Unity's rule), handed to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new FieldResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
		};
		public static string ToJson(object obj) => ToJson(obj, false);
		public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
		/// <summary>
		/// A type derived from UnityEngine.Object is not refused here and goes straight to
		/// Newtonsoft.Json. Unity's FromJson throws for such types (MonoBehaviour,
		/// ScriptableObject) and accepts them only through FromJsonOverwrite.
		/// </summary>
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
			return JsonConvert.DeserializeObject(json, type, settings);
		}
		public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, settings);

		// fields only: public or [SerializeField], not static/readonly/[NonSerialized], of a type Unity serializes
		class FieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type t)
			{
				var l = new List<MemberInfo>();
				for (; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Storable(f.FieldType))
							l.Add(f);
				return l;
			}
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				p.ValueProvider = new NoNull(p.ValueProvider, p.PropertyType);
				return p;
			}
			// Unity writes no nulls: an empty string, array or list, or a default object in their place
			class NoNull : IValueProvider
			{
				readonly IValueProvider inner;
				readonly Type type;
				public NoNull(IValueProvider inner, Type type) { this.inner = inner; this.type = type; }
				public void SetValue(object target, object value) => inner.SetValue(target, value);
				public object GetValue(object target)
				{
					object v = inner.GetValue(target);
					if (v != null || type.IsValueType) return v;
					if (type == typeof(string)) return "";
					if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
					return Activator.CreateInstance(type, true);
				}
			}
			static bool Storable(Type t)
			{
				if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
				if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Storable(t.GetElementType());
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Storable(t.GetGenericArguments()[0]);
				if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
				return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
			}
		}
	}
}
