using System.Collections.Generic;
using bririlin.unity.util;
using java.io;
using java.lang;
using main;
using system.billing.ui;

namespace system.billing
{
	/// <summary>
	/// Paid items: the table of items, purchases through the app store, and the queue of apply
	/// tasks that grant (or revoke) them in the game. A purchase becomes a task, the game applies
	/// the task (ExecuteApplyTask, overridden by the game), and Provisioning then records it and
	/// consumes it at the store, so each order is applied once.
	/// The system save holds the queue, the applied orders and the orders not yet registered with
	/// the server; the game save holds the products provisioned in that game.
	/// </summary>
	public class BillingManager
	{
		protected static BillingManager instance_;
		public static SecureString BASE64_PUBLIC_KEY;

		private List<BillingItem> items_ = new List<BillingItem>();
		private string consumeType_;
		private string[] skus_;
		private bool itemsLoaded_;
		private List<ApplyTask> tasks_ = new List<ApplyTask>();
		private List<string> applied_ = new List<string>();
		private List<string> unregistered_ = new List<string>();
		private List<string> devicePurchased_ = new List<string>();
		private List<string> provisioned_ = new List<string>();

		protected BillingManager()
		{
		}

		public static BillingManager GetInstance()
		{
			return instance_;
		}

		/// <summary>
		/// table rows are described in BillingItem. Products of consumeType are consumed at the
		/// store when applied (bought again and again); skus are the product ids asked from the
		/// store, null for all of the table.
		/// </summary>
		public void Init(string[][] table, string consumeType, string[] skus)
		{
			items_ = new List<BillingItem>();
			for (int i = 0; i < table.Length; i++)
			{
				items_.Add(new BillingItem(table[i]));
			}
			consumeType_ = consumeType;
			skus_ = skus;
			itemsLoaded_ = false;
		}

		public BillingItem GetItem(int id)
		{
			for (int i = 0; i < items_.Count; i++)
			{
				if (items_[i].GetId() == id)
				{
					return items_[i];
				}
			}
			return null;
		}

		private BillingItem GetItem(string productId)
		{
			for (int i = 0; i < items_.Count; i++)
			{
				if (items_[i].GetProductId().Equals(productId))
				{
					return items_[i];
				}
			}
			return null;
		}

		public List<BillingItem> GetItems()
		{
			return items_;
		}

		/// <summary>
		/// Asks the store for the price of each item; done once unless forced. Throws when the
		/// store cannot be reached.
		/// </summary>
		public void UpdateBillingItems(bool force)
		{
			if (itemsLoaded_ && !force)
			{
				return;
			}
			for (int i = 0; i < items_.Count; i++)
			{
				BillingItem item = items_[i];
				if (skus_ != null && System.Array.IndexOf(skus_, item.GetProductId()) < 0)
				{
					continue;
				}
				item.price_ = bririlin.unity.billing.AppStore.GetPrice(item.GetProductId());
			}
			itemsLoaded_ = true;
		}

		/// <summary>
		/// Buys item at the store. An unpaid answer changes nothing and gives false; a paid one is
		/// queued as a task and applied at once when a game is being played.
		/// </summary>
		public bool Purchase(BillingItem item)
		{
			if (bririlin.unity.billing.AppStore.Purchase(item.GetProductId()) == null)
			{
				return false;
			}
			RegistApplyTask(false);
			UpdateApplyTask(true);
			return true;
		}

		/// <summary>
		/// Whether the store holds paid orders that are not applied yet.
		/// </summary>
		public bool CheckNextConsume()
		{
			string[][] orders = bririlin.unity.billing.AppStore.GetOrders();
			for (int i = 0; i < orders.Length; i++)
			{
				if (!applied_.Contains(orders[i][0]) && GetItem(orders[i][1]) != null)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Queues a task for each paid order at the store that is neither applied nor queued.
		/// notice makes the game show the grant when it applies it.
		/// </summary>
		public void RegistApplyTask(bool notice)
		{
			lock (this)
			{
				string[][] orders = bririlin.unity.billing.AppStore.GetOrders();
				for (int i = 0; i < orders.Length; i++)
				{
					string orderId = orders[i][0];
					BillingItem item = GetItem(orders[i][1]);
					if (item == null || applied_.Contains(orderId) || FindTask(orderId) != null)
					{
						continue;
					}
					tasks_.Add(new ApplyTask(ApplyTask.TYPE_PROVISION, orderId, item, notice));
					unregistered_.Add(orderId + "|" + item.GetProductId());
				}
			}
		}

		/// <summary>
		/// With apply unset, loads the server's gifts into the queue (throws when the server
		/// cannot be reached). With apply set, applies the queue in order while a game is being
		/// played; a task the game refuses stays queued, and the tasks behind it wait.
		/// </summary>
		public void UpdateApplyTask(bool apply)
		{
			lock (this)
			{
				if (!apply)
				{
					ConnectGift();
					return;
				}
				if (!CheckPlayingGame())
				{
					return;
				}
				while (tasks_.Count > 0)
				{
					ApplyTask task = tasks_[0];
					if (!ExecuteApplyTask(task))
					{
						return;
					}
					tasks_.Remove(task);
					if (task.orderId_ != null && !applied_.Contains(task.orderId_))
					{
						applied_.Add(task.orderId_);
					}
				}
			}
		}

		/// <summary>
		/// Sends the orders not yet registered ("order id|product id") to the server; each one
		/// the server accepts is dropped from the list.
		/// </summary>
		public void ConnectRegistMarketPurchase()
		{
			while (unregistered_.Count > 0)
			{
				string[] s = unregistered_[0].Split('|');
				system.friend.MyFriend.CallCgi("billing/regist", "order=" + s[0] + "&product=" + s[1]);
				unregistered_.RemoveAt(0);
			}
		}

		/// <summary>
		/// Applies the task in the game; the game's override decides. Returns false to keep the
		/// task queued.
		/// </summary>
		public virtual bool ExecuteApplyTask(ApplyTask task)
		{
			Provisioning(task);
			return true;
		}

		/// <summary>
		/// Records a grant: the product counts as provisioned in this game and on this device, and
		/// a consumable order is consumed at the store.
		/// </summary>
		public virtual void Provisioning(ApplyTask task)
		{
			if (task.item_ != null)
			{
				string productId = task.item_.GetProductId();
				if (!provisioned_.Contains(productId))
				{
					provisioned_.Add(productId);
				}
				if (!devicePurchased_.Contains(productId))
				{
					devicePurchased_.Add(productId);
				}
				if (task.orderId_ != null && task.item_.GetProvisionType().Equals(consumeType_))
				{
					bririlin.unity.billing.AppStore.Consume(task.orderId_);
				}
			}
			Save();
		}

		/// <summary>
		/// Records a revocation: the product no longer counts as provisioned.
		/// </summary>
		public virtual void Cancel(ApplyTask task)
		{
			if (task.item_ != null)
			{
				provisioned_.Remove(task.item_.GetProductId());
				devicePurchased_.Remove(task.item_.GetProductId());
			}
			Save();
		}

		/// <summary>
		/// A game is being played when a game save is loaded.
		/// </summary>
		public virtual bool CheckPlayingGame()
		{
			AppData apdat = AppData.GetInstance();
			return apdat != null && apdat.save_ != null;
		}

		public bool CheckProvision(string productId, bool device)
		{
			return device ? devicePurchased_.Contains(productId) : provisioned_.Contains(productId);
		}

		public void Finish()
		{
			itemsLoaded_ = false;
		}

		public void Load(byte[] data)
		{
			tasks_ = new List<ApplyTask>();
			applied_ = new List<string>();
			unregistered_ = new List<string>();
			devicePurchased_ = new List<string>();
			if (data == null || data.Length == 0)
			{
				return;
			}
			ByteArrayInputStream stream = new ByteArrayInputStream(data);
			int n = StreamUtil.ReadInt(stream);
			for (int i = 0; i < n; i++)
			{
				ApplyTask task = ApplyTask.Deserialize(stream, this);
				if (task != null)
				{
					tasks_.Add(task);
				}
			}
			ReadStrings(stream, applied_);
			ReadStrings(stream, unregistered_);
			ReadStrings(stream, devicePurchased_);
		}

		public byte[] Write()
		{
			ByteArrayOutputStream os = new ByteArrayOutputStream();
			StreamUtil.WriteInt(os, tasks_.Count);
			for (int i = 0; i < tasks_.Count; i++)
			{
				tasks_[i].Serialize(os);
			}
			WriteStrings(os, applied_);
			WriteStrings(os, unregistered_);
			WriteStrings(os, devicePurchased_);
			return os.ToByteArray();
		}

		/// <summary>
		/// take carries this game's provisioned products into the new game.
		/// </summary>
		public void NewGame(bool take)
		{
			if (!take)
			{
				provisioned_ = new List<string>();
			}
		}

		public void LoadGame(byte[] data)
		{
			provisioned_ = new List<string>();
			if (data == null || data.Length == 0)
			{
				return;
			}
			ReadStrings(new ByteArrayInputStream(data), provisioned_);
		}

		public byte[] WriteGame()
		{
			ByteArrayOutputStream os = new ByteArrayOutputStream();
			WriteStrings(os, provisioned_);
			return os.ToByteArray();
		}

		private ApplyTask FindTask(string orderId)
		{
			for (int i = 0; i < tasks_.Count; i++)
			{
				if (orderId.Equals(tasks_[i].orderId_))
				{
					return tasks_[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Gifts from the server, one a line: "id|type|value|talk chara id|talk text". Each gift
		/// is queued once.
		/// </summary>
		private void ConnectGift()
		{
			if (!BririlinService.GetInstance().IsLogin())
			{
				return;
			}
			string[] lines = system.friend.MyFriend.ReadLines(system.friend.MyFriend.CallCgi("billing/gift", string.Empty));
			for (int i = 0; i < lines.Length; i++)
			{
				string[] s = lines[i].Split('|');
				if (s.Length < 5 || applied_.Contains(s[0]) || FindTask(s[0]) != null)
				{
					continue;
				}
				string talk = java.net.URLDecoder.Decode(s[4]);
				tasks_.Add(new ApplyTask(s[0], s[1], JInteger.ParseInt(s[2]), JInteger.ParseInt(s[3]), talk.Length > 0 ? talk : null));
			}
		}

		private void Save()
		{
			try
			{
				BririlinService.GetInstance().Save();
			}
			catch (System.Exception e)
			{
				if (bririlin.common.cfg.Config.PRINT)
				{
					Log.Info(e);
				}
			}
		}

		private static void ReadStrings(InputStream stream, List<string> list)
		{
			int n = StreamUtil.ReadInt(stream);
			for (int i = 0; i < n; i++)
			{
				list.Add(StreamUtil.ReadString(stream));
			}
		}

		private static void WriteStrings(OutputStream os, List<string> list)
		{
			StreamUtil.WriteInt(os, list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				StreamUtil.WriteString(os, list[i]);
			}
		}
	}
}
