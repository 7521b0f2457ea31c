/*
 * Exercises the save blocks of tickets and friends, and the ticket purchase path, on the
 * singletons MyCoin, MyBilling and MyFriend. Each test calls Init first because the singletons
 * keep their state between tests. The purchase tests rebuild AppData's save from its defaults and
 * switch AppStore's paid answer on. They switch it back in finally, so a failed assertion does not
 * leave later tests being paid.
 */
using bririlin.unity.util;
using main;
using system.billing;
using system.billing.ui;
using system.coin;
using system.friend;
using system.friend.ui;
using Xunit;

namespace Game.Tests
{
	[Collection("InProcess")]
	public class SystemTests
	{
		private static readonly string[] TICKET_800 = { "21", "1100", "ticket_800_case0", "ﾁｹｯﾄ|枚|枚ｾｯﾄ", "buy", "0", "" };

		[Fact]
		public void TicketsAddedSpentAndCappedSurviveSaveAndLoad()
		{
			MyCoin coin = MyCoin.GetInstance();
			coin.Init();
			coin.AddCoin(500, null, 0, new int[0]);
			coin.AddCoin(800, new BillingItem(TICKET_800), 2, new int[0]);
			coin.UseCoin(300, 0, new int[0]);
			coin.AddCoin(MyBilling.TICKET_MAX, null, 0, new int[0]);
			coin.AddCoin(1, null, 0, new int[0]);
			// Worked through: 500 + 800 = 1,300, and spending 300 leaves 1,000. Adding TICKET_MAX
			// stops at the cap, and adding 1 more changes nothing.
			Assert.Equal(MyBilling.TICKET_MAX, coin.GetCoin());

			// Both blocks are taken before Init clears the singleton, then loaded back with the
			// system block first and the game block second.
			byte[] system = coin.Write();
			byte[] game = coin.WriteGame();
			coin.Init();
			coin.Load(system);
			coin.LoadGame(game);

			Assert.Equal(MyBilling.TICKET_MAX, coin.GetCoin());
			CoinSet bought = coin.GetCoinList().Find(s => s.ItemId.Get() == 21);
			// The 300 spent came out of the 800 bought, leaving 500 of item 21.
			Assert.Equal(500, bought.Num.Get());
			// Four entries: the two adds, the use and the capped add. The add of 1 at the cap left
			// no entry.
			Assert.Equal(4, coin.GetLog().Count);
			Assert.Equal(1000, coin.GetLog()[3].Before.Get());
			Assert.Equal(MyBilling.TICKET_MAX, coin.GetLog()[3].After.Get());
			// A new game keeps the bought tickets only.
			coin.NewGame(false);
			Assert.Equal(500, coin.GetCoin());
		}

		// Needs the whole program (MyBilling starts from the application and AppData).
		[Fact]
		public void TicketPurchaseGrantsOnlyWhenTheStoreAnswersPaid()
		{
			AppData apdat = AppData.GetInstance();
			apdat.save_ = new SecureProperty(AppData.defSaveP_, AppData.defSaveI_, AppData.defSaveL_, AppData.defSaveS_, AppData.defSaveB_);
			MyCoin coin = MyCoin.GetInstance();
			coin.Init();
			MyBilling billing = MyBilling.GetInstance();
			billing.Init();
			BillingItem item = billing.GetItem(21);

			// With the paid answer off, Purchase returns false and grants nothing.
			Assert.False(billing.Purchase(item));
			Assert.Equal(0, coin.GetCoin());

			bririlin.unity.billing.AppStore.SetPaidAnswer(true);
			try
			{
				Assert.True(billing.Purchase(item));
			}
			finally
			{
				bririlin.unity.billing.AppStore.SetPaidAnswer(false);
			}
			Assert.Equal(800, item.GetProvisionValue());
			Assert.Equal(800, coin.GetCoin());
			// Once the 800 tickets are granted, nothing is left waiting to be consumed.
			Assert.False(billing.CheckNextConsume());
		}

		[Fact]
		public void FriendBlocksReadBackWhatWasWritten()
		{
			MyFriend myFriend = MyFriend.GetInstance();
			myFriend.Init();
			myFriend.Load(null);
			Friend friend = new Friend();
			friend.friendId_ = new SecureString("1234");
			friend.name_ = new SecureString("ﾀﾛｳ\b");
			friend.friend_state_ = new SecureInt(Friend.FRIENDSTATE_SHINSEI_SARETA);
			friend.buki_ = new SecureInt(7);
			friend.flag_ = new SecureInt(Friend.FLAG_BONUS_BATTLE);
			myFriend.friends_.AddElement(friend);
			myFriend.SetFriendName("ﾊﾅｺ");

			byte[] system = myFriend.Write();
			byte[] game = myFriend.WriteGame();
			myFriend.Init();
			myFriend.Load(null);
			// The name is empty after Load(null), so the name checked below can only come from the
			// system block.
			Assert.Equal(string.Empty, myFriend.GetFriendName());
			myFriend.Load(system);
			myFriend.LoadGame(game);

			Friend read = myFriend.GetFriend(1234L);
			// Load built new Friend objects instead of keeping the one added above; the name with
			// a control character comes back unchanged.
			Assert.NotSame(friend, read);
			Assert.Equal("ﾀﾛｳ\b", SecureString.ToString(read.name_));
			Assert.Equal(7, read.buki_.Get());
			Assert.Equal(1, myFriend.GetFrienShinseiSaremashitaNum());
			Assert.Equal(0, myFriend.GetFriendNum());
			Assert.True(myFriend.ExistFriendRiyouSaremashita());
			Assert.Equal("ﾊﾅｺ", myFriend.GetFriendName());
			// SetFriendName set changed_, which FriendForm's TYPE_UPDATE reads to register the
			// entry again.
			Assert.True(FriendData.GetInstance().changed_);
			Assert.False(FriendData.IsEffectiveRegistName("a|b"));
		}

		// Needs the whole program (MyBilling starts from the application and AppData).
		[Fact]
		public void PaidTicketsPastTheCapWaitAtTheStoreUntilThereIsRoom()
		{
			AppData apdat = AppData.GetInstance();
			apdat.save_ = new SecureProperty(AppData.defSaveP_, AppData.defSaveI_, AppData.defSaveL_, AppData.defSaveS_, AppData.defSaveB_);
			MyCoin.GetInstance().Init();
			MyBilling billing = MyBilling.GetInstance();
			billing.Init();
			billing.Load(null);
			apdat.AddMedal(99000, 0);

			bririlin.unity.billing.AppStore.SetPaidAnswer(true);
			try
			{
				Assert.True(billing.Purchase(billing.GetItem(22)));
			}
			finally
			{
				bririlin.unity.billing.AppStore.SetPaidAnswer(false);
			}
			// 99,000 + 1,500 would pass 99,999: the order stays unapplied at the store.
			Assert.Equal(99000, apdat.GetMedal());
			Assert.True(billing.CheckNextConsume());

			apdat.SubMedal(99000);
			// With the medals now at 0, the waiting order is applied: 0 + 1,500 = 1,500, and
			// nothing waits any more.
			billing.UpdateApplyTask(true);
			Assert.Equal(1500, apdat.GetMedal());
			Assert.False(billing.CheckNextConsume());
		}
	}
}
