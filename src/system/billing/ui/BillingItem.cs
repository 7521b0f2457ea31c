using java.lang;
using system.billing;

namespace system.billing.ui
{
	/// <summary>
	/// One row of the billing table: {item id, flags, product id, name, button text, "1" for a
	/// subscription, description}. The product id reads "type_value_..." ("ticket_200_case0" gives
	/// 200 tickets). The price comes from the store once the item list is loaded.
	/// </summary>
	public class BillingItem
	{
		private int id_;
		private string productId_;
		private string name_;
		private string button_;
		private string description_;
		private string provisionType_;
		private int provisionValue_;
		internal string price_;

		public BillingItem(string[] row)
		{
			id_ = JInteger.ParseInt(row[0]);
			productId_ = row[2];
			name_ = row[3];
			button_ = row[4];
			description_ = row[6];
			string[] s = productId_.Split('_');
			provisionType_ = s[0];
			provisionValue_ = s.Length > 1 ? JInteger.ParseInt(s[1]) : 0;
		}

		public int GetId()
		{
			return id_;
		}

		public string GetProductId()
		{
			return productId_;
		}

		/// <summary>
		/// A name "name|counter|set" is built around the value: "ﾁｹｯﾄ|枚|枚ｾｯﾄ" gives "ﾁｹｯﾄ200枚ｾｯﾄ";
		/// with no counter word ("Tickets||Tickets") it gives "200 Tickets".
		/// </summary>
		public string GetName()
		{
			string[] s = name_.Split('|');
			if (s.Length < 3)
			{
				return name_;
			}
			if (s[1].Length == 0)
			{
				return provisionValue_ + " " + s[2];
			}
			return s[0] + provisionValue_ + s[2];
		}

		public string GetButtonText()
		{
			return button_;
		}

		public string GetDescription()
		{
			return description_;
		}

		public string GetProvisionType()
		{
			return provisionType_;
		}

		public int GetProvisionValue()
		{
			return provisionValue_;
		}

		/// <summary>
		/// The store's price text, or null while the item list is not loaded.
		/// </summary>
		public string GetPrice()
		{
			return price_;
		}

		/// <summary>
		/// Whether this item was provisioned in the current game; with device set, whether it was
		/// ever provisioned on this device.
		/// </summary>
		public bool CheckProvision(bool device)
		{
			return BillingManager.GetInstance().CheckProvision(productId_, device);
		}
	}
}
