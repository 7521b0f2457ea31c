// Stand-in for the phone's app store (in-app billing) behind system.billing.BillingManager: it
// lists every product at one placeholder price, and every purchase request comes back unpaid
// (the player "cancelled"), so nothing bought through it is ever granted. Only a test may call
// SetPaidAnswer(true); then each purchase comes back paid as an order {order id, product id}
// that stays in GetOrders() until it is consumed.
using System.Collections.Generic;

namespace bririlin.unity.billing
{
	public class AppStore
	{
		private static bool paid_;
		private static int orderNo_;
		private static readonly List<string[]> orders_ = new List<string[]>();
		private static readonly object lock_ = new object();

		/// <summary>
		/// For tests only: whether the purchase requests that follow come back paid.
		/// </summary>
		public static void SetPaidAnswer(bool paid)
		{
			paid_ = paid;
		}

		/// <summary>
		/// Price text as the store shows it.
		/// </summary>
		public static string GetPrice(string productId)
		{
			return "$0.99";
		}

		/// <summary>
		/// Asks the player to buy productId; the order id when paid, null when not.
		/// </summary>
		public static string Purchase(string productId)
		{
			System.Console.WriteLine("[store] purchase " + productId + (paid_ ? " paid" : " not paid"));
			if (!paid_)
			{
				return null;
			}
			lock (lock_)
			{
				string orderId = "order." + (++orderNo_);
				orders_.Add(new string[] { orderId, productId });
				return orderId;
			}
		}

		/// <summary>
		/// Paid orders not yet consumed, each {order id, product id}.
		/// </summary>
		public static string[][] GetOrders()
		{
			lock (lock_)
			{
				return orders_.ToArray();
			}
		}

		public static void Consume(string orderId)
		{
			lock (lock_)
			{
				orders_.RemoveAll(delegate(string[] o) { return o[0].Equals(orderId); });
			}
		}
	}
}
