/*
 * Wraps one login reward row, exposing the bonus id, day number, comment and image file name as
 * typed reads of the row's hashtable through the InfoRecord element getters.
 */
using System.Collections;

namespace DBRecord{
	public sealed class LoginRewardInfo : InfoRecord{
		public LoginRewardInfo(Hashtable json) : base(json){}

		// カラム名: [login_bonus_info_id ]
		public long loginBonusInfoId{
			get{ return getInt64Element("login_bonus_info_id"); }
		}

		// カラム名: [day ]
		// 説明: 日にち
		public int day{
			get{ return getInt32Element("day"); }
		}

		// カラム名: [comment ]
		public string comment{
			get{ return getStringElement("comment"); }
		}

		// カラム名: [image_filename ]
		public string imageFilename{
			get{ return getStringElement("image_filename"); }
		}
	}
}
