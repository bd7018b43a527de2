/*
 * Stores one API name together with its JSON payload, kept as an unparsed string.
 */
namespace DBRecord
{
	public class trnUserResponse
	{
		public int id;
		public int player_data_id;
		public string api_name;
		public string json_data;
		public string created;
		public string modified;
	}
}
