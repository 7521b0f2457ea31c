/*
 * Turns the type_ chosen by the caller into a ready pop-up. It reads the shared AppData instance
 * (save slots, master data arrays and the player's Human) along with the friend, coin, billing and
 * network singletons, and writes the results into the form's own fields. Most branches of the one
 * long if-else chain have the same shape: collect and order entries into ary1_, often a vector of
 * page vectors, and then size the scroll grid. In that grid numMaxViewH_ is listViewH_ divided by
 * the row step, which is usually listBoxHeight_ plus space_. A few branches push a child SubForm
 * or BillingForm instead, and the compose screens hand their own vectors to the child so that both
 * forms hold the same selection lists. The three network branches do their work on a JThread and
 * report back only through threadState_, th_ and pushed dialogs.
 */
using java.lang;
using java.util;
using bririlin.common;
using bririlin.common.cfg;
using bririlin.unity.form;
using bririlin.unity.ui;
using bririlin.unity.util;
using network;
using network.socket;
using system.billing;
using system.billing.ui;
using system.coin;
using system.form;
using system.friend;
using System;
namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Builds the pop-up for the current type_: it fills the lists, sets the scroll layout
		/// (view height, columns, rows, box height, spacing), sets the jingle and may start a
		/// worker thread. Per-type fields such as ary1_, ary2_, human_, value0_, value1_ and page_
		/// must already be set by the caller for types that read them. It returns true, except in
		/// two cases. PET_GOUSEI3 with no candidates returns right after pushing its follow-up
		/// dialog. FRIEND_LIST_LOBBY with no connection returns the result of Pop.
		/// </summary>
		public override bool Init()
		{
			base.Init();
			// The type is logged only when printing is enabled in the common config.
			if (bririlin.common.cfg.Config.PRINT)
			{
				bririlin.unity.util.Log.Info("SubForm.init " + this.type_, null);
			}
			// Most branches below read apdat_ directly, so AppData must already exist when Init
			// runs. Only the view-offset check tests it for null.
			this.apdat_ = main.AppData.GetInstance();
			this.canvas_ = bririlin.unity.ui.Canvas.GetInstance();
			// formMan_ is used only by the sub-form count below, which checks it for null before
			// walking the forms.
			this.formMan_ = FormManager.GetInstance();
			this.canvas_.DecideKeyState();
			// Every type that does not pick a jingle keeps -1. GET_MONEY, LEVEL_UP, NEW_BUILDING
			// and the other reward pop-ups overwrite it in their branches.
			this.jingle_ = -1;
			this.frame_ = 0;
			// sortList is scratch. SHOP_BUILDING, BUILDING_LIST, ZISSEKI_LIST, IRAI_LIST and
			// ITEM_LIST point it at one page of their list while they sort or size it.
			java.util.Vector sortList = new java.util.Vector();
			// Both soft keys come from configData_ indexed by type_, so every TYPE value needs an
			// entry there before its pop-up can open.
			MyFormEditor.SoftLabel.SOFT softleft_ = configData_[this.type_].softLeft_;
			MyFormEditor.SoftLabel.SOFT softright_ = configData_[this.type_].softRight_;
			base.SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[softleft_], MyFormEditor.SoftLabel.softLabels_[softright_], null, null);
			// The view rectangle is worked out again on every Init from the current game size, so
			// a pop-up opened after a resize gets the new width and height.
			VIEW_W = this.view_.GetGameWidth();
			// VIEW_W equals the game width here, so VIEW_X always works out to 0.
			VIEW_X = (this.view_.GetGameWidth() - VIEW_W) / 2;
			VIEW_Y = 0;
			// The top-bar offset is skipped while a battle form exists, so the view then starts at
			// the top of the screen.
			if (this.apdat_ != null && !this.apdat_.ExistForm(this.apdat_.frmBattle_))
			{
				VIEW_Y = this.apdat_.GetTopBarHeight();
			}
			// The list heights below are taken from VIEW_H. For example, a game height of 240 with
			// a 20 px top bar gives VIEW_Y 20 and VIEW_H 220. With a battle form open, VIEW_Y
			// stays 0 and VIEW_H is the full 240.
			VIEW_H = this.view_.GetGameHeight() - VIEW_Y;
			// Records the size worked out here so later code can compare against it.
			this._oldViewW = VIEW_W;
			this._oldViewH = VIEW_H;
			// The fade state is reset here, before any branch below calls StartFeedIn or
			// StartFeedInFull.
			this.ResetFeedInOut();
			// Background offscreens are reset only when this is the first sub form, meaning no
			// other form with ID 4 is open. Stacked pop-ups then do not reset them again.
			if (this.apdat_.frmGame_ != null && this.apdat_.save_ != null)
			{
				// This counts the other open forms with ID 4. The form itself is skipped, so it
				// never counts itself.
				int subFormCount = 0;
				if (this.formMan_ != null)
				{
					for (int i = 0; i < this.formMan_.GetFormsNum(); i++)
					{
						bririlin.unity.form.FormBase other = this.formMan_.GetForm(i);
						if (other != this)
						{
							if (other.GetId() == 4)
							{
								subFormCount++;
							}
						}
					}
				}
				if (subFormCount == 0)
				{
					if (this.apdat_.frmGame_ != null)
					{
						this.apdat_.frmGame_.ResetOffscreen();
					}
					if (this.apdat_.frmLobby_ != null)
					{
						this.apdat_.frmLobby_.ResetOffscreen();
					}
					if (this.apdat_.frmBattle_ != null)
					{
						this.apdat_.frmBattle_.ResetOffscreen();
					}
				}
			}
			// Types with an empty branch, such as this one, need nothing beyond the common setup
			// above and end by returning true.
			if (this.type_ == SubForm.TYPE.DIALOG)
			{
			}
			else if (this.type_ == SubForm.TYPE.MAIN_MENU)
			{
				// selectMenu_ -1 means no entry is chosen yet, and both frame counters restart at
				// 0 along with it.
				this.selectMenu_ = -1;
				this.frame_ = 0;
				this.frame2_ = 0;
				// menus_ is cleared before the AddMenu calls, and the entries follow the order of
				// those calls.
				this.menus_ = null;
				base.AddMenu(10, 1);
				base.AddMenu(12, 1);
				base.AddMenu(SubForm.MENU_TOWN_INFO, 1);
				base.AddMenu(SubForm.MENU_SHOP_TICKET, 1);
				base.AddMenu(SubForm.MENU_SHOP_GATYA, 1);
				base.AddMenu(SubForm.MENU_SHOP, 1);
				// The hint order is shuffled again each time the main menu opens.
				data.HintData.Randomize();
			}
			else if (this.type_ == SubForm.TYPE.SONOTA_MENU)
			{
				this.menus_ = null;
				base.AddMenu(1, 1);
				base.AddMenu(2, 1);
				base.AddMenu(3, 1);
				base.AddMenu(5, 1);
			}
			else if (this.type_ == SubForm.TYPE.ZITEN_MENU)
			{
				this.menus_ = null;
				base.AddMenu(49, 1);
				base.AddMenu(50, 1);
			}
			else if (this.type_ == SubForm.TYPE.SHOP_MENU)
			{
				this.menus_ = null;
				base.AddMenu(52, 1);
				base.AddMenu(SubForm.MENU_SHOP_HIROBA, 1);
			}
			else if (this.type_ == SubForm.TYPE.HIROBA_SHOP_MENU)
			{
				this.menus_ = null;
				base.AddMenu(16, 1);
				base.AddMenu(SubForm.MENU_URANAI, 1);
				base.AddMenu(27, 1);
				base.AddMenu(56, 1);
				base.AddMenu(SubForm.MENU_SHOP_GOUSEI, 1);
				base.AddMenu(55, 1);
				base.AddMenu(14, 1);
				base.AddMenu(15, 1);
				base.AddMenu(SubForm.MENU_SHOP_BUILD, 1);
				base.AddMenu(SubForm.MENU_SHOP_HUKU, 1);
			}
			else if (this.type_ == SubForm.TYPE.BATTLE_MENU)
			{
				this.menus_ = null;
				base.AddMenu(SubForm.MENU_RITAIYA, 1);
				base.AddMenu(2, 1);
			}
			else if (this.type_ == SubForm.TYPE.CONFIG)
			{
				// CONFIG, like TOCHI_HIROGERU and the other screens without a list, only starts
				// the fade-in.
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.INFO_MENU)
			{
				base.AddMenu(17, 1);
				base.AddMenu(20, 1);
				base.AddMenu(19, 1);
				base.AddMenu(SubForm.MENU_ZISSEKI, 1);
				base.AddMenu(SubForm.MENU_ZITEN, 1);
				base.AddMenu(2, 1);
				base.AddMenu(3, 1);
				base.AddMenu(5, 1);
			}
			else if (this.type_ == SubForm.TYPE.HUKUSOU_MENU)
			{
				base.AddMenu(35, 1);
				base.AddMenu(30, 1);
				base.AddMenu(31, 1);
				base.AddMenu(32, 1);
				base.AddMenu(SubForm.MENU_SHIPPO_HENKOU, 1);
			}
			else if (this.type_ == SubForm.TYPE.MANUAL)
			{
				// The manual page is laid out in a 192 by 156 text box with 4 px between lines.
				// page_ must already be a valid index into manualTexts_.
				this.textLay_ = new TextLayout();
				this.textLay_.SetSize(192f, 156f);
				this.textLay_.SetLineSpace(4);
				if (bririlin.common.cfg.Config.DEBUG)
				{
					this.textLay_.SetTextCheckSize(-1);
				}
				this.textLay_.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
				this.textLay_.SetText(this.apdat_.manualTexts_[this.page_]);
				// Flush comes after every setter and after SetText. The other text layouts in this
				// method follow the same order.
				this.textLay_.Flush();
				// Forms that show an event scene allocate 30 resource slots, put one event ID in
				// eventIds_ and call SetEvent(0). The same three steps repeat in many branches
				// below, and only the ID changes.
				this.resEvents_ = new ResourceManager[30];
				this.eventIds_ = new int[]
				{
					14
				};
				this.SetEvent(0);
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.SAVE)
			{
				// SAVE needs no list. It only builds a dialog with a fixed message and an empty
				// second string.
				this.InitDialog(MyFormBase.LT("ゲームセーブ中"), string.Empty);
			}
			else if (this.type_ == SubForm.TYPE.NEWS)
			{
			}
			else if (this.type_ == SubForm.TYPE.EVENT)
			{
				this.resEvents_ = new ResourceManager[30];
				this.SetEvent(0);
			}
			else if (this.type_ == SubForm.TYPE.SAVE_MENU)
			{
				base.AddMenu(7, 1);
				base.AddMenu(8, 1);
				base.AddMenu(9, 1);
			}
			else if (this.type_ == SubForm.TYPE.DEBUG_TIMEADVANCE)
			{
				// GetTimeElements splits the milliseconds elapsed since the time in lngs[6] into
				// the values kept in list1_.
				long timeMillis = main.AppData.GetTimeMillis(false) - (long)this.apdat_.save_.lngs[6];
				this.list1_ = main.AppData.GetTimeElements(timeMillis);
				// The stored milliseconds are shown as whole hours. For example, 7200000 gives 2.
				this.value1_ = (int)((long)this.apdat_.save_.lngs[1] / 3600000L);
			}
			else if (this.type_ == SubForm.TYPE.QUEST_MATCHING)
			{
				this.untilActiveHide_ = false;
				// lvalue_ records when matching began, read from the system clock in milliseconds.
				this.lvalue_ = java.lang.JSystem.CurrentTimeMillis();
				this.resEvents_ = new ResourceManager[30];
				this.eventIds_ = new int[]
				{
					16
				};
				this.SetEvent(0);
				// Matching runs on its own thread so the form keeps drawing. threadState_ reports
				// progress: 2 when the thread finishes or there is no connection to use, 3 on no
				// connection or on an exception. th_ is cleared in the finally block so the form
				// can tell the worker has ended.
				this.th_ = new java.lang.JThread(delegate
				{
					// The thread looks up the controller itself and uses that one reference for
					// every step, including Stop in the catch block.
					NetController net = NetController.GetInstance();
					try
					{
						if (net.IsConnectionActive())
						{
							// value0_ is sent as the matching request argument, so the caller must
							// set it before pushing this form.
							net.ConnectMatchingRequest((int)this.value0_);
							// This loop waits with no time limit for the server to leave the
							// matching-start state, checking every 10 ms.
							while (net.IsMatchingStart())
							{
								java.lang.JThread.Sleep(10L);
							}
							// If matching ends without completing, no friend info is requested at
							// all, and the code still goes on to set threadState_ to 2 below.
							if (net.IsMatchingComplete())
							{
								// This first pass only sends one info request per matched ID. The
								// pass after it only waits for the answers.
								for (int i = 0; i < net.GetQuestFriendIdsNum(); i++)
								{
									// The loop stops at once if matching is cancelled or fails
									// while friend info is being requested.
									if (!net.IsMatchingComplete())
									{
										break;
									}
									long questFriendIds = net.GetQuestFriendIds(i);
									bririlin.unity.util.Log.Info(string.Concat(new object[]
									{
										"##### クエストのマッチング処理を行います OK a ",
										i,
										" ",
										questFriendIds
									}), null);
									// The player's own ID is part of the matched list. It is
									// skipped so no info request is sent for the player.
									if (questFriendIds == MyFriend.GetInstance().GetMyFriendID())
									{
										continue;
									}
									game.Human humanFriend = net.GetHumanFriend(questFriendIds);
									if (humanFriend != null)
									{
										// The received flag is cleared before the request is sent.
										// Info left over from an earlier match therefore cannot
										// count as an answer to this one.
										humanFriend.receiveQuestFriendInfo_ = false;
									}
									bririlin.unity.util.Log.Info(string.Concat(new object[]
									{
										"##### クエストのマッチング処理を行います OK b ",
										i,
										" ",
										questFriendIds
									}), null);
									net.ConnectMatchingGetFriendInfo(questFriendIds);
								}
								// This waits for every matched friend's info for at most 32 rounds
								// of 100 ms, about 3.2 s, and then goes on whether or not all of
								// it arrived. The sleep comes before the check, so every pass
								// waits at least 100 ms.
								for (int retry = 0; retry < 32; retry++)
								{
									if (!net.IsMatchingComplete())
									{
										break;
									}
									// allReceived starts true, and any one missing friend makes it
									// false, so a single late answer keeps the wait going until
									// the round limit.
									bool allReceived = true;
									for (int k = 0; k < net.GetQuestFriendIdsNum(); k++)
									{
										long otherFriendId = net.GetQuestFriendIds(k);
										if (otherFriendId != MyFriend.GetInstance().GetMyFriendID())
										{
											game.Human otherHuman = net.GetHumanFriend(otherFriendId);
											// A friend counts as missing if no Human exists for it
											// yet or if its info flag is still false.
											if (otherHuman == null || !otherHuman.receiveQuestFriendInfo_)
											{
												allReceived = false;
												break;
											}
										}
									}
									java.lang.JThread.Sleep(100L);
									if (allReceived)
									{
										break;
									}
								}
							}
							this.threadState_ = 2;
						}
						else
						{
							this.threadState_ = 3;
						}
					}
					catch (System.Exception e)
					{
						if (bririlin.common.cfg.Config.PRINT)
						{
							bririlin.unity.util.Log.Info(e);
						}
						this.threadState_ = 3;
						// On any exception during matching the network is stopped and the message
						// is pushed as a dialog.
						net.Stop();
						this.Push(e.ToString());
					}
					finally
					{
						this.th_ = null;
					}
				});
				// threadState_ becomes 1 before Start, not after it. If it were set afterwards, a
				// thread that finished quickly could have its 2 or 3 overwritten by 1.
				this.threadState_ = 1;
				this.th_.Start();
			}
			else if (this.type_ == SubForm.TYPE.LOGIN_BONUS)
			{
				this.resEvents_ = new ResourceManager[30];
				this.eventIds_ = new int[]
				{
					8
				};
				this.SetEvent(0);
				// bonusDay is the day index from the save. The flag at 47 + bonusDay is set to 1
				// when the sysSave value is above 1 or on day 0, and to 0 otherwise.
				int bonusDay = (int)this.apdat_.save_.ints[SubForm.MENU_IRAI];
				// The flag slot moves with the day: day 0 writes slot 47, day 3 writes slot 50 and
				// day 24 writes slot 71. The save must have room up to 47 plus the highest day.
				if (this.apdat_.sysSave_.ints[SubForm.MENU_SHOP_GATYA] > 1 || bonusDay == 0)
				{
					this.apdat_.save_.ints[47 + bonusDay] = 1;
				}
				else
				{
					this.apdat_.save_.ints[47 + bonusDay] = 0;
				}
				// A new int[2] starts as {0, 0}, so a slot the day's rule does not set stays 0.
				this.list1_ = new int[2];
				// The base reward pair follows from the day. Even days give 100 in slot 0, except
				// days with a remainder of 4 modulo 5 (4, 14, 24), which give 200 and 10. Odd days
				// give 10 in slot 1, except days with a remainder of 9 modulo 10 (9, 19), which
				// give 200 and 20. For example, day 3 gives {0, 10} and day 4 gives {200, 10}.
				if (bonusDay % 2 == 0)
				{
					// Besides the days named above, day 10 gives {100, 0}, because 10 % 5 is 0,
					// and day 19 gives {200, 20}, because 19 % 10 is 9.
					this.list1_[0] = 100;
					if (bonusDay % 5 == 4)
					{
						this.list1_[0] = 200;
						this.list1_[1] = 10;
					}
				}
				else
				{
					this.list1_[1] = 10;
					if (bonusDay % 10 == 9)
					{
						this.list1_[0] = 200;
						this.list1_[1] = 20;
					}
				}
				// Scaling comes before the subscription doubling and uses integer division. Each
				// slot is multiplied by SOUBI_LIST3_W, divided by 100 and truncated, and only then
				// doubled.
				if (this.apdat_.sysSave_.ints[SubForm.MENU_SHOP_GATYA] > 1)
				{
					this.list1_[0] = this.list1_[0] * SubForm.SOUBI_LIST3_W / 100;
					this.list1_[1] = this.list1_[1] * SubForm.SOUBI_LIST3_W / 100;
				}
				if (this.apdat_.IsSubscriptionBonus())
				{
					// Doubling comes after any scaling. Without scaling, day 10 becomes {200, 0}
					// under a subscription bonus.
					this.list1_[0] *= 2;
					this.list1_[1] *= 2;
				}
				this.StartFeedInFull();
			}
			else if (this.type_ == SubForm.TYPE.URANAI)
			{
				this.resEvents_ = new ResourceManager[30];
				this.eventIds_ = new int[]
				{
					10
				};
				this.SetEvent(0);
				// ary1_ keeps only entries whose Check(1) passes, in data order. Null slots are
				// skipped.
				this.ary1_ = new java.util.Vector();
				for (int i = 0; i < this.apdat_.uranaiData_.Length; i++)
				{
					if (this.apdat_.uranaiData_[i] != null)
					{
						if (this.apdat_.uranaiData_[i].Check(1))
						{
							((java.util.Vector)this.ary1_).AddElement(this.apdat_.uranaiData_[i]);
						}
					}
				}
				// Elements 4 and 5 of this sprite are passed as the text box width and height, so
				// the text area follows the sprite rather than a fixed size.
				int[] sprite = this.apdat_.resInterface_.seb[SubForm.BUILD_W].GetSprite(0, 1);
				this.textLay_ = new TextLayout();
				this.textLay_.SetSize((float)sprite[4], (float)sprite[5]);
				this.textLay_.SetSpeed(1000);
				this.textLay_.SetColor(main.AppData.COLOR_WHITE);
				this.textLay_.SetLineSpace(2);
				this.textLay_.SetAnchor(SubForm.MENU_SHIPPO_HENKOU);
				// page_ picks the line from UranaiData.TEXT, so the caller sets it before Init.
				this.textLay_.SetText(data.UranaiData.TEXT[this.page_]);
				this.textLay_.Flush();
				this.StartFeedInFull();
			}
			else if (this.type_ == SubForm.TYPE.SHOP_HUKU)
			{
				this.ary1_ = new java.util.Vector();
				// candidates collects entries that have flag 4 and a non-zero state_, before they
				// are sorted into ary1_.
				java.util.Vector<data.GatyaData> candidates = new java.util.Vector<data.GatyaData>();
				for (int i = 0; i < this.apdat_.gatyaData_.Length; i++)
				{
					if (this.apdat_.gatyaData_[i] != null)
					{
						if (this.apdat_.gatyaData_[i].Check(4))
						{
							if (this.apdat_.gatyaData_[i].state_ != 0)
							{
								candidates.AddElement(this.apdat_.gatyaData_[i]);
							}
						}
					}
				}
				// This is an insertion sort by sort_ in ascending order. The strict < puts an
				// entry after others with an equal sort_, so ties keep their data order.
				for (int i = 0; i < candidates.Size(); i++)
				{
					// For example, sort_ values 3, 1, 3 in data order come out as 1, 3, 3, with
					// the first 3 still ahead of the second.
					data.GatyaData gatyaData = candidates.ElementAt(i);
					bool inserted = false;
					for (int j = 0; j < ((java.util.Vector)this.ary1_).Size(); j++)
					{
						data.GatyaData other = (data.GatyaData)((java.util.Vector)this.ary1_).ElementAt(j);
						if (gatyaData.sort_ < other.sort_)
						{
							((java.util.Vector)this.ary1_).InsertElementAt(gatyaData, j);
							inserted = true;
							break;
						}
					}
					if (!inserted)
					{
						((java.util.Vector)this.ary1_).AddElement(gatyaData);
					}
				}
				// Entries in state 2 are moved to the end. Because the scan runs backwards and
				// appends each one, the moved entries end up in the reverse of their sorted order.
				for (int i = ((java.util.Vector)this.ary1_).Size() - 1; i >= 0; i--)
				{
					data.GatyaData gatyaData = (data.GatyaData)((java.util.Vector)this.ary1_).ElementAt(i);
					if (gatyaData.state_ == 2)
					{
						((java.util.Vector)this.ary1_).RemoveElementAt(i);
						((java.util.Vector)this.ary1_).AddElement(gatyaData);
					}
				}
				// The list height is the view height less 35 and less MENU_RITAIYA. SHOP_BUILDING
				// and the gatya building list use the same formula.
				this.listViewH_ = VIEW_H - 35 - SubForm.MENU_RITAIYA;
				// In every branch of this method numMaxElements_ is set together with numElements_
				// and equal to it.
				this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 1;
				// Each row takes 40 px: a 38 px box plus 2 px of spacing.
				this.numMaxViewH_ = this.listViewH_ / 40;
				this.listBoxHeight_ = 38;
				this.space_ = 2;
				// SELECT buys row select_, the first until a row is touched (at -1 a SELECT read
				// ary1_ at -1)
				this.select_ = 0;
				this.select2_ = -1;
				this.StartFeedInFull();
			}
			else if (this.type_ == SubForm.TYPE.GATYA)
			{
				this.resEvents_ = new ResourceManager[30];
				this.eventIds_ = new int[]
				{
					11
				};
				this.SetEvent(0);
				this.ary1_ = new java.util.Vector();
				// ary2_ holds five shop lines, and the text layout starts on the first. ary3_
				// holds one more line, kept apart from them.
				this.ary2_ = new java.util.Vector();
				this.ary2_.AddElement(MyFormBase.LT("いらっしゃいませ\nお宝くじのお店ですよ"));
				this.ary2_.AddElement(MyFormBase.LT("本当にこちらの宝箱で\nよろしいですか？"));
				this.ary2_.AddElement(MyFormBase.LT("何が出るかな\n何が出るかな"));
				this.ary2_.AddElement(MyFormBase.LT("結果はこちらです！"));
				this.ary2_.AddElement(MyFormBase.LT("もう一度やりますか？"));
				this.ary3_ = new java.util.Vector();
				this.ary3_.AddElement(MyFormBase.LT("何がでるかは\n開けてからのお楽しみですよ\nフッフッフ"));
				// The text box is sized from the same sprite as in URANAI, with the same speed,
				// colour, spacing and anchor.
				int[] sprite = this.apdat_.resInterface_.seb[SubForm.BUILD_W].GetSprite(0, 1);
				this.textLay_ = new TextLayout();
				this.textLay_.SetSize((float)sprite[4], (float)sprite[5]);
				this.textLay_.SetSpeed(1000);
				this.textLay_.SetColor(main.AppData.COLOR_WHITE);
				this.textLay_.SetLineSpace(2);
				this.textLay_.SetAnchor(SubForm.MENU_SHIPPO_HENKOU);
				this.textLay_.SetText((string)this.ary2_.FirstElement());
				this.textLay_.Flush();
				this.StartFeedInFull();
			}
			else if (this.type_ == SubForm.TYPE.GATYA_KEIHIN_LIST_AVATAR || this.type_ == SubForm.TYPE.GATYA_KEIHIN_LIST_BUILDGING || this.type_ == SubForm.TYPE.GATYA_KEIHIN_LIST_ITEM)
			{
				this.resEvents_ = new ResourceManager[30];
				this.eventIds_ = new int[]
				{
					11
				};
				this.SetEvent(0);
				// Bucket 0 collects item prizes, bucket 1 prizes with neither a chip nor an item,
				// and bucket 2 chip prizes.
				this.ary1_ = new java.util.Vector();
				((java.util.Vector)this.ary1_).AddElement(new java.util.Vector<data.GatyaData>());
				((java.util.Vector)this.ary1_).AddElement(new java.util.Vector<data.GatyaData>());
				((java.util.Vector)this.ary1_).AddElement(new java.util.Vector<data.GatyaData>());
				// text_ starts as null so that the first active term script found writes the date
				// header.
				this.text_ = null;
				// prizeCount counts prizes across all three buckets, so every bucket shows the
				// same rate.
				int prizeCount = 0;
				for (int i = 0; i < this.apdat_.gatyaData_.Length; i++)
				{
					if (this.apdat_.gatyaData_[i] != null)
					{
						// Only entries without flag 4 and with at least one active term script are
						// listed. Flag 4 entries are the ones SHOP_HUKU shows.
						if (!this.apdat_.gatyaData_[i].Check(4))
						{
							bool inTerm = false;
							for (int j = 0; j < this.apdat_.gatyaData_[i].termScript_.Length; j++)
							{
								if (this.apdat_.CheckTermScript(this.apdat_.gatyaData_[i].termScript_[j], null))
								{
									inTerm = true;
									// The header date comes from the first active term script
									// found. Rows [0] and [1] are the from and to dates, and
									// elements 2 and 3 of each row are the month and day.
									if (this.text_ == null)
									{
										int fromMonth = this.apdat_.gatyaData_[i].termScript_[j][0][2];
										int fromDay = this.apdat_.gatyaData_[i].termScript_[j][0][3];
										int toMonth = this.apdat_.gatyaData_[i].termScript_[j][1][2];
										int toDay = this.apdat_.gatyaData_[i].termScript_[j][1][3];
										// For example, a term from month 3 day 1 to month 3 day 15
										// passes 3, 1, 3 and 15 joined by tabs, which fill <0> to
										// <3> in order.
										this.text_ = StringUtil.Replace(MyFormBase.LT("<0>月<1>日～<2>月<3>日の景品内容"), fromMonth + "\t" + fromDay + "\t" + toMonth + "\t" + toDay);
									}
									break;
								}
							}
							if (inTerm)
							{
								java.util.Vector<data.GatyaData> prizes = null;
								// A prize that has a chip goes to bucket 2 even if it also has an
								// item.
								if (this.apdat_.gatyaData_[i].chip_ != -1)
								{
									prizes = (java.util.Vector<data.GatyaData>)((java.util.Vector)this.ary1_).ElementAt(2);
									// Chip prizes are inserted at the front, so they appear in the
									// reverse of their data order.
									prizes.InsertElementAt(this.apdat_.gatyaData_[i], 0);
								}
								else if (this.apdat_.gatyaData_[i].item_ != -1)
								{
									data.ItemData itemData = this.apdat_.itemData_[this.apdat_.gatyaData_[i].item_];
									prizes = (java.util.Vector<data.GatyaData>)((java.util.Vector)this.ary1_).ElementAt(0);
									bool inserted = false;
									// Equipment items are kept ahead of other items, by equipment
									// rank from highest to lowest. The search stops at the first
									// non-equipment item, so a new equipment item is never placed
									// after one. Items that are not equipment are appended.
									if (itemData.equip_ != -1)
									{
										for (int k = 0; k < prizes.Size(); k++)
										{
											data.GatyaData otherPrize = prizes.ElementAt(k);
											data.ItemData otherItem = this.apdat_.itemData_[otherPrize.item_];
											if (otherItem.equip_ == -1)
											{
												break;
											}
											// For example, with [rank 7, rank 4, a non-equipment
											// item], a new rank 5 item goes in at index 1. A new
											// rank 2 item reaches the non-equipment item, stops
											// there and is appended.
											if (this.apdat_.equipData_[itemData.equip_].rank_ > this.apdat_.equipData_[otherItem.equip_].rank_)
											{
												inserted = true;
												prizes.InsertElementAt(this.apdat_.gatyaData_[i], k);
												break;
											}
										}
									}
									if (!inserted)
									{
										prizes.AddElement(this.apdat_.gatyaData_[i]);
									}
								}
								else
								{
									prizes = (java.util.Vector<data.GatyaData>)((java.util.Vector)this.ary1_).ElementAt(1);
									prizes.AddElement(this.apdat_.gatyaData_[i]);
								}
								prizeCount++;
							}
						}
					}
				}
				// Every listed prize is shown with the same share, 100 / prizeCount, as a whole
				// part and three digits in thousandths. For example, 7 prizes give 14.285..., so
				// rateMilli is 14285 and the text reads 14.285%.
				float rate = 100f / (float)prizeCount;
				int rateMilli = (int)(rate * 1000f);
				// If no term script was active, text_ is still null, and the += gives only the
				// rate text, because C# treats a null string as empty when concatenating.
				this.text_ += StringUtil.Replace(MyFormBase.LT("\n景品の提供割合は一律 <0>.<1>%\n服装は1度取得すると次回の景品に含まれず、他の景品の提供割合がｱｯﾌﾟします"), rateMilli / 1000 + "\t" + rateMilli % 1000);
				if (this.type_ == SubForm.TYPE.GATYA_KEIHIN_LIST_BUILDGING)
				{
					// The building list opens on bucket 2 with the scroll position reset.
					this.page_ = 2;
					java.util.Vector<data.GatyaData> pageList = (java.util.Vector<data.GatyaData>)((java.util.Vector)this.ary1_).ElementAt(this.page_);
					this.touchScroll_ = 0;
					this.listViewH_ = VIEW_H - 35 - SubForm.MENU_RITAIYA;
					this.numElements_ = pageList.Size();
					this.numMaxElements_ = this.numElements_;
					// The column count is (VIEW_W - 11) / BUILD_STEP_X: margins of 4 + 4 + 9 + 2
					// less an 8 px allowance.
					this.numMaxViewW_ = (VIEW_W - 4 - 4 - 9 - 2 + 8) / SubForm.BUILD_STEP_X;
					this.numMaxViewH_ = this.listViewH_ / SubForm.BUILD_STEP_Y;
					this.listBoxHeight_ = SubForm.BUILD_H;
					this.space_ = 4;
					// select_ -1 means nothing is selected when the list opens.
					this.select_ = -1;
					this.select2_ = -1;
				}
				else if (this.type_ == SubForm.TYPE.GATYA_KEIHIN_LIST_AVATAR || this.type_ == SubForm.TYPE.GATYA_KEIHIN_LIST_ITEM)
				{
					// Avatar lists open on bucket 1 and item lists on bucket 0. Both show five
					// prizes to a row.
					this.page_ = 1;
					if (this.type_ == SubForm.TYPE.GATYA_KEIHIN_LIST_ITEM)
					{
						this.page_ = 0;
					}
					java.util.Vector<data.GatyaData> pageList = (java.util.Vector<data.GatyaData>)((java.util.Vector)this.ary1_).ElementAt(this.page_);
					this.listViewH_ = VIEW_H - 35 - SubForm.MENU_RITAIYA;
					this.numElements_ = pageList.Size();
					this.numMaxElements_ = this.numElements_;
					this.numMaxViewW_ = 5;
					this.numMaxViewH_ = this.listViewH_ / 40;
					this.listBoxHeight_ = 38;
					this.space_ = 2;
					this.select_ = -1;
					this.select2_ = -1;
				}
				// value0_ keeps the starting bucket: 2 for buildings, 1 for avatars, 0 for items.
				this.value0_ = this.page_;
			}
			else if (this.type_ == SubForm.TYPE.ZISSEKI_RANKUP)
			{
				this.resEvents_ = new ResourceManager[30];
				this.eventIds_ = new int[]
				{
					15
				};
				this.SetEvent(0);
				// value0_ holds the rank at the moment the pop-up opens.
				this.value0_ = data.ZissekiRankData.GetZissekiRank();
				// This counter goes up once each time the rank-up pop-up opens.
				this.apdat_.save_.ints[39]++;
				this.jingle_ = 61;
			}
			else if (this.type_ == SubForm.TYPE.KIYAKU)
			{
			}
			else if (this.type_ == SubForm.TYPE.TICKET_RIREKI)
			{
				MyCoin myCoin = MyCoin.GetInstance();
				MyBilling billing = MyBilling.GetInstance();
				// Coin sets and the coin log come from the MyCoin singleton. Item values come from
				// MyBilling.
				System.Collections.Generic.List<CoinSet> coinList = myCoin.GetCoinList();
				this.ary2_ = new java.util.Vector();
				// The scan runs backwards, so both lists show newest first. Coin sets whose ItemId
				// is -1 are left out of the list and the totals. value1_ and value2_ are added to,
				// not reset, so they must start at 0.
				for (int i = coinList.Count - 1; i >= 0; i--)
				{
					CoinSet coinSet = coinList[i];
					if ((int)coinSet.ItemId != -1)
					{
						// value1_ totals the coin counts, and value2_ totals GetProvisionValue of
						// the matching billing items.
						BillingItem item = billing.GetItem((int)coinSet.ItemId);
						this.value1_ += (int)coinSet.Num;
						this.value2_ += item.GetProvisionValue();
						this.ary2_.Add(coinList[i]);
					}
				}
				this.ary1_ = new java.util.Vector();
				System.Collections.Generic.List<CoinLogRecord> log = myCoin.GetLog();
				for (int i = log.Count - 1; i >= 0; i--)
				{
					this.ary1_.AddElement(log[i]);
				}
				// page_ 0 scrolls through the coin sets, and any other value scrolls through the
				// log.
				if (this.page_ == 0)
				{
					this.numElements_ = this.ary2_.Size();
				}
				else
				{
					this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				}
				this.numMaxElements_ = this.numElements_;
				// A fixed height of 162 px with 17 px rows gives 9 full rows, since 162 / 17 is 9
				// with a remainder.
				this.listViewH_ = 162;
				this.numMaxViewW_ = this.TICKET_SHOP_LIST_X_NUM;
				this.numMaxViewH_ = this.listViewH_ / 17;
				this.listBoxHeight_ = 17;
				this.space_ = 0;
			}
			else if (this.type_ == SubForm.TYPE.NEW_BUILDING)
			{
				this.resEvents_ = new ResourceManager[30];
				this.eventIds_ = new int[]
				{
					6
				};
				this.SetEvent(0);
				this.jingle_ = 32;
			}
			else if (this.type_ == SubForm.TYPE.BUILD)
			{
				// The BUILD setup is done in InitBuild.
				this.InitBuild();
			}
			else if (this.type_ == SubForm.TYPE.SHOP_BUILDING)
			{
				int categoryNum = 1;
				// categories is an array of vectors even though this shop has one category, so the
				// sort and copy loops below match BUILDING_LIST.
				java.util.Vector[] categories = new java.util.Vector[categoryNum];
				for (int i = 0; i < categories.Length; i++)
				{
					categories[i] = new java.util.Vector();
				}
				// The weekday is the sysSave counter modulo 7. It indexes kounyuubi_, and only
				// models with a count above 0 for that day are offered.
				int weekday = this.apdat_.sysSave_.ints[SubForm.MENU_SHOP_TICKET] % 7;
				for (int i = 0; i < this.apdat_.chipModels_.Length; i++)
				{
					if (this.apdat_.chipModels_[i] != null)
					{
						// Only models with flag 134217728 are sold here.
						if (this.apdat_.chipModels_[i].Check(134217728))
						{
							// This shop uses a single category, so every model goes into category
							// 0.
							int category = 0;
							if (category < categories.Length)
							{
								// A model is offered only when kounyuubi_ holds a value above 0 at
								// today's weekday index.
								if (this.apdat_.chipModels_[i].kounyuubi_[weekday] > 0)
								{
									bool found = false;
									// The search matches on the resolved model id. Two variants
									// that both refer to model 12 therefore end as one entry, [12,
									// 2].
									for (int j = 0; j < ((java.util.Vector)categories[category]).Size(); j++)
									{
										int[] entry = (int[])((java.util.Vector)categories[category]).ElementAt(j);
										data.ChipModel chipModel = this.apdat_.chipModels_[i];
										// Models with a refId_ are counted under the model they
										// refer to. Variants therefore merge into one entry of
										// [modelId, count].
										if (chipModel.refId_ != -1)
										{
											chipModel = this.apdat_.chipModels_[chipModel.refId_];
										}
										if (entry[0] == chipModel.id_)
										{
											entry[1]++;
											found = true;
											break;
										}
									}
									// With no match, a new [modelId, 1] entry is added for the
									// resolved model.
									if (!found)
									{
										data.ChipModel chipModel = this.apdat_.chipModels_[i];
										if (chipModel.refId_ != -1)
										{
											chipModel = this.apdat_.chipModels_[chipModel.refId_];
										}
										((java.util.Vector)categories[category]).AddElement(new int[]
										{
											chipModel.id_,
											1
										});
									}
								}
							}
						}
					}
				}
				for (int i = 0; i < categories.Length; i++)
				{
					sortList = categories[i];
					// This is a bubble sort by the model's sort_, lowest first.
					for (int j = 0; j < ((java.util.Vector)sortList).Size() - 1; j++)
					{
						// Each pass moves the smallest remaining sort_ down to index j. Equal
						// values are never swapped, so ties keep their counting order. For
						// example, sort_ values 5, 2, 9 become 2, 5, 9.
						for (int k = ((java.util.Vector)sortList).Size() - 1; k > j; k--)
						{
							int[] prev = (int[])((java.util.Vector)sortList).ElementAt(k - 1);
							int[] next = (int[])((java.util.Vector)sortList).ElementAt(k);
							// The stored model id is used as an index into chipModels_, so ids
							// must match array positions.
							if (this.apdat_.chipModels_[prev[0]].sort_ > this.apdat_.chipModels_[next[0]].sort_)
							{
								object swap = ((java.util.Vector)sortList).ElementAt(k);
								((java.util.Vector)sortList).SetElementAt(((java.util.Vector)sortList).ElementAt(k - 1), k);
								((java.util.Vector)sortList).SetElementAt(swap, k - 1);
							}
						}
					}
				}
				this.buildList_ = new int[categoryNum][][];
				for (int i = 0; i < categories.Length; i++)
				{
					this.buildList_[i] = new int[((java.util.Vector)categories[i]).Size()][];
					for (int j = 0; j < ((java.util.Vector)categories[i]).Size(); j++)
					{
						int[] entry = (int[])((java.util.Vector)categories[i]).ElementAt(j);
						// Entries are stored in buildList_ as [count, modelId], the reverse of the
						// order used while counting.
						this.buildList_[i][j] = new int[]
						{
							entry[1],
							entry[0]
						};
					}
				}
				this.buildCategory_ = 0;
				this.touchScroll_ = 0;
				this.listViewH_ = VIEW_H - 35 - SubForm.MENU_RITAIYA;
				// The shop opens on category 0. The row count is the number of distinct models,
				// not the sum of their counts.
				this.numElements_ = this.buildList_[this.buildCategory_].Length;
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = (VIEW_W - 4 - 4 - 9 - 2 + 8) / SubForm.BUILD_STEP_X;
				this.numMaxViewH_ = this.listViewH_ / SubForm.BUILD_STEP_Y;
				this.listBoxHeight_ = SubForm.BUILD_H;
				this.space_ = 4;
				this.select_ = -1;
				this.StartFeedInFull();
			}
			else if (this.type_ == SubForm.TYPE.GET_MONEY)
			{
				this.resEvents_ = new ResourceManager[30];
				this.eventIds_ = new int[]
				{
					6
				};
				this.SetEvent(0);
				// GET_MONEY shares jingle 36 with GET_TICKET, GET_ITEM, GET_HUKUSOU and the other
				// reward pop-ups.
				this.jingle_ = 36;
			}
			else if (this.type_ == SubForm.TYPE.GET_TICKET || this.type_ == SubForm.TYPE.QUEST_CLEAR_BONUS)
			{
				this.jingle_ = 36;
			}
			else if (this.type_ == SubForm.TYPE.GET_FRIEND_POINT)
			{
				this.jingle_ = 36;
			}
			else if (this.type_ == SubForm.TYPE.GET_RESEARCH_POINT || this.type_ == SubForm.TYPE.GET_RESEARCH_POINT2)
			{
				this.jingle_ = 36;
			}
			else if (this.type_ == SubForm.TYPE.GET_SOUKO)
			{
			}
			else if (this.type_ == SubForm.TYPE.MATOMETE_URU)
			{
			}
			else if (this.type_ == SubForm.TYPE.HOUCHI_SOUKO_TAMATTA)
			{
				// Sound effect 17 plays as soon as this pop-up is set up.
				this.apdat_.PlaySe(17);
			}
			else if (this.type_ == SubForm.TYPE.SHOP_SKILL_MENU)
			{
				this.selectMenu_ = -1;
				this.frame_ = 0;
				this.frame2_ = 0;
				this.menus_ = null;
				base.AddMenu(37, 1);
				base.AddMenu(28, 1);
				// ExecEvent(69) runs when CheckAlreadyEvent is true for MENU_MACHI and false for
				// 69, so it follows that earlier event.
				if (this.apdat_.CheckAlreadyEvent(SubForm.MENU_MACHI) && !this.apdat_.CheckAlreadyEvent(69))
				{
					this.apdat_.ExecEvent(69, null, null);
				}
			}
			else if (this.type_ == SubForm.TYPE.SKILL_OBOERU_JOB_SENTAKU)
			{
				this.ary1_ = new java.util.Vector();
				for (int i = 0; i < this.apdat_.jobData_.Length; i++)
				{
					if (this.apdat_.jobData_[i] != null)
					{
						((java.util.Vector)this.ary1_).AddElement(this.apdat_.jobData_[i]);
					}
				}
				game.Human myHuman = this.apdat_.GetMyHuman();
				// The sub job is moved to the front first and the main job second, so the main job
				// ends at index 0 and the sub job at 1. For example, jobs [A, B, C] with main job
				// C and sub job B become [C, B, A].
				if (myHuman.GetJobSubData() != null)
				{
					for (int i = 0; i < ((java.util.Vector)this.ary1_).Size(); i++)
					{
						data.JobData jobData = (data.JobData)((java.util.Vector)this.ary1_).ElementAt(i);
						if (jobData == myHuman.GetJobSubData())
						{
							((java.util.Vector)this.ary1_).RemoveElement(jobData);
							((java.util.Vector)this.ary1_).InsertElementAt(jobData, 0);
						}
					}
				}
				for (int i = 0; i < ((java.util.Vector)this.ary1_).Size(); i++)
				{
					data.JobData jobData = (data.JobData)((java.util.Vector)this.ary1_).ElementAt(i);
					if (jobData == myHuman.GetJobData())
					{
						((java.util.Vector)this.ary1_).RemoveElement(jobData);
						((java.util.Vector)this.ary1_).InsertElementAt(jobData, 0);
					}
				}
				// The extra 2 px come off the list height. Each 37 px row holds a 35 px box plus 2
				// px of spacing.
				this.listViewH_ = VIEW_H - 35 - SubForm.MENU_RITAIYA - 2;
				this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 1;
				this.numMaxViewH_ = this.listViewH_ / 37;
				this.listBoxHeight_ = 35;
				this.space_ = 2;
			}
			else if (this.type_ == SubForm.TYPE.SHOP_FRIEND_MENU)
			{
				this.selectMenu_ = -1;
				this.frame_ = 0;
				this.frame2_ = 0;
				this.menus_ = null;
				base.AddMenu(SubForm.MENU_IRAI, 1);
				base.AddMenu(47, 1);
				base.AddMenu(39, 1);
				// Event 20 runs when CheckAlreadyEvent(20) is false.
				if (!this.apdat_.CheckAlreadyEvent(20))
				{
					this.apdat_.ExecEvent(20, null, null);
				}
			}
			else if (this.type_ == SubForm.TYPE.SOUBI_KYOUKA_MENU)
			{
				this.selectMenu_ = -1;
				this.frame_ = 0;
				this.frame2_ = 0;
				this.menus_ = null;
				base.AddMenu(41, 1);
				base.AddMenu(42, 1);
				base.AddMenu(SubForm.MENU_ZOKUSEI_HENKOU, 1);
				if (!this.apdat_.CheckAlreadyEvent(19))
				{
					this.apdat_.ExecEvent(19, null, null);
				}
			}
			else if (this.type_ == SubForm.TYPE.QUEST_MENU)
			{
				this.ary1_ = new java.util.Vector();
				// ary1_ lists the type names from QuestGroupData.TYPE_NAME in their array order.
				for (int i = 0; i < data.QuestGroupData.TYPE_NAME.Length; i++)
				{
					((java.util.Vector)this.ary1_).AddElement(data.QuestGroupData.TYPE_NAME[i]);
				}
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.QUEST_GROUP_LIST)
			{
				this.ary1_ = new java.util.Vector();
				// now is read once, so every GetQuestList and GetTermHour call in the loop
				// compares against the same instant and the order stays consistent.
				long now = main.AppData.GetTimeMillis();
				// Groups are scanned from the last index to the first. Type 0 appends, so its list
				// is in reverse data order. Type 1 inserts at the front, so its list is in data
				// order.
				for (int i = this.apdat_.questGroupData_.Length - 1; i >= 0; i--)
				{
					if (this.apdat_.questGroupData_[i] != null)
					{
						// value1_ is the group type to list, and the caller sets it.
						if (this.apdat_.questGroupData_[i].type_ == this.value1_)
						{
							java.util.Vector<data.QuestData> questList = this.apdat_.questGroupData_[i].GetQuestList(true, now);
							// Groups with no quest open at this time are left out.
							if (questList.Size() > 0)
							{
								if (this.value1_ == 0)
								{
									((java.util.Vector)this.ary1_).AddElement(this.apdat_.questGroupData_[i]);
								}
								else if (this.value1_ == 1)
								{
									((java.util.Vector)this.ary1_).InsertElementAt(this.apdat_.questGroupData_[i], 0);
								}
								else if (this.value1_ == 2)
								{
									bool inserted = false;
									// For type 2, a group ending within 8 hours goes to the front.
									// Otherwise it goes before the first group ending within 8
									// hours or before the first group with a longer time left,
									// whichever comes first.
									if (this.apdat_.questGroupData_[i].GetTermHour(now) < 8)
									{
										((java.util.Vector)this.ary1_).InsertElementAt(this.apdat_.questGroupData_[i], 0);
										inserted = true;
									}
									else
									{
										// For example, starting from [E with 30 h], a group with
										// 12 h goes before E because 12 < 30. A later group with 2
										// h goes to index 0, giving [2 h, 12 h, 30 h].
										for (int j = 0; j < ((java.util.Vector)this.ary1_).Size(); j++)
										{
											data.QuestGroupData other = (data.QuestGroupData)((java.util.Vector)this.ary1_).ElementAt(j);
											if (other.GetTermHour(now) < 8)
											{
												((java.util.Vector)this.ary1_).InsertElementAt(this.apdat_.questGroupData_[i], j);
												inserted = true;
												break;
											}
											if (this.apdat_.questGroupData_[i].GetTermHour(now) < other.GetTermHour(now))
											{
												((java.util.Vector)this.ary1_).InsertElementAt(this.apdat_.questGroupData_[i], j);
												inserted = true;
												break;
											}
										}
									}
									if (!inserted)
									{
										((java.util.Vector)this.ary1_).AddElement(this.apdat_.questGroupData_[i]);
									}
								}
							}
						}
					}
				}
				this.listViewH_ = 153;
				this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 1;
				// 153 / 31 gives 4 rows, each a 27 px box plus 4 px of spacing.
				this.numMaxViewH_ = this.listViewH_ / 31;
				this.listBoxHeight_ = 27;
				this.space_ = 4;
				this.touchScroll_ = 0;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.QUEST_LIST)
			{
				// Here value1_ is an index into questGroupData_, not a group type. GetQuestList is
				// called with false and -1 instead of the current time.
				this.ary1_ = (java.util.Vector)this.apdat_.questGroupData_[this.value1_].GetQuestList(false, -1L);
				this.select_ = -1;
				for (int i = 0; i < ((java.util.Vector)this.ary1_).Size(); i++)
				{
					data.QuestData questData = (data.QuestData)((java.util.Vector)this.ary1_).ElementAt(i);
					// The first quest in state 1 that is not cleared is preselected. If there is
					// none, the last quest is chosen, so the list must not be empty.
					if (questData.state_ == 1)
					{
						if (!questData.clear_)
						{
							this.select_ = i;
							break;
						}
					}
				}
				if (this.select_ == -1)
				{
					this.select_ = ((java.util.Vector)this.ary1_).Size() - 1;
				}
				data.QuestData selectedQuest = (data.QuestData)((java.util.Vector)this.ary1_).ElementAt(this.select_);
				// The enemy list is refreshed before the treasure list is read.
				selectedQuest.UpdateEnemyList();
				this.ary3_ = (java.util.Vector)selectedQuest.GetOtakaraList();
				this.listViewH_ = 128;
				// The scroll list is the treasure list in ary3_, not the quest list in ary1_. 128
				// / 17 gives 7 rows.
				this.numElements_ = ((java.util.Vector)this.ary3_).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 1;
				this.numMaxViewH_ = this.listViewH_ / 17;
				this.listBoxHeight_ = 17;
				this.space_ = 0;
				this.resEvents_ = new ResourceManager[30];
				this.eventIds_ = new int[]
				{
					9
				};
				this.SetEvent(0);
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.QUEST_START)
			{
			}
			else if (this.type_ == SubForm.TYPE.QUEST_FRIEND_POINT_GET)
			{
				this.jingle_ = 36;
			}
			else if (this.type_ == SubForm.TYPE.LOBBY_MENU)
			{
				this.ary1_ = new java.util.Vector();
				this.ary1_.AddElement(MyFormBase.LT("通常の広場"));
				this.ary1_.AddElement(MyFormBase.LT("オンライン広場"));
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.LOBBY_LIST)
			{
				this.listViewH_ = 146;
				// LOBBY_LIST expects the caller to fill ary1_. The grid is 4 across, and 146 / 49
				// gives 2 rows.
				this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 4;
				this.numMaxViewH_ = this.listViewH_ / 49;
				this.listBoxHeight_ = 47;
				this.space_ = 2;
				this.touchScroll_ = 0;
				// threadState_ starts at 0 here, while the worker branches use 1 to 3.
				this.threadState_ = 0;
			}
			else if (this.type_ == SubForm.TYPE.GET_ITEM)
			{
				this.jingle_ = 36;
			}
			else if (this.type_ == SubForm.TYPE.GET_HUKUSOU)
			{
				this.jingle_ = 36;
			}
			else if (this.type_ == SubForm.TYPE.NEW_MACHI_TOKUTYOU)
			{
				this.resEvents_ = new ResourceManager[30];
				this.eventIds_ = new int[]
				{
					5
				};
				this.SetEvent(0);
				// Event 83 runs every time this pop-up opens, with no check of whether it already
				// ran.
				this.apdat_.ExecEvent(83, null, null);
			}
			else if (this.type_ == SubForm.TYPE.TOCHI_HIROGERU)
			{
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.ZISSEKI)
			{
				// Before the records screen shows, every record in state 1 whose clear term script
				// now passes is moved to state 2.
				for (int i = 0; i < this.apdat_.zissekiData_.Length; i++)
				{
					if (this.apdat_.zissekiData_[i] != null)
					{
						if (this.apdat_.zissekiData_[i].state_ == 1)
						{
							if (this.apdat_.CheckTermScript(this.apdat_.zissekiData_[i].clearTermScript_, null))
							{
								this.apdat_.zissekiData_[i].ChangeState(2);
							}
						}
					}
				}
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.ZISSEKI_LIST)
			{
				this.ary1_ = new java.util.Vector();
				// Three empty pages are made first. The loop below fills pages 0 and 1, and fills
				// the last page at the same time.
				for (int i = 0; i < 3; i++)
				{
					((java.util.Vector)this.ary1_).AddElement(new java.util.Vector());
				}
				// ary1_ has three pages: state 1 (page 0), state 2 (page 1), and all (the last
				// page). The all page lists state 1 entries ahead of state 2 entries.
				java.util.Vector allList = (java.util.Vector)((java.util.Vector)this.ary1_).LastElement();
				// Size() - 1 is 2, so i takes only 0 and 1. The last page is filled through
				// allList.
				for (int i = 0; i < ((java.util.Vector)this.ary1_).Size() - 1; i++)
				{
					java.util.Vector stateList = (java.util.Vector)((java.util.Vector)this.ary1_).ElementAt(i);
					for (int j = 0; j < this.apdat_.zissekiData_.Length; j++)
					{
						if (this.apdat_.zissekiData_[j] != null)
						{
							if (this.apdat_.zissekiData_[j].type_ == this.value0_)
							{
								if (this.apdat_.zissekiData_[j].state_ != 0)
								{
									bool added = false;
									if (i == 0)
									{
										if (this.apdat_.zissekiData_[j].state_ == 1)
										{
											((java.util.Vector)stateList).AddElement(this.apdat_.zissekiData_[j]);
											added = true;
										}
									}
									else if (i == 1)
									{
										if (this.apdat_.zissekiData_[j].state_ == 2)
										{
											((java.util.Vector)stateList).AddElement(this.apdat_.zissekiData_[j]);
											added = true;
										}
									}
									if (added)
									{
										if (this.apdat_.zissekiData_[j].state_ == 2)
										{
											((java.util.Vector)allList).AddElement(this.apdat_.zissekiData_[j]);
										}
										else
										{
											// Page 0 is filled before page 1, so when a state 1
											// record arrives, allList holds no state 2 record yet
											// and it is appended. The insert matters only if that
											// order changes.
											bool inserted = false;
											for (int k = 0; k < ((java.util.Vector)allList).Size(); k++)
											{
												data.ZissekiData zissekiData = (data.ZissekiData)((java.util.Vector)allList).ElementAt(k);
												if (zissekiData.state_ == 2)
												{
													((java.util.Vector)allList).InsertElementAt(this.apdat_.zissekiData_[j], k);
													inserted = true;
													break;
												}
											}
											if (!inserted)
											{
												((java.util.Vector)allList).AddElement(this.apdat_.zissekiData_[j]);
											}
										}
									}
								}
							}
						}
					}
				}
				// The list opens on page 0, so numElements_ counts the state 1 records of type
				// value0_.
				sortList = (java.util.Vector)((java.util.Vector)this.ary1_).FirstElement();
				this.listViewH_ = 147;
				this.numElements_ = ((java.util.Vector)sortList).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 1;
				// 147 / 42 gives 3 rows of a 40 px box plus 2 px of spacing.
				this.numMaxViewH_ = this.listViewH_ / 42;
				this.listBoxHeight_ = 40;
				this.space_ = 2;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.IRAI_LIST)
			{
				this.ary1_ = new java.util.Vector();
				((java.util.Vector)this.ary1_).AddElement(new java.util.Vector());
				((java.util.Vector)this.ary1_).AddElement(new java.util.Vector());
				((java.util.Vector)this.ary1_).AddElement(new java.util.Vector());
				((java.util.Vector)this.ary1_).AddElement(new java.util.Vector());
				// sortList is page 0, and its size becomes numElements_ at the end.
				sortList = (java.util.Vector)((java.util.Vector)this.ary1_).ElementAt(0);
				java.util.Vector allList = (java.util.Vector)((java.util.Vector)this.ary1_).ElementAt(3);
				// Requests are grouped by category 0 to 2, and page 3 joins them. Within a
				// category, state 1 goes before state 2 and a higher sort_ goes first.
				for (int category = 0; category < 3; category++)
				{
					for (int i = 0; i < this.apdat_.iraiData_.Length; i++)
					{
						if (this.apdat_.iraiData_[i] != null)
						{
							if (this.apdat_.iraiData_[i].state_ != 0)
							{
								if (this.apdat_.iraiData_[i].category_ == category)
								{
									// category_ equals the loop's category here, so this fetches
									// the same page the loop is filling.
									java.util.Vector categoryList = (java.util.Vector)((java.util.Vector)this.ary1_).ElementAt((int)this.apdat_.iraiData_[i].category_);
									bool inserted = false;
									for (int j = 0; j < ((java.util.Vector)categoryList).Size(); j++)
									{
										data.IraiData other = (data.IraiData)((java.util.Vector)categoryList).ElementAt(j);
										// For example, with [state 1 sort 5, state 2 sort 9], a
										// new state 1 request with sort 3 stops at the state 2
										// entry and goes in at index 1. A new state 2 request with
										// sort 7 passes both and is appended.
										if (this.apdat_.iraiData_[i].state_ == 1 && other.state_ == 2)
										{
											((java.util.Vector)categoryList).InsertElementAt(this.apdat_.iraiData_[i], j);
											inserted = true;
											break;
										}
										if (this.apdat_.iraiData_[i].state_ != 2 || other.state_ != 1)
										{
											if ((int)this.apdat_.iraiData_[i].sort_ > other.sort_)
											{
												((java.util.Vector)categoryList).InsertElementAt(this.apdat_.iraiData_[i], j);
												inserted = true;
												break;
											}
										}
									}
									if (!inserted)
									{
										((java.util.Vector)categoryList).AddElement(this.apdat_.iraiData_[i]);
									}
								}
							}
						}
					}
				}
				// Page 3 is filled from pages 0 to 2, in category order, after they are sorted.
				for (int i = 0; i < 3; i++)
				{
					java.util.Vector categoryList = (java.util.Vector)((java.util.Vector)this.ary1_).ElementAt(i);
					for (int j = 0; j < ((java.util.Vector)categoryList).Size(); j++)
					{
						data.IraiData iraiData = (data.IraiData)((java.util.Vector)categoryList).ElementAt(j);
						((java.util.Vector)allList).AddElement(iraiData);
					}
				}
				// This loop and the next run over all four pages, so the joined page 3 gets the
				// same moves. Moving to index 0 in a forward scan reverses the accepted requests:
				// A found before B gives [B, A, ...].
				for (int i = 0; i < ((java.util.Vector)this.ary1_).Size(); i++)
				{
					java.util.Vector categoryList = (java.util.Vector)((java.util.Vector)this.ary1_).ElementAt(i);
					for (int j = 0; j < ((java.util.Vector)categoryList).Size(); j++)
					{
						data.IraiData iraiData = (data.IraiData)((java.util.Vector)categoryList).ElementAt(j);
						// Accepted requests move to the front. Requests in state 2 are then moved
						// to the end, so a request that is accepted and in state 2 ends up at the
						// end.
						if (iraiData.jutaku_)
						{
							((java.util.Vector)categoryList).RemoveElement(iraiData);
							((java.util.Vector)categoryList).InsertElementAt(iraiData, 0);
						}
					}
				}
				for (int i = 0; i < ((java.util.Vector)this.ary1_).Size(); i++)
				{
					java.util.Vector categoryList = (java.util.Vector)((java.util.Vector)this.ary1_).ElementAt(i);
					// The backward scan appends each state 2 request, so those requests end in the
					// reverse of their previous order.
					for (int j = ((java.util.Vector)categoryList).Size() - 1; j >= 0; j--)
					{
						data.IraiData iraiData = (data.IraiData)((java.util.Vector)categoryList).ElementAt(j);
						if (iraiData.state_ == 2)
						{
							((java.util.Vector)categoryList).RemoveElement(iraiData);
							((java.util.Vector)categoryList).AddElement(iraiData);
						}
					}
				}
				this.listViewH_ = 140;
				this.numElements_ = ((java.util.Vector)sortList).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 1;
				// 140 / 20 gives 7 rows.
				this.numMaxViewH_ = this.listViewH_ / 20;
				this.listBoxHeight_ = 20;
				this.space_ = 0;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.IRAI_DETAIL)
			{
				this.select_ = -1;
				// page_ is an index into the caller's ary1_ and picks the request whose rewards
				// are listed.
				data.IraiData iraiData = (data.IraiData)((java.util.Vector)this.ary1_).ElementAt(this.page_);
				this.listViewH_ = 40;
				this.numElements_ = iraiData.housyuu_.Length;
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 5;
				// A 40 px height holds one row of 5, so rewards past the fifth need scrolling.
				this.numMaxViewH_ = this.listViewH_ / 40;
				this.listBoxHeight_ = 38;
				this.space_ = 2;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.ITEM_LIST || this.type_ == SubForm.TYPE.SHOP_KAITORI_ITEM_LIST)
			{
				this.ary1_ = new java.util.Vector();
				((java.util.Vector)this.ary1_).AddElement(new java.util.Vector());
				sortList = (java.util.Vector)((java.util.Vector)this.ary1_).FirstElement();
				// Only items with stock above 0 are listed, by sort_ ascending. An item goes after
				// others with the same sort_.
				for (int i = 0; i < this.apdat_.itemData_.Length; i++)
				{
					if (this.apdat_.itemData_[i] != null)
					{
						if (this.apdat_.itemData_[i].GetStock() > 0)
						{
							bool inserted = false;
							for (int j = 0; j < ((java.util.Vector)sortList).Size(); j++)
							{
								data.ItemData other = (data.ItemData)((java.util.Vector)sortList).ElementAt(j);
								if ((int)this.apdat_.itemData_[i].sort_ < other.sort_)
								{
									((java.util.Vector)sortList).InsertElementAt(this.apdat_.itemData_[i], j);
									inserted = true;
									break;
								}
							}
							if (!inserted)
							{
								((java.util.Vector)sortList).AddElement(this.apdat_.itemData_[i]);
							}
						}
					}
				}
				// For the buy-back list, items with flag MENU_ZOKUSEI4 are moved to the end of the
				// sorted list.
				if (this.type_ == SubForm.TYPE.SHOP_KAITORI_ITEM_LIST)
				{
					// The backward scan appends each flagged item, so flagged items end in the
					// reverse of their sorted order.
					for (int i = ((java.util.Vector)sortList).Size() - 1; i >= 0; i--)
					{
						data.ItemData itemData = (data.ItemData)((java.util.Vector)sortList).ElementAt(i);
						if (itemData.Check(SubForm.MENU_ZOKUSEI4))
						{
							((java.util.Vector)sortList).RemoveElementAt(i);
							((java.util.Vector)sortList).AddElement(itemData);
						}
					}
				}
				// Page 0 holds items, page 1 weapons and page 2 shields.
				java.util.Vector bukiList = (java.util.Vector)this.apdat_.GetSoubiList(0, -1);
				((java.util.Vector)this.ary1_).AddElement(bukiList);
				java.util.Vector tateList = (java.util.Vector)this.apdat_.GetSoubiList(1, -1);
				((java.util.Vector)this.ary1_).AddElement(tateList);
				this.listViewH_ = 98;
				// numElements_ counts page 0, the items. 98 / 40 gives 2 rows of 5.
				this.numElements_ = ((java.util.Vector)sortList).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 5;
				this.numMaxViewH_ = this.listViewH_ / 40;
				this.listBoxHeight_ = 38;
				this.space_ = 2;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.RESIDENT_INFO)
			{
				if (this.ary1_ == null)
				{
					this.ary1_ = new java.util.Vector();
					// page_ is the index of human_ in the list just built.
					this.page_ = ((java.util.Vector)this.ary1_).IndexOf(this.human_);
				}
				// Every slot is read from the player's Human returned by GetMyHuman, not from
				// human_.
				game.Human myHuman = this.apdat_.GetMyHuman();
				// Slot layout: 0 body, 1 head, 2 hair, 3 hat, 4 tail, 5 weapon, 6 shield, 7 and 8
				// pets, 9 job, 10 sub job. -1 marks an empty slot. The pet slots hold indices into
				// humans_, not IDs.
				this.list1_ = new int[11];
				for (int i = 0; i < this.list1_.Length; i++)
				{
					this.list1_[i] = -1;
				}
				// text2_ shows the friend name from MyFriend.
				this.text2_ = MyFriend.GetInstance().GetFriendName();
				if (myHuman.body_ != null)
				{
					this.list1_[0] = myHuman.body_.id_;
				}
				if (myHuman.head_ != null)
				{
					this.list1_[1] = myHuman.head_.id_;
				}
				if (myHuman.hair_ != null)
				{
					this.list1_[2] = myHuman.hair_.id_;
				}
				if (myHuman.boushi_ != null)
				{
					this.list1_[3] = myHuman.boushi_.id_;
				}
				if (myHuman.shippo_ != null)
				{
					this.list1_[4] = myHuman.shippo_.id_;
				}
				if (myHuman.buki_ != null)
				{
					this.list1_[5] = myHuman.buki_.equipData_.id_;
				}
				if (myHuman.tate_ != null)
				{
					this.list1_[6] = myHuman.tate_.equipData_.id_;
				}
				if (myHuman.pets_.Size() > 0)
				{
					// IndexOf gives -1 when the pet is not in humans_, which reads the same as an
					// empty slot.
					this.list1_[7] = this.apdat_.humans_.IndexOf(myHuman.pets_.ElementAt(0));
				}
				if (myHuman.pets_.Size() > 1)
				{
					this.list1_[8] = this.apdat_.humans_.IndexOf(myHuman.pets_.ElementAt(1));
				}
				if (myHuman.GetJobData() != null)
				{
					this.list1_[9] = myHuman.GetJobData().id_;
				}
				if (myHuman.GetJobSubData() != null)
				{
					this.list1_[10] = myHuman.GetJobSubData().id_;
				}
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.SYOKUGYOU_HENKOU)
			{
				// This branch repeats RESIDENT_INFO step for step, so any change to the slot
				// layout must be made in both.
				if (this.ary1_ == null)
				{
					this.ary1_ = new java.util.Vector();
					this.page_ = ((java.util.Vector)this.ary1_).IndexOf(this.human_);
				}
				game.Human myHuman = this.apdat_.GetMyHuman();
				this.list1_ = new int[11];
				for (int i = 0; i < this.list1_.Length; i++)
				{
					this.list1_[i] = -1;
				}
				this.text2_ = MyFriend.GetInstance().GetFriendName();
				if (myHuman.body_ != null)
				{
					this.list1_[0] = myHuman.body_.id_;
				}
				if (myHuman.head_ != null)
				{
					this.list1_[1] = myHuman.head_.id_;
				}
				if (myHuman.hair_ != null)
				{
					this.list1_[2] = myHuman.hair_.id_;
				}
				if (myHuman.boushi_ != null)
				{
					this.list1_[3] = myHuman.boushi_.id_;
				}
				if (myHuman.shippo_ != null)
				{
					this.list1_[4] = myHuman.shippo_.id_;
				}
				if (myHuman.buki_ != null)
				{
					this.list1_[5] = myHuman.buki_.equipData_.id_;
				}
				if (myHuman.tate_ != null)
				{
					this.list1_[6] = myHuman.tate_.equipData_.id_;
				}
				if (myHuman.pets_.Size() > 0)
				{
					this.list1_[7] = this.apdat_.humans_.IndexOf(myHuman.pets_.ElementAt(0));
				}
				if (myHuman.pets_.Size() > 1)
				{
					this.list1_[8] = this.apdat_.humans_.IndexOf(myHuman.pets_.ElementAt(1));
				}
				if (myHuman.GetJobData() != null)
				{
					this.list1_[9] = myHuman.GetJobData().id_;
				}
				if (myHuman.GetJobSubData() != null)
				{
					this.list1_[10] = myHuman.GetJobSubData().id_;
				}
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.SOUBI_HENKOU)
			{
				game.Human myHuman = this.apdat_.GetMyHuman();
				this.ary1_ = new java.util.Vector();
				if (this.value1_ == 0)
				{
					int bukiType = -1;
					// Only weapons of the job's first weapon type are offered, so a job is
					// required here.
					bukiType = myHuman.GetJobData().bukiType_[0];
					// GetSoubiList with the job's weapon type limits the weapons listed. The
					// shield list below passes -1.
					this.ary1_ = (java.util.Vector)this.apdat_.GetSoubiList(0, bukiType);
					// The equipped weapon is moved to index 0 so it shows first, and the shield
					// branch does the same with the equipped shield.
					if (myHuman.buki_ != null)
					{
						((java.util.Vector)this.ary1_).RemoveElement(myHuman.buki_);
						((java.util.Vector)this.ary1_).InsertElementAt(myHuman.buki_, 0);
					}
				}
				else
				{
					this.ary1_ = (java.util.Vector)this.apdat_.GetSoubiList(1, -1);
					if (myHuman.tate_ != null)
					{
						((java.util.Vector)this.ary1_).RemoveElement(myHuman.tate_);
						((java.util.Vector)this.ary1_).InsertElementAt(myHuman.tate_, 0);
					}
				}
				this.listViewH_ = 118;
				this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				this.numMaxElements_ = this.numElements_;
				// 118 / 40 gives 2 rows of 3 columns.
				this.numMaxViewW_ = 3;
				this.numMaxViewH_ = this.listViewH_ / 40;
				this.listBoxHeight_ = 38;
				this.space_ = 2;
				this.select2_ = -1;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.PET_HENKOU || this.type_ == SubForm.TYPE.PET_GOUSEI_LIST || this.type_ == SubForm.TYPE.PET_LIST || this.type_ == SubForm.TYPE.PET_OWAKARE_LIST)
			{
				game.Human myHuman = this.apdat_.GetMyHuman();
				this.ary1_ = new java.util.Vector();
				this.ary1_ = (java.util.Vector)this.apdat_.GetPetList();
				// The equipped pets are moved to the front. The backwards loop keeps their
				// equipped order.
				if (this.type_ == SubForm.TYPE.PET_HENKOU)
				{
					// For example, equipped pets [P1, P2] move P2 to the front and then P1,
					// leaving [P1, P2, ...].
					for (int i = myHuman.pets_.Size() - 1; i >= 0; i--)
					{
						game.Human pet = myHuman.pets_.ElementAt(i);
						((java.util.Vector)this.ary1_).RemoveElement(pet);
						((java.util.Vector)this.ary1_).InsertElementAt(pet, 0);
					}
				}
				// In the breeding list the chosen materials come first. In the other lists human_
				// does, if it is set.
				if (this.type_ == SubForm.TYPE.PET_GOUSEI_LIST)
				{
					// PET_GOUSEI_LIST needs ary2_ set by the caller, and its entries are moved to
					// the front in the same order.
					for (int i = this.ary2_.Size() - 1; i >= 0; i--)
					{
						game.Human pet = (game.Human)this.ary2_.ElementAt(i);
						((java.util.Vector)this.ary1_).RemoveElement(pet);
						((java.util.Vector)this.ary1_).InsertElementAt(pet, 0);
					}
				}
				else if (this.human_ != null)
				{
					((java.util.Vector)this.ary1_).RemoveElement(this.human_);
					((java.util.Vector)this.ary1_).InsertElementAt(this.human_, 0);
				}
				this.listViewH_ = 173;
				this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 3;
				// 173 / 40 gives 4 rows of 3.
				this.numMaxViewH_ = this.listViewH_ / 40;
				this.listBoxHeight_ = 38;
				this.space_ = 2;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.PET_INFO || this.type_ == SubForm.TYPE.NEW_PET)
			{
				// human_ and ary1_ come from the caller. page_ is the position of human_ in that
				// list, and select2_ takes the index from GetTsuyoiSeikakuIndex.
				this.page_ = ((java.util.Vector)this.ary1_).IndexOf(this.human_);
				this.select2_ = this.human_.GetTsuyoiSeikakuIndex();
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.MONSTER_ZITEN_LIST)
			{
				this.ary1_ = new java.util.Vector();
				for (int i = 0; i < this.apdat_.characters_.Length; i++)
				{
					if (this.apdat_.characters_[i] != null)
					{
						// Only characters with flag 4096 are listed.
						if (this.apdat_.characters_[i].Check(4096))
						{
							bool inserted = false;
							for (int j = 0; j < ((java.util.Vector)this.ary1_).Size(); j++)
							{
								data.Character character = (data.Character)((java.util.Vector)this.ary1_).ElementAt(j);
								// For example, with [A defeated, sort 5], a defeated entry with
								// sort 3 goes before A, and a defeated entry with sort 8 is
								// appended. An undefeated entry skips A and is appended.
								if (this.apdat_.characters_[i].taoshita_ > 0)
								{
									if (character.taoshita_ <= 0)
									{
										((java.util.Vector)this.ary1_).InsertElementAt(this.apdat_.characters_[i], j);
										inserted = true;
										break;
									}
								}
								else if (character.taoshita_ > 0)
								{
									continue;
								}
								if (this.apdat_.characters_[i].sort_ < character.sort_)
								{
									((java.util.Vector)this.ary1_).InsertElementAt(this.apdat_.characters_[i], j);
									inserted = true;
									break;
								}
							}
							if (!inserted)
							{
								((java.util.Vector)this.ary1_).AddElement(this.apdat_.characters_[i]);
							}
						}
					}
				}
				this.listViewH_ = 153;
				this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 5;
				// 153 / 40 gives 3 rows of 5.
				this.numMaxViewH_ = this.listViewH_ / 40;
				this.listBoxHeight_ = 38;
				this.space_ = 2;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.MONSTER_ZITEN)
			{
				// page_ is the position of chara_ in the list the caller passed in.
				this.page_ = ((java.util.Vector)this.ary1_).IndexOf(this.chara_);
				this.resEvents_ = new ResourceManager[30];
				this.eventIds_ = new int[]
				{
					13
				};
				this.SetEvent(0);
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.IRAI_HOUSYUU_UKETORI_KAKUNIN)
			{
				this.ary1_ = new java.util.Vector();
				this.ary2_ = new java.util.Vector();
				((java.util.Vector)this.ary1_).AddElement(this.ary2_);
				// value0_ indexes iraiData_. Reward rows whose first value is 1 carry an
				// equipData_ index as their second value, and only those rows are listed.
				data.IraiData iraiData = this.apdat_.iraiData_[this.value0_];
				for (int i = 0; i < iraiData.housyuu_.Length; i++)
				{
					if (iraiData.housyuu_[i][0] == 1)
					{
						data.EquipData equipData = this.apdat_.equipData_[iraiData.housyuu_[i][1]];
						this.ary2_.AddElement(equipData);
					}
				}
				// The single page in ary1_ is ary2_ itself, so page_ 0 shows these rewards.
				this.page_ = 0;
				java.util.Vector firstList = (java.util.Vector)((java.util.Vector)this.ary1_).FirstElement();
				this.listViewH_ = 118;
				this.numElements_ = ((java.util.Vector)firstList).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 5;
				this.numMaxViewH_ = this.listViewH_ / 40;
				this.listBoxHeight_ = 38;
				this.space_ = 2;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.SOUBI_ZITEN_LIST)
			{
				this.ary1_ = new java.util.Vector();
				// Eight pages are made, and the last one holds type 1 entries.
				for (int i = 0; i < 8; i++)
				{
					java.util.Vector typeList = new java.util.Vector();
					((java.util.Vector)this.ary1_).AddElement(typeList);
				}
				for (int i = 0; i < this.apdat_.equipData_.Length; i++)
				{
					if (this.apdat_.equipData_[i] != null)
					{
						// Entries with flag 8 are left out.
						if (!this.apdat_.equipData_[i].Check(8))
						{
							java.util.Vector typeList = null;
							if (this.apdat_.equipData_[i].type_ == 1)
							{
								typeList = (java.util.Vector)((java.util.Vector)this.ary1_).LastElement();
							}
							else
							{
								// Other entries go to the page at their bukiType_, so that value
								// must be below 8.
								typeList = (java.util.Vector)((java.util.Vector)this.ary1_).ElementAt(this.apdat_.equipData_[i].bukiType_);
							}
							bool inserted = false;
							for (int j = 0; j < ((java.util.Vector)typeList).Size(); j++)
							{
								data.EquipData other = (data.EquipData)((java.util.Vector)typeList).ElementAt(j);
								// Entries in state 1 go before entries in state 0, and each group
								// is ordered by sort_ ascending. This is the monster list rule,
								// with state_ in place of taoshita_.
								if (this.apdat_.equipData_[i].state_ == 1)
								{
									if (other.state_ == 0)
									{
										((java.util.Vector)typeList).InsertElementAt(this.apdat_.equipData_[i], j);
										inserted = true;
										break;
									}
								}
								else if (other.state_ == 1)
								{
									continue;
								}
								if (this.apdat_.equipData_[i].sort_ < other.sort_)
								{
									((java.util.Vector)typeList).InsertElementAt(this.apdat_.equipData_[i], j);
									inserted = true;
									break;
								}
							}
							if (!inserted)
							{
								((java.util.Vector)typeList).AddElement(this.apdat_.equipData_[i]);
							}
						}
					}
				}
				this.page_ = 0;
				java.util.Vector firstList = (java.util.Vector)((java.util.Vector)this.ary1_).FirstElement();
				this.listViewH_ = 98;
				this.numElements_ = ((java.util.Vector)firstList).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 5;
				// 98 / 40 gives 2 rows.
				this.numMaxViewH_ = this.listViewH_ / 40;
				this.listBoxHeight_ = 38;
				this.space_ = 2;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.PET_GOUSEI1)
			{
				this.ary1_ = new java.util.Vector();
				// Event 18 runs when CheckAlreadyEvent(18) is false.
				if (!this.apdat_.CheckAlreadyEvent(18))
				{
					this.apdat_.ExecEvent(18, null, null);
				}
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.PET_GOUSEI2)
			{
				// The first and last entries of ary2_ are passed as the two materials, so with a
				// single entry both are the same Human. ary1_ then holds the results, and human_
				// the first of them.
				this.ary1_ = (java.util.Vector)data.GouseiCharacterData.GetGouseiHuman((game.Human)this.ary2_.FirstElement(), (game.Human)this.ary2_.LastElement());
				this.human_ = (game.Human)((java.util.Vector)this.ary1_).FirstElement();
				// list1_ starts as four zeros and select2_ as -1.
				this.list1_ = new int[4];
				this.select2_ = -1;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.PET_GOUSEI3)
			{
				// With no traits to roll, this skips straight to the result pop-up and passes
				// list2_ along as the success rates.
				if (((java.util.Vector)this.ary1_).Size() == 0)
				{
					this.dialog_ = new SubForm(SubForm.TYPE.PET_GOUSEI4);
					this.dialog_.human_ = this.human_;
					this.dialog_.ary1_ = this.ary1_;
					this.dialog_.ary2_ = this.ary2_;
					this.dialog_.list1_ = this.list2_;
					base.Push(this.dialog_);
					return true;
				}
				// list1_ starts as zeros, one per candidate, and list2_ is filled with the rates
				// below.
				this.list1_ = new int[((java.util.Vector)this.ary1_).Size()];
				this.list2_ = new int[((java.util.Vector)this.ary1_).Size()];
				for (int i = 0; i < this.list2_.Length; i++)
				{
					data.TokutyouData tokutyouData = (data.TokutyouData)((java.util.Vector)this.ary1_).ElementAt(i);
					// list2_ holds the success rate for each candidate trait, used as a percentage
					// in the roll.
					this.list2_[i] = data.GouseiCharacterData.GetGouseiSeikouritsu(this.human_, this.ary2_, tokutyouData, 0);
				}
				this.listViewH_ = 120;
				this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 1;
				// 120 / 28 gives 4 rows of a 26 px box plus 2 px.
				this.numMaxViewH_ = this.listViewH_ / 28;
				this.listBoxHeight_ = 26;
				this.space_ = 2;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.PET_GOUSEI4)
			{
				this.resEvents_ = new ResourceManager[30];
				this.eventIds_ = new int[]
				{
					7
				};
				this.SetEvent(0);
				// The new pet's name is put into the message template with StringUtil.Replace.
				string message = StringUtil.Replace(MyFormBase.LT("<co=25,85,255><0></co>\nが誕生しました!!"), this.human_.GetName());
				this.textLay_ = new TextLayout();
				this.textLay_.SetSize(208f, 100f);
				this.textLay_.SetSpeed(500);
				this.textLay_.SetColor(main.AppData.COLOR_BLACK);
				this.textLay_.SetLineSpace(2);
				this.textLay_.SetAnchor(SubForm.MENU_SHIPPO_HENKOU);
				this.textLay_.SetText(message);
				// sEffGousei is replaced with a new vector each time, one row per trait in ary1_.
				// list1_ must therefore be at least as long as ary1_.
				data.SkillData.sEffGousei = new java.util.Vector<int[]>();
				for (int i = 0; i < ((java.util.Vector)this.ary1_).Size(); i++)
				{
					// For example, a rate of 30 succeeds on a roll of 29 and fails on a roll of
					// 30.
					int successRate = this.list1_[i];
					// A trait succeeds when Random(100) is below its rate. Each effect row is
					// [index, success, 0, index * 40], and the last value staggers the effects by
					// 40 per row.
					bool success = main.AppData.Random(100) < successRate;
					int[] effect = new int[]
					{
						i,
						(!success) ? 0 : 1,
						0,
						i * 40
					};
					data.SkillData.sEffGousei.AddElement(effect);
				}
				for (int i = 0; i < this.ary2_.Size(); i++)
				{
					game.Human material = (game.Human)this.ary2_.ElementAt(i);
					// The material pets are removed before the new pet is added to humans_.
					this.apdat_.RemoveHuman(material);
				}
				// Successful traits fill seikaku_ from slot 1 on, leaving slot 0 unchanged. The
				// number of successes must fit in the array.
				int seikakuIndex = 1;
				for (int i = 0; i < data.SkillData.sEffGousei.Size(); i++)
				{
					int[] effect = data.SkillData.sEffGousei.ElementAt(i);
					if (effect[1] == 1)
					{
						data.TokutyouData tokutyouData = (data.TokutyouData)((java.util.Vector)this.ary1_).ElementAt(i);
						// seikakuIndex goes 1, 2, 3 as successes are found, so the first success
						// fills slot 1.
						this.human_.seikaku_[seikakuIndex++] = tokutyouData;
					}
				}
				// The new pet takes the player as its owner and copies the player's home map and
				// current map.
				this.human_.owner_ = this.apdat_.GetMyHuman();
				this.human_.SetMapHome(this.apdat_.GetMyHuman().mapHome_);
				this.human_.SetMap(this.apdat_.GetMyHuman().map_, false);
				// The pet joins humans_ only after the materials are removed and its traits are
				// set.
				this.apdat_.humans_.AddElement(this.human_);
				// The game is saved before the new pet is registered online, so the pet is kept
				// even if the network call fails.
				this.apdat_.AutoSave();
				if (NetController.GetInstance().IsConnectionActive())
				{
					NetController.GetInstance().ConnectRegistUserInfo();
				}
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.FRIEND_LIST || this.type_ == SubForm.TYPE.FRIEND_SHINSEI_SAREMASHITA_LIST || this.type_ == SubForm.TYPE.FRIEND_OWAKARE_LIST)
			{
				this.ary1_ = new java.util.Vector();
				if (this.type_ == SubForm.TYPE.FRIEND_LIST)
				{
					java.util.Vector<game.Human> friendList = MyFriend.GetInstance().GetFriendList();
					java.util.Vector<game.Human> sorted = new java.util.Vector<game.Human>();
					// Friends are listed by last login, most recent first. This list has the
					// opposite order of the farewell list below, which puts the oldest first.
					for (int i = friendList.Size() - 1; i >= 0; i--)
					{
						game.Human human = friendList.ElementAt(i);
						bool inserted = false;
						for (int j = 0; j < sorted.Size(); j++)
						{
							game.Human other = sorted.ElementAt(j);
							// For example, login values 30, 10 and 20 in list order are taken from
							// the end as 20, 10, 30 and come out as [30, 20, 10]. The strict >
							// puts a tie after the entry already placed.
							if ((long)human.friend_.login_ > (long)other.friend_.login_)
							{
								sorted.InsertElementAt(human, j);
								inserted = true;
								break;
							}
						}
						if (!inserted)
						{
							sorted.AddElement(human);
						}
					}
					this.ary1_ = (java.util.Vector)sorted;
				}
				else if (this.type_ == SubForm.TYPE.FRIEND_SHINSEI_SAREMASHITA_LIST)
				{
					this.ary1_ = (java.util.Vector)MyFriend.GetInstance().GetFriendShinseiSaremashitaList();
					// human_ is set to the first request in the list.
					this.human_ = (game.Human)((java.util.Vector)this.ary1_).FirstElement();
				}
				else if (this.type_ == SubForm.TYPE.FRIEND_OWAKARE_LIST)
				{
					// Event 76 runs each time the farewell list opens.
					this.apdat_.ExecEvent(76, null, null);
					java.util.Vector<game.Human> friendList = MyFriend.GetInstance().GetFriendList();
					java.util.Vector<game.Human> sorted = new java.util.Vector<game.Human>();
					for (int i = friendList.Size() - 1; i >= 0; i--)
					{
						game.Human human = friendList.ElementAt(i);
						bool inserted = false;
						for (int j = 0; j < sorted.Size(); j++)
						{
							game.Human other = sorted.ElementAt(j);
							if ((long)human.friend_.login_ < (long)other.friend_.login_)
							{
								sorted.InsertElementAt(human, j);
								inserted = true;
								break;
							}
						}
						if (!inserted)
						{
							sorted.AddElement(human);
						}
					}
					this.ary1_ = (java.util.Vector)sorted;
				}
				this.listViewH_ = 182;
				this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 1;
				// 182 / 42 gives 4 rows of a 41 px box plus 1 px.
				this.numMaxViewH_ = this.listViewH_ / 42;
				this.listBoxHeight_ = 41;
				this.space_ = 1;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.RESIDENT_LIST || this.type_ == SubForm.TYPE.KOUNYUU_RESIDENT_LIST)
			{
				this.ary1_ = new java.util.Vector();
				for (int i = 0; i < this.apdat_.humans_.Size(); i++)
				{
					game.Human human = this.apdat_.humans_.ElementAt(i);
					// Only humans that IsMyChara accepts are listed, in humans_ order.
					if (human.IsMyChara())
					{
						((java.util.Vector)this.ary1_).AddElement(human);
					}
				}
				// The list is padded with nulls up to 10 rows to show empty slots. More than 10
				// characters are all kept.
				for (int i = ((java.util.Vector)this.ary1_).Size(); i < 10; i++)
				{
					((java.util.Vector)this.ary1_).AddElement(null);
				}
				this.listViewH_ = 169;
				// numElements_ includes the null padding, so it is at least 10.
				this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 1;
				this.numMaxViewH_ = this.listViewH_ / 42;
				this.listBoxHeight_ = 41;
				this.space_ = 1;
				// While no paid items have loaded, the billing form is pushed instead of the
				// fade-in.
				if (MyBilling.GetInstance().kakinItem_.Size() == 0)
				{
					this.bform_ = new BillingForm(8);
					base.Push(this.bform_);
				}
				else
				{
					this.StartFeedIn();
				}
			}
			else if (this.type_ == SubForm.TYPE.FRIEND_RIREKI)
			{
				this.ary1_ = (java.util.Vector)this.apdat_.friendHistory_;
				this.listViewH_ = 182;
				this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 1;
				// 182 / 32 gives 5 rows of a 31 px box plus 1 px.
				this.numMaxViewH_ = this.listViewH_ / 32;
				this.listBoxHeight_ = 31;
				this.space_ = 1;
			}
			else if (this.type_ == SubForm.TYPE.FRIEND_LIST_LOBBY)
			{
				this.ary1_ = (java.util.Vector)MyFriend.GetInstance().GetFriendList();
				this.listViewH_ = 182;
				this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 1;
				this.numMaxViewH_ = this.listViewH_ / 32;
				this.listBoxHeight_ = 31;
				this.space_ = 1;
				// With a connection, the friend list request is sent and Init goes on to return
				// true. Without one, the result of Pop is returned and the rest of Init is
				// skipped.
				if (NetController.GetInstance().IsConnectionActive())
				{
					NetController.GetInstance().ConnectGetFriendList();
				}
				else
				{
					return base.Pop();
				}
			}
			else if (this.type_ == SubForm.TYPE.FRIEND_SENTAKU_LIST)
			{
				this.ary1_ = new java.util.Vector();
				this.ary2_ = new java.util.Vector();
				// ary2_ starts with the player's Human.
				this.ary2_.AddElement(this.apdat_.GetMyHuman());
				java.util.Vector<game.Human> friendList = MyFriend.GetInstance().GetFriendList();
				java.util.Vector<game.Human> sorted = new java.util.Vector<game.Human>();
				// The login sort is the same as in FRIEND_LIST: most recent first.
				for (int i = friendList.Size() - 1; i >= 0; i--)
				{
					game.Human human = friendList.ElementAt(i);
					bool inserted = false;
					for (int j = 0; j < sorted.Size(); j++)
					{
						game.Human other = sorted.ElementAt(j);
						if ((long)human.friend_.login_ > (long)other.friend_.login_)
						{
							sorted.InsertElementAt(human, j);
							inserted = true;
							break;
						}
					}
					if (!inserted)
					{
						sorted.AddElement(human);
					}
				}
				// Friends still in their recast time, meaning a value above -1, are moved to the
				// end.
				for (int i = sorted.Size() - 1; i >= 0; i--)
				{
					game.Human human = sorted.ElementAt(i);
					// The backward scan appends each friend still in recast time, so those friends
					// end in the reverse of their login order.
					if (this.apdat_.GetFriendRecastTime(human.friend_) > -1L)
					{
						sorted.RemoveElementAt(i);
						sorted.AddElement(human);
					}
				}
				((java.util.Vector)this.ary1_).AddElement(sorted);
				// Page 1 starts empty, and page 2 holds the list from GetMyHumanList.
				sorted = new java.util.Vector<game.Human>();
				((java.util.Vector)this.ary1_).AddElement(sorted);
				java.util.Vector<game.Human> myHumanList = new java.util.Vector<game.Human>();
				myHumanList = this.apdat_.GetMyHumanList();
				((java.util.Vector)this.ary1_).AddElement(myHumanList);
				this.listViewH_ = 110;
				// The list opens on page 0. 110 / 42 gives 2 rows.
				sorted = (java.util.Vector<game.Human>)((java.util.Vector)this.ary1_).FirstElement();
				this.numElements_ = sorted.Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 1;
				this.numMaxViewH_ = this.listViewH_ / 42;
				this.listBoxHeight_ = 41;
				this.space_ = 1;
				// Event 31 runs when CheckAlreadyEvent(31) is false.
				if (!this.apdat_.CheckAlreadyEvent(31))
				{
					this.apdat_.ExecEvent(31, null, null);
				}
			}
			else if (this.type_ == SubForm.TYPE.FRIEND_INFO)
			{
				// page_ is the position of human_ in the caller's ary1_, and event 5 is loaded for
				// the scene.
				this.page_ = ((java.util.Vector)this.ary1_).IndexOf(this.human_);
				this.resEvents_ = new ResourceManager[30];
				this.eventIds_ = new int[]
				{
					5
				};
				this.SetEvent(0);
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.FRIEND_TOUROKU_SHIMASUKA)
			{
				// The setup is the same as FRIEND_INFO.
				this.page_ = ((java.util.Vector)this.ary1_).IndexOf(this.human_);
				this.resEvents_ = new ResourceManager[30];
				this.eventIds_ = new int[]
				{
					5
				};
				this.SetEvent(0);
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.BUILDING_LIST)
			{
				// Three categories are counted here, and buildCategory_ is set to 0 at the end.
				java.util.Vector[] categories = new java.util.Vector[3];
				for (int i = 0; i < categories.Length; i++)
				{
					categories[i] = new java.util.Vector();
				}
				java.util.Vector<game.Map> townMapList = this.apdat_.scene_.GetTownMapList();
				for (int i = 0; i < townMapList.Size(); i++)
				{
					game.Map map = townMapList.ElementAt(i);
					// When map_ is null, every town map is counted. Otherwise only that map is
					// counted.
					if (this.map_ == null || this.map_ == map)
					{
						if (map.enable_)
						{
							for (int j = 0; j < map.buildings_.Size(); j++)
							{
								game.Building building = map.buildings_.ElementAt(j);
								// A building is counted only on an enabled map, only if its
								// position passes CheckLot, and only if its model has flag 524288.
								if (map.CheckLot(building.xi_, building.yi_))
								{
									if (building.GetModel().Check(524288))
									{
										// A negative category counts as 0. Categories of 3 and
										// above are dropped.
										int category = main.AppData.ClampMin(building.GetModel().category_, 0);
										if (category < categories.Length)
										{
											bool found = false;
											for (int k = 0; k < ((java.util.Vector)categories[category]).Size(); k++)
											{
												int[] entry = (int[])((java.util.Vector)categories[category]).ElementAt(k);
												// Variants merge under the model they refer to, as
												// in SHOP_BUILDING.
												data.ChipModel chipModel = building.GetModel();
												if (chipModel.refId_ != -1)
												{
													chipModel = this.apdat_.chipModels_[chipModel.refId_];
												}
												if (entry[0] == chipModel.id_)
												{
													entry[1]++;
													found = true;
													break;
												}
											}
											if (!found)
											{
												data.ChipModel chipModel = building.GetModel();
												if (chipModel.refId_ != -1)
												{
													chipModel = this.apdat_.chipModels_[chipModel.refId_];
												}
												((java.util.Vector)categories[category]).AddElement(new int[]
												{
													chipModel.id_,
													1
												});
											}
										}
									}
								}
							}
						}
					}
				}
				for (int i = 0; i < categories.Length; i++)
				{
					sortList = categories[i];
					// The same bubble sort as in SHOP_BUILDING orders each category by sort_.
					for (int j = 0; j < ((java.util.Vector)sortList).Size() - 1; j++)
					{
						for (int k = ((java.util.Vector)sortList).Size() - 1; k > j; k--)
						{
							int[] prev = (int[])((java.util.Vector)sortList).ElementAt(k - 1);
							int[] next = (int[])((java.util.Vector)sortList).ElementAt(k);
							if (this.apdat_.chipModels_[prev[0]].sort_ > this.apdat_.chipModels_[next[0]].sort_)
							{
								object swap = ((java.util.Vector)sortList).ElementAt(k);
								((java.util.Vector)sortList).SetElementAt(((java.util.Vector)sortList).ElementAt(k - 1), k);
								((java.util.Vector)sortList).SetElementAt(swap, k - 1);
							}
						}
					}
				}
				// Rows are copied out as [count, modelId] for all three categories.
				this.buildList_ = new int[3][][];
				for (int i = 0; i < categories.Length; i++)
				{
					this.buildList_[i] = new int[((java.util.Vector)categories[i]).Size()][];
					for (int j = 0; j < ((java.util.Vector)categories[i]).Size(); j++)
					{
						int[] entry = (int[])((java.util.Vector)categories[i]).ElementAt(j);
						this.buildList_[i][j] = new int[]
						{
							entry[1],
							entry[0]
						};
					}
				}
				this.buildCategory_ = 0;
				this.listViewH_ = 130;
				this.numElements_ = this.buildList_[this.buildCategory_].Length;
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 1;
				// 130 / 18 gives 7 rows.
				this.numMaxViewH_ = this.listViewH_ / 18;
				this.listBoxHeight_ = 19;
				// The negative spacing makes rows overlap by one pixel, so each row advances 18
				// px.
				this.space_ = -1;
				this.select2_ = -1;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.MACHI_ZENTAI)
			{
				// Each check runs the later event once the earlier one has run: 88 after 87 and
				// 137 after 136.
				if (this.apdat_.CheckAlreadyEvent(87) && !this.apdat_.CheckAlreadyEvent(88))
				{
					this.apdat_.ExecEvent(88, null, null);
				}
				if (this.apdat_.CheckAlreadyEvent(136) && !this.apdat_.CheckAlreadyEvent(137))
				{
					this.apdat_.ExecEvent(137, null, null);
				}
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.MACHI_TOKUTYOU)
			{
				// Event 89 follows 88 in the same way.
				if (this.apdat_.CheckAlreadyEvent(88) && !this.apdat_.CheckAlreadyEvent(89))
				{
					this.apdat_.ExecEvent(89, null, null);
				}
				this.ary2_ = new java.util.Vector();
				for (int i = 0; i < this.apdat_.machiTokutyouData_.Length; i++)
				{
					if (this.apdat_.machiTokutyouData_[i] != null)
					{
						// Features with flag 2 are left out.
						if (!this.apdat_.machiTokutyouData_[i].Check(2))
						{
							bool inserted = false;
							// Features whose term condition is met are moved ahead of those whose
							// condition is not met. Each group keeps its data order.
							if (this.apdat_.machiTokutyouData_[i].term_ok_)
							{
								for (int j = 0; j < this.ary2_.Size(); j++)
								{
									data.MachiTokutyouData other = (data.MachiTokutyouData)this.ary2_.ElementAt(j);
									if (!other.term_ok_)
									{
										this.ary2_.InsertElementAt(this.apdat_.machiTokutyouData_[i], j);
										inserted = true;
										break;
									}
								}
							}
							if (!inserted)
							{
								this.ary2_.AddElement(this.apdat_.machiTokutyouData_[i]);
							}
						}
					}
				}
				this.listViewH_ = SubForm.NEW_BUILDING_END_FRAME;
				this.numElements_ = this.ary2_.Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 5;
				// Each row step is 37 px, a 36 px box plus 1 px, with 5 columns.
				this.numMaxViewH_ = this.listViewH_ / 37;
				this.listBoxHeight_ = 36;
				this.space_ = 1;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.MACHI_LIST2 || this.type_ == SubForm.TYPE.KOUNYUU_MACHI_LIST2)
			{
				// The town map list is used as ary1_ directly.
				this.ary1_ = (java.util.Vector)this.apdat_.scene_.GetTownMapList();
				if (MyBilling.GetInstance().kakinItem_.Size() == 0)
				{
					this.bform_ = new BillingForm(8);
					base.Push(this.bform_);
				}
				else
				{
					this.StartFeedIn();
				}
			}
			else if (this.type_ == SubForm.TYPE.MACHI_OKOSHI_LIST)
			{
				this.ary1_ = new java.util.Vector();
				for (int i = 0; i < this.apdat_.machiOkoshiData_.Length; i++)
				{
					if (this.apdat_.machiOkoshiData_[i] != null)
					{
						// Only state 1 entries are listed, and this type sets no scroll layout
						// here.
						if (this.apdat_.machiOkoshiData_[i].state_ == 1)
						{
							((java.util.Vector)this.ary1_).AddElement(this.apdat_.machiOkoshiData_[i]);
						}
					}
				}
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.MACHI_OKOSHI_START)
			{
				java.util.Vector<game.Map> townMapList = this.apdat_.scene_.GetTownMapList();
				// value1_ is an index into the town map list.
				game.Map map = townMapList.ElementAt(this.value1_);
				this.ary1_ = (java.util.Vector)map.GetFriendList();
				// An empty friend list falls back to the player, so there is always at least one
				// entry.
				if (((java.util.Vector)this.ary1_).Size() == 0)
				{
					((java.util.Vector)this.ary1_).AddElement(this.apdat_.GetMyHuman());
				}
				this.resEvents_ = new ResourceManager[30];
				this.eventIds_ = new int[]
				{
					5
				};
				this.SetEvent(0);
				this.apdat_.PlaySe(17);
			}
			else if (this.type_ == SubForm.TYPE.FRIEND_SHINSEI_KYOKA_SAREMASHITA)
			{
				this.resEvents_ = new ResourceManager[30];
				this.eventIds_ = new int[]
				{
					5
				};
				this.SetEvent(0);
				// ary1_ holds the list from GetFriendTourokuSaremashitaList, and event 77 runs
				// every time.
				this.ary1_ = (java.util.Vector)MyFriend.GetInstance().GetFriendTourokuSaremashitaList();
				this.apdat_.ExecEvent(77, null, null);
			}
			else if (this.type_ == SubForm.TYPE.FRIEND_BONUS)
			{
				this.resEvents_ = new ResourceManager[30];
				this.eventIds_ = new int[]
				{
					5
				};
				this.SetEvent(0);
				// ary1_ holds the list from GetFriendRiyouSaremashitaList.
				this.ary1_ = (java.util.Vector)MyFriend.GetInstance().GetFriendRiyouSaremashitaList();
			}
			else if (this.type_ == SubForm.TYPE.FRIEND_BONUS_LIST)
			{
				// ary1_ comes from the caller, and list4_ gets one entry per friend, each starting
				// at 1. 140 / 56 gives 2 rows.
				this.list4_ = new int[((java.util.Vector)this.ary1_).Size()];
				for (int i = 0; i < this.list4_.Length; i++)
				{
					this.list4_[i] = 1;
				}
				this.listViewH_ = 140;
				this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 1;
				this.numMaxViewH_ = this.listViewH_ / 56;
				this.listBoxHeight_ = 55;
				this.space_ = 1;
			}
			else if (this.type_ == SubForm.TYPE.SHORTCUT)
			{
				this.select2_ = -1;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.SHORTCUT_LIST)
			{
				this.ary1_ = new java.util.Vector();
				// Page 0 lists every command, page 1 items only and page 2 skills only.
				java.util.Vector allCommands = new java.util.Vector();
				java.util.Vector itemCommands = new java.util.Vector();
				java.util.Vector skillCommands = new java.util.Vector();
				((java.util.Vector)this.ary1_).AddElement(allCommands);
				((java.util.Vector)this.ary1_).AddElement(itemCommands);
				((java.util.Vector)this.ary1_).AddElement(skillCommands);
				game.Human myHuman = this.apdat_.GetMyHuman();
				for (int i = 0; i < this.apdat_.itemData_.Length; i++)
				{
					if (this.apdat_.itemData_[i] != null)
					{
						if (this.apdat_.itemData_[i].GetStock() > 0)
						{
							if (!this.apdat_.itemData_[i].Check(32))
							{
								// Each item with stock above 0 and without flag 32 becomes one
								// ShortcutCommand, and that same object is placed in both page 0
								// and page 1.
								game.ShortcutCommand command = new game.ShortcutCommand(this.apdat_.itemData_[i]);
								bool inserted = false;
								for (int j = 0; j < allCommands.Size(); j++)
								{
									game.ShortcutCommand other = (game.ShortcutCommand)allCommands.ElementAt(j);
									// Both pages order items by sort_, with ties after the earlier
									// ones.
									if ((int)this.apdat_.itemData_[i].sort_ < other.GetItemData().sort_)
									{
										allCommands.InsertElementAt(command, j);
										inserted = true;
										break;
									}
								}
								if (!inserted)
								{
									allCommands.AddElement(command);
								}
								inserted = false;
								for (int j = 0; j < itemCommands.Size(); j++)
								{
									game.ShortcutCommand other = (game.ShortcutCommand)itemCommands.ElementAt(j);
									if ((int)this.apdat_.itemData_[i].sort_ < other.GetItemData().sort_)
									{
										itemCommands.InsertElementAt(command, j);
										inserted = true;
										break;
									}
								}
								if (!inserted)
								{
									itemCommands.AddElement(command);
								}
							}
						}
					}
				}
				for (int i = 0; i < myHuman.skillInfo_.Size(); i++)
				{
					game.SkillInfo skillInfo = myHuman.skillInfo_.ElementAt(i);
					if (skillInfo.enable_)
					{
						// Enabled skills of any type except 2 are listed.
						if (skillInfo.skillData_.type_ != 2)
						{
							game.ShortcutCommand command = new game.ShortcutCommand(skillInfo.skillData_);
							bool inserted = false;
							// Skills the player can equip go to the front whenever the list holds
							// any item. Otherwise they are appended. Skills the player cannot
							// equip always go last.
							if (myHuman.IsEquipSkillOK(skillInfo.skillData_))
							{
								for (int j = 0; j < allCommands.Size(); j++)
								{
									game.ShortcutCommand other = (game.ShortcutCommand)allCommands.ElementAt(j);
									if (other.GetItemData() != null)
									{
										// Equippable skills are inserted at index 0, not at j, so
										// they gather at the front in the reverse of their
										// skillInfo_ order. For example, equippable skills S1 then
										// S2 give [S2, S1, items...].
										allCommands.InsertElementAt(command, 0);
										inserted = true;
										break;
									}
								}
								if (!inserted)
								{
									allCommands.AddElement(command);
								}
							}
							else
							{
								allCommands.AddElement(command);
							}
							inserted = false;
							if (myHuman.IsEquipSkillOK(skillInfo.skillData_))
							{
								for (int j = 0; j < skillCommands.Size(); j++)
								{
									game.ShortcutCommand other = (game.ShortcutCommand)skillCommands.ElementAt(j);
									if (!myHuman.IsEquipSkillOK(other.GetSkillData()))
									{
										// An equippable skill goes to index 0 when any skill
										// already on the page cannot be equipped. Otherwise it is
										// appended.
										skillCommands.InsertElementAt(command, 0);
										inserted = true;
										break;
									}
								}
								if (!inserted)
								{
									skillCommands.AddElement(command);
								}
							}
							else
							{
								skillCommands.AddElement(command);
							}
						}
					}
				}
				this.listViewH_ = 113;
				// The list opens on page 0, and 113 / 40 gives 2 rows of 5.
				this.numElements_ = ((java.util.Vector)allCommands).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 5;
				this.numMaxViewH_ = this.listViewH_ / 40;
				this.listBoxHeight_ = 38;
				this.space_ = 2;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.SOUBI_ZOKUSEI_HENKOU2)
			{
				this.menus_ = null;
				base.AddMenu(60, 1);
				base.AddMenu(61, 1);
				base.AddMenu(SubForm.MENU_ZOKUSEI2, 1);
				base.AddMenu(SubForm.MENU_ZOKUSEI3, 1);
				base.AddMenu(SubForm.MENU_ZOKUSEI4, 1);
				base.AddMenu(SubForm.MENU_ZOKUSEI5, 1);
			}
			else if (this.type_ == SubForm.TYPE.SOUBI_KYOUKA)
			{
				this.ary1_ = new java.util.Vector();
				this.ary2_ = new java.util.Vector();
				// SOUBI_KYOUKA sets no scroll layout itself. Its list is the child pushed during
				// Init.
				this.dialog_ = new SubForm(SubForm.TYPE.SOUBI_KYOUKA_LIST1);
				// The child list shares these vectors. The child's ary3_ is this form's ary1_, and
				// both use the same ary2_, so selections made there can be seen here.
				this.dialog_.ary3_ = this.ary1_;
				this.dialog_.ary2_ = this.ary2_;
				base.Push(this.dialog_);
			}
			else if (this.type_ == SubForm.TYPE.SOUBI_KYOUKA_LIST1 || this.type_ == SubForm.TYPE.SOUBI_KYOUKA_LIST2 || this.type_ == SubForm.TYPE.SOUBI_ZOKUSEI_HENKOU1)
			{
				this.ary1_ = new java.util.Vector();
				java.util.Vector allList = new java.util.Vector();
				((java.util.Vector)this.ary1_).AddElement(allList);
				game.Human myHuman = this.apdat_.GetMyHuman();
				int bukiType = -1;
				if (myHuman.buki_ != null)
				{
					// bukiType comes from the equipped weapon and stays -1 when no weapon is
					// equipped.
					bukiType = myHuman.buki_.equipData_.bukiType_;
				}
				java.util.Vector bukiList = (java.util.Vector)this.apdat_.GetSoubiList(0, bukiType);
				// The pages are 0 for all equipment, 1 for weapons of that type and 2 for shields.
				java.util.Vector tateList = (java.util.Vector)this.apdat_.GetSoubiList(1, -1);
				((java.util.Vector)this.ary1_).AddElement(bukiList);
				((java.util.Vector)this.ary1_).AddElement(tateList);
				// The equipped weapon and shield move to the front before the all page is built,
				// so they lead that page too.
				if (myHuman.buki_ != null)
				{
					((java.util.Vector)bukiList).RemoveElement(myHuman.buki_);
					((java.util.Vector)bukiList).InsertElementAt(myHuman.buki_, 0);
				}
				if (myHuman.tate_ != null)
				{
					((java.util.Vector)tateList).RemoveElement(myHuman.tate_);
					((java.util.Vector)tateList).InsertElementAt(myHuman.tate_, 0);
				}
				// The all page lists weapons first, then shields.
				for (int i = 0; i < ((java.util.Vector)bukiList).Size(); i++)
				{
					((java.util.Vector)allList).AddElement(((java.util.Vector)bukiList).ElementAt(i));
				}
				for (int i = 0; i < ((java.util.Vector)tateList).Size(); i++)
				{
					((java.util.Vector)allList).AddElement(((java.util.Vector)tateList).ElementAt(i));
				}
				// The selected equipment is moved to the front of its page. The backwards loop
				// keeps the selection order.
				if (this.ary2_ != null)
				{
					// ary2_ holds the chosen equipment shared with the parent. Each match is moved
					// to the front of its page, on every page.
					for (int i = this.ary2_.Size() - 1; i >= 0; i--)
					{
						game.Equip selected = (game.Equip)this.ary2_.ElementAt(i);
						for (int j = 0; j < ((java.util.Vector)this.ary1_).Size(); j++)
						{
							java.util.Vector equipList = (java.util.Vector)((java.util.Vector)this.ary1_).ElementAt(j);
							for (int k = 0; k < ((java.util.Vector)equipList).Size(); k++)
							{
								game.Equip equip = (game.Equip)((java.util.Vector)equipList).ElementAt(k);
								if (equip == selected)
								{
									((java.util.Vector)equipList).RemoveElement(equip);
									((java.util.Vector)equipList).InsertElementAt(equip, 0);
									break;
								}
							}
						}
					}
				}
				if (this.ary3_ != null)
				{
					for (int i = this.ary3_.Size() - 1; i >= 0; i--)
					{
						game.Equip selected = (game.Equip)this.ary3_.ElementAt(i);
						for (int j = 0; j < ((java.util.Vector)this.ary1_).Size(); j++)
						{
							java.util.Vector equipList = (java.util.Vector)((java.util.Vector)this.ary1_).ElementAt(i);
							for (int k = 0; k < ((java.util.Vector)equipList).Size(); k++)
							{
								game.Equip equip = (game.Equip)((java.util.Vector)equipList).ElementAt(k);
								if (equip == selected)
								{
									((java.util.Vector)equipList).RemoveElement(equip);
									((java.util.Vector)equipList).InsertElementAt(equip, 0);
									break;
								}
							}
						}
					}
				}
				// 97 / 40 gives 2 rows. LIST2 uses 77, which gives 1 row.
				this.listViewH_ = 97;
				if (this.type_ == SubForm.TYPE.SOUBI_KYOUKA_LIST2)
				{
					this.listViewH_ = 77;
				}
				// numElements_ counts the all page.
				this.numElements_ = ((java.util.Vector)allList).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 5;
				this.numMaxViewH_ = this.listViewH_ / 40;
				this.listBoxHeight_ = 38;
				this.space_ = 2;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.SOUBI_KYOUKA_KEKKA)
			{
				this.resEvents_ = new ResourceManager[30];
				this.eventIds_ = new int[]
				{
					12
				};
				this.SetEvent(0);
				// sEffKyouka gets one row per equipment in ary2_: [index, GetKyoukaExp, 0, index *
				// 40].
				game.Equip.sEffKyouka = new java.util.Vector<int[]>();
				for (int i = 0; i < this.ary2_.Size(); i++)
				{
					game.Equip equip = (game.Equip)this.ary2_.ElementAt(i);
					int[] effect = new int[]
					{
						i,
						equip.GetKyoukaExp(),
						0,
						i * 40
					};
					game.Equip.sEffKyouka.AddElement(effect);
				}
				// sEffLevelup starts empty, and sound 6 plays.
				game.Equip.sEffLevelup = new java.util.Vector<int[]>();
				this.apdat_.PlaySe(6);
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.COMMENT_WINDOW)
			{
			}
			else if (this.type_ == SubForm.TYPE.SOUBI_KYOUKA_JYOUGEN_KAIHOU)
			{
			}
			else if (this.type_ == SubForm.TYPE.SOUBI_KYOUKA_JYOUGEN_KAIHOU_KANRYOU)
			{
				this.resEvents_ = new ResourceManager[30];
				this.eventIds_ = new int[]
				{
					12
				};
				this.SetEvent(0);
				this.apdat_.PlaySe(6);
			}
			else if (this.type_ == SubForm.TYPE.SOUBI_SEINOU_KYOUKA)
			{
				this.ary1_ = new java.util.Vector();
				this.ary2_ = new java.util.Vector();
				this.ary3_ = new java.util.Vector();
				this.dialog_ = new SubForm(SubForm.TYPE.SOUBI_SEINOU_KYOUKA_LIST1);
				// As in SOUBI_KYOUKA, the child gets this form's ary1_ as its ary3_ and shares
				// ary2_. Here ary3_ also starts as a new empty vector.
				this.dialog_.ary3_ = this.ary1_;
				this.dialog_.ary2_ = this.ary2_;
				base.Push(this.dialog_);
			}
			else if (this.type_ == SubForm.TYPE.SOUBI_SEINOU_KYOUKA_KANSEI)
			{
				this.resEvents_ = new ResourceManager[30];
				this.eventIds_ = new int[]
				{
					12
				};
				this.SetEvent(0);
				this.apdat_.PlaySe(6);
			}
			else if (this.type_ == SubForm.TYPE.SOUBI_DETAIL)
			{
				this.ary2_ = new java.util.Vector();
				this.ary3_ = new java.util.Vector();
				// page_ picks the equipment from the caller's ary1_.
				game.Equip equip = (game.Equip)((java.util.Vector)this.ary1_).ElementAt(this.page_);
				for (int i = 0; i < equip.tsuikaSeinou_.Size(); i++)
				{
					data.EquipData equipData = equip.tsuikaSeinou_.ElementAt(i);
					// For each added trait, ary2_ gets a new Equip built with -1 as its second
					// argument, and ary3_ gets the raw data at the same index.
					game.Equip added = new game.Equip(equipData, -1);
					this.ary2_.AddElement(added);
					this.ary3_.AddElement(equipData);
				}
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.SOUBI_SEINOU_KYOUKA_LIST1 || this.type_ == SubForm.TYPE.SOUBI_SEINOU_KYOUKA_LIST2)
			{
				// The pages match the SOUBI_KYOUKA lists: 0 for all, 1 for weapons of the equipped
				// type and 2 for shields.
				this.ary1_ = new java.util.Vector();
				java.util.Vector allList = new java.util.Vector();
				java.util.Vector bukiList = new java.util.Vector();
				java.util.Vector tateList = new java.util.Vector();
				((java.util.Vector)this.ary1_).AddElement(allList);
				game.Human myHuman = this.apdat_.GetMyHuman();
				int bukiType = -1;
				if (myHuman.buki_ != null)
				{
					bukiType = myHuman.buki_.equipData_.bukiType_;
				}
				bukiList = (java.util.Vector)this.apdat_.GetSoubiList(0, bukiType);
				((java.util.Vector)this.ary1_).AddElement(bukiList);
				tateList = (java.util.Vector)this.apdat_.GetSoubiList(1, -1);
				((java.util.Vector)this.ary1_).AddElement(tateList);
				if (myHuman.buki_ != null)
				{
					((java.util.Vector)bukiList).RemoveElement(myHuman.buki_);
					((java.util.Vector)bukiList).InsertElementAt(myHuman.buki_, 0);
				}
				if (myHuman.tate_ != null)
				{
					((java.util.Vector)tateList).RemoveElement(myHuman.tate_);
					((java.util.Vector)tateList).InsertElementAt(myHuman.tate_, 0);
				}
				for (int i = 0; i < ((java.util.Vector)bukiList).Size(); i++)
				{
					((java.util.Vector)allList).AddElement(((java.util.Vector)bukiList).ElementAt(i));
				}
				for (int i = 0; i < ((java.util.Vector)tateList).Size(); i++)
				{
					((java.util.Vector)allList).AddElement(((java.util.Vector)tateList).ElementAt(i));
				}
				if (this.ary2_ != null)
				{
					for (int i = this.ary2_.Size() - 1; i >= 0; i--)
					{
						game.Equip selected = (game.Equip)this.ary2_.ElementAt(i);
						for (int j = 0; j < ((java.util.Vector)this.ary1_).Size(); j++)
						{
							java.util.Vector equipList = (java.util.Vector)((java.util.Vector)this.ary1_).ElementAt(i);
							for (int k = 0; k < ((java.util.Vector)equipList).Size(); k++)
							{
								game.Equip equip = (game.Equip)((java.util.Vector)equipList).ElementAt(k);
								if (equip == selected)
								{
									((java.util.Vector)equipList).RemoveElement(equip);
									((java.util.Vector)equipList).InsertElementAt(equip, 0);
									break;
								}
							}
						}
					}
				}
				if (this.ary3_ != null)
				{
					for (int i = this.ary3_.Size() - 1; i >= 0; i--)
					{
						game.Equip selected = (game.Equip)this.ary3_.ElementAt(i);
						for (int j = 0; j < ((java.util.Vector)this.ary1_).Size(); j++)
						{
							java.util.Vector equipList = (java.util.Vector)((java.util.Vector)this.ary1_).ElementAt(i);
							for (int k = 0; k < ((java.util.Vector)equipList).Size(); k++)
							{
								game.Equip equip = (game.Equip)((java.util.Vector)equipList).ElementAt(k);
								if (equip == selected)
								{
									((java.util.Vector)equipList).RemoveElement(equip);
									((java.util.Vector)equipList).InsertElementAt(equip, 0);
									break;
								}
							}
						}
					}
				}
				// On the second list, equipment sharing a trait with a selected item is moved to
				// the end.
				if (this.type_ == SubForm.TYPE.SOUBI_SEINOU_KYOUKA_LIST2)
				{
					if (this.ary2_ != null)
					{
						for (int i = 0; i < this.ary2_.Size(); i++)
						{
							game.Equip selected = (game.Equip)this.ary2_.ElementAt(i);
							for (int j = 0; j < ((java.util.Vector)this.ary1_).Size(); j++)
							{
								java.util.Vector equipList = (java.util.Vector)((java.util.Vector)this.ary1_).ElementAt(j);
								// The backward scan appends each match, so matched equipment ends
								// in reverse order at the back of its page.
								for (int k = ((java.util.Vector)equipList).Size() - 1; k >= 0; k--)
								{
									game.Equip equip = (game.Equip)((java.util.Vector)equipList).ElementAt(k);
									if (equip.equipData_.GetTokutyouData() == selected.equipData_.GetTokutyouData())
									{
										((java.util.Vector)equipList).RemoveElementAt(k);
										((java.util.Vector)equipList).AddElement(equip);
									}
								}
							}
						}
					}
					if (this.ary3_ != null)
					{
						for (int i = 0; i < this.ary3_.Size(); i++)
						{
							game.Equip selected = (game.Equip)this.ary3_.ElementAt(i);
							for (int j = 0; j < ((java.util.Vector)this.ary1_).Size(); j++)
							{
								java.util.Vector equipList = (java.util.Vector)((java.util.Vector)this.ary1_).ElementAt(j);
								for (int k = ((java.util.Vector)equipList).Size() - 1; k >= 0; k--)
								{
									game.Equip equip = (game.Equip)((java.util.Vector)equipList).ElementAt(k);
									if (equip.equipData_.GetTokutyouData() == selected.equipData_.GetTokutyouData())
									{
										((java.util.Vector)equipList).RemoveElementAt(k);
										((java.util.Vector)equipList).AddElement(equip);
									}
								}
							}
						}
					}
				}
				// Only the page matching the type of the first base equipment is kept: weapons for
				// type 0, shields otherwise.
				if (this.type_ == SubForm.TYPE.SOUBI_SEINOU_KYOUKA_LIST2)
				{
					// For LIST2, ary3_ must hold at least one Equip, because its first element
					// decides which page is kept.
					game.Equip baseEquip = (game.Equip)this.ary3_.FirstElement();
					((java.util.Vector)this.ary1_).RemoveAllElements();
					if (baseEquip.equipData_.type_ == 0)
					{
						((java.util.Vector)this.ary1_).AddElement(bukiList);
					}
					else
					{
						((java.util.Vector)this.ary1_).AddElement(tateList);
					}
					// allList now points at the kept page, so numElements_ counts that page.
					allList = (java.util.Vector)((java.util.Vector)this.ary1_).FirstElement();
				}
				this.listViewH_ = 97;
				this.numElements_ = ((java.util.Vector)allList).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 5;
				this.numMaxViewH_ = this.listViewH_ / 40;
				this.listBoxHeight_ = 38;
				this.space_ = 2;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.SKILL_KAIZOU)
			{
				this.ary1_ = new java.util.Vector();
				this.ary2_ = new java.util.Vector();
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.SKILL_KAIZOU_KEKKA)
			{
				// Jingle 6 is set for the result pop-up.
				this.jingle_ = 6;
			}
			else if (this.type_ == SubForm.TYPE.SKILL_KAIZOU_SKILL_LIST1 || this.type_ == SubForm.TYPE.SKILL_KAIZOU_SKILL_LIST2)
			{
				this.ary1_ = new java.util.Vector();
				game.Human myHuman = this.apdat_.GetMyHuman();
				for (int i = 0; i < myHuman.skillInfo_.Size(); i++)
				{
					game.SkillInfo skillInfo = myHuman.skillInfo_.ElementAt(i);
					if (skillInfo.enable_)
					{
						// Skills are listed in skillInfo_ order when they are enabled, carry flag
						// MENU_ZOKUSEI4 and are not of type 2.
						if (skillInfo.skillData_.Check(SubForm.MENU_ZOKUSEI4))
						{
							if (skillInfo.skillData_.type_ != 2)
							{
								game.ShortcutCommand command = new game.ShortcutCommand(skillInfo.skillData_);
								((java.util.Vector)this.ary1_).AddElement(command);
							}
						}
					}
				}
				this.listViewH_ = 133;
				this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 5;
				// 133 / 42 gives 3 rows of a 38 px box plus 4 px.
				this.numMaxViewH_ = this.listViewH_ / 42;
				this.listBoxHeight_ = 38;
				this.space_ = 4;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.SOUKO)
			{
				// tmpCount_ is cleared first, then counted once for each copy in storage. Each
				// item is listed once with its count.
				for (int i = 0; i < this.apdat_.itemData_.Length; i++)
				{
					if (this.apdat_.itemData_[i] != null)
					{
						this.apdat_.itemData_[i].tmpCount_ = 0;
					}
				}
				this.ary1_ = new java.util.Vector();
				for (int i = 0; i < this.apdat_.itemSouko_.Size(); i++)
				{
					data.ItemData itemData = this.apdat_.itemSouko_.ElementAt(i);
					// For example, storage [A, B, A] gives ary1_ [A, B], with tmpCount_ 2 for A
					// and 1 for B.
					if (!((java.util.Vector)this.ary1_).Contains(itemData))
					{
						((java.util.Vector)this.ary1_).AddElement(itemData);
					}
					itemData.tmpCount_++;
				}
				// Research points are shown as an extra item at the top, with the count taken from
				// the save.
				if ((int)this.apdat_.save_.ints[SubForm.MENU_RITAIYA] > 0)
				{
					// The research-point item goes to index 0, so the real items shift down by
					// one.
					data.ItemData researchPointItemData = data.ItemData.GetResearchPointItemData();
					((java.util.Vector)this.ary1_).InsertElementAt(researchPointItemData, 0);
					researchPointItemData.tmpCount_ = (int)this.apdat_.save_.ints[SubForm.MENU_RITAIYA];
				}
				this.listViewH_ = 76;
				this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 1;
				// 76 / 19 gives 4 rows.
				this.numMaxViewH_ = this.listViewH_ / 19;
				this.listBoxHeight_ = 19;
				this.space_ = 0;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.QUEST_CLEAR)
			{
				this.ary1_ = new java.util.Vector();
				// moneyTotal adds up the value_ of every type 0 reward.
				int moneyTotal = 0;
				// The boss joins the rewards only once. Save slot 35 records that it has been
				// added.
				if (this.apdat_.CheckAlreadyEvent(27) && (int)this.apdat_.save_.ints[35] == 0 && this.apdat_.battle_.data_.GetBoss().IsNakamaOK())
				{
					this.apdat_.save_.ints[35] = 1;
					// The boss reward is added to battle_.rewards_ itself before the loop, so the
					// loop lists it like any other type 1 reward.
					game.Reward bossReward = new game.Reward(1, 0, 0, 0, 0, this.apdat_.battle_.data_.GetBoss());
					bossReward.ChangeState(5);
					this.apdat_.battle_.rewards_.AddElement(bossReward);
				}
				for (int i = 0; i < this.apdat_.battle_.rewards_.Size(); i++)
				{
					game.Reward reward = this.apdat_.battle_.rewards_.ElementAt(i);
					if (reward.type_ == 1)
					{
						((java.util.Vector)this.ary1_).AddElement(reward);
						// Each listed type 1 reward adds 1 to the save counter at
						// MENU_ZOKUSEI_HENKOU, clamped at the largest int.
						this.apdat_.save_.ints[SubForm.MENU_ZOKUSEI_HENKOU] = main.AppData.ClampMax((int)this.apdat_.save_.ints[SubForm.MENU_ZOKUSEI_HENKOU] + 1, 2147483647);
					}
					if (reward.type_ == 0)
					{
						moneyTotal += reward.value_;
						// Money is also added to save slot 60, clamped the same way.
						this.apdat_.save_.ints[60] = main.AppData.ClampMax((int)this.apdat_.save_.ints[60] + reward.value_, 2147483647);
					}
					if (reward.type_ == 2)
					{
						// Type 2 rewards add to both value1_ and value2_. Neither is reset here,
						// so both must start at 0.
						this.value1_ += reward.value_;
						this.value2_ += reward.value_;
					}
				}
				// All money rewards are combined into one entry at the top of the list.
				if (moneyTotal > 0)
				{
					// For example, money rewards of 30 and 50 show as a single 80 entry at index
					// 0.
					game.Reward moneyReward = new game.Reward(0, 0, 0, moneyTotal);
					((java.util.Vector)this.ary1_).InsertElementAt(moneyReward, 0);
				}
				// list1_ gets four battle values in order: killNum_, second_, yararetaNum_ and 2
				// minus continueNum_. No continues therefore shows 2, and two continues show 0.
				this.list1_ = new int[4];
				this.list1_[0] = this.apdat_.battle_.killNum_;
				this.list1_[1] = this.apdat_.battle_.second_;
				this.list1_[2] = this.apdat_.battle_.yararetaNum_;
				// The last value shows 2 minus the number of continues used.
				this.list1_[3] = 2 - this.apdat_.battle_.continueNum_;
				game.Human myHuman = this.apdat_.GetMyHuman();
				// ary2_ is the party: the player first, then each pet in order. list2_, list3_ and
				// list5_ each get one zeroed slot per member.
				this.ary2_ = new java.util.Vector();
				this.ary2_.AddElement(myHuman);
				for (int i = 0; i < myHuman.pets_.Size(); i++)
				{
					game.Human pet = myHuman.pets_.ElementAt(i);
					this.ary2_.AddElement(pet);
				}
				this.list2_ = new int[this.ary2_.Size()];
				this.list3_ = new int[this.ary2_.Size()];
				this.ary3_ = new java.util.Vector();
				this.ary4_ = new java.util.Vector();
				// list4_ holds two flags, both starting at 1, and ary3_ and ary4_ start empty.
				this.list4_ = new int[2];
				for (int i = 0; i < this.list4_.Length; i++)
				{
					this.list4_[i] = 1;
				}
				this.list5_ = new int[this.ary2_.Size()];
				this.StartFeedIn();
				// The fade-in starts before this one-off award. AddMoney(100, true) runs when the
				// battle data id is 3 and CheckAlreadyEvent(MENU_SHIPPO_HENKOU) is false.
				if (this.apdat_.battle_.data_.id_ == 3 && !this.apdat_.CheckAlreadyEvent(SubForm.MENU_SHIPPO_HENKOU))
				{
					data.ZissekiRankData.AddMoney(100, true);
				}
			}
			else if (this.type_ == SubForm.TYPE.QUEST_CLEAR1)
			{
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.QUEST_CLEAR2)
			{
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.QUEST_CLEAR3)
			{
				this.StartFeedIn();
				this.listViewH_ = 96;
				// ary1_ comes from the caller, and the layout is set after the fade-in starts. 96
				// / 16 gives 6 rows.
				this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 1;
				this.numMaxViewH_ = this.listViewH_ / 16;
				this.listBoxHeight_ = 16;
				this.space_ = 0;
			}
			else if (this.type_ == SubForm.TYPE.QUEST_CLEAR4)
			{
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.GAMEOVER)
			{
			}
			else if (this.type_ == SubForm.TYPE.LEVEL_UP)
			{
				this.resEvents_ = new ResourceManager[30];
				this.eventIds_ = new int[]
				{
					13
				};
				this.SetEvent(0);
				this.jingle_ = 55;
			}
			else if (this.type_ == SubForm.TYPE.HAIR_SENTAKU || this.type_ == SubForm.TYPE.HUKUSOU_SENTAKU2 || this.type_ == SubForm.TYPE.BOUSHI_SENTAKU || this.type_ == SubForm.TYPE.SHIPPO_SENTAKU || this.type_ == SubForm.TYPE.HEAD_SENTAKU)
			{
				game.Human myHuman = this.apdat_.GetMyHuman();
				this.ary1_ = new java.util.Vector();
				// Each list holds only entries in state 1, and the one the player wears goes to
				// index 0. For example, hairs H1, H2 and H3 with H3 worn give [H3, H1, H2].
				if (this.type_ == SubForm.TYPE.HAIR_SENTAKU)
				{
					for (int i = 0; i < this.apdat_.hairData_.Length; i++)
					{
						if (this.apdat_.hairData_[i] != null)
						{
							if (this.apdat_.hairData_[i].state_ == 1)
							{
								if (this.apdat_.hairData_[i] == myHuman.hair_)
								{
									((java.util.Vector)this.ary1_).InsertElementAt(this.apdat_.hairData_[i], 0);
								}
								else
								{
									((java.util.Vector)this.ary1_).AddElement(this.apdat_.hairData_[i]);
								}
							}
						}
					}
				}
				if (this.type_ == SubForm.TYPE.HUKUSOU_SENTAKU2)
				{
					for (int i = 0; i < this.apdat_.bodyData_.Length; i++)
					{
						if (this.apdat_.bodyData_[i] != null)
						{
							if (this.apdat_.bodyData_[i].state_ == 1)
							{
								if (this.apdat_.bodyData_[i] == myHuman.body_)
								{
									((java.util.Vector)this.ary1_).InsertElementAt(this.apdat_.bodyData_[i], 0);
								}
								else
								{
									((java.util.Vector)this.ary1_).AddElement(this.apdat_.bodyData_[i]);
								}
							}
						}
					}
				}
				if (this.type_ == SubForm.TYPE.BOUSHI_SENTAKU)
				{
					for (int i = 0; i < this.apdat_.boushiData_.Length; i++)
					{
						if (this.apdat_.boushiData_[i] != null)
						{
							if (this.apdat_.boushiData_[i].state_ == 1)
							{
								if (this.apdat_.boushiData_[i] == myHuman.boushi_)
								{
									((java.util.Vector)this.ary1_).InsertElementAt(this.apdat_.boushiData_[i], 0);
								}
								else
								{
									((java.util.Vector)this.ary1_).AddElement(this.apdat_.boushiData_[i]);
								}
							}
						}
					}
				}
				if (this.type_ == SubForm.TYPE.SHIPPO_SENTAKU)
				{
					for (int i = 0; i < this.apdat_.shippoData_.Length; i++)
					{
						if (this.apdat_.shippoData_[i] != null)
						{
							if (this.apdat_.shippoData_[i].state_ == 1)
							{
								if (this.apdat_.shippoData_[i] == myHuman.shippo_)
								{
									((java.util.Vector)this.ary1_).InsertElementAt(this.apdat_.shippoData_[i], 0);
								}
								else
								{
									((java.util.Vector)this.ary1_).AddElement(this.apdat_.shippoData_[i]);
								}
							}
						}
					}
				}
				if (this.type_ == SubForm.TYPE.HEAD_SENTAKU)
				{
					for (int i = 0; i < this.apdat_.headData_.Length; i++)
					{
						if (this.apdat_.headData_[i] != null)
						{
							if (this.apdat_.headData_[i].state_ == 1)
							{
								if (this.apdat_.headData_[i] == myHuman.head_)
								{
									((java.util.Vector)this.ary1_).InsertElementAt(this.apdat_.headData_[i], 0);
								}
								else
								{
									((java.util.Vector)this.ary1_).AddElement(this.apdat_.headData_[i]);
								}
							}
						}
					}
				}
				// value0_ is 3 for tails and 2 for every other choice.
				this.value0_ = 2;
				if (this.type_ == SubForm.TYPE.SHIPPO_SENTAKU)
				{
					this.value0_ = 3;
				}
				this.listViewH_ = 111;
				this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 5;
				// 111 / 40 gives 2 rows of 5.
				this.numMaxViewH_ = this.listViewH_ / 40;
				this.listBoxHeight_ = 38;
				this.space_ = 2;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.NEW_GAME)
			{
				for (int i = 0; i < this.apdat_.bodyData_.Length; i++)
				{
					// Every body, and every hair that has an image, is reset to its new-game state
					// before the choice lists are built.
					if (this.apdat_.bodyData_[i] != null)
					{
						this.apdat_.bodyData_[i].NewGame();
					}
				}
				for (int i = 0; i < this.apdat_.hairData_.Length; i++)
				{
					if (this.apdat_.hairData_[i] != null)
					{
						if (this.apdat_.hairData_[i].imgId_ != -1)
						{
							this.apdat_.hairData_[i].NewGame();
						}
					}
				}
				// The body list keeps entries with flag 4.
				this.ary1_ = new java.util.Vector();
				for (int i = 0; i < this.apdat_.bodyData_.Length; i++)
				{
					data.BodyData bodyData = this.apdat_.bodyData_[i];
					if (this.apdat_.bodyData_[i] != null)
					{
						if (bodyData.Check(4))
						{
							((java.util.Vector)this.ary1_).AddElement(bodyData);
						}
					}
				}
				// The hair list starts from GetFindHairList(-1), and hairs with flag 4 are
				// appended after it.
				this.ary2_ = (java.util.Vector)this.apdat_.GetFindHairList(-1);
				for (int i = 0; i < this.apdat_.hairData_.Length; i++)
				{
					data.HairData hairData = this.apdat_.hairData_[i];
					if (this.apdat_.hairData_[i] != null)
					{
						if (hairData.Check(4))
						{
							((java.util.Vector)this.ary2_).AddElement(hairData);
						}
					}
				}
				// bodyData_ must have at least three entries, because the default body is taken
				// from index 2 below.
				this.human_ = new game.Human(0, 100);
				this.human_.name_ = string.Empty;
				// The default body is index 2, and the default hair is the first found hair, so
				// that list must not be empty.
				this.human_.body_ = this.apdat_.bodyData_[2];
				data.HairData firstHair = (data.HairData)((java.util.Vector)this.ary2_).FirstElement();
				this.human_.hair_ = firstHair;
				this.human_.boushi_ = null;
				// value0_, value1_ and value2_ start at 0, 1 and 0, and text2_ starts as a fixed
				// default name.
				this.value0_ = 0;
				this.value1_ = 1;
				this.value2_ = 0;
				this.text2_ = MyFormBase.LT("すこやか牧場");
			}
			else if (this.type_ == SubForm.TYPE.CHARA_TSUIKA)
			{
				// This repeats the NEW_GAME setup with three differences: the body and hair data
				// are not reset, the hair list holds only flag 4 entries, and no text2_ or fade-in
				// is set.
				this.ary1_ = new java.util.Vector();
				for (int i = 0; i < this.apdat_.bodyData_.Length; i++)
				{
					data.BodyData bodyData = this.apdat_.bodyData_[i];
					if (this.apdat_.bodyData_[i] != null)
					{
						if (bodyData.Check(4))
						{
							((java.util.Vector)this.ary1_).AddElement(bodyData);
						}
					}
				}
				this.ary2_ = new java.util.Vector();
				for (int i = 0; i < this.apdat_.hairData_.Length; i++)
				{
					data.HairData hairData = this.apdat_.hairData_[i];
					if (this.apdat_.hairData_[i] != null)
					{
						if (hairData.Check(4))
						{
							((java.util.Vector)this.ary2_).AddElement(hairData);
						}
					}
				}
				this.human_ = new game.Human(0, 100);
				this.human_.name_ = string.Empty;
				this.human_.body_ = this.apdat_.bodyData_[2];
				// ary2_ must hold at least one flag 4 hair for the default.
				data.HairData firstHair = (data.HairData)((java.util.Vector)this.ary2_).FirstElement();
				this.human_.hair_ = firstHair;
				this.human_.boushi_ = null;
				this.value0_ = 0;
				this.value1_ = 1;
				this.value2_ = 0;
			}
			else if (this.type_ == SubForm.TYPE.CONFIRM_STAMINA_KAIHUKU)
			{
				// The buttons come from a tab-separated label string.
				this.selectButtons_ = StringUtil.Split(SubForm.BUTTONSTR_HAI_IIE, "\t");
			}
			else if (this.type_ == SubForm.TYPE.BUILD_INFO || this.type_ == SubForm.TYPE.BUILD_CONFIRM || this.type_ == SubForm.TYPE.SHOP_BUILDING_CONFIRM)
			{
				// chipModel_ is taken from mapchip_ when one is set. A struct building on that
				// chip supplies its model instead, through GetModel(true). Without mapchip_,
				// chipModel_ keeps whatever it held before.
				if (this.mapchip_ != null)
				{
					this.chipModel_ = this.mapchip_.GetModel();
					if (this.mapchip_.GetStructBuilding() != null)
					{
						this.chipModel_ = this.mapchip_.GetStructBuilding().GetModel(true);
					}
				}
				this.select2_ = -1;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.SHOP_BUKI || this.type_ == SubForm.TYPE.SHOP_BOUGU)
			{
				this.ary1_ = new java.util.Vector();
				for (int i = 0; i < this.apdat_.equipData_.Length; i++)
				{
					if (this.apdat_.equipData_[i] != null)
					{
						// Only equipment with flag 4 is sold.
						if (this.apdat_.equipData_[i].Check(4))
						{
							// Only equipment whose shop level is at or below the town level is
							// listed. Type 0 is for weapons, and type 1 is for armour.
							if ((int)this.apdat_.equipData_[i].shoplevel_ <= (int)this.apdat_.save_.ints[SubForm.MENU_TOWN_INFO])
							{
								if (this.type_ == SubForm.TYPE.SHOP_BUKI)
								{
									// continue skips equipment of the other type, so each shop
									// lists a single type.
									if (this.apdat_.equipData_[i].type_ != 0)
									{
										continue;
									}
								}
								else if (this.type_ == SubForm.TYPE.SHOP_BOUGU)
								{
									if (this.apdat_.equipData_[i].type_ != 1)
									{
										continue;
									}
								}
								bool inserted = false;
								for (int j = 0; j < ((java.util.Vector)this.ary1_).Size(); j++)
								{
									data.EquipData other = (data.EquipData)((java.util.Vector)this.ary1_).ElementAt(j);
									// The list is sorted by sort_ ascending, with ties after the
									// earlier ones.
									if ((int)this.apdat_.equipData_[i].sort_ < other.sort_)
									{
										((java.util.Vector)this.ary1_).InsertElementAt(this.apdat_.equipData_[i], j);
										inserted = true;
										break;
									}
								}
								if (!inserted)
								{
									((java.util.Vector)this.ary1_).AddElement(this.apdat_.equipData_[i]);
								}
							}
						}
					}
				}
				// This list is 55 px shorter than the SHOP_HUKU list and shows 2 columns.
				this.listViewH_ = VIEW_H - 35 - SubForm.MENU_RITAIYA - 55;
				this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 2;
				this.numMaxViewH_ = this.listViewH_ / 40;
				this.listBoxHeight_ = 38;
				this.space_ = 2;
				this.StartFeedInFull();
			}
			else if (this.type_ == SubForm.TYPE.SHOP_ITEM)
			{
				this.ary1_ = new java.util.Vector();
				for (int i = 0; i < this.apdat_.itemData_.Length; i++)
				{
					if (this.apdat_.itemData_[i] != null)
					{
						// An item needs purchase_ set and a level_ at or below the town level in
						// save slot MENU_TOWN_INFO.
						if (this.apdat_.itemData_[i].purchase_)
						{
							if ((int)this.apdat_.itemData_[i].level_ <= (int)this.apdat_.save_.ints[SubForm.MENU_TOWN_INFO])
							{
								bool inserted = false;
								for (int j = 0; j < ((java.util.Vector)this.ary1_).Size(); j++)
								{
									data.ItemData other = (data.ItemData)((java.util.Vector)this.ary1_).ElementAt(j);
									if ((int)this.apdat_.itemData_[i].sort_ < other.sort_)
									{
										((java.util.Vector)this.ary1_).InsertElementAt(this.apdat_.itemData_[i], j);
										inserted = true;
										break;
									}
								}
								if (!inserted)
								{
									((java.util.Vector)this.ary1_).AddElement(this.apdat_.itemData_[i]);
								}
							}
						}
					}
				}
				// This list is 39 px shorter than the SHOP_HUKU list.
				this.listViewH_ = VIEW_H - 35 - SubForm.MENU_RITAIYA - 39;
				this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 1;
				this.numMaxViewH_ = this.listViewH_ / 40;
				this.listBoxHeight_ = 38;
				this.space_ = 2;
				// list1_ has one zeroed slot per listed item.
				this.list1_ = new int[((java.util.Vector)this.ary1_).Size()];
				this.StartFeedInFull();
			}
			else if (this.type_ == SubForm.TYPE.SHOP_SPECIAL)
			{
				this.ary1_ = new java.util.Vector();
				for (int i = 0; i < this.apdat_.itemData_.Length; i++)
				{
					if (this.apdat_.itemData_[i] != null)
					{
						// Items priced in tickets or research points are listed, with no
						// town-level limit.
						if (this.apdat_.itemData_[i].GetPriceTicket() > 0 || this.apdat_.itemData_[i].GetPriceResearchPoint() > 0)
						{
							bool inserted = false;
							for (int j = 0; j < ((java.util.Vector)this.ary1_).Size(); j++)
							{
								data.ItemData other = (data.ItemData)((java.util.Vector)this.ary1_).ElementAt(j);
								if ((int)this.apdat_.itemData_[i].sort_ < other.sort_)
								{
									((java.util.Vector)this.ary1_).InsertElementAt(this.apdat_.itemData_[i], j);
									inserted = true;
									break;
								}
							}
							if (!inserted)
							{
								((java.util.Vector)this.ary1_).AddElement(this.apdat_.itemData_[i]);
							}
						}
					}
				}
				this.listViewH_ = VIEW_H - 35 - SubForm.MENU_RITAIYA - 39;
				this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 1;
				this.numMaxViewH_ = this.listViewH_ / 40;
				this.listBoxHeight_ = 38;
				this.space_ = 2;
				this.StartFeedInFull();
			}
			else if (this.type_ == SubForm.TYPE.JOB_SENTAKU_LIST || this.type_ == SubForm.TYPE.JOB_LIST)
			{
				this.ary1_ = new java.util.Vector();
				for (int i = 0; i < this.apdat_.jobData_.Length; i++)
				{
					if (this.apdat_.jobData_[i] != null)
					{
						((java.util.Vector)this.ary1_).AddElement(this.apdat_.jobData_[i]);
					}
				}
				game.Human myHuman = this.apdat_.GetMyHuman();
				// Unlike SKILL_OBOERU_JOB_SENTAKU, this branch checks myHuman for null and keeps
				// data order when there is no player.
				if (myHuman != null)
				{
					if (myHuman.GetJobSubData() != null)
					{
						// The same reordering as SKILL_OBOERU_JOB_SENTAKU puts the main job first
						// and the sub job second.
						for (int i = 0; i < ((java.util.Vector)this.ary1_).Size(); i++)
						{
							data.JobData jobData = (data.JobData)((java.util.Vector)this.ary1_).ElementAt(i);
							if (jobData == myHuman.GetJobSubData())
							{
								((java.util.Vector)this.ary1_).RemoveElement(jobData);
								((java.util.Vector)this.ary1_).InsertElementAt(jobData, 0);
							}
						}
					}
					for (int i = 0; i < ((java.util.Vector)this.ary1_).Size(); i++)
					{
						data.JobData jobData = (data.JobData)((java.util.Vector)this.ary1_).ElementAt(i);
						if (jobData == myHuman.GetJobData())
						{
							((java.util.Vector)this.ary1_).RemoveElement(jobData);
							((java.util.Vector)this.ary1_).InsertElementAt(jobData, 0);
						}
					}
				}
				this.listViewH_ = 141;
				this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 1;
				// 141 / 37 gives 3 rows.
				this.numMaxViewH_ = this.listViewH_ / 37;
				this.listBoxHeight_ = 35;
				this.space_ = 2;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.SKILL_LIST || this.type_ == SubForm.TYPE.SKILL_OBOERU)
			{
				this.ary1_ = new java.util.Vector();
				for (int i = 0; i < this.apdat_.skillData_.Length; i++)
				{
					if (this.apdat_.skillData_[i] != null)
					{
						// Only skills for the job in value1_ that carry flag 256 are listed,
						// sorted by sort_.
						if ((int)this.apdat_.skillData_[i].job_ == (int)this.value1_)
						{
							if (this.apdat_.skillData_[i].Check(256))
							{
								bool inserted = false;
								for (int j = 0; j < ((java.util.Vector)this.ary1_).Size(); j++)
								{
									data.SkillData other = (data.SkillData)((java.util.Vector)this.ary1_).ElementAt(j);
									if ((int)this.apdat_.skillData_[i].sort_ < other.sort_)
									{
										((java.util.Vector)this.ary1_).InsertElementAt(this.apdat_.skillData_[i], j);
										inserted = true;
										break;
									}
								}
								if (!inserted)
								{
									((java.util.Vector)this.ary1_).AddElement(this.apdat_.skillData_[i]);
								}
							}
						}
					}
				}
				// 82 / 24 gives 3 rows.
				this.listViewH_ = 82;
				this.numElements_ = ((java.util.Vector)this.ary1_).Size();
				this.numMaxElements_ = this.numElements_;
				this.numMaxViewW_ = 1;
				this.numMaxViewH_ = this.listViewH_ / 24;
				this.listBoxHeight_ = 24;
				this.space_ = 0;
				this.StartFeedIn();
			}
			else if (this.type_ == SubForm.TYPE.LOGIN_LOBBY)
			{
				// Lobby login runs on a worker thread and uses the same threadState_ codes: 2 when
				// the connection is up and the player's state has been sent, 3 on any failure.
				// Every failure path pushes a dialog.
				this.th_ = new java.lang.JThread(delegate
				{
					NetController net = NetController.GetInstance();
					try
					{
						// The country and package checks run only when PTW is off. If either check
						// fails, login stops before any connection is tried.
						if (!cfg.MyConfig.PTW)
						{
							if (system.BririlinService.GetInstance().IsIllegalCountry() || system.BririlinService.GetInstance().IsIllegalPackage())
							{
								// Each failure sets threadState_ to 3 before it pushes its dialog.
								this.threadState_ = 3;
								net.Stop();
								base.Push(MakeDialog(MyFormBase.LT("サーバーへのログインに失敗しました。")));
								// A return inside try still runs the finally block, so th_ is
								// cleared on every way out of the thread.
								return;
							}
						}
						if (!net.IsConnectionActive())
						{
							// hostInfo holds the host, the port, and a maintenance flag as text.
							// Any flag other than "0" means maintenance, and no connection is
							// tried.
							string[] hostInfo = MyFriend.GetInstance().CgiGetHostUDP(cfg.MyConfig.DEBUG);
							// An exception while reading or parsing hostInfo lands in the catch
							// block below, which also sets threadState_ to 3.
							if ((int)java.lang.JInteger.ValueOf(hostInfo[2]) != 0)
							{
								this.threadState_ = 3;
								base.Push(MakeDialog(MyFormBase.LT("メンテナンス中です。")));
								return;
							}
							string host = hostInfo[0];
							int port = (int)java.lang.JInteger.ValueOf(hostInfo[1]);
							// A connection is started only when none is active, so an open session
							// is reused.
							net.StartUDP(host, port, string.Empty);
						}
						// The connection is checked again after StartUDP, so a start that does not
						// leave a live connection takes the failure branch.
						if (net.IsConnectionActive())
						{
							game.Human myHuman = this.apdat_.GetMyHuman();
							// The player's state is sent as soon as the connection is live, so
							// others in the lobby can see the player.
							net.SendUnReliableCommand(new Command[]
							{
								myHuman.GetMyStateCommand(true, 1)
							});
							this.threadState_ = 2;
						}
						else
						{
							this.threadState_ = 3;
							net.Stop();
							base.Push(MakeDialog(MyFormBase.LT("サーバーへのログインに失敗しました。")));
						}
					}
					catch (System.Exception e)
					{
						if (bririlin.common.cfg.Config.PRINT)
						{
							bririlin.unity.util.Log.Info(e);
						}
						this.threadState_ = 3;
						// Stop has its own try block so that an error while stopping cannot skip
						// the error dialog below.
						try
						{
							net.Stop();
						}
						catch (System.Exception stopError)
						{
							bririlin.unity.util.Log.Info(stopError);
						}
						// A network error with a known ID shows the exception text. An error with
						// ID -1 and an exception with no network error each show their own fixed
						// message. The error is cleared in both error branches so the next login
						// starts clean.
						if (net.IsError())
						{
							if (net.GetErrorId() != -1)
							{
								net.ClearError();
								this.Push(e.Message);
							}
							else
							{
								net.ClearError();
								base.Push(MakeDialog(MyFormBase.LT("サーバーへのログインに失敗しました。3")));
							}
						}
						else
						{
							base.Push(MakeDialog(MyFormBase.LT("サーバーへのログインに失敗しました。4")));
						}
					}
					finally
					{
						this.th_ = null;
					}
				});
				// As in the matching branch, the state is set before Start, so a fast thread's 2
				// or 3 is not overwritten.
				this.threadState_ = 1;
				this.th_.Start();
			}
			else if (this.type_ == SubForm.TYPE.LOGOUT_LOBBY)
			{
				// Logout also runs on a worker thread: 2 after the network is stopped, 3 with the
				// exception text pushed if stopping throws.
				this.th_ = new java.lang.JThread(delegate
				{
					try
					{
						// The network is stopped whether or not a connection is active.
						NetController net = NetController.GetInstance();
						net.Stop();
						this.threadState_ = 2;
					}
					catch (System.Exception e)
					{
						if (bririlin.common.cfg.Config.PRINT)
						{
							bririlin.unity.util.Log.Info(e);
						}
						this.threadState_ = 3;
						this.Push(e.ToString());
					}
					finally
					{
						this.th_ = null;
					}
				});
				this.threadState_ = 1;
				this.th_.Start();
			}
			// Every branch that did not return earlier ends here with true, including those that
			// pushed a child form.
			return true;
		}
	}
}
