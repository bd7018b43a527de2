namespace DBRecord {

	// ---------------------------------------------------------------------

	/// <summary>
	/// 逆リストデータクラスです。
	/// </summary>
	public sealed class ReverseData : DataRecord {

		// =============================================================================
		// PUBLIC メソッド
		// =============================================================================

		/// <summary>
		/// 逆リストデータのコンストラクタです。
		/// </summary>
		/// <param name="json">JSON</param>
		public ReverseData(System.Collections.Hashtable json) : base(json) {
		}

		// -----------------------------------------------------------------------------
		// PUBLIC - 解析済みのデータ - 基本
		// -----------------------------------------------------------------------------

		/// <summary>
		/// プレイヤーデータIDを取得します。
		/// </summary>
		/// <value>プレイヤーデータID</value>
		public long playerDataId {
			get {
				return getInt64Element("player_data_id");
			}
		}

		/// <summary>
		/// TEMP_ 用のパーティデータ ID を取得します。
		/// </summary>
		/// <value>TEMP_ 用のパーティデータ ID</value>
		public int partyDataId {
			// partyDataId is read as a 32-bit integer, although playerDataId above is 64-bit. A
			// value beyond the int range cannot be held here.
			get {
				return getInt32Element("party_data_id");
			}
		}

		/// <summary>
		/// TEMP_ クラスデータ ID、01を取得します。
		/// </summary>
		/// <value>TEMP_ クラスデータ ID、01</value>
		public int cdid01 {
			// cdid01 to cdid05 read cdid_01 through cdid_05. Each property name is its key with
			// the underscore dropped, so cdid03 reads cdid_03.
			get {
				return getInt32Element("cdid_01");
			}
		}

		/// <summary>
		/// TEMP_ クラスデータ ID、02を取得します。
		/// </summary>
		/// <value>TEMP_ クラスデータ ID、02</value>
		public int cdid02 {
			get {
				return getInt32Element("cdid_02");
			}
		}

		/// <summary>
		/// TEMP_ クラスデータ ID、03を取得します。
		/// </summary>
		/// <value>TEMP_ クラスデータ ID、03</value>
		public int cdid03 {
			get {
				return getInt32Element("cdid_03");
			}
		}

		/// <summary>
		/// TEMP_ クラスデータ ID、04を取得します。
		/// </summary>
		/// <value>TEMP_ クラスデータ ID、04</value>
		public int cdid04 {
			get {
				return getInt32Element("cdid_04");
			}
		}

		/// <summary>
		/// TEMP_ クラスデータ ID、05を取得します。
		/// </summary>
		/// <value>TEMP_ クラスデータ ID、05</value>
		public int cdid05 {
			get {
				return getInt32Element("cdid_05");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、01_01を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、01_01</value>
		public int jdid0101 {
			// The jdid keys follow jdid_NN_MM, with NN from 01 to 05 and MM from 01 to 06. That
			// gives 5 × 6 = 30 properties. The first part covers the same 01 to 05 as the cdid
			// keys.
			get {
				// The property name drops both underscores, so jdid_03_04 is read by jdid0304. A
				// wrong digit in a key string still compiles and reads a different slot or a
				// missing key.
				return getInt32Element("jdid_01_01");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、01_02を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、01_02</value>
		public int jdid0102 {
			get {
				return getInt32Element("jdid_01_02");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、01_03を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、01_03</value>
		public int jdid0103 {
			get {
				return getInt32Element("jdid_01_03");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、01_04を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、01_04</value>
		public int jdid0104 {
			get {
				return getInt32Element("jdid_01_04");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、01_05を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、01_05</value>
		public int jdid0105 {
			get {
				return getInt32Element("jdid_01_05");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、01_06を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、01_06</value>
		public int jdid0106 {
			get {
				return getInt32Element("jdid_01_06");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、02_01を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、02_01</value>
		public int jdid0201 {
			// The second group starts here. Each group of six keeps the same first part and runs
			// the second part from 01 to 06.
			get {
				return getInt32Element("jdid_02_01");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、02_02を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、02_02</value>
		public int jdid0202 {
			get {
				return getInt32Element("jdid_02_02");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、02_03を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、02_03</value>
		public int jdid0203 {
			get {
				return getInt32Element("jdid_02_03");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、02_04を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、02_04</value>
		public int jdid0204 {
			get {
				return getInt32Element("jdid_02_04");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、02_05を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、02_05</value>
		public int jdid0205 {
			get {
				return getInt32Element("jdid_02_05");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、02_06を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、02_06</value>
		public int jdid0206 {
			get {
				return getInt32Element("jdid_02_06");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、03_01を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、03_01</value>
		public int jdid0301 {
			get {
				return getInt32Element("jdid_03_01");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、03_02を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、03_02</value>
		public int jdid0302 {
			get {
				return getInt32Element("jdid_03_02");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、03_03を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、03_03</value>
		public int jdid0303 {
			get {
				return getInt32Element("jdid_03_03");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、03_04を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、03_04</value>
		public int jdid0304 {
			get {
				return getInt32Element("jdid_03_04");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、03_05を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、03_05</value>
		public int jdid0305 {
			get {
				return getInt32Element("jdid_03_05");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、03_06を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、03_06</value>
		public int jdid0306 {
			get {
				return getInt32Element("jdid_03_06");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、04_01を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、04_01</value>
		public int jdid0401 {
			get {
				return getInt32Element("jdid_04_01");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、04_02を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、04_02</value>
		public int jdid0402 {
			get {
				return getInt32Element("jdid_04_02");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、04_03を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、04_03</value>
		public int jdid0403 {
			get {
				return getInt32Element("jdid_04_03");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、04_04を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、04_04</value>
		public int jdid0404 {
			get {
				return getInt32Element("jdid_04_04");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、04_05を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、04_05</value>
		public int jdid0405 {
			get {
				return getInt32Element("jdid_04_05");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、04_06を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、04_06</value>
		public int jdid0406 {
			get {
				return getInt32Element("jdid_04_06");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、05_01を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、05_01</value>
		public int jdid0501 {
			get {
				return getInt32Element("jdid_05_01");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、05_02を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、05_02</value>
		public int jdid0502 {
			get {
				return getInt32Element("jdid_05_02");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、05_03を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、05_03</value>
		public int jdid0503 {
			get {
				return getInt32Element("jdid_05_03");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、05_04を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、05_04</value>
		public int jdid0504 {
			get {
				return getInt32Element("jdid_05_04");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、05_05を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、05_05</value>
		public int jdid0505 {
			get {
				return getInt32Element("jdid_05_05");
			}
		}

		/// <summary>
		/// TEMP_ ジョブデータ ID、05_06を取得します。
		/// </summary>
		/// <value>TEMP_ ジョブデータ ID、05_06</value>
		public int jdid0506 {
			// jdid0506 is the last slot. Nothing here loops over the keys, so a sixth group would
			// need cdid06 and six more jdid properties written out by hand.
			get {
				return getInt32Element("jdid_05_06");
			}
		}

	} // class ReverseData

	// ---------------------------------------------------------------------

} // namespace DBRecord
