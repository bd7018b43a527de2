using System;
using System.Collections;

namespace DBRecord {

	/// <summary>
	/// ガチャインフォテーブル
	/// </summary>
	public sealed class GachaInfo : InfoRecord {


		/// <summary>
		/// Only hands the row to the base.
		/// </summary>
		public GachaInfo(Hashtable json) : base(json) { }

		/// <summary>
		/// ガチャ名称
		/// </summary>
		
		
		public string name {
			
			get{ return getStringElement("name");}
		}

		/// <summary>
		/// ガチャ説明文
		/// </summary>
		
		
		public string text {
			
			get{ return getStringElement("text");}
		}

		/// <summary>
		/// ガチャバナー画像ファイル名
		/// </summary>



		public string bannerImageName
		{

			get { return getStringElement("banner_image_name"); }
		}

		/// <summary>
		/// ガチャ看板画像ファイル名
		/// </summary>



		public string signboardImageName
		{

			get { return getStringElement("signboard_image_name"); }
		}

		/// <summary>
		/// ガチャコストデータタイプ
		/// </summary>
		
		
		public string costType {
			
			get{ return getStringElement("cost_type");}
		}

		/// <summary>
		/// ガチャコストアイテム固有ID
		/// </summary>
		
		
		public long costId {
			
			get{ return getInt64Element("cost_id");}
		}

		/// <summary>
		/// ガチャコスト数値
		/// </summary>
		
		
		public int costNum {
			
			get{ return getInt32Element("cost_num");}
		}

		/// <summary>
		/// ガチャ要素グループインフォID
		/// </summary>
		
		
		public long groupId {
			
			get{ return getInt64Element("group_id");}
		}

		/// <summary>
		/// 挑戦回数記録フラグ
		/// </summary>
		
		
		public bool recordLottery {
			
			// Stored as an integer. Any nonzero value reads as true.
			get{ return (getInt32Element("record_lottery") != 0);}
		}

		/// <summary>
		/// ガチャ 1回で実行できるMax回数
		/// </summary>
		
		
		public int oneExeMax {
			
			get{ return getInt32Element("one_exe_max");}
		}

		/// <summary>
		/// ガチャ 累積のMax回数
		/// </summary>
		
		
		public int totalExeMax {
			
			get{ return getInt32Element("total_exe_max");}
		}

		/// <summary>
		/// 抽選数
		/// </summary>
		
		
		public int lotteryNum {
			
			get{ return getInt32Element("lottery_num");}
		}

		/// <summary>
		/// 追加ガチャ要素インフォID
		/// </summary>
		
		
		public long addGachaElementInfoId {
			
			get{ return getInt64Element("add_gacha_element_info_id");}
		}

		/// <summary>
		/// 挑戦回数リセット時間
		/// </summary>
		
		
		public TimeOfDay recordResetTime {
			
			// Time of day only: the HH:mm:ss pattern has no date part.
			get{ return getTimeElement("record_reset_time", "HH:mm:ss");}
		}

		/// <summary>
		/// ステップアップ時後続ガチャID
		/// </summary>
		
		
		public long stepupNextGachaInfoId {
			
			get{ return getInt64Element("stepup_next_gacha_info_id");}
		}

		/// <summary>
		/// ステップアップ時前続ガチャID
		/// </summary>
		
		
		public long stepupPrevGachaInfoId {
			
			get{ return getInt64Element("stepup_prev_gacha_info_id");}
		}

		/// <summary>
		/// ガチャ開始日時
		/// </summary>
		
		
		public System.DateTime startSeason {
			
			// A full date and time. startTime and endTime below are times of day in a separate
			// format, so the two kinds are read separately.
			get{ return getDateTimeElement("start_season", "yyyy-MM-dd HH:mm:ss");}
		}

		/// <summary>
		/// ガチャ終了日時
		/// </summary>
		
		
		public System.DateTime endSeason {
			
			get{ return getDateTimeElement("end_season", "yyyy-MM-dd HH:mm:ss");}
		}

		/// <summary>
		/// ガチャ開催開始時間
		/// </summary>
		
		
		public TimeOfDay startTime {
			
			get{ return getTimeElement("start_time", "HH:mm:ss");}
		}

		/// <summary>
		/// ガチャ開催終了時間
		/// </summary>
		
		
		public TimeOfDay endTime {
			
			get{ return getTimeElement("end_time", "HH:mm:ss");}
		}

		/// <summary>
		/// ガチャ出現曜日 日曜
		/// </summary>



		public bool showWeekSun
		{

			// Each weekday is its own int column. A nonzero value reads as true, so 2 also gives
			// true.
			get { return (getInt32Element("show_week_sun") != 0); }
		}

		/// <summary>
		/// ガチャ出現曜日 月曜
		/// </summary>



		public bool showWeekMon
		{

			get { return (getInt32Element("show_week_mon") != 0); }
		}

		/// <summary>
		/// ガチャ出現曜日 火曜
		/// </summary>



		public bool showWeekTue
		{

			get { return (getInt32Element("show_week_tue") != 0); }
		}

		/// <summary>
		/// ガチャ出現曜日 水曜
		/// </summary>



		public bool showWeekWed
		{

			get { return (getInt32Element("show_week_wed") != 0); }
		}

		/// <summary>
		/// ガチャ出現曜日 木曜
		/// </summary>



		public bool showWeekTur
		{

			// Only the key string is matched against the column name. The property name can
			// change, but the key must stay as written.
			get { return (getInt32Element("show_week_tur") != 0); }
		}

		/// <summary>
		/// ガチャ出現曜日 金曜
		/// </summary>



		public bool showWeekFri
		{

			get { return (getInt32Element("show_week_fri") != 0); }
		}

		/// <summary>
		/// ガチャ出現曜日 土曜
		/// </summary>



		public bool showWeekSat
		{

			get { return (getInt32Element("show_week_sat") != 0); }
		}

		/// <summary>
		/// 文字列の色
		/// </summary>



		public string fontColor
		{

			// The colour is kept as a string. No colour parsing happens here.
			get { return getStringElement("font_color"); }
		}

		/// <summary>
		/// イメージID
		/// </summary>
		
		
		public string imageId {
			
			get{ return getStringElement("image_id");}
		}

	} // class
} // namespace
