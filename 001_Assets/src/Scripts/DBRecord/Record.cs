/*
 * Base for records built from JSON already decoded into Hashtables, where subclasses pass the
 * decoded object and a key to protected getters. Each getter reads through getHashtableElement or
 * getStringElement, which call Util.getHashtableValue. Numbers and times are read as strings and
 * then converted. Arrays arrive as Hashtables keyed by index text and are put back in numeric
 * order. Nested records are built by reflection through a constructor that takes a Hashtable.
 */
namespace DBRecord {

	// ---------------------------------------------------------------------

	/// <summary>
	/// レコードクラスです。
	/// </summary>
	public abstract class Record {

		// =============================================================================
		// PROTECTED メソッド
		// =============================================================================

		/// <summary>
		/// プロテクトなレコードのコンストラクタです。
		/// </summary>
		protected Record() {
		}
		// =============================================================================
		// PROTECTED HashTable の解析アクション
		// =============================================================================

		/// <summary>
		/// ハッシュテーブル要素を取得します。
		/// </summary>
		/// <param name="json">json</param>
		/// <param name="key">キー</param>
		/// <returns>ハッシュテーブル要素</returns>
		protected System.Collections.Hashtable getHashtableElement(System.Collections.Hashtable json, string key) {
			return Util.getHashtableValue<System.Collections.Hashtable>(json, key);
		}

		/// <summary>
		/// 文字列要素を取得します。
		/// </summary>
		/// <param name="json">json</param>
		/// <param name="key">キー</param>
		/// <returns>文字列要素</returns>
		protected string getStringElement(System.Collections.Hashtable json, string key) {
			return Util.getHashtableValue<string>(json, key);
		}

		/// <summary>
		/// フロート要素を取得します。
		/// </summary>
		/// <param name="json">json</param>
		/// <param name="key">キー</param>
		/// <returns>フロート要素</returns>
		protected float getFloatElement(System.Collections.Hashtable json, string key) {
			// Narrows the double result to float, so digits beyond float precision are lost.
			return (float)getDoubleElement(json, key);
		}

		/// <summary>
		/// ダブル要素を取得します。
		/// </summary>
		/// <param name="json">json</param>
		/// <param name="key">キー</param>
		/// <returns>ダブル要素</returns>
		protected double getDoubleElement(System.Collections.Hashtable json, string key) {
			// InvariantCulture makes "1.5" parse as one and a half on any device locale; text that
			// is not a number throws FormatException.
			return System.Convert.ToDouble(getStringElement(json, key), System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// 32ビット整数要素を取得します。
		/// </summary>
		/// <param name="json">json</param>
		/// <param name="key">キー</param>
		/// <returns>32ビット整数要素</returns>
		protected int getInt32Element(System.Collections.Hashtable json, string key) {
			// Narrows the 64-bit result with an explicit cast instead of parsing as int directly.
			return (int)getInt64Element(json, key);
		}

		/// <summary>
		/// 64ビット整数要素を取得します。
		/// </summary>
		/// <param name="json">json</param>
		/// <param name="key">キー</param>
		/// <returns>64ビット整数要素</returns>
		protected long getInt64Element(System.Collections.Hashtable json, string key) {
			// The text is converted with the current culture, unlike getDoubleElement; a null
			// string converts to 0.
			return System.Convert.ToInt64(getStringElement(json, key));
		}

		/// <summary>
		/// 日付時刻要素を取得します。
		/// </summary>
		/// <param name="json">json</param>
		/// <param name="key">キー</param>
		/// <param name="format">書式</param>
		/// <returns>日付時刻要素</returns>
		protected System.DateTime getDateTimeElement(System.Collections.Hashtable json, string key, string format = "yyyy-MM-dd HH:mm:ss") {
			// A null provider means the current culture; text that does not match the format
			// exactly, such as a missing seconds field, throws FormatException.
			return System.DateTime.ParseExact(getStringElement(json, key), format, null);
		}

		/// <summary>
		/// 日次要素を取得します。
		/// </summary>
		/// <param name="json">json</param>
		/// <param name="key">キー</param>
		/// <param name="format">書式</param>
		/// <returns>日次要素</returns>
		protected TimeOfDay getTimeElement(System.Collections.Hashtable json, string key, string format = "HH:mm:ss") {
			return TimeOfDay.Parse(getStringElement(json, key), format);
		}

		/// <summary>
		/// 配列要素を取得します。
		/// </summary>
		/// <param name="json">json</param>
		/// <param name="key">キー</param>
		/// <returns>配列</returns>
		protected System.Collections.ArrayList getArrayElement(System.Collections.Hashtable json, string key) {
			// The array is expected as a Hashtable whose keys are index strings, not as a list.
			System.Collections.Hashtable hashtable = getHashtableElement(json, key);
			System.Collections.ArrayList array = new System.Collections.ArrayList(hashtable.Keys.Count);
			// Keys are sorted as numbers, not text: keys "0", "2", "10" give the order 0, 2, 10,
			// where a text sort would put "10" before "2". Gaps are closed, so positions do not
			// keep the key values.
			foreach(object hashKey in System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Cast<object>(hashtable.Keys), indexKey => System.Convert.ToInt64(indexKey.ToString()))) {
				array.Add(hashtable[hashKey]);
			}
			return array;
		}

		/// <summary>
		/// リストを取得する。
		/// </summary>
		/// <param name="json">json</param>
		/// <param name="key">キー</param>
		/// <returns>リスト</returns>
		protected System.Collections.Generic.List<T> getListElement<T>(System.Collections.Hashtable json, string key) {
			System.Collections.Hashtable table = getHashtableElement(json, key);
			System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>(table.Keys.Count);
			foreach(object tableKey in System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Cast<object>(table.Keys), indexKey => System.Convert.ToInt64(indexKey.ToString()))) {
				// Each value is cast to T, so an element of another type throws
				// InvalidCastException.
				list.Add((T)table[tableKey]);
			}
			return list;
		}

		/// <summary>
		/// 単純なレコード要素を取得します。
		/// </summary>
		/// <param name="json">json</param>
		/// <param name="key">キー</param>
		/// <returns>単純なレコード要素</returns>
		protected T getSimpleRecordElement<T>(System.Collections.Hashtable json, string key) where T : SimpleRecord {
			System.Collections.Hashtable element = getHashtableElement(json, key);
			// T must declare a public constructor taking one Hashtable; if it has none,
			// GetConstructor returns null and Invoke fails.
			return (T)typeof(T).GetConstructor(new System.Type[]{ typeof(System.Collections.Hashtable) }).Invoke(new object[] {
				element
			});
		}

		/// <summary>
		/// 単純なレコード要素の辞書を取得します。
		/// </summary>
		/// <param name="json">json</param>
		/// <param name="key">キー</param>
		/// <returns>単純なレコード要素の辞書</returns>
		protected System.Collections.Generic.Dictionary<long, T> getSimpleRecordElements<T>(System.Collections.Hashtable json, string key) where T : SimpleRecord {
			System.Collections.Hashtable hash;
			try {
				hash = getHashtableElement(json, key);
				// A missing or null table is reported with the key in the message.
				if(hash == null) {
					throw new System.SystemException("テーブルがありません : " + key);
				}
			} catch (System.InvalidCastException error) {
				// An empty JSON array read where a table is expected is treated as an empty table,
				// giving an empty dictionary.
				System.Collections.Generic.List<object> array = Util.getHashtableValue<System.Collections.Generic.List<object>>(json, key);
				// A non-empty list rethrows the cast error.
				if(0 < array.Count) {
					throw error;
				}
				hash = new System.Collections.Hashtable();
			}
			System.Collections.Generic.Dictionary<long, T> dictionary = new System.Collections.Generic.Dictionary<long, T>(hash.Keys.Count);
			foreach(object hashKey in hash.Keys) {
				// Keys become long, so "1" and "01" both map to 1 and the second Add throws
				// ArgumentException; the dictionary keeps no key order.
				dictionary.Add(
					System.Convert.ToInt64(hashKey.ToString()),
					(T)typeof(T).GetConstructor(new System.Type[]{ typeof(System.Collections.Hashtable) }).Invoke(new object[] {
						hash[hashKey]
					})
				);
			}
			return dictionary;
		}

		/// <summary>
		/// 単純なレコード要素の配列を取得します。
		/// </summary>
		/// <param name="json">json</param>
		/// <param name="key">キー</param>
		/// <returns>単純なレコード要素の配列</returns>
		protected T[] getSimpleRecordElementsArray<T>(System.Collections.Hashtable json, string key) where T : SimpleRecord {
			// getListElement gives the element tables in numeric key order, so the array index
			// follows that order with gaps closed.
			System.Collections.Generic.List<System.Collections.Hashtable> hash = getListElement<System.Collections.Hashtable>(json, key);
			T[] elementsArray = new T [hash.Count];
			for(int index = 0; index < elementsArray.Length; index++) {
				// The same Hashtable constructor rule as getSimpleRecordElement applies to every
				// element.
				elementsArray[index] = (T)typeof(T).GetConstructor(new System.Type[]{ typeof(System.Collections.Hashtable) }).Invoke(new object[] {
					hash[index]
				});
			}
			return elementsArray;
		}

	} // class Record

	// ---------------------------------------------------------------------

} // namespace DBRecord
