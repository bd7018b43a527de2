// Stand-in for LitJson (not served by the package registries): a JSON value read by JsonMapper.ToObject(string)
// or built by hand. Behaves as LitJson's JsonData: objects keep their keys in order, the int indexer of an object
// gives its n-th value, a missing key throws KeyNotFoundException, the explicit casts need the matching kind,
// ToString gives a scalar's value ("True"/"False" for booleans) and ToJson its JSON text.
// JsonDataContainsKey is the project's own addition to the class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace LitJson
{
	public class JsonData : IJsonWrapper, IEquatable<JsonData>
	{
		private JsonType type;
		private bool inst_boolean;
		private double inst_double;
		private int inst_int;
		private long inst_long;
		private string inst_string;
		private List<JsonData> inst_array;
		private Dictionary<string, JsonData> inst_object;
		private List<KeyValuePair<string, JsonData>> object_list;

		#region Properties
		public int Count
		{
			get { return EnsureCollection().Count; }
		}

		public bool IsArray { get { return type == JsonType.Array; } }
		public bool IsObject { get { return type == JsonType.Object; } }

		public ICollection<string> Keys
		{
			get
			{
				EnsureDictionary();
				var keys = new List<string>(object_list.Count);
				foreach (var entry in object_list) {
					keys.Add(entry.Key);
				}
				return keys;
			}
		}

		public JsonData this[string prop_name]
		{
			get
			{
				EnsureDictionary();
				return inst_object[prop_name];
			}
			set
			{
				EnsureDictionary();
				var entry = new KeyValuePair<string, JsonData>(prop_name, value);
				if (inst_object.ContainsKey(prop_name)) {
					for (int i = 0; i < object_list.Count; i++) {
						if (object_list[i].Key == prop_name) {
							object_list[i] = entry;
							break;
						}
					}
				} else {
					object_list.Add(entry);
				}
				inst_object[prop_name] = value;
			}
		}

		public JsonData this[int index]
		{
			get
			{
				EnsureCollection();
				if (type == JsonType.Array) {
					return inst_array[index];
				}
				return object_list[index].Value;
			}
			set
			{
				EnsureCollection();
				if (type == JsonType.Array) {
					inst_array[index] = value;
				} else {
					string key = object_list[index].Key;
					object_list[index] = new KeyValuePair<string, JsonData>(key, value);
					inst_object[key] = value;
				}
			}
		}
		#endregion

		#region Constructors
		public JsonData()
		{
		}

		public JsonData(bool boolean)
		{
			type = JsonType.Boolean;
			inst_boolean = boolean;
		}

		public JsonData(double number)
		{
			type = JsonType.Double;
			inst_double = number;
		}

		public JsonData(int number)
		{
			type = JsonType.Int;
			inst_int = number;
		}

		public JsonData(long number)
		{
			type = JsonType.Long;
			inst_long = number;
		}

		public JsonData(string str)
		{
			type = JsonType.String;
			inst_string = str;
		}

		public JsonData(object obj)
		{
			if (obj is bool) { type = JsonType.Boolean; inst_boolean = (bool)obj; return; }
			if (obj is double) { type = JsonType.Double; inst_double = (double)obj; return; }
			if (obj is int) { type = JsonType.Int; inst_int = (int)obj; return; }
			if (obj is long) { type = JsonType.Long; inst_long = (long)obj; return; }
			if (obj is string) { type = JsonType.String; inst_string = (string)obj; return; }
			throw new ArgumentException("Unable to wrap the given object with JsonData");
		}
		#endregion

		#region Conversions
		public static implicit operator JsonData(string data) { return new JsonData(data); }

		public static explicit operator int(JsonData data)
		{
			if (data.type != JsonType.Int) {
				throw new InvalidCastException("Instance of JsonData doesn't hold an int");
			}
			return data.inst_int;
		}

		public static explicit operator string(JsonData data)
		{
			if (data == null) {
				return null;
			}
			if (data.type != JsonType.String) {
				throw new InvalidCastException("Instance of JsonData doesn't hold a string");
			}
			return data.inst_string;
		}
		#endregion

		#region Project's addition
		// オブジェクトがキーを持っているか
		public static bool JsonDataContainsKey(JsonData data, string key)
		{
			if (data == null || !data.IsObject) {
				return false;
			}
			return data.inst_object.ContainsKey(key);
		}
		#endregion

		#region Methods
		public int Add(object value)
		{
			EnsureList();
			inst_array.Add(ToJsonData(value));
			return inst_array.Count - 1;
		}

		public void Clear()
		{
			if (IsObject) {
				inst_object.Clear();
				object_list.Clear();
			} else if (IsArray) {
				inst_array.Clear();
			}
		}

		public bool Remove(string prop_name)
		{
			EnsureDictionary();
			for (int i = 0; i < object_list.Count; i++) {
				if (object_list[i].Key == prop_name) {
					object_list.RemoveAt(i);
					break;
				}
			}
			return inst_object.Remove(prop_name);
		}

		public bool Equals(JsonData x)
		{
			if (x == null || x.type != type) {
				return false;
			}
			switch (type) {
				case JsonType.None: return true;
				case JsonType.Object: return inst_object.Equals(x.inst_object);
				case JsonType.Array: return inst_array.Equals(x.inst_array);
				case JsonType.String: return inst_string == x.inst_string;
				case JsonType.Int: return inst_int == x.inst_int;
				case JsonType.Long: return inst_long == x.inst_long;
				case JsonType.Double: return inst_double == x.inst_double;
				case JsonType.Boolean: return inst_boolean == x.inst_boolean;
			}
			return false;
		}

		public JsonType GetJsonType()
		{
			return type;
		}

		public void SetJsonType(JsonType type)
		{
			if (this.type == type) {
				return;
			}
			switch (type) {
				case JsonType.Object:
					inst_object = new Dictionary<string, JsonData>();
					object_list = new List<KeyValuePair<string, JsonData>>();
					break;
				case JsonType.Array: inst_array = new List<JsonData>(); break;
				case JsonType.String: inst_string = default(string); break;
				case JsonType.Int: inst_int = default(int); break;
				case JsonType.Long: inst_long = default(long); break;
				case JsonType.Double: inst_double = default(double); break;
				case JsonType.Boolean: inst_boolean = default(bool); break;
			}
			this.type = type;
		}

		public string ToJson()
		{
			var sw = new StringWriter(CultureInfo.InvariantCulture);
			WriteJson(this, new JsonWriter(sw));
			return sw.ToString();
		}

		public void ToJson(JsonWriter writer)
		{
			WriteJson(this, writer);
		}

		public override string ToString()
		{
			switch (type) {
				case JsonType.Array: return "JsonData array";
				case JsonType.Boolean: return inst_boolean.ToString();
				case JsonType.Double: return inst_double.ToString(CultureInfo.InvariantCulture);
				case JsonType.Int: return inst_int.ToString(CultureInfo.InvariantCulture);
				case JsonType.Long: return inst_long.ToString(CultureInfo.InvariantCulture);
				case JsonType.Object: return "JsonData object";
				case JsonType.String: return inst_string;
			}
			return "Uninitialized JsonData";
		}
		#endregion

		#region For JsonMapper
		// スカラー値（string/int/long/double/bool）をそのまま返す
		internal object GetScalar()
		{
			switch (type) {
				case JsonType.String: return inst_string;
				case JsonType.Int: return inst_int;
				case JsonType.Long: return inst_long;
				case JsonType.Double: return inst_double;
				case JsonType.Boolean: return inst_boolean;
			}
			return null;
		}

		internal List<JsonData> ArrayItems { get { return inst_array; } }

		internal List<KeyValuePair<string, JsonData>> ObjectEntries { get { return object_list; } }
		#endregion

		#region Private helpers
		private ICollection EnsureCollection()
		{
			if (type == JsonType.Array) {
				return inst_array;
			}
			if (type == JsonType.Object) {
				return object_list;
			}
			throw new InvalidOperationException("The JsonData instance has to be initialized first");
		}

		private void EnsureDictionary()
		{
			if (type == JsonType.Object) {
				return;
			}
			if (type != JsonType.None) {
				throw new InvalidOperationException("Instance of JsonData is not a dictionary");
			}
			SetJsonType(JsonType.Object);
		}

		private void EnsureList()
		{
			if (type == JsonType.Array) {
				return;
			}
			if (type != JsonType.None) {
				throw new InvalidOperationException("Instance of JsonData is not a list");
			}
			SetJsonType(JsonType.Array);
		}

		private static JsonData ToJsonData(object obj)
		{
			if (obj == null) {
				return null;
			}
			if (obj is JsonData) {
				return (JsonData)obj;
			}
			return new JsonData(obj);
		}

		private static void WriteJson(JsonData obj, JsonWriter writer)
		{
			if (obj == null) {
				writer.Write(null);
				return;
			}
			switch (obj.type) {
				case JsonType.String: writer.Write(obj.inst_string); break;
				case JsonType.Boolean: writer.Write(obj.inst_boolean); break;
				case JsonType.Double: writer.Write(obj.inst_double); break;
				case JsonType.Int: writer.Write(obj.inst_int); break;
				case JsonType.Long: writer.Write(obj.inst_long); break;
				case JsonType.Array:
					writer.WriteArrayStart();
					foreach (JsonData elem in obj.inst_array) {
						WriteJson(elem, writer);
					}
					writer.WriteArrayEnd();
					break;
				case JsonType.Object:
					writer.WriteObjectStart();
					foreach (var entry in obj.object_list) {
						writer.WritePropertyName(entry.Key);
						WriteJson(entry.Value, writer);
					}
					writer.WriteObjectEnd();
					break;
			}
		}
		#endregion

		#region ICollection, IEnumerable
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return this; } }

		void ICollection.CopyTo(Array array, int index)
		{
			EnsureCollection().CopyTo(array, index);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return EnsureCollection().GetEnumerator();
		}
		#endregion

		#region IDictionary
		bool IDictionary.IsFixedSize { get { return false; } }
		bool IDictionary.IsReadOnly { get { return false; } }

		ICollection IDictionary.Keys
		{
			get { return (ICollection)Keys; }
		}

		ICollection IDictionary.Values
		{
			get
			{
				EnsureDictionary();
				var values = new List<JsonData>(object_list.Count);
				foreach (var entry in object_list) {
					values.Add(entry.Value);
				}
				return values;
			}
		}

		object IDictionary.this[object key]
		{
			get { EnsureDictionary(); return inst_object[(string)key]; }
			set { this[(string)key] = ToJsonData(value); }
		}

		void IDictionary.Add(object key, object value)
		{
			EnsureDictionary();
			if (inst_object.ContainsKey((string)key)) {
				throw new ArgumentException("An item with the same key has already been added: " + key);
			}
			this[(string)key] = ToJsonData(value);
		}

		void IDictionary.Clear()
		{
			Clear();
		}

		bool IDictionary.Contains(object key)
		{
			EnsureDictionary();
			return inst_object.ContainsKey((string)key);
		}

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			EnsureDictionary();
			var entries = new List<DictionaryEntry>(object_list.Count);
			foreach (var entry in object_list) {
				entries.Add(new DictionaryEntry(entry.Key, entry.Value));
			}
			return new OrderedEnumerator(entries);
		}

		void IDictionary.Remove(object key)
		{
			Remove((string)key);
		}

		private sealed class OrderedEnumerator : IDictionaryEnumerator
		{
			private readonly List<DictionaryEntry> entries;
			private int position = -1;

			public OrderedEnumerator(List<DictionaryEntry> entries)
			{
				this.entries = entries;
			}

			public DictionaryEntry Entry { get { return entries[position]; } }
			public object Key { get { return Entry.Key; } }
			public object Value { get { return Entry.Value; } }
			public object Current { get { return Entry; } }

			public bool MoveNext()
			{
				position++;
				return position < entries.Count;
			}

			public void Reset()
			{
				position = -1;
			}
		}
		#endregion

		#region IList
		bool IList.IsFixedSize { get { return false; } }
		bool IList.IsReadOnly { get { return false; } }

		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = ToJsonData(value); }
		}

		int IList.Add(object value)
		{
			return Add(value);
		}

		void IList.Clear()
		{
			Clear();
		}

		bool IList.Contains(object value)
		{
			EnsureList();
			return inst_array.Contains(ToJsonData(value));
		}

		int IList.IndexOf(object value)
		{
			EnsureList();
			return inst_array.IndexOf(ToJsonData(value));
		}

		void IList.Insert(int index, object value)
		{
			EnsureList();
			inst_array.Insert(index, ToJsonData(value));
		}

		void IList.Remove(object value)
		{
			EnsureList();
			inst_array.Remove(ToJsonData(value));
		}

		void IList.RemoveAt(int index)
		{
			EnsureList();
			inst_array.RemoveAt(index);
		}
		#endregion
	}
}
