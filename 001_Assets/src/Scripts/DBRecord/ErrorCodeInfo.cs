using System.Collections;

namespace DBRecord {

	/// <summary>
	/// エラーコードインフォテーブル
	/// </summary>
	public sealed class ErrorCodeInfo : InfoRecord {


		public ErrorCodeInfo(Hashtable json) : base(json) { }

		/// <summary>
		/// エラーコード
		/// </summary>
		
		
		public string errorCode {
			
			// The code is a string, and errorId is a separate int column. The two are read
			// independently.
			get{ return getStringElement("error_code");}
		}

		/// <summary>
		/// エラーID
		/// </summary>
		
		
		public int errorId {
			
			get{ return getInt32Element("error_id");}
		}

		/// <summary>
		/// カテゴリ
		/// </summary>
		
		
		public string category {
			
			get{ return getStringElement("category");}
		}

		/// <summary>
		/// エラーテキスト
		/// </summary>
		
		
		public string text {
			
			get{ return getStringElement("text");}
		}

	} // class
} // namespace
