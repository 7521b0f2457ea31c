using bririlin.unity.util;

namespace system.coin
{
	/// <summary>
	/// One lot of tickets: a purchase (ItemId is the billing item) or the free tickets of the game
	/// (ItemId -1). Num is what is left of the lot.
	/// </summary>
	public class CoinSet
	{
		/// <summary>
		/// Days a bought lot can be spent, counted from its purchase.
		/// </summary>
		public const long VALID_DAYS = 180;
		private const long DAY_MILLIS = 24L * 60 * 60 * 1000;

		public SecureInt ItemId;
		public SecureInt Num;
		public SecureLong PurchaseTime;

		public CoinSet(int itemId, int num, long purchaseTime)
		{
			ItemId = new SecureInt(itemId);
			Num = new SecureInt(num);
			PurchaseTime = new SecureLong(purchaseTime);
		}

		/// <summary>
		/// Whole days left to spend the lot, 0 once expired, -1 for free tickets (they never
		/// expire).
		/// </summary>
		public long RemainDays
		{
			get
			{
				return GetRemainDays(java.lang.JSystem.CurrentTimeMillis());
			}
		}

		public long GetRemainDays(long now)
		{
			if (ItemId.Get() == -1)
			{
				return -1;
			}
			long left = PurchaseTime.Get() + VALID_DAYS * DAY_MILLIS - now;
			if (left <= 0)
			{
				return 0;
			}
			return (left + DAY_MILLIS - 1) / DAY_MILLIS;
		}
	}
}
