/*
 * Runs the title screen form: each frame Update reads input, advances counters and acts on a
 * two-state machine (menu or data migration), while Draw renders the title art, version, friend
 * ID, the migration panels and soft keys. Network work runs off the UI thread: ThreadStart records
 * a mode and argument and starts a JThread whose Run calls the matching service method, then
 * publishes a result and a state code in shared fields that Update polls and consumes on a later
 * frame. Starting a game either opens a new-game dialog or loads a save. A loaded save then
 * refreshes server info in the background and pushes a friend form; when that form returns, the
 * loaded characters are reconciled with the friend list before the battle, town or lobby form
 * becomes current. Migration sends or receives the two save records as one framed byte stream,
 * keeps the outstanding data code in the system save, and polls its status every ten seconds.
 */
using System;
using bririlin.unity.io;
using bririlin.unity.ui;
using main;
using surface;
using system;
using form;
using bririlin.unity.surface;
using MyFormEditor;
using system.panel;
using system.form;
using data;
using game;
using java.lang;
using java.util;
using java.io;

namespace form {


	/**
	 * タイトルフォーム
	 */
	public class TitleForm : MyFormBase , java.lang.JRunnable {
		/// <summary>
		/// Shared application data (saves, resources, forms, characters); set in Init and used
		/// unchecked by the other methods.
		/// </summary>
		private AppData apdat_;
		/** ユーティリティー */
		private Canvas canvas_;
		/** フォームマネージャー */
		private FormManager formMan_;

		private String[] title = { bririlin.unity.util.Language.LT("スタート", string.Empty) };
		/** ビルド時刻表示 */
		private String buildTimeStr_ = "";

		// MENU

		private const int RESTITLE_SEB_BACK = 0;
		private const int RESTITLE_SEB_BUTTON = 1;
		private const int RESTITLE_SEB_CLOUD = 2;
		private const int RESTITLE_SEB_TITLE = 3;

		/** 表示状態 */
		private const int STATE_MENU = 0;
		/** データ移行 */
		private const int STATE_MIGRATION = 1;
		/** 現在の表示状態 */
		private int state_;

		private const int MENU_START = 0;
		private const int MENU_DATA = 1;
		private const int MENU_DELETE = 2;
		private const int MENU_END = 3;
		/// <summary>
		/// Title menu cursor, kept in 0..2 by the MENU_END modulus in Update; also written by
		/// touches through SetTouchValue.
		/// </summary>
		private int selMenu_;

		/** 選択ダイアログフォーム */
		private SubForm dialog_;

		private int titleFrame_;
		private int POUND_PRESS_CNT;
		private bool STAR;

		/** セーブタイプ（通常・上書き・レイア・強制レイア */
		private int selectSaveType_;
		/** 選択セーブ番号 */
		private int selectSave_;
		/** 現在最後にロードしたセーブ番号 */
		private int currentSave_;

		/** フレームカウンタ */
		public int frame_;

		public String newGameName_;
		public int newGameFrame1_;
		public int newGameFrame2_;

		public const int DLGID_EXIT = 101;
		public const int DLGID_MIG_CANCEL = 999;

		// RUN

		private const int THMODE_GAME = 0;
		private const int THMODE_MIG_START = 1;
		private const int THMODE_MIG_READ = 2;
		private const int THMODE_MIG_CANCEL = 3;
		private const int THMODE_MIG_STATE = 4;

		/// <summary>
		/// Thread handshake: ThreadStart sets RUN, Run sets SUCCEED or FAILURE only while it is
		/// still the current thread, and Update handles the outcome and then returns the state to
		/// NONE.
		/// </summary>
		private const int THSTATE_NONE = -1;
		private const int THSTATE_RUN = 0;
		private const int THSTATE_SUCCEED = 1;
		private const int THSTATE_FAILURE = 2;
		private int thState_ = THSTATE_NONE;

		/// <summary>
		/// Current worker thread. Run clears it when it ends, so a non-null value means a request
		/// is in flight and Draw shows the connecting overlay.
		/// </summary>
		private JThread thread_;
		private int thMode_;
		/// <summary>
		/// Argument passed into Run and the value it hands back; Update casts thResult_ according
		/// to thMode_ and clears these fields afterwards.
		/// </summary>
		private Object thArguments_;
		private Object thResult_;
		private Exception thException_;

		/// <summary>
		/// Row on the migration screen: 0 sends data, 1 receives it; changed by keys or touch.
		/// </summary>
		private int migrationSelect_;
		/// <summary>
		/// Time of the last migration status poll in milliseconds; 0 means no poll has happened
		/// yet.
		/// </summary>
		private long migrationCheckTime_;
		private int showMenuFrame_;
		/// <summary>
		/// Friend form pushed after a successful server refresh. While it is set and no request
		/// runs, Update waits for its result and then reconciles characters.
		/// </summary>
		private FriendForm friendForm_;

		/// <summary>
		/// True once StartGame chose the new-game path; the friend-form result then starts a new
		/// game instead of reconciling.
		/// </summary>
		bool newgame_ = false;

		private SubFormTitleSub titleFormSub_;
		/// <summary>
		/// Becomes true after 70 title frames or the first press, after which a press acts on the
		/// menu.
		/// </summary>
		private bool _finishTitleAnim = false;


		private int bgScrollFrame_ = 0;
		private long webTouchBegin_;
		/// <summary>
		/// Soft key pair per state, indexed by state_ as [left, right]: the menu shows site and
		/// exit, migration shows nothing and cancel.
		/// </summary>
		private static readonly MyFormEditor.SoftLabel.SOFT[][] softLabels_ = new MyFormEditor.SoftLabel.SOFT[][]{
		//STATE_MENU
		new MyFormEditor.SoftLabel.SOFT[]{MyFormEditor.SoftLabel.SOFT.SITE,MyFormEditor.SoftLabel.SOFT.SYURYOU},
		//STATE_MIGRATION,
		new MyFormEditor.SoftLabel.SOFT[]{MyFormEditor.SoftLabel.SOFT.NONE,MyFormEditor.SoftLabel.SOFT.CANCEL},
		};


		/**
		 * コンストラクタ
		 */
		public TitleForm()
			: base(1) {
		}

		public override String ToString() {
			return "TitleForm:" + state_;
		}

		public override bool Init() {						// NOUCHECK
			base.Init();

			this.apdat_ = AppData.GetInstance();

			// インスタンス取得
			canvas_ = Canvas.GetInstance();
			formMan_ = FormManager.GetInstance();

			canvas_.DecideKeyState();

			//新規ゲーム開始時に必要なデータ
			apdat_.resTitle_ = new bririlin.unity.ui.ResourceManager(null, null, null, null, null, null, null);
			// Title resources come from record store 1, record 2; LoadResource repeats this load,
			// and Finish or DisposeResource release it.
			apdat_.resTitle_.Load(RecordStore.ReadRecord(1, 2), 3);

			// この形式でセーブすること！
			newGameName_ = LT("すこやか農園") + "\b";


			// 初期化
			ChangeState(STATE_MENU);
			selMenu_ = MENU_START;
			// The last-used save slot from the system save seeds both the selected and the current
			// slot.
			selectSave_ = apdat_.sysSave_.ints[10];
			currentSave_ = apdat_.sysSave_.ints[10];

			// サウンド音量設定
			SoundPlayer player = SoundPlayer.GetInstance();
			// Channel volume is the saved level times 51, so level 5 gives 255; level 0 also mutes
			// the channel.
			player.SetVolume(0, apdat_.sysSave_.ints[3] * 51);
			player.SetMute(0, apdat_.sysSave_.ints[3] == 0);
			player.SetVolume(1, apdat_.sysSave_.ints[4] * 51);
			player.SetMute(1, apdat_.sysSave_.ints[4] == 0);
			apdat_.PlayBgm(27);

			POUND_PRESS_CNT = 0;
			STAR = false;

			// The title animation helper is initialised and updated once so that the first Draw
			// has state to show.
			titleFormSub_ = new SubFormTitleSub();
			titleFormSub_.Init();
			titleFormSub_.Update();

			HintData.Randomize();

			// On an invalid build time an error dialog is shown and Init throws, so the form never
			// finishes initialising.
			if (ext.util.Lib.IsIllegalBuildTime()) {
				Dialog d = new Dialog(0, LT("ｴﾗｰ"));
				d.SetText(bririlin.unity.util.Language.LT("ｱﾌﾟﾘ情報に間違いがあります。<br>ｽﾄｱから再ｲﾝｽﾄｰﾙしてください。", string.Empty));
				d.Show();
				throw new Exception(LT("不正なビルド時刻です。"));
			}
			buildTimeStr_ = ext.util.Lib.FormatDateString(ext.util.Lib.GetApkBuildTime());

			if (bririlin.common.cfg.Config.PRINT) {
				bririlin.unity.util.Log.Info("total:"+JRuntime.GetRuntime().TotalMemory());
				bririlin.unity.util.Log.Info("free:"+JRuntime.GetRuntime().FreeMemory());
			}

			bririlin.unity.ad.InterstitialAd.DisableShowLoading();
			// Any interstitial ad left from earlier is disposed and cleared.
			if (main.AppData.interstitial_ != null) {
				main.AppData.interstitial_.Dispose();
				main.AppData.interstitial_ = null;
			}

			// セーブデータのバックアップを設定
			bririlin.unity.system.BririlinBase.GetInstance().SetBackupMethod(delegate() {
				if (apdat_.save_ == null) {
					return null;
				}
				java.io.ByteArrayOutputStream baos = new java.io.ByteArrayOutputStream();
				bririlin.unity.util.StreamUtil.Write(baos, RecordStore.ReadRecord(0, 0), true);
				bririlin.unity.util.StreamUtil.Write(baos, RecordStore.ReadRecord(0, 1), true);
				byte[] data = baos.ToByteArray();
				baos.Close();
				return data;
			});
			return true;
		}

		public override bool Update() {						// NOUCHECK
			base.Update();
			// Until common resources exist nothing else runs; Draw skips its work in the same
			// case.
			if (apdat_.resCom_ == null) {
				return true;
			}
			// BGM 27 is requested every frame, which keeps the title music playing after returning
			// from other forms.
			apdat_.PlayBgm(27);
			titleFormSub_.Update();

			//ダイアログから呼び出された場合はAPIを叩く処理に戻す
			if (thState_ == THSTATE_NONE && friendForm_ != null && friendForm_.type_ == 16) {

				//ここでフレンドデータの整合性を
				if (friendForm_.result_ != -1) {
					// Reached when friend form type 16 has closed and no request is running; a
					// result of -1 skips straight to clearing friendForm_.
					if (newgame_) {
						NewGame();
					} else {

						//読み込んだフレンドデータに入れ替え
						Vector<game.Map> list = apdat_.scene_.GetTownMapList();
						// First pass walks backwards so removals do not shift unvisited indexes.
						// Type-1 characters on maps whose data has flag 2 are removed; type-0
						// friends with an online ID are checked against the town maps in list.
						for (int i = apdat_.humans_.Size() - 1; i >= 0; i--) {
							Human chara = apdat_.humans_.ElementAt(i);
							if (chara == apdat_.GetMyHuman()) {
								continue;
							}
							if (chara.type_ == 1 && chara.map_ != null && chara.map_.data_.Check(2)) {
								apdat_.RemoveHuman(chara);
							} else if (chara.type_ == 0) {
								// フレンドでﾌﾚﾝﾄﾞIDを持っていない
								if (chara.onlineFriendId_ == -1) {
									continue;
								}
								// A friend whose map is not in the town list is dropped if new,
								// sent to the player's home map if in use (unless it shares the
								// player's battle-flagged map), or detached otherwise. Without a
								// friend record the character is removed.
								if (!list.Contains(chara.map_)) {
									// APIに存在しないフレンドは削除
									if (chara.friend_ != null) {
										if (chara.friend_.friend_state_ == system.friend.ui.Friend.STATE_NEW) {
											system.friend.MyFriend.GetInstance().RemoveFriend(chara.friend_);
										} else if (chara.friend_.friend_state_ == system.friend.ui.Friend.STATE_USE) {
											if (chara.map_ != null && chara.map_.data_ != null && chara.map_.data_.Check(8) && chara.map_ == apdat_.GetMyHuman().map_) {
												// 画面が戦う画面の場合
												bririlin.unity.util.Log.Info("##### 戦う画面のﾏｯﾌﾟで同じなので消さない");
											} else {
												bririlin.unity.util.Log.Info("##### 町のﾏｯﾌﾟに変更");
												chara.SetMap(apdat_.GetMyHuman().mapHome_, false);
												chara.SetMapHome(apdat_.GetMyHuman().mapHome_);
											}
										} else {
											chara.friend_.ClearHuman();
										}
									} else {
										// マップが存在しない農園キャラを削除
										apdat_.RemoveHuman(chara);
									}
								} else {
									// APIに存在したフレンドは新規フレンドを使用に変更しておく
									if (chara.friend_ != null && chara.friend_.friend_state_ == system.friend.ui.Friend.STATE_NEW) {
										// A friend still marked new but present in the list is
										// detached and turned into a type-1 character that leaves
										// the map.
										system.friend.MyFriend.GetInstance().RemoveFriend(chara.friend_);	//未使用のﾌﾚﾝﾄﾞを外す
										chara.ClearVisit();
										chara.ClearQueue();
										chara.ClearScript();
										chara.type_ = 1;
										chara.ReturnExit();
										chara.friend_ = null;
										bririlin.unity.util.Log.Info("### フレンド削除");
									}
								}
							}
						}

						//2体フレンドが表示してる場合は1体消す
						for (int i = apdat_.humans_.Size() - 1; i >= 0; i--) {
							// Second pass removes duplicates: for each friend-linked character, an
							// earlier one with the same friend is removed and the friend's link
							// cleared. The size check skips an index that removals have pushed
							// past the end.
							if (i >= apdat_.humans_.Size()) {
								continue;
							}
							Human chara = apdat_.humans_.ElementAt(i);
							if (chara.friend_ == null) {
								continue;
							}
							for (int j = i - 1; j >= 0; j--) {
								Human chara2 = apdat_.humans_.ElementAt(j);
								if (chara2.friend_ == null) {
									continue;
								}
								if (chara == chara2) {
									continue;
								}
								if (chara.friend_ == chara2.friend_) {
									system.friend.ui.Friend f = chara.friend_;
									f.ClearHuman();
									bririlin.unity.util.Log.Info("### 同じフレンドのキャラが2体いるので消す");

									chara2.ClearVisit();
									chara2.ClearQueue();
									chara2.ClearScript();
									chara2.type_ = 1;
									apdat_.RemoveHuman(chara2);
									chara2.friend_ = null;
									break;
								}
							}
						}

						//町に存在するキャラでフレンドIDを持っていないキャラは削除
						for (int i = apdat_.humans_.Size() - 1; i >= 0; i--) {
							// Third pass removes type-0 characters that are not the player's, have
							// no friend record and whose character id is not 0.
							Human human = apdat_.humans_.ElementAt(i);
							if (human.type_ != 0) {
								continue;
							}
							if (human.IsMyChara()) {
								continue;
							}
							if (human.friend_ != null) {
								continue;
							}
							if (human.GetCharacter().id_ == 0) {
								continue;
							}
							bririlin.unity.util.Log.Info("### 町の住民でフレンドIDがないキャラで、自分で作ってないｷｬﾗは消す");
							human.ClearVisit();
							human.ClearQueue();
							human.ClearScript();
							human.type_ = 1;
							apdat_.RemoveHuman(human);
						}

						// ｸﾞﾛｰﾊﾞﾙにﾌﾚﾝﾄﾞがいるが、ﾏｯﾌﾟにいない場合
						Vector<Human> friendHumans = system.friend.MyFriend.GetInstance().GetFriendList();
						// Friends held by MyFriend but missing from humans_ are added back to the
						// scene one at a time.
						for (int i = 0; i < friendHumans.Size(); i++) {
							Human human = friendHumans.ElementAt(i);
							if (apdat_.humans_.Contains(human)) {
								continue;
							}
							Vector v = new Vector();
							v.AddElement(human);
							apdat_.scene_.AddFriendHuman(v, false);
							bririlin.unity.util.Log.Info("### 消えたフレンドを追加");
						}

						// Town and lobby forms get their maps before one of them or the battle
						// form becomes current.
						apdat_.frmGame_.map_ = apdat_.scene_.GetCurrentTownMap();
						apdat_.frmLobby_.map_ = apdat_.scene_.GetLobbyMap();

						// An unfinished battle resumes; otherwise an uncleared first quest forces
						// a new game; otherwise event 29 decides between the player's home map in
						// town and the lobby map. The player's position is saved into save ints 4
						// and 5.
						if (apdat_.battle_ != null) {
							apdat_.frmBattle_.map_ = apdat_.battle_.currentMap_;
							formMan_.ChangeCurrentForm(apdat_.frmBattle_, false);
						} else if (apdat_.questData_[0].clear_ == false) {
							// まだクリアしていないなら問答無用で戦わせる
							NewGame();
						} else {
							if (apdat_.CheckAlreadyEvent(29)) {
								formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
								Human myHuman = apdat_.GetMyHuman();
								myHuman.SetMap(myHuman.mapHome_, false);
								apdat_.save_.ints[4] = (int)myHuman.x_;
								apdat_.save_.ints[5] = (int)myHuman.y_;
							} else {
								game.Map map = apdat_.frmLobby_.map_;
								Vector<MapChip> vectorMapChip = map.GetStartPos();
								MapChip targetChip = vectorMapChip.FirstElement();
								Human myHuman = apdat_.GetMyHuman();
								myHuman.SetMap(map, false);
								apdat_.save_.ints[4] = (int)myHuman.x_;
								apdat_.save_.ints[5] = (int)myHuman.y_;
								formMan_.ChangeCurrentForm(apdat_.frmLobby_, false);
							}
						}
					}
				}

				// Cleared in every case, so this block runs once per friend form.
				friendForm_ = null;
				return true;
			}

			// メニュー表示ステートでダイアログが出ている場合は解除
			if (state_ == STATE_MENU && dialog_ != null) {
				// A new-game dialog with result 0 starts the game. Other dialogs are routed by id:
				// exit closes every form, a migration-cancel answered with yes starts a cancel
				// request with the stored data code, and value1_ selects quitting (0) or opening
				// the site (1).
				if (dialog_.type_ == SubForm.TYPE.NEW_GAME) {
					if (dialog_.result_ == 0) {
						NewGame();
						dialog_ = null;
						return false;
					}
				} else {
					if (dialog_.dialogId_ == DLGID_EXIT) {
						dialog_ = null;
						return formMan_.RemoveAllForms();
					} else if (dialog_.dialogId_ == DLGID_MIG_CANCEL && dialog_.result_ == 0) {
						dialog_ = null;
						ThreadStart(THMODE_MIG_CANCEL, apdat_.sysSave_.strs[13] + "");
					} else if (dialog_.value1_ == 0 && dialog_.result_ == 0) {
						dialog_ = null;
						return formMan_.RemoveAllForms();
					} else if (dialog_.value1_ == 1 && dialog_.result_ == 0) {
						Canvas.OpenBrowser(bririlin.common.cfg.Config.URL_SITE);
					}
				}

				// Any dialog that reaches here is dropped, so each answer is handled once.
				dialog_ = null;
			}

			//通信中
			if (thState_ != THSTATE_NONE) {
				// While a request runs, input is blocked, except during a background status poll,
				// which lets the menu keep working.
				if (thState_ == THSTATE_RUN) {
					if (thMode_ == THMODE_MIG_STATE) {
						// こっそり更新中は通信中のイラストを表示しない
					} else {
						return true;
					}
				} else {
					// A finished request is handled once. The finally block always resets the
					// handshake fields and restores the soft keys for the current state, even if
					// the handling throws.
					try {
						if (thState_ == THSTATE_SUCCEED) {
							// 正常終了
							if (thMode_ == THMODE_MIG_START) {
								// Upload succeeded: the returned data code goes into strs[13], and
								// system int 19 is set to 0, which Draw shows as the data-code
								// panel.
								showMenuFrame_ = 0;
								apdat_.sysSave_.ints[19] = 0;
								apdat_.sysSave_.strs[13] = (String)thResult_;
								apdat_.SaveSystem();
								ChangeState(STATE_MENU);
							} else if (thMode_ == THMODE_MIG_READ) {
								// Download succeeded: the two arrays become records 0/0 and 0/1,
								// the system save is reloaded, and the app reboots through the
								// boot form.
								byte[][] all = (byte[][])thResult_;
								RecordStore.WriteRecord(0, 0, all[0]);
								RecordStore.WriteRecord(0, 1, all[1]);
								apdat_.LoadSystem(null);

								Dialog dialog = new Dialog(0, LT("完了"));
								dialog.SetText(LT("データの移行が完了しました。\nアプリを再起動します"));
								dialog.Show();

								apdat_.resSound_.sound[27].Stop();

								system.BririlinService.GetInstance().Reboot();
								apdat_.PlayBgm(-1);
								apdat_.frmBoot_.migrationReboot_ = true;
								return formMan_.ChangeCurrentForm(apdat_.frmBoot_, false);
							} else if (thMode_ == THMODE_MIG_CANCEL || thMode_ == THMODE_MIG_STATE) {
								if (thMode_ == THMODE_MIG_CANCEL) {
									showMenuFrame_ = 0;
								}
								// Cancel and status requests return the server's migration status;
								// it is saved only when it differs, which avoids a write on every
								// ten-second poll.
								int state = (int)thResult_;
								if (state != apdat_.sysSave_.ints[19]) {
									apdat_.sysSave_.ints[19] = state;
									apdat_.SaveSystem();
								}
							} else if (thMode_ == THMODE_GAME) {
								// A successful server refresh opens friend form type 16, whose
								// result the block at the top of Update handles.
								friendForm_ = new FriendForm(16);
								Push(friendForm_);
							}
						} else if (thState_ == THSTATE_FAILURE) {
							// 異常終了
							if (thMode_ != THMODE_MIG_STATE) {
								// Failed status polls stay silent. Other failures show the HTTP
								// error text, or a generic message when the error code is 0.
								if (Http.GetErrorCode() == 0) {
									Push(LT("エラーが発生しました"));
								} else {
									Push(Http.GetErrorText());
								}
								showMenuFrame_ = 0;
							}
						}
					} finally {
						thState_ = THSTATE_NONE;
						thException_ = null;
						thArguments_ = null;
						thResult_ = null;
						{
							MyFormEditor.SoftLabel.SOFT[] softLabels = softLabels_[state_];
							if (softLabels != null) {
								SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[softLabels[0]], MyFormEditor.SoftLabel.softLabels_[softLabels[1]], null, null);
							}
						}
					}
					return true;
				}
			}


			//タイトルのソフトキー表示

			SetSoftlabel();
			// Frame counters stop one below int.MaxValue instead of overflowing.
			bgScrollFrame_ = AppData.ClampMax(bgScrollFrame_ + 1, int.MaxValue - 1);
			frame_ = AppData.ClampMax(frame_ + 1, int.MaxValue - 1);
			titleFrame_ = AppData.ClampMax(titleFrame_ + 1, int.MaxValue - 1);


			// pound_cnt keeps the previous hold length so that a release can be detected further
			// down; holding the key for more than 80 frames opens SpForm.
			int pound_cnt = POUND_PRESS_CNT;
			if (canvas_.CheckKeyState(Key.canvasKeyId_[Key.ID.POUND])) {
				POUND_PRESS_CNT++;
				if (POUND_PRESS_CNT > 80) {
					return Push(new SpForm());
				}
			} else {
				POUND_PRESS_CNT = 0;
			}


			// Status 0 or 1 means a data code is outstanding or the migration has completed; this
			// branch then replaces the normal state handling.
			if (apdat_.sysSave_.ints[19] == 0 || apdat_.sysSave_.ints[19] == 1) {
				// Cancel asks for confirmation through a DLGID_MIG_CANCEL dialog; exit closes all
				// forms without asking.
				if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.CANCEL)) {
					showMenuFrame_ = 0;
					dialog_ = SubForm.MakeDialog(LT("データ移行を中止します"), LT("はい\tいいえ"), 1);
					dialog_.dialogId_ = DLGID_MIG_CANCEL;
					return Push(dialog_);
				}
				if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.SYURYOU)) {
					formMan_.RemoveAllForms();
					return true;
				}

				// データ移行中ステートはタイトル画面に戻ってきた時も動かす
				if (migrationCheckTime_ == 0 || thState_ != THSTATE_NONE) {
					migrationCheckTime_ = JSystem.CurrentTimeMillis();
				}

				if (thState_ == THSTATE_NONE) {
					if (JSystem.CurrentTimeMillis() - migrationCheckTime_ > 10 * 1000 /* 10秒 */) {
						migrationCheckTime_ = JSystem.CurrentTimeMillis();
						ThreadStart(THMODE_MIG_STATE, apdat_.sysSave_.strs[13] + "");
					}
				}
			} else if (state_ == STATE_MIGRATION) {
				// An answered migration-start dialog starts the upload only when yes (result 0)
				// was chosen with the send row selected.
				if (dialog_ != null) {
					if (dialog_.result_ == 0 && migrationSelect_ == 0) {
						ThreadStart(THMODE_MIG_START, null);
					}

					dialog_ = null;
					return false;
				}

				// There are two rows and the modulus wraps them, so moving up from 0 gives
				// (0-1+2)%2 = 1.
				int cnt = 2;

				if (Active()) {
					// Cancel sets status -1, so the status branch above no longer applies, and
					// returns to the menu.
					if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.CANCEL)) {
						apdat_.sysSave_.ints[19] = -1;
						showMenuFrame_ = 0;
						ChangeState(STATE_MENU);
						return true;
					}

					if (canvas_.CheckKeyRepeat(Canvas.IN_UP)) {
						migrationSelect_ = (migrationSelect_ - 1 + cnt) % cnt;
					} else if (canvas_.CheckKeyRepeat(Canvas.IN_DOWN)) {
						migrationSelect_ = (migrationSelect_ + 1 + cnt) % cnt;
					} else if (canvas_.CheckKeyPulse(Canvas.IN_PUSH)) {
						// Sending asks for confirmation first. Receiving opens a 12-character
						// input panel and starts a download with the entered code, restoring the
						// soft keys however the panel closes.
						if (migrationSelect_ == 0) {
							dialog_ = SubForm.MakeDialog(LT("ゲームデータの移行を始めます"), LT("はい\tいいえ"));
							return Push(dialog_);
						} else {
							InputPanel panel = new InputPanel(system.BririlinText.LT("ﾃﾞｰﾀｺｰﾄﾞを入力して下さい"), "", 12, 1, system.BririlinText.LT("データ移行"));
							panel.Show(canvas_, delegate(string ret) {
									try {
										if (ret != null) {
											ThreadStart(THMODE_MIG_READ, ret);
										}
									} finally {
										MyFormEditor.SoftLabel.SOFT[] softLabels = softLabels_[state_];
										if (softLabels != null) {
											SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[softLabels[0]], MyFormEditor.SoftLabel.softLabels_[softLabels[1]], null, null);
										}
									}
								});
							return true;
						}
					}
				}
				return true;
			} else if (state_ == STATE_MENU) {
				// Debug shortcut: a pound press released after 1 to 19 frames clears bit 1 of
				// system int 1, zeroes int 2, empties record store 1, saves and restarts at the
				// boot form.
				if (bririlin.common.cfg.Config.DEBUG_CMD_DEV && POUND_PRESS_CNT == 0 && 0 < pound_cnt && pound_cnt < 20) {
					if (!bririlin.common.cfg.Config.PTW) {
						apdat_.sysSave_.ints[1] = bririlin.unity.util.BitUtil.Off(apdat_.sysSave_.ints[1], 1);
						apdat_.sysSave_.ints[2] = 0;
						RecordStore recordStore = null;
						try {
							recordStore = RecordStore.OpenRecordStore(1);
							recordStore.RemoveAllRecord();
							apdat_.SaveSystem();
						} catch (Exception e) {
							if (bririlin.common.cfg.Config.PRINT) {
								bririlin.unity.util.Log.Info(e);
							}
						} finally {
							if (recordStore != null) {
								try {
									recordStore.CloseRecordStore();
								} catch (Exception ignore) {}
							}
							recordStore = null;
						}

						return formMan_.ChangeCurrentForm(apdat_.frmBoot_, false);
					}
				}

				// MENU_END (3) is the item count, so selMenu_ wraps over 0..2; moving up from 0
				// gives (0-1+3)%3 = 2, the delete item.
				if (canvas_.CheckKeyRepeat(Canvas.IN_UP)) {
					selMenu_ = (selMenu_ - 1 + MENU_END) % MENU_END;
				}
				if (canvas_.CheckKeyRepeat(Canvas.IN_DOWN)) {
					selMenu_ = (selMenu_ + 1 + MENU_END) % MENU_END;
				}

				if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.SYURYOU)) {
					dialog_ = SubForm.MakeDialog(LT("ゲームを終了します"), LT("はい\tいいえ"));
					dialog_.value1_ = 0;
					return formMan_.Push(dialog_);
				}
				if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.SITE) && state_ == STATE_MENU) {
					Canvas.OpenBrowser(bririlin.common.cfg.Config.URL_SITE);
					return true;
				}

				// After 70 frames the animation counts as finished.
				if (titleFrame_ > 70 ) {
					_finishTitleAnim = true;
				}

				if (canvas_.CheckKeyPulse(Canvas.IN_PUSH)) {
					// A press during the animation only skips it, jumping titleFrame_ to 300.
					if(!_finishTitleAnim){
						_finishTitleAnim = true;
						titleFrame_ = 300;
						titleFormSub_.SkipAnimation();
					}else{
						//足りないボタンを新規ゲームが来てしまうのを防ぐ
						if (state_ == STATE_MENU && selMenu_ == MENU_DELETE) {
							// ごみ箱
							apdat_.sysSave_.ints[6 + selectSave_] = -1;
							// The -1 slot entry set above makes StartGame take the new-game path;
							// the cursor returns to the start item.
							selMenu_ = MENU_START;
							return Push(SubForm.MakeDialog(LT("セーブ消しました")));
						} else if (state_ == STATE_MENU && selMenu_ == MENU_DATA) {
							ChangeState(STATE_MIGRATION);	//データ移行
							selMenu_ = MENU_START;
						} else {
							StartGame();
						}

					}

				}
			}

			return true;
		}

		/// <summary>
		/// A missing friend registration or an empty slot (-1) pushes the new-game dialog.
		/// Otherwise the save is loaded and a THMODE_GAME request refreshes server info. Returns
		/// false when loading failed.
		/// </summary>
		public bool StartGame() {
			if (!system.friend.ui.FriendData.GetInstance().CheckRegistFriend() || apdat_.sysSave_.ints[6 + selectSave_] == -1) {
				newgame_ = true;
				dialog_ = new SubForm(SubForm.TYPE.NEW_GAME);
				return Push(dialog_);

			} else {

				bool ret =  ContinueGame();
				if (!ret) {
					return false;
				}

				ThreadStart(THMODE_GAME, null);
				return true;
			}
		}

		/// <summary>
		/// Loads the selected slot and falls back to backups. Returns false after pushing a message
		/// when the slot is empty or every attempt fails.
		/// </summary>
		private bool ContinueGame() {
			// Slot table index: type 0 reads ints[8 + slot] and other types read ints[6 + slot];
			// for example, slot 1 of type 0 reads ints[9].
			int filename = apdat_.sysSave_.ints[(selectSaveType_ == 0 ? 8 : 6) + selectSave_];
			if (filename != -1) {
				try {
					canvas_.SetSoftLabel("", "");
					canvas_.UpdateSoftLabel();
					apdat_.LoadGame(selectSave_, selectSaveType_ == 0, null);
				} catch (Exception e) {
					// Backup records 5 and then 3 of store 0 are tried; empty ones are skipped.
					int backupIndex = 5;
					int backupIndex2 = 3;
					byte[] record = null;
					bool success = false;
					for (int i = 0; i < 2; i++) {
						try {
							if (i == 0) {
								record = RecordStore.ReadRecord(0, backupIndex);
							}
							if (i == 1) {
								record = RecordStore.ReadRecord(0, backupIndex2);
							}
							if (record == null || record.Length <= 0) {
								continue;
							}
							// Parsing the record into a SecureProperty first makes an unreadable
							// record throw before LoadGame sees it.
							bririlin.unity.util.SecureProperty p = new bririlin.unity.util.SecureProperty(AppData.defSaveP_, AppData.defSaveI_, AppData.defSaveL_, AppData.defSaveS_, AppData.defSaveB_);
							p.Load(record);
							p = null;
							canvas_.SetSoftLabel("", "");
							canvas_.UpdateSoftLabel();
							apdat_.LoadGame(selectSave_, selectSaveType_ == 0, record);
							// A backup that loads is written over record 0/1, so the next normal
							// load finds it.
							RecordStore.WriteRecord(0, 1, record);	// オーバーライト保存バックアップしない
							success = true;
							break;
						} catch (Exception e2) {
							// A failed attempt clears save_. A failure on the first backup moves
							// on to the second; a failure on the second ends the load.
							apdat_.save_ = null;
							if (bririlin.common.cfg.Config.PRINT) {
								bririlin.unity.util.Log.Info(e2);
							}
							if (i == 0) {
								continue;
							}
							formMan_.Push(SubForm.MakeDialog(LT("ロードに失敗しました")));
							return false;
						}
					}
					// Reached when both backup records were empty.
					if (!success) {
						apdat_.save_ = null;
						if (bririlin.common.cfg.Config.PRINT) {
							bririlin.unity.util.Log.Info(e);
						}
						formMan_.Push(SubForm.MakeDialog(LT("ロードに失敗しました")));
						return false;
					}
				}
			} else {
				formMan_.Push(SubForm.MakeDialog(LT("セーブデータがありません")));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Marks the slot as used (0), sets the town and lobby maps, builds a battle from the first
		/// quest and makes the battle form current.
		/// </summary>
		private void NewGame() {
			apdat_.sysSave_.ints[6 + selectSave_] = 0;
			apdat_.frmGame_.map_ = apdat_.scene_.GetCurrentTownMap();
			apdat_.frmLobby_.map_ = apdat_.scene_.GetLobbyMap();
			apdat_.battle_ = new game.Battle(apdat_.questData_[0]);
			apdat_.battle_.Init(null);
			apdat_.frmBattle_.map_ = apdat_.battle_.currentMap_;
			apdat_.frmBattle_.InitBattle();
			formMan_.ChangeCurrentForm(apdat_.frmBattle_, false);
		}


		public override void Draw(Graphics g) {
			base.Draw(g);
			if (apdat_.resCom_ == null) {
				return;
			}
			g.SetColor(AppData.COLOR_BLACK);
			// The whole game area is cleared to black before the title art is drawn.
			g.FillRect(0, 0, (int)view_.GetGameWidth(), (int)view_.GetGameHeight());
			titleFormSub_.Draw(g);		

			g.SetColor(AppData.COLOR_WHITE);
			// バージョン表示
			AppData.DrawStringShadow(g, "ver" + 1 + "." + bririlin.unity.util.StringUtil.FormatString(JString.ValueOf(19), 2, '0'), view_.GetGameWidth() - 4, 11, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 4);

			// フレンドIDの表示
			AppData.DrawStringShadow(g, LT("ﾌﾚﾝﾄﾞID <0>", AppData.CommaSeparate(JLong.ParseLong(system.friend.MyFriend.GetInstance().GetFriendID()))) , (int)view_.GetGameWidth() - 4, 22, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 4);

			if (state_ == STATE_MENU) {
				// A tap anywhere skips the animation, and once it is over starts the game.
				if (thread_ == null) {
					surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD);
				}

				if (bririlin.common.cfg.Config.DEBUG && bririlin.common.cfg.Config.SHOW_DEBUG && !formMan_.IsCapturing()) {
					g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
					g.DrawString("DEBUG MODE", 238, 39, 4);

					if (buildTimeStr_ != null) {
						g.DrawStringBold("APK TIME: " + buildTimeStr_, view_.GetGameWidth() - 2, 59, Graphics.GetColorOfRGB(255, 255, 255), 4);
					} else {
						g.DrawStringBold("2019/01/23 17:50:24", view_.GetGameWidth() - 2, 59, Graphics.GetColorOfRGB(255, 255, 255), 4);
					}
				}

				bool useLanguage = true;
				if (useLanguage) {
					system.form.LoginForm.DrawButton(g, 20, 20);
				}

				// The migration button is drawn at half scale only while no migration is pending
				// or complete; its touch value 196608 | MENU_DATA selects the data item.
				if (apdat_.sysSave_.ints[19] == 0 || apdat_.sysSave_.ints[19] == 1) {

				}else{
					
					g.PushMatrix(Matrix.ScaleTemporary(0.5f, 0.5f, 0, 0));
					R.Library.Kairolib.ButtonMigration.Draw(g, 50 - (useLanguage ? 0 : 30), 15);
					g.PopMatrix();
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, 50 - (useLanguage ? 0 : 30), 15, 30, 30, 196608 | MENU_DATA, bririlin.unity.surface.TouchOption.Create(4).Margin(10, 10, 15, 5));
				}

			}

			if (apdat_.sysSave_.ints[19] == 0 || apdat_.sysSave_.ints[19] == 1) {
				// The status panel is 210×80 and centred horizontally; vertically y = 160 +
				// (height-200)/2 - 40, so a height of 400 gives 220.
				int w = 210;
				int h = 80;
				int x = (int)view_.GetGameWidth() / 2 - w / 2;
				int y = 160 + ((int)view_.GetGameHeight() - 200) / 2 - h / 2;
				g.SetColor(255, 255, 255);
				apdat_.FillArcRect(g, x, y, w, h, 3);
				g.SetColor(0, 60, 120);
				apdat_.FillArcRect(g, x + 2, y + 2, w - 4, h - 4, 2);

				string s = "";
				// Status 0 shows the data code to enter on the new device; 1 reports that the
				// migration is complete.
				if (apdat_.sysSave_.ints[19] == 0) {
					s = LT("移行先の端末を起動して、\nﾃﾞｰﾀｺｰﾄﾞを入力してください。\n\nﾃﾞｰﾀｺｰﾄﾞ『<co=255,255,0><0></co>』", apdat_.sysSave_.strs[13]);
				} else {
					s = LT("データの移行が完了しました。\nこちらのアプリは削除して下さい。\nﾃﾞｰﾀｺｰﾄﾞ『<0>』", apdat_.sysSave_.strs[13]);
				}
				TextLayout.Draw(g, s, x + 5, y + 5, w - 10, h - 10, Graphics.GetColorOfRGB(255, 255, 255), 6, 34);
			}

			// Migration rows are drawn bottom-up from the box bottom, 21 px apart, so row 1 sits
			// below row 0; each row registers a touch value of 131072 | row.
			if (state_ == STATE_MIGRATION && thState_ == THSTATE_NONE && Active()) {
				int[] pVec = DrawWindow6(g, "");
				int y = pVec[MyFormBase.WNDRET_BOX_BOTTOM] - 3;
				for (int i = 2 - 1; i >= 0; i--) {
					int x = pVec[MyFormBase.WNDRET_BOX_LEFT] + 5;
					int ty = y - 20 + 4;
					g.SetColor(AppData.COLOR_WHITE);
					if (i == migrationSelect_) {
						g.SetColor(AppData.COLOR_SELECT);
						g.FillRect(pVec[MyFormBase.WNDRET_BOX_LEFT] + 4, y - 20 + 1, pVec[MyFormBase.WNDRET_BOX_WIDTH] - 8 - 1, 18);
						g.SetColor(30, 30, 30);
					}
					if (i == 0) {
						g.DrawString(LT("ゲームデータを送る"), x + 42, ty);
					} else {
						g.DrawString(LT("ゲームデータを受け取る"), x + 42, ty);
					}
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.DLGSEL, pVec[MyFormBase.WNDRET_BOX_LEFT], y - 20, pVec[MyFormBase.WNDRET_BOX_WIDTH], 20, 131072 | i);
					if (migrationSelect_ == i && Active()) {
						apdat_.resCom_.seb[1].Draw(g, x + 10, ty + 6, apdat_.resCom_.img, -1);
						apdat_.resCom_.seb[1].Frame();
					}
					y -= 21;
				}

				// The help text fills the space above the rows, and its height shrinks with the y
				// left by the loop.
				string cap = LT("◆ ゲームデータの移行方法 ◆");
				string str = LT("① 現在プレイしている端末で\n「ゲームデータを送る」を選び、\n表示されるデータコードをメモします。\n\n② 移行先の端末でアプリを起動し\n「ゲームデータを受け取る」を選び、\nパスワードを入力してダウンロードします。\n\n<co=255,64,0>データコードの有効期限は1週間です\n移行元の端末ではプレイ出来なくなります</co>");
				g.PushFont(10);
				g.SetColor(AppData.COLOR_WHITE);
				TextLayout.Draw(g, cap, pVec[MyFormBase.WNDRET_BOX_LEFT] + 5, pVec[MyFormBase.WNDRET_BOX_TOP] + 9, pVec[MyFormBase.WNDRET_BOX_WIDTH] - 10, y - 5 - (pVec[MyFormBase.WNDRET_BOX_TOP] + 5), g.GetColor(), 4, 18);
				g.SetColor(AppData.COLOR_WHITE);
				TextLayout.Draw(g, str, pVec[MyFormBase.WNDRET_BOX_LEFT] + 5, pVec[MyFormBase.WNDRET_BOX_TOP] + 9 + 22, pVec[MyFormBase.WNDRET_BOX_WIDTH] - 10, y - 5 - (pVec[MyFormBase.WNDRET_BOX_TOP] + 5) - 22, g.GetColor(), 4, 34);
				g.PopFont();

			}

			if (STAR) {
				g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
				g.DrawString(LT("☆"), 2, 16);
			}

			if (bririlin.common.cfg.Config.TRIAL_VERSION) {
				g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
				g.DrawStringBold(LT("Lite版"), 236 - 1, 6 - 1, Graphics.GetColorOfRGB(0, 0, 0), 4);
			}

			if (state_ == STATE_MENU) {
				LanguageForm.DrawButton(g, new System.Threading.ThreadStart(delegate() {
					formMan_.ChangeCurrentForm(apdat_.frmBoot_, false);
				}), 20);
			}

			// Soft keys and the home indicator are drawn only while this form is on top.
			if (apdat_.IsTopForm(this)) {
				apdat_.DrawSoftMenu(g, canvas_.GetSoftLabelL(), canvas_.GetSoftLabelR());
			}

			if (thread_ != null) {
				ConnectForm.DrawConnect(g);
			}

			if (apdat_.IsTopForm(this)) {
				DrawHomeIndicatorBG(g);
			}
		}

		public override bool Resume() {
			base.Resume();
			return true;
		}

		/// <summary>
		/// Title resources are released on leaving, except in debug builds, where they are kept.
		/// </summary>
		public override bool Finish() {
			base.Finish();
			if (!bririlin.common.cfg.Config.DEBUG) {
				if (apdat_.resTitle_ != null) {
					apdat_.resTitle_.Dispose();
				}
				apdat_.resTitle_ = null;
			}
			return true;
		}

		/**
		 * 状態を変更
		 */
		private void ChangeState(int state) {
			// Soft labels are set from the table before state_ changes.
			MyFormEditor.SoftLabel.SOFT[] softLabels = softLabels_[state];
			if (softLabels != null) {
				SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[softLabels[0]], MyFormEditor.SoftLabel.softLabels_[softLabels[1]], null, null);
			}
			state_ = state;
		}

		/// <summary>
		/// The upper 16 bits of type pick the target: 196608 (0x30000) is the title menu and 131072
		/// (0x20000) the migration rows. For example, 196608 | 1 masks back to 196608, and the low
		/// bits are ignored here.
		/// </summary>
		public override int GetTouchValue(int type, int index) {
			type = (int)(type & 0xFFFF0000L);
			switch (type) {
			case 196608:
				return selMenu_;
			case 131072:
				return migrationSelect_;
			default:
				return base.GetTouchValue(type, index);
			}
		}

		/// <summary>
		/// Mirror of GetTouchValue: writes the touched index into selMenu_ or migrationSelect_.
		/// </summary>
		public override void SetTouchValue(int type, int value) {
			type = (int)(type & 0xFFFF0000L);
			switch (type) {
			case 196608:
				selMenu_ = value;
				break;
			case 131072:
				migrationSelect_ = value;
				break;
			default:
				base.SetTouchValue(type, value);
				break;
			}
		}

		/// <summary>
		/// The language and login buttons see the event first and can consume it. Component 31
		/// opens the site on event type 5. Held for more than 5 seconds (type 0 starts the timer,
		/// 13 checks it) as the first touch while form 1 is on top, it opens SpForm; types 10 and 6
		/// reset the timer. Returns false when the event is consumed.
		/// </summary>
		public override bool OnTouchEvent(bririlin.unity.surface.TouchEvent e) { // NOUCHECK
			bririlin.unity.surface.TouchComponent tc = e.component;
			if (!LanguageForm.OnTouchEvent(e)) {
				return false;
			}
			if (!LoginForm.OnTouchEvent(e)) {
				return false;
			}
			if (tc.id == 31) {
				if (e.type == 5) {
					Canvas.OpenBrowser(bririlin.common.cfg.Config.URL_SITE);
				}
				FormManager formMan = FormManager.GetInstance();
				bririlin.unity.form.FormBase top = formMan.GetTopForm();
				//こっそり特定ボタンで開発モードへ
				if (e.type == 0) {
					webTouchBegin_ = JSystem.CurrentTimeMillis();
				}
				if (e.type == 13) {
					if (webTouchBegin_ > 0 && view_.CheckFirstTouch(tc.id) && top.GetId() == 1 && JSystem.CurrentTimeMillis() - webTouchBegin_ > 5000) {
						webTouchBegin_ = 0;
						formMan.Push(new SpForm());
						return false;
					}
				}
				if (e.type == 10 || e.type == 6) {
					webTouchBegin_ = 0;
				}
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Draws a nine-part frame from sprites of seb, after a 4-px black shadow on the right and
		/// bottom. Corners are 0, 2, 5 and 7; the repeated edges are 1 (top), 3 (left), 4 (right)
		/// and 6 (bottom). Sprite entries 4 and 5 serve as width and height. Returns {x, y, w, h}.
		/// </summary>
		public int[] DrawTVWaku(Graphics g, int x, int y, int w, int h, bririlin.unity.ui.Seb seb) {
			g.SetColor(AppData.COLOR_BLACK);
			g.FillRect(x + w - 2, y, 4, h + 4);
			g.FillRect(x, y + h - 2, w + 4, 4);
			int[] frame_left_top = seb.GetSprite(0, 0);
			int fleft_width = frame_left_top[4];
			int ftop_height = frame_left_top[5];
			int[] frame_right_top = seb.GetSprite(2, 0);
			int fright_width = frame_right_top[4];
			int fright_height = frame_right_top[5];
			int[] frame_left_bottom = seb.GetSprite(5, 0);
			int fbottom_height = frame_left_bottom[5];
			int[] frame_right_bottom = seb.GetSprite(7, 0);
			int fbottom_width = frame_right_bottom[4];
			int ft_left = x;
			int ft_right = ft_left + w;
			int ft_up = y;
			int ft_down = ft_up + h;
			w = ft_right - ft_left;
			h = ft_down - ft_up;
			seb.DrawFrame(g, ft_left, ft_up, seb.GetManager().img, 0, -1); // 左上隅
			int[] spTopCenter = seb.GetSprite(1, 0);
			// Each edge length is the span between its corners plus one, so the repeats reach the
			// corners.
			apdat_.DrawSebRepeat(g, ft_left + fleft_width, ft_up, seb, 1, w - fleft_width - fright_width + 1, spTopCenter[5]);
			seb.DrawFrame(g, ft_right - fright_width, ft_up, seb.GetManager().img, 2, -1); // 右上隅

			int[] spLeftCenter = seb.GetSprite(3, 0);
			int[] spRightCenter = seb.GetSprite(4, 0);
			apdat_.DrawSebRepeat(g, ft_left, ft_up + ftop_height, seb, 3, spLeftCenter[4], h - ftop_height - fright_height + 1);
			apdat_.DrawSebRepeat(g, ft_right - fright_width, ft_up + ftop_height, seb, 4, spRightCenter[4], h - ftop_height - fright_height + 1);

			seb.DrawFrame(g, ft_left, ft_down - fbottom_height, seb.GetManager().img, 5, -1); // 左下隅
			int[] spBottomCenter = seb.GetSprite(6, 0);
			apdat_.DrawSebRepeat(g, ft_left + fleft_width, ft_down - fbottom_height, seb, 6, w - fleft_width - fbottom_width + 1, spBottomCenter[5]);
			seb.DrawFrame(g, ft_right - fbottom_width, ft_down - fbottom_height, seb.GetManager().img, 7, -1);
			return new int[]{ft_left, ft_up, w, h};
		}

		/// <summary>
		/// Delays each item by span frames per index, clamped at 0; for example, frame 10, span 4,
		/// index 3 gives -2, returned as 0.
		/// </summary>
		public int GetAnimationFrame(int frame, int span, int index) {
			int ret = frame - span * index;
			if (ret < 0) {
				ret = 0;
			}
			return ret;
		}

		/// <summary>
		/// The same load as Init, except that failures are logged instead of thrown.
		/// </summary>
		public void LoadResource() {
			try {
				apdat_.resTitle_ = new bririlin.unity.ui.ResourceManager(null, null, null, null, null, null, null);
				apdat_.resTitle_.Load(RecordStore.ReadRecord(1, 2), 3);
			} catch (Exception e) {
				bririlin.unity.util.Log.Info(e);
			}
		}

		public void DisposeResource() {
			if (apdat_.resTitle_ != null) {
				apdat_.resTitle_.Dispose();
			}
			apdat_.resTitle_ = null;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		/// <summary>
		/// Soft keys are blanked, any running request is interrupted, and the handshake fields are
		/// set before the new thread starts, so Run reads the new mode and argument.
		/// </summary>
		public void ThreadStart(int thMode, Object arg = null) {
			SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[MyFormEditor.SoftLabel.SOFT.NONE], MyFormEditor.SoftLabel.softLabels_[MyFormEditor.SoftLabel.SOFT.NONE], null, null);
			ThreadInterrupt();
			thException_ = null;
			thMode_ = thMode;
			thState_ = THSTATE_RUN;
			thArguments_ = arg;
			thread_ = new JThread(this);
			thread_.Start();
		}

		/// <summary>
		/// Picks the soft keys each frame. The state's pair is overridden by NONE/CANCEL while the
		/// status is 0, by no keys when it is 1, and by no keys while any request other than a
		/// status poll runs.
		/// </summary>
		public void SetSoftlabel() {
			SoftLabel.SOFT sl = softLabels_[state_][0];
			SoftLabel.SOFT sr = softLabels_[state_][1];
			if (apdat_.sysSave_.ints[19] == 0) {
				sl = SoftLabel.SOFT.NONE;
				sr = SoftLabel.SOFT.CANCEL;
			}
			if (apdat_.sysSave_.ints[19] == 1) {
				sl = SoftLabel.SOFT.NONE;
				sr = SoftLabel.SOFT.NONE;
			}
			if (thread_ != null) {
				if (thMode_ != THMODE_MIG_STATE) {
					sl = SoftLabel.SOFT.NONE;
					sr = SoftLabel.SOFT.NONE;
				}
			}
			SetSoftLabel(SoftLabel.softLabels_[sl], SoftLabel.softLabels_[sr], null, null);
		}

		/// <summary>
		/// Interrupts the current thread and waits up to ten 100-ms sleeps for Run's finally block
		/// to clear thread_. After that it returns anyway, and the old thread's later writes are
		/// ignored because it is no longer thread_.
		/// </summary>
		public void ThreadInterrupt() {
			// スレッド中断
			try {
				if (thread_ != null) {
					thread_.Interrupt();
				}
			} catch (Exception ignore) {}
			int retry = 0;
			while (thread_ != null) {
				try {
					JThread.Sleep(100);
				} catch (Exception ignore) {}
				retry++;
				if (retry >= 10) {
					// スレッド殺すのに１秒かかってる場合はもうダメ！
					break;
				}
			}
		}

		/// <summary>
		/// self records which thread this is. Every write to shared state is guarded by thread_ ==
		/// self, so a replaced thread cannot overwrite a newer request's result.
		/// </summary>
		public void Run() {
			JThread self = thread_;
			try {
				Object result = null;
				system.BririlinService service = system.BririlinService.GetInstance();
				if (thMode_ == THMODE_GAME) {
					bool ret = apdat_.RefreshServerInfo();
					if (!ret) {
						formMan_.RemoveAllForms();
						dialog_ = SubForm.MakeDialog(bririlin.unity.util.Language.TranslateText("通信を許可し電波状態を確認して下さい。", true));
						dialog_.dialogId_ = DLGID_EXIT;
						formMan_.Push(dialog_);
						// A failed server refresh ends as THSTATE_FAILURE without throwing. It
						// returns here, so the success assignment below does not run.
						if (thread_ == self) {
							thState_ = THSTATE_FAILURE;
						}
						return;
					}
				} else if (thMode_ == THMODE_MIG_START) {
					// The upload payload is records 0/0 and 0/1 of store 0, each with StreamUtil
					// framing; the service returns the data code.
					ByteArrayOutputStream baos = new ByteArrayOutputStream();
					bririlin.unity.util.StreamUtil.Write(baos, RecordStore.ReadRecord(0, 0), true);	// property
					bririlin.unity.util.StreamUtil.Write(baos, RecordStore.ReadRecord(0, 1), true);	// value
					byte[] all = baos.ToByteArray();
					baos.Close();
					result = service.ConnectMigrationStart(all);
				} else if (thMode_ == THMODE_MIG_READ) {
					// The download is split back into framed arrays until the stream is empty, and
					// completion is confirmed with the code before the arrays are published.
					String migcode = (String)thArguments_;
					byte[] record = service.ConnectMigrationRead(migcode);

					System.Collections.Generic.List<byte[]> all = new System.Collections.Generic.List<byte[]>();
					ByteArrayInputStream input = new ByteArrayInputStream(record);
					while (input.Available() > 0) {
						all.Add(bririlin.unity.util.StreamUtil.Read(input, true));
					}
					input.Close();

					service.ConnectMigrationComplete(migcode);
					result = all.ToArray();
				} else if (thMode_ == THMODE_MIG_CANCEL) {
					result = service.ConnectMigrationCancel((String)thArguments_);
				} else if (thMode_ == THMODE_MIG_STATE) {
					result = service.ConnectMigrationState((String)thArguments_);
				}

				// thread_ is cleared before the state becomes SUCCEED, so Draw and SetSoftlabel
				// stop treating the request as running.
				if (thread_ == self) {
					thResult_ = result;
					thread_ = null;
					thState_ = THSTATE_SUCCEED;
				}
			} catch (Exception e) {
				if (bririlin.common.cfg.Config.PRINT) {
					bririlin.unity.util.Log.Info(e);
				}
				if (thread_ == self) {
					thState_ = THSTATE_FAILURE;
				}
			} finally {
				if (thread_ == self) {
					thread_ = null;
				}
			}
		}
	}
}
