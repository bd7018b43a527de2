/*
 * Links one player to a serial entry through trn_serial_id, with string timestamps.
 */
namespace DBRecord
{
    public class trnUserSerial
    {
		public int id;
		public int player_data_id;
		public int trn_serial_id;
		public string created;
		public string modified;
    }
}
