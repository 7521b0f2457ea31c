using System.Collections.Generic;
using bririlin.unity.util;
using java.io;
using java.lang;
using system.billing;
using system.billing.ui;

namespace system.coin
{
	/// <summary>
	/// The player's tickets, kept in lots (CoinSet): one per purchase, spendable for
	/// CoinSet.VALID_DAYS, and one lot of free tickets. The count never goes over
	/// MyBilling.TICKET_MAX and every change is logged. Lots and log are this game's block of the
	/// game save; the system save's block holds the bought and spent counts of bought tickets not
	/// yet reported to the server.
	/// </summary>
	public class MyCoin
	{
		private const int LOGTYPE_TAKE = 4;
		public static readonly string[] LOGTYPENAMES = { "ゲーム内", "ボーナス", "購入", "取消", "引継ぎ", "プレゼント", "レビュー" };
		private const int LOG_MAX = 100;

		private static MyCoin instance_;
		private List<CoinSet> coinList_ = new List<CoinSet>();
		private List<CoinLogRecord> log_ = new List<CoinLogRecord>();
		private SecureInt unsentBuy_ = new SecureInt(0);
		private SecureInt unsentUse_ = new SecureInt(0);

		private MyCoin()
		{
		}

		public static MyCoin GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new MyCoin();
			}
			return instance_;
		}

		public void Init()
		{
			coinList_ = new List<CoinSet>();
			log_ = new List<CoinLogRecord>();
			unsentBuy_ = new SecureInt(0);
			unsentUse_ = new SecureInt(0);
		}

		/// <summary>
		/// Tickets that can be spent now: expired lots do not count.
		/// </summary>
		public int GetCoin()
		{
			long now = JSystem.CurrentTimeMillis();
			int sum = 0;
			for (int i = 0; i < coinList_.Count; i++)
			{
				if (coinList_[i].GetRemainDays(now) != 0)
				{
					sum += coinList_[i].Num.Get();
				}
			}
			return sum;
		}

		/// <summary>
		/// A bought item makes a new lot; anything else goes to the free lot. What would pass
		/// MyBilling.TICKET_MAX is not added.
		/// </summary>
		public void AddCoin(int add, BillingItem item, int logType, int[] logParams)
		{
			int before = GetCoin();
			if (add > MyBilling.TICKET_MAX - before)
			{
				add = MyBilling.TICKET_MAX - before;
			}
			if (add <= 0)
			{
				return;
			}
			long now = JSystem.CurrentTimeMillis();
			if (item != null)
			{
				coinList_.Add(new CoinSet(item.GetId(), add, now));
				unsentBuy_ = new SecureInt(unsentBuy_.Get() + add);
			}
			else
			{
				CoinSet free = GetFreeSet();
				free.Num = new SecureInt(free.Num.Get() + add);
			}
			AddLog(now, logType, before, before + add);
		}

		/// <summary>
		/// Spends bought lots first, the one that expires soonest first, then free tickets. More
		/// than is held is cut to what is held.
		/// </summary>
		public void UseCoin(int sub, int logType, int[] logParams)
		{
			int before = GetCoin();
			if (sub > before)
			{
				sub = before;
			}
			if (sub <= 0)
			{
				return;
			}
			long now = JSystem.CurrentTimeMillis();
			int rest = sub;
			for (int i = 0; i < coinList_.Count && rest > 0; i++)
			{
				CoinSet set = coinList_[i];
				if (set.GetRemainDays(now) <= 0)
				{
					continue;
				}
				int n = System.Math.Min(rest, set.Num.Get());
				set.Num = new SecureInt(set.Num.Get() - n);
				unsentUse_ = new SecureInt(unsentUse_.Get() + n);
				rest -= n;
			}
			if (rest > 0)
			{
				CoinSet free = GetFreeSet();
				free.Num = new SecureInt(free.Num.Get() - rest);
			}
			AddLog(now, logType, before, before - sub);
		}

		public List<CoinSet> GetCoinList()
		{
			return coinList_;
		}

		public List<CoinLogRecord> GetLog()
		{
			return log_;
		}

		/// <summary>
		/// Reports the bought and spent counts of bought tickets to the server's access counter
		/// and clears them. With thread the calls go on threads of their own, which drop their
		/// failures; a call made at once that fails keeps its count for the next time.
		/// </summary>
		public void SendPaymentRecord(bool thread)
		{
			try
			{
				BririlinService service = BririlinService.GetInstance();
				if (unsentBuy_.Get() > 0)
				{
					service.AccessCounter(0, "ticket_buy", unsentBuy_.Get(), thread);
					unsentBuy_ = new SecureInt(0);
				}
				if (unsentUse_.Get() > 0)
				{
					service.AccessCounter(0, "ticket_use", unsentUse_.Get(), thread);
					unsentUse_ = new SecureInt(0);
				}
			}
			catch (System.Exception e)
			{
				if (bririlin.common.cfg.Config.PRINT)
				{
					Log.Info(e);
				}
			}
		}

		public void Load(byte[] data)
		{
			unsentBuy_ = new SecureInt(0);
			unsentUse_ = new SecureInt(0);
			if (data == null || data.Length == 0)
			{
				return;
			}
			ByteArrayInputStream stream = new ByteArrayInputStream(data);
			unsentBuy_ = new SecureInt(StreamUtil.ReadInt(stream));
			unsentUse_ = new SecureInt(StreamUtil.ReadInt(stream));
		}

		public byte[] Write()
		{
			ByteArrayOutputStream os = new ByteArrayOutputStream();
			StreamUtil.WriteInt(os, unsentBuy_.Get());
			StreamUtil.WriteInt(os, unsentUse_.Get());
			return os.ToByteArray();
		}

		/// <summary>
		/// Bought lots always go on into the new game; the free tickets only when take is set.
		/// </summary>
		public void NewGame(bool take)
		{
			if (take)
			{
				return;
			}
			int before = GetCoin();
			coinList_.Remove(GetFreeSet());
			if (GetCoin() != before)
			{
				AddLog(JSystem.CurrentTimeMillis(), LOGTYPE_TAKE, before, GetCoin());
			}
		}

		public void LoadGame(byte[] data)
		{
			coinList_ = new List<CoinSet>();
			log_ = new List<CoinLogRecord>();
			if (data == null || data.Length == 0)
			{
				return;
			}
			ByteArrayInputStream stream = new ByteArrayInputStream(data);
			int n = StreamUtil.ReadInt(stream);
			for (int i = 0; i < n; i++)
			{
				int itemId = StreamUtil.ReadInt(stream);
				int num = StreamUtil.ReadInt(stream);
				coinList_.Add(new CoinSet(itemId, num, StreamUtil.ReadLong(stream)));
			}
			n = StreamUtil.ReadInt(stream);
			for (int i = 0; i < n; i++)
			{
				long time = StreamUtil.ReadLong(stream);
				int type = StreamUtil.ReadInt(stream);
				int before = StreamUtil.ReadInt(stream);
				log_.Add(new CoinLogRecord(time, type, before, StreamUtil.ReadInt(stream)));
			}
		}

		public byte[] WriteGame()
		{
			ByteArrayOutputStream os = new ByteArrayOutputStream();
			StreamUtil.WriteInt(os, coinList_.Count);
			for (int i = 0; i < coinList_.Count; i++)
			{
				StreamUtil.WriteInt(os, coinList_[i].ItemId.Get());
				StreamUtil.WriteInt(os, coinList_[i].Num.Get());
				StreamUtil.WriteLong(os, coinList_[i].PurchaseTime.Get());
			}
			StreamUtil.WriteInt(os, log_.Count);
			for (int i = 0; i < log_.Count; i++)
			{
				StreamUtil.WriteLong(os, log_[i].Time.Get());
				StreamUtil.WriteInt(os, log_[i].Type.Get());
				StreamUtil.WriteInt(os, log_[i].Before.Get());
				StreamUtil.WriteInt(os, log_[i].After.Get());
			}
			return os.ToByteArray();
		}

		private CoinSet GetFreeSet()
		{
			for (int i = 0; i < coinList_.Count; i++)
			{
				if (coinList_[i].ItemId.Get() == -1)
				{
					return coinList_[i];
				}
			}
			CoinSet free = new CoinSet(-1, 0, JSystem.CurrentTimeMillis());
			coinList_.Add(free);
			return free;
		}

		/// <summary>
		/// Keeps the newest LOG_MAX records.
		/// </summary>
		private void AddLog(long time, int type, int before, int after)
		{
			log_.Add(new CoinLogRecord(time, type, before, after));
			while (log_.Count > LOG_MAX)
			{
				log_.RemoveAt(0);
			}
		}
	}
}
