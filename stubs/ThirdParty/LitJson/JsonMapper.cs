// Stand-in for LitJson (not served by the package registries): JSON text <-> JsonData and the project's records.
// The text is parsed by System.Text.Json (JsonDocument, comments and trailing commas allowed). Numbers become Int
// when they fit an int, else Long, else Double; a number with '.' or an exponent is a Double, as in LitJson.
// ToObject<T> fills public fields and properties with a setter (also a private one) of classes and structs, arrays,
// lists, dictionaries (keys converted from the property name), enums, DateTime and JsonData; unknown keys are
// skipped. Scalars convert as LitJson's importers do (int into long/float/double/decimal…), and also a JSON number
// into a string member and a numeric string into a number member. ToJson writes public properties then public
// fields, arrays, lists, dictionaries, enums as numbers and DateTime as LitJson's invariant "G" text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace LitJson
{
	public class JsonMapper
	{
		private sealed class ObjectMetadata
		{
			public bool IsDictionary;
			public Type KeyType;
			public Type ElementType;
			public Dictionary<string, PropertyMetadata> Properties = new Dictionary<string, PropertyMetadata>();
			public List<PropertyMetadata> Ordered = new List<PropertyMetadata>();
		}

		private static readonly int max_nesting_depth = 100;
		private static readonly Dictionary<Type, ObjectMetadata> object_metadata = new Dictionary<Type, ObjectMetadata>();
		private static readonly JsonDocumentOptions parse_options = new JsonDocumentOptions {
			AllowTrailingCommas = true,
			CommentHandling = JsonCommentHandling.Skip,
			MaxDepth = 256
		};

		#region Public API
		public static JsonData ToObject(string json)
		{
			return Parse(json);
		}

		public static T ToObject<T>(string json)
		{
			JsonData data = Parse(json);
			if (data == null && typeof(T).IsValueType && IsBlank(json)) {
				return default(T);
			}
			return (T)ReadValue(typeof(T), data);
		}

		public static string ToJson(object obj)
		{
			var writer = new JsonWriter();
			WriteValue(obj, writer, 0);
			return writer.ToString();
		}
		#endregion

		#region Parsing
		private static bool IsBlank(string json)
		{
			return json == null || json.Trim(' ', '\t', '\r', '\n', '\uFEFF').Length == 0;
		}

		private static JsonData Parse(string json)
		{
			if (IsBlank(json)) {
				return null;
			}
			string text = json.TrimStart('\uFEFF');
			try {
				using (JsonDocument doc = JsonDocument.Parse(text, parse_options)) {
					return FromElement(doc.RootElement);
				}
			} catch (System.Text.Json.JsonException e) {
				throw new JsonException("Invalid JSON text: " + e.Message, e);
			}
		}

		private static JsonData FromElement(JsonElement e)
		{
			switch (e.ValueKind) {
				case JsonValueKind.Object: {
					var data = new JsonData();
					data.SetJsonType(JsonType.Object);
					foreach (JsonProperty p in e.EnumerateObject()) {
						data[p.Name] = FromElement(p.Value);
					}
					return data;
				}
				case JsonValueKind.Array: {
					var data = new JsonData();
					data.SetJsonType(JsonType.Array);
					foreach (JsonElement item in e.EnumerateArray()) {
						data.ArrayItems.Add(FromElement(item));
					}
					return data;
				}
				case JsonValueKind.String:
					return new JsonData(e.GetString());
				case JsonValueKind.True:
					return new JsonData(true);
				case JsonValueKind.False:
					return new JsonData(false);
				case JsonValueKind.Number: {
					string raw = e.GetRawText();
					int i;
					long l;
					if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) == -1) {
						if (e.TryGetInt32(out i)) return new JsonData(i);
						if (e.TryGetInt64(out l)) return new JsonData(l);
					}
					return new JsonData(e.GetDouble());
				}
			}
			return null;
		}
		#endregion

		#region Reading into types
		private static ObjectMetadata GetObjectMetadata(Type type)
		{
			lock (object_metadata) {
				ObjectMetadata data;
				if (object_metadata.TryGetValue(type, out data)) {
					return data;
				}
				data = new ObjectMetadata();
				if (typeof(IDictionary).IsAssignableFrom(type)) {
					data.IsDictionary = true;
					Type[] args = type.IsGenericType ? type.GetGenericArguments() : Type.EmptyTypes;
					data.KeyType = args.Length == 2 ? args[0] : typeof(string);
					data.ElementType = args.Length == 2 ? args[1] : typeof(object);
				}
				foreach (PropertyInfo p_info in type.GetProperties(BindingFlags.Public | BindingFlags.Instance)) {
					if (p_info.GetIndexParameters().Length > 0) {
						continue;
					}
					var p_data = new PropertyMetadata { Info = p_info, IsField = false, Type = p_info.PropertyType };
					data.Properties[p_info.Name] = p_data;
					data.Ordered.Add(p_data);
				}
				foreach (FieldInfo f_info in type.GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					var p_data = new PropertyMetadata { Info = f_info, IsField = true, Type = f_info.FieldType };
					data.Properties[f_info.Name] = p_data;
					data.Ordered.Add(p_data);
				}
				object_metadata[type] = data;
				return data;
			}
		}

		private static object ReadValue(Type inst_type, JsonData data)
		{
			Type value_type = Nullable.GetUnderlyingType(inst_type) ?? inst_type;
			if (data == null) {
				if (!inst_type.IsValueType || value_type != inst_type) {
					return null;
				}
				throw new JsonException(string.Format("Can't assign null to an instance of type {0}", inst_type));
			}
			if (value_type == typeof(JsonData) || value_type == typeof(IJsonWrapper)) {
				return data;
			}
			switch (data.GetJsonType()) {
				case JsonType.Array: return ReadArray(value_type, data);
				case JsonType.Object: return ReadObject(value_type, data);
				case JsonType.None: return null;
			}
			return ReadScalar(value_type, data.GetScalar());
		}

		private static object ReadArray(Type value_type, JsonData data)
		{
			if (value_type == typeof(object)) {
				return data;
			}
			if (value_type.IsArray) {
				Type elem_type = value_type.GetElementType();
				Array array = Array.CreateInstance(elem_type, data.ArrayItems.Count);
				for (int i = 0; i < array.Length; i++) {
					array.SetValue(ReadValue(elem_type, data.ArrayItems[i]), i);
				}
				return array;
			}
			if (typeof(IList).IsAssignableFrom(value_type) && !value_type.IsAbstract) {
				Type elem_type = typeof(object);
				foreach (PropertyInfo p_info in value_type.GetProperties()) {
					ParameterInfo[] ps = p_info.GetIndexParameters();
					if (p_info.Name == "Item" && ps.Length == 1 && ps[0].ParameterType == typeof(int)) {
						elem_type = p_info.PropertyType;
					}
				}
				var list = (IList)Activator.CreateInstance(value_type);
				foreach (JsonData item in data.ArrayItems) {
					list.Add(ReadValue(elem_type, item));
				}
				return list;
			}
			throw new JsonException(string.Format("Type {0} can't act as an array", value_type));
		}

		private static object ReadObject(Type value_type, JsonData data)
		{
			if (value_type == typeof(object)) {
				return data;
			}
			ObjectMetadata t_data = GetObjectMetadata(value_type);
			object instance;
			try {
				instance = Activator.CreateInstance(value_type, true);
			} catch (Exception e) {
				throw new JsonException(string.Format("Can't create an instance of type {0}", value_type), e);
			}
			foreach (var entry in data.ObjectEntries) {
				if (t_data.IsDictionary) {
					object key = t_data.KeyType == typeof(string) || t_data.KeyType == typeof(object)
						? entry.Key : ReadScalar(t_data.KeyType, entry.Key);
					((IDictionary)instance)[key] = ReadValue(t_data.ElementType, entry.Value);
					continue;
				}
				PropertyMetadata prop_data;
				if (!t_data.Properties.TryGetValue(entry.Key, out prop_data)) {
					continue;
				}
				object value = ReadValue(prop_data.Type, entry.Value);
				if (prop_data.IsField) {
					((FieldInfo)prop_data.Info).SetValue(instance, value);
				} else {
					var p_info = (PropertyInfo)prop_data.Info;
					if (p_info.CanWrite) {
						p_info.SetValue(instance, value, null);
					}
				}
			}
			return instance;
		}

		private static object ReadScalar(Type value_type, object value)
		{
			Type json_type = value.GetType();
			if (value_type.IsAssignableFrom(json_type)) {
				return value;
			}
			try {
				if (value_type.IsEnum) {
					if (value is string) {
						return Enum.Parse(value_type, (string)value, true);
					}
					return Enum.ToObject(value_type, value);
				}
				ImporterFunc importer = GetImporter(json_type, value_type);
				if (importer != null) {
					return importer(value);
				}
			} catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException || e is InvalidCastException) {
				throw new JsonException(string.Format("Can't assign value '{0}' (type {1}) to type {2}", value, json_type, value_type), e);
			}
			throw new JsonException(string.Format("Can't assign value '{0}' (type {1}) to type {2}", value, json_type, value_type));
		}

		// LitJson の基本インポーター＋数値と文字列の相互変換
		private static ImporterFunc GetImporter(Type json_type, Type value_type)
		{
			bool json_is_number = json_type == typeof(int) || json_type == typeof(long) || json_type == typeof(double);
			if (value_type == typeof(string)) {
				if (json_is_number) {
					return input => Convert.ToString(input, CultureInfo.InvariantCulture);
				}
				return null;
			}
			if (json_type == typeof(string)) {
				if (value_type == typeof(DateTime)) {
					return input => Convert.ToDateTime((string)input, DateTimeFormatInfo.InvariantInfo);
				}
				if (value_type == typeof(char)) {
					return input => Convert.ToChar((string)input, CultureInfo.InvariantCulture);
				}
				if (IsNumeric(value_type)) {
					return input => Convert.ChangeType(((string)input).Trim(), value_type, CultureInfo.InvariantCulture);
				}
				return null;
			}
			if (json_is_number && IsNumeric(value_type)) {
				return input => {
					if (input is double && !IsFloating(value_type) && Math.Floor((double)input) != (double)input) {
						throw new InvalidCastException("not an integral number");
					}
					return Convert.ChangeType(input, value_type, CultureInfo.InvariantCulture);
				};
			}
			return null;
		}

		private static bool IsFloating(Type t)
		{
			return t == typeof(float) || t == typeof(double) || t == typeof(decimal);
		}

		private static bool IsNumeric(Type t)
		{
			return IsFloating(t) || t == typeof(byte) || t == typeof(sbyte) || t == typeof(short) || t == typeof(ushort)
				|| t == typeof(int) || t == typeof(uint) || t == typeof(long) || t == typeof(ulong);
		}
		#endregion

		#region Writing
		private static void WriteValue(object obj, JsonWriter writer, int depth)
		{
			if (depth > max_nesting_depth) {
				throw new JsonException(string.Format("Max allowed object depth reached while trying to export from type {0}", obj.GetType()));
			}
			if (obj == null) { writer.Write(null); return; }
			if (obj is JsonData) { ((JsonData)obj).ToJson(writer); return; }
			if (obj is string) { writer.Write((string)obj); return; }
			if (obj is double) { writer.Write((double)obj); return; }
			if (obj is float) { writer.Write((float)obj); return; }
			if (obj is int) { writer.Write((int)obj); return; }
			if (obj is bool) { writer.Write((bool)obj); return; }
			if (obj is long) { writer.Write((long)obj); return; }
			if (obj is Array || obj is IList) {
				writer.WriteArrayStart();
				foreach (object elem in (IEnumerable)obj) {
					WriteValue(elem, writer, depth + 1);
				}
				writer.WriteArrayEnd();
				return;
			}
			if (obj is IDictionary) {
				writer.WriteObjectStart();
				foreach (DictionaryEntry entry in (IDictionary)obj) {
					writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
					WriteValue(entry.Value, writer, depth + 1);
				}
				writer.WriteObjectEnd();
				return;
			}
			if (obj is Enum) {
				Type e_type = Enum.GetUnderlyingType(obj.GetType());
				if (e_type == typeof(ulong) || e_type == typeof(uint)) {
					writer.Write(Convert.ToUInt64(obj));
				} else if (e_type == typeof(long)) {
					writer.Write(Convert.ToInt64(obj));
				} else {
					writer.Write(Convert.ToInt32(obj));
				}
				return;
			}
			if (obj is DateTime) { writer.Write(Convert.ToString((DateTime)obj, DateTimeFormatInfo.InvariantInfo)); return; }
			if (obj is char) { writer.Write(Convert.ToString((char)obj)); return; }
			if (obj is decimal) { writer.Write((decimal)obj); return; }
			if (obj is ulong || obj is uint) { writer.Write(Convert.ToUInt64(obj)); return; }
			if (obj is byte || obj is sbyte || obj is short || obj is ushort) { writer.Write(Convert.ToInt32(obj)); return; }

			ObjectMetadata t_data = GetObjectMetadata(obj.GetType());
			writer.WriteObjectStart();
			foreach (PropertyMetadata p_data in t_data.Ordered) {
				if (p_data.IsField) {
					writer.WritePropertyName(p_data.Info.Name);
					WriteValue(((FieldInfo)p_data.Info).GetValue(obj), writer, depth + 1);
				} else {
					var p_info = (PropertyInfo)p_data.Info;
					if (p_info.CanRead) {
						writer.WritePropertyName(p_data.Info.Name);
						WriteValue(p_info.GetValue(obj, null), writer, depth + 1);
					}
				}
			}
			writer.WriteObjectEnd();
		}
		#endregion
	}
}
