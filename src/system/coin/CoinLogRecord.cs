using bririlin.unity.util;

namespace system.coin
{
	/// <summary>
	/// One change of the ticket count: when, why (an index of MyCoin.LOGTYPENAMES) and the count
	/// before and after.
	/// </summary>
	public class CoinLogRecord
	{
		public SecureLong Time;
		public SecureInt Type;
		public SecureInt Before;
		public SecureInt After;

		public CoinLogRecord(long time, int type, int before, int after)
		{
			Time = new SecureLong(time);
			Type = new SecureInt(type);
			Before = new SecureInt(before);
			After = new SecureInt(after);
		}
	}
}
