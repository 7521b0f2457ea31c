using bririlin.unity.util;
using java.io;
using system.billing.ui;

namespace system.billing
{
	/// <summary>
	/// A grant (type 0) or a revocation (type 1) waiting to be applied to the game: a store
	/// purchase of item_, or a gift from the server, which may come with a talk. orderId_ names
	/// the purchase or gift so it is applied only once.
	/// </summary>
	public class ApplyTask
	{
		public const int TYPE_PROVISION = 0;

		public int type_;
		public string orderId_;
		public BillingItem item_;
		public SecureString provisionType_;
		public SecureInt provisionValueI_;
		public bool notice_;
		public SecureString talkText_;
		public int talkCharaId_;
		private bool gift_;

		/// <summary>
		/// A task for a store purchase (or its revocation) of item.
		/// </summary>
		public ApplyTask(int type, string orderId, BillingItem item, bool notice)
		{
			type_ = type;
			orderId_ = orderId;
			item_ = item;
			provisionType_ = new SecureString(item.GetProvisionType());
			provisionValueI_ = new SecureInt(item.GetProvisionValue());
			notice_ = notice;
		}

		/// <summary>
		/// A gift from the server; talkText may be null.
		/// </summary>
		public ApplyTask(string orderId, string provisionType, int provisionValue, int talkCharaId, string talkText)
		{
			type_ = TYPE_PROVISION;
			orderId_ = orderId;
			provisionType_ = new SecureString(provisionType);
			provisionValueI_ = new SecureInt(provisionValue);
			talkCharaId_ = talkCharaId;
			talkText_ = talkText != null ? new SecureString(talkText) : null;
			notice_ = true;
			gift_ = true;
		}

		public bool IsGift()
		{
			return gift_;
		}

		public bool IsItem()
		{
			return item_ != null;
		}

		public void Serialize(OutputStream os)
		{
			StreamUtil.WriteInt(os, type_);
			StreamUtil.WriteString(os, orderId_);
			StreamUtil.WriteInt(os, item_ != null ? item_.GetId() : -1);
			StreamUtil.WriteString(os, SecureString.ToString(provisionType_));
			StreamUtil.WriteInt(os, provisionValueI_.Get());
			StreamUtil.WriteBoolean(os, notice_);
			StreamUtil.WriteBoolean(os, gift_);
			StreamUtil.WriteInt(os, talkCharaId_);
			StreamUtil.WriteString(os, talkText_ != null ? SecureString.ToString(talkText_) : string.Empty);
		}

		/// <summary>
		/// Reads what Serialize wrote; the item is looked up again in the manager's table
		/// (null when the table no longer has it).
		/// </summary>
		public static ApplyTask Deserialize(InputStream stream, BillingManager manager)
		{
			int type = StreamUtil.ReadInt(stream);
			string orderId = StreamUtil.ReadString(stream);
			int itemId = StreamUtil.ReadInt(stream);
			string provisionType = StreamUtil.ReadString(stream);
			int value = StreamUtil.ReadInt(stream);
			bool notice = StreamUtil.ReadBoolean(stream);
			bool gift = StreamUtil.ReadBoolean(stream);
			int talkCharaId = StreamUtil.ReadInt(stream);
			string talkText = StreamUtil.ReadString(stream);
			if (gift)
			{
				return new ApplyTask(orderId, provisionType, value, talkCharaId, talkText.Length > 0 ? talkText : null);
			}
			BillingItem item = manager.GetItem(itemId);
			return item != null ? new ApplyTask(type, orderId, item, notice) : null;
		}
	}
}
