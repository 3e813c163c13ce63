// Stand-in for LitJson: JsonMapper.ToObject/ToObject<T>/ToJson and JsonData, handed to Newtonsoft.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
	// A read-only view of a parsed JSON value: objects indexed by key, arrays enumerated.
	public class JsonData : IEnumerable<JsonData>
	{
		readonly JToken _token;

		internal JsonData(JToken token) { _token = token; }

		public JsonData this[string prop]
		{
			get
			{
				JToken v = ((JObject)_token)[prop];
				if (v == null) throw new KeyNotFoundException("The given key '" + prop + "' was not present in the JsonData.");
				return new JsonData(v);
			}
		}

		public IEnumerator<JsonData> GetEnumerator()
		{
			IEnumerable<JToken> items = _token is JObject o ? (IEnumerable<JToken>)o.PropertyValues() : _token.Children();
			foreach (JToken t in items) yield return new JsonData(t);
		}

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		public override string ToString()
		{
			if (_token is JValue v) return v.Value == null ? string.Empty : System.Convert.ToString(v.Value, CultureInfo.InvariantCulture);
			// Objects and arrays give their compact JSON text here, whereas LitJson's JsonData
			// gives only a fixed label for them.
			return _token.ToString(Formatting.None);
		}
	}

	// Public fields and properties; arrays, List<T>, Dictionary<string,T>; enums as numbers.
	public class JsonMapper
	{
		static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

		public static JsonData ToObject(string json)
		{
			using (JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
				return new JsonData(JToken.ReadFrom(reader));
		}

		public static T ToObject<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json, Settings);
		}

		public static string ToJson(object obj)
		{
			return JsonConvert.SerializeObject(obj, Settings);
		}
	}
}
