/*
 * Runs one frame of update logic for a sub-form, choosing a branch by type_ and returning the
 * result of a Pop, Push or form-manager call, or true to stay on screen. Before branching, it
 * disposes any interstitial held in the shared static main.AppData fields. For the listed menu
 * types it also drops thAd_ and resets adMillsecond_. Most menu branches follow one pattern: when
 * FrameMenu returns a non-null array, its first element is stored in selectMenu_, and on a later
 * frame, once frame2_ is at least 10, the chosen child form is pushed. A child dialog is kept in
 * dialog_, and its result_ is read back on a later update of this form. Types with no branch here
 * go to Update2, and branches that do not return reach the shared back and home handling at the
 * end.
 */
using System;
using java.lang;
using java.util;
using bririlin.unity.form;
using bririlin.unity.util;

namespace form
{
	// サブフォーム
	public partial class SubForm : MyFormBase {
		// 更新処理
		public bool Update1 () {
			FormManager formMan = FormManager.GetInstance();
			
			// 広告が残ってたら削除する
			if (apdat_.save_ != null) {
				// This block runs only while a save is loaded and only for the listed types; those
				// types also lose the thAd_ reference and have adMillsecond_ set to -1.
				if (
					type_ == TYPE.MAIN_MENU		||
					type_ == TYPE.QUEST_MENU	||
					type_ == TYPE.LOBBY_MENU	||
					type_ == TYPE.LOBBY_MENU	||
					type_ == TYPE.SOUKO			||
					type_ == TYPE.BUILD			||
					type_ == TYPE.ITEM_LIST) {

					// The loading display is switched off before the ad object is disposed and its
					// static reference is cleared.
					bririlin.unity.ad.InterstitialAd.DisableShowLoading();
					if (main.AppData.interstitial_ != null) {
						main.AppData.interstitial_.Dispose();
						main.AppData.interstitial_ = null;
					}
					if (main.AppData.thAd_ != null) {
						main.AppData.thAd_ = null;
					}
					main.AppData.adMillsecond_ = -1;
				}
			}
			// This runs for every type, so after this point main.AppData.interstitial_ is always
			// null for the rest of the frame.
			if (main.AppData.interstitial_ != null) {
				bririlin.unity.ad.InterstitialAd.DisableShowLoading();
				main.AppData.interstitial_.Dispose();
				main.AppData.interstitial_ = null;
			}
			
			// For plain dialogs, up and down wrap the selection over selectButtons_. Confirm
			// stores the index in result_ and pops. Back pops without touching result_.
			if (type_ == TYPE.DIALOG || type_ == TYPE.NO_MYMENU) {
				// ダイアログ
				
				// ダイアログを破棄するタイミングは
				// ダイアログを引数にした場合だけ結果参照を考慮すればよくなる
				if (dialog_ != null) {
					int dialogResult = dialog_.result_;
					dialog_ = null;
				}
				if (canvas_.CheckKeyRepeat(bririlin.unity.ui.Canvas.IN_DOWN)) {
					// The modulo wraps the cursor: with 3 buttons, down from 2 gives (2+1)%3 = 0.
					select_ = ((select_ + 1)							% selectButtons_.Length);
				} else if (canvas_.CheckKeyRepeat(bririlin.unity.ui.Canvas.IN_UP)) {
					// Adding Length before subtracting keeps the left operand non-negative, so up
					// from 0 with 3 buttons gives (0+3-1)%3 = 2 and never a negative index.
					select_ = ((select_ + selectButtons_.Length - 1)	% selectButtons_.Length);
				} else if (canvas_.CheckKeyPulse(bririlin.unity.ui.Canvas.IN_PUSH) ||
					(bririlin.common.cfg.Config.DEBUG_CMD && canvas_.CheckKeyState(SubForm.MENU_ZOKUSEI4))) {
					// In debug-command builds, holding the MENU_ZOKUSEI4 key also counts as
					// confirm, here and in the talk, event and news branches.
					result_ = select_;
					return Pop();
				} else if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)) {
					return Pop();
				}
				
			}	else if (type_ == TYPE.INFO_MENU) {
				// インフォメニュー
				
				if (IsFeedOutFinish()) {
					// Back only starts a fade-out and returns. The form pops on the later frame
					// where IsFeedOutFinish reports the fade done, and the same two-step exit is
					// used by most menus below.
					return Pop();
				}
				if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)) {
					StartFeedOut();
					return true;
				}
				
				// The quit confirmation pushed below is read back here: result 0 removes every
				// form, and any other answer only clears dialog_.
				if (dialog_ != null) {
					if (dialog_.result_ == 0) {
						return formMan_.RemoveAllForms();
					}
					dialog_ = null;
				}
				int[]	menu					= FrameMenu();
				// A choice is acted on only once selectMenu_ is set and frame2_ has reached 10.
				// Every choice except 5 first removes all open sub-forms, and since selectMenu_
				// holds one value, at most one of the following pushes runs.
				if (selectMenu_ != -1 && frame2_ >= 10) {
					if (selectMenu_ != 5) {
						apdat_.RemoveAllSubForms();
					}
					if (selectMenu_ == 17) {
						Push(new SubForm(TYPE.ITEM_LIST));
					}
					if (selectMenu_ == 20) {
						Push(new SubForm(TYPE.PET_LIST));
					}
					if (selectMenu_ == 19) {
						Push(new SubForm(TYPE.FRIEND_LIST));
					}
					if (selectMenu_ == MENU_ZISSEKI) {
						Push(new SubForm(TYPE.ZISSEKI));
					}
					if (selectMenu_ == MENU_ZITEN) {
						Push(new SubForm(TYPE.ZITEN_MENU));
					}
					if (selectMenu_ == 13) {
						Push(new SubForm(TYPE.SONOTA_MENU));
					}
					if (selectMenu_ == 2) {
						Push(new SubForm(TYPE.CONFIG));
					}
					if (selectMenu_ == 3) {
						Push(new SubForm(TYPE.MANUAL));
					}
					if (selectMenu_ == 5) {
						// Reset before pushing, so the dialog is not pushed again on each later
						// frame, and the menu is drawn whole again under and after it.
						selectMenu_ = -1;
						frame2_ = 0;
						dialog_ = MakeDialog(LT("ゲームを終了します"), BUTTONSTR_HAI_IIE, 1);
						return Push(dialog_);
					}
				}
				// menu[0] is stored in selectMenu_, so the block above acts on it in a later frame
				// and not on the frame the cursor was confirmed.
				if (menu != null) {
					int prevCursor  = menu[0];
					int curCursor   = menu[1];
					selectMenu_ = prevCursor;
				}
				
			}	else if (type_ == TYPE.HUKUSOU_MENU) {
				// 服装ガチャ
				if (IsFeedOutFinish()) {
					return Pop();
				}
				if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)) {
					StartFeedOut();
					return true;
				}
				
				int[]	menu					= FrameMenu();
				// The player's Human is changed in place by the picker results read below.
				game.Human myHuman = apdat_.GetMyHuman();
				// ダイアログの結果を参照
				if (dialog_ != null) {
					// Each picker returns an index into the matching data array (hairData_,
					// bodyData_, boushiData_, shippoData_ or headData_). A result of -1 leaves
					// that part of the Human unchanged.
					if (dialog_.type_ == TYPE.HAIR_SENTAKU) {
						if (dialog_.result_ != -1) {
							myHuman.hair_ = apdat_.hairData_[dialog_.result_];
						}
					} else if (dialog_.type_ == TYPE.HUKUSOU_SENTAKU2) {
						if (dialog_.result_ != -1) {
							myHuman.body_ = apdat_.bodyData_[dialog_.result_];
						}
					} else if (dialog_.type_ == TYPE.BOUSHI_SENTAKU) {
						if (dialog_.result_ != -1) {
							myHuman.boushi_ = apdat_.boushiData_[dialog_.result_];
						}
					} else if (dialog_.type_ == TYPE.SHIPPO_SENTAKU) {
						if (dialog_.result_ != -1) {
							myHuman.shippo_ = apdat_.shippoData_[dialog_.result_];
						}
					} else if (dialog_.type_ == TYPE.HEAD_SENTAKU) {
						if (dialog_.result_ != -1) {
							myHuman.head_ = apdat_.headData_[dialog_.result_];
						}
					}
				}
				// カーソルを確定している
				if (menu != null) {
					int prevCursor  = menu[0];
					int curCursor   = menu[1];
					// Confirming entry 30, 31, 32, MENU_SHIPPO_HENKOU or 35 opens the matching
					// picker at once, without the frame2_ delay of the other menus. The picker is
					// kept in dialog_ so its result is applied above.
					if (prevCursor == 30) {
						dialog_		= new SubForm(TYPE.HUKUSOU_SENTAKU2);
						return Push(dialog_);
					} else if (prevCursor == 31) {
						dialog_		= new SubForm(TYPE.HAIR_SENTAKU);
						return Push(dialog_);
					} else if (prevCursor == 32) {
						dialog_		= new SubForm(TYPE.BOUSHI_SENTAKU);
						return Push(dialog_);
					} else if (prevCursor == MENU_SHIPPO_HENKOU) {
						dialog_		= new SubForm(TYPE.SHIPPO_SENTAKU);
						return Push(dialog_);
					} else if (prevCursor == 35) {
						dialog_		= new SubForm(TYPE.HEAD_SENTAKU);
						return Push(dialog_);
					}
				}
			} else if (type_ == TYPE.MAIN_MENU) {
				// メインメニュー
				if (IsFeedOutFinish()) {
					return Pop();
				}
				
				// From frame 5 on, each pair runs its follow-up event only when the first event
				// has already run and the follow-up has not, so each follow-up fires at most once.
				if (frame_ >= 5) {
					if (apdat_.CheckAlreadyEvent(MENU_SHOP_TICKET) &&
						!apdat_.CheckAlreadyEvent(26)) {
						apdat_.ExecEvent(26);
					}
					if (apdat_.CheckAlreadyEvent(37) &&
						!apdat_.CheckAlreadyEvent(38)) {
						apdat_.ExecEvent(38);
					}
					if (apdat_.CheckAlreadyEvent(MENU_ZOKUSEI3) &&
						!apdat_.CheckAlreadyEvent(MENU_ZOKUSEI4)) {
						apdat_.ExecEvent(MENU_ZOKUSEI4);
					}
					if (apdat_.CheckAlreadyEvent(86) &&
						!apdat_.CheckAlreadyEvent(87)) {
						apdat_.ExecEvent(87);
					}
					if (apdat_.CheckAlreadyEvent(135) &&
						!apdat_.CheckAlreadyEvent(136)) {
						apdat_.ExecEvent(136);
					}
				}
				
				if (dialog_ != null) {
					// A result of 0 is acted on by dialogId_: 99 opens the site in a browser, 100
					// returns to the title, and any other id removes all forms. Any other result
					// only clears dialog_.
					if (dialog_.result_ == 0) {
						if (dialog_.dialogId_ == 99) {
							// ファンサイトへ
							dialog_	=	null;
							bririlin.unity.ui.Canvas.OpenBrowser(bririlin.common.cfg.Config.URL_SITE);
						} else if (dialog_.dialogId_ == 100) {
							// タイトルへもどる
							apdat_.SaveGame(false, true);
							// In debug builds the slot numbered by sysSave_.ints[10] is loaded
							// again right after saving.
							if (bririlin.common.cfg.Config.DEBUG) {
								apdat_.LoadGame(apdat_.sysSave_.ints[10]);
							}
							dialog_	=	null;
							apdat_.frmGame_		= new GameForm();
							return formMan_.ChangeCurrentForm(apdat_.frmTitle_, false);
						} else {
							return formMan_.RemoveAllForms();
						}
					}
					dialog_		= null;
				}
				if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.KAIROLAND)) {
					Push(new system.form.InstallForm(0));
					return true;
				}
				if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)) {
					StartFeedOut();
					return true;
				}
				// オススメゲーム(select2_ 100)・最新情報(101)・撮影: メニューの項目は決定しない
				if (select2_ != 0 && canvas_.CheckKeyPulse(bririlin.unity.ui.Canvas.IN_PUSH)) {
					int button	= select2_;
					select2_	= 0;
					if (button == 100) {
						Push(new system.form.InstallForm(0));
					} else if (button == 101) {
						// The news form opens on the last entry of newsTexts_.
						Push(MakeNews(apdat_.newsTexts_.Length - 1, null));
					} else if (button == SHOP_BUKI_LIST_W) {
						// メニューを閉じて下の画面を撮る
						((GameFormBase)formMan_.GetCurrentForm()).CaptureMode(0);
						StartFeedOut();
					}
					return true;
				}
				
				int[]	menu					= FrameMenu();
				// Here every choice removes all sub-forms first, and the else-if chain runs one
				// branch at most.
				if (selectMenu_ != -1 && frame2_ >= 10) {
					apdat_.RemoveAllSubForms();
					if (selectMenu_ == 10) {
						SubForm info	= new SubForm(TYPE.RESIDENT_INFO);
						// The resident info form is given the player's own Human to display.
						info.human_		= apdat_.GetMyHuman();
						Push(info);
					} else if (selectMenu_ == 11) {
						Push(new SubForm(TYPE.BUILD));
					} else if (selectMenu_ == 12) {
						Push(new SubForm(TYPE.INFO_MENU));
					} else if (selectMenu_ == 18) {
						Push(new SubForm(TYPE.SHORTCUT));
					} else if (selectMenu_ == 13) {
						Push(new SubForm(TYPE.SONOTA_MENU));
					} else if (selectMenu_ == MENU_SHOP) {
						Push(new SubForm(TYPE.SHOP_MENU));
					} else if (selectMenu_ == MENU_SHOP_TICKET) {
						// The ticket shop runs event NEW_BUILDING_END_FRAME on its first open
						// only, then pushes the billing form with argument 2.
						if (!apdat_.CheckAlreadyEvent(NEW_BUILDING_END_FRAME)) {
							apdat_.ExecEvent(NEW_BUILDING_END_FRAME);
						}
						Push(new system.form.BillingForm(2));
					} else if (selectMenu_ == MENU_SHOP_GATYA) {
						// The gacha menu likewise runs event 81 only if it has not run yet.
						if (!apdat_.CheckAlreadyEvent(81)) {
							apdat_.ExecEvent(81);
						}
						Push(new SubForm(TYPE.GATYA));
					} else if (selectMenu_ == MENU_TOWN_INFO) {
						// 街全体の状態
						Push(new SubForm(TYPE.MACHI_ZENTAI));
					}
					
				}
				if (menu != null) {
					int prevCursor  = menu[0];
					int curCursor   = menu[1];
					selectMenu_				= prevCursor;
				}
			}	else if (type_ == TYPE.SONOTA_MENU) {
				// その他メニュー
				if (IsFeedOutFinish()) {
					return Pop();
				}
				if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)) {
					StartFeedOut();
					return true;
				}
				
				// Save, config and manual open as forms. Quit and return-to-title push a
				// confirmation kept in dialog_, and entry 6 tags it with dialogId_ 100, the id the
				// main menu branch checks.
				int[]	menu					= FrameMenu();
				if (selectMenu_ != -1 && frame2_ >= 10) {
					apdat_.RemoveAllSubForms();
					if (selectMenu_ == 1) {
						Push(new SubForm(TYPE.SAVE));
					} else if (selectMenu_ == 2) {
						Push(new SubForm(TYPE.CONFIG));
					} else if (selectMenu_ == 3) {
						Push(new SubForm(TYPE.MANUAL));
					} else if (selectMenu_ == 5) {
						dialog_		= MakeDialog(LT("ゲームを終了します"), BUTTONSTR_HAI_IIE, 1);
						return Push(dialog_);
					} else if (selectMenu_ == 6) {
						// タイトルに戻る
						dialog_		= MakeDialog(En() ? "Return to the title screen without saving?" : LT("ゲームを保存せず\nタイトルへ戻りますか？"), BUTTONSTR_HAI_IIE, 1);
						dialog_.dialogId_ = 100;
						return Push(dialog_);
					}
				}
				if (menu != null) {
					int prevCursor  = menu[0];
					int curCursor   = menu[1];
					selectMenu_				= prevCursor;
				}
			}	else if (type_ == TYPE.ZITEN_MENU) {
				// 事典メニュー
				if (IsFeedOutFinish()) {
					return Pop();
				}
				if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)) {
					StartFeedOut();
					return true;
				}
				
				int[]	menu					= FrameMenu();
				// Unlike the menus above, this one resets selectMenu_ and frame2_ after acting, so
				// each confirmation pushes its list once and the counter starts again.
				if (selectMenu_ != -1 && frame2_ >= 10) {
					if (selectMenu_ == 49) {
						Push(new SubForm(TYPE.MONSTER_ZITEN_LIST));
					} else if (selectMenu_ == 50) {
						Push(new SubForm(TYPE.SOUBI_ZITEN_LIST));
					}
					selectMenu_		= -1;
					frame2_			= 0;
				}
				if (menu != null) {
					int prevCursor  = menu[0];
					int curCursor   = menu[1];
					selectMenu_		= prevCursor;
				}
			}	else if (type_ == TYPE.SHOP_MENU) {
				// ショップメニュー
				if (IsFeedOutFinish()) {
					return Pop();
				}
				if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)) {
					StartFeedOut();
					return true;
				}
				
				// Both shop choices remove all sub-forms before the shop form is pushed.
				int[]	menu					= FrameMenu();
				if (selectMenu_ != -1 && frame2_ >= 10) {
					apdat_.RemoveAllSubForms();
					if (selectMenu_ == 52) {
						Push(new SubForm(TYPE.SHOP_SPECIAL));
					} else if (selectMenu_ == MENU_SHOP_HIROBA) {
						Push(new SubForm(TYPE.HIROBA_SHOP_MENU));
					}
				}
				if (menu != null) {
					int prevCursor  = menu[0];
					int curCursor   = menu[1];
					selectMenu_		= prevCursor;
				}
			} else if (type_ == TYPE.HIROBA_SHOP_MENU) {
				// 広場ショップメニュー
				if (IsFeedOutFinish()) {
					return Pop();
				}
				if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)) {
					StartFeedOut();
					return true;
				}
				
				int[]	menu					= FrameMenu();
				// None of these choices removes other sub-forms. The reset after the chain makes
				// each confirmation push its shop once.
				if (selectMenu_ != -1 && frame2_ >= 10) {
					if (selectMenu_ == 16) {
						Push(new SubForm(TYPE.SHOP_ITEM));
					} else if (selectMenu_ == MENU_URANAI) {
						Push(new SubForm(TYPE.URANAI));
					} else if (selectMenu_ == 27) {
						Push(new SubForm(TYPE.SOUBI_KYOUKA_MENU));
					} else if (selectMenu_ == 56) {
						Push(new SubForm(TYPE.SHOP_SKILL_MENU));
					} else if (selectMenu_ == MENU_SHOP_GOUSEI) {
						Push(new SubForm(TYPE.PET_GOUSEI1));
					} else if (selectMenu_ == 55) {
						Push(new SubForm(TYPE.SHOP_FRIEND_MENU));
					} else if (selectMenu_ == 14) {
						Push(new SubForm(TYPE.SHOP_BUKI));
					} else if (selectMenu_ == 15) {
						Push(new SubForm(TYPE.SHOP_BOUGU));
					} else if (selectMenu_ == MENU_SHOP_BUILD) {
						Push(new SubForm(TYPE.SHOP_BUILDING));
					} else if (selectMenu_ == MENU_SHOP_HUKU) {
						Push(new SubForm(TYPE.SHOP_HUKU));
					}
					selectMenu_		= -1;
					frame2_			= 0;
				}
				if (menu != null) {
					int prevCursor  = menu[0];
					int curCursor   = menu[1];
					selectMenu_		= prevCursor;
				}
				
			} else if (type_ == TYPE.BATTLE_MENU) {
				// バトルメニュー
				if (dialog_ != null) {
					// Whatever dialog closed, its result_ becomes this menu's result_ and the menu
					// pops, so the answer to the retire question reaches the form below.
					result_ = dialog_.result_;
					return Pop();
				}
				int[]	menu					= FrameMenu();
				if (selectMenu_ != -1 && frame2_ >= 10) {
					// Retiring asks first; config closes other sub-forms and opens without being
					// tracked in dialog_.
					if (selectMenu_ == MENU_RITAIYA) {
						dialog_		= MakeDialog(LT("クエストをリタイヤしますか？"), BUTTONSTR_HAI_IIE, 1);
						return Push(dialog_);
					} else if (selectMenu_ == 2) {
						apdat_.RemoveAllSubForms();
						Push(new SubForm(TYPE.CONFIG));
					}
				}
				if (menu != null) {
					int prevCursor  = menu[0];
					int curCursor   = menu[1];
					selectMenu_		= prevCursor;
				}
			} else if (type_ == TYPE.SAVE_MENU) {
				// セーブメニュー
				if (dialog_ != null) {
					// A confirmation answered with 0 pops this menu while result_ still holds 1 or
					// 2 from the choice. Any other answer clears the choice and both frame
					// counters, so the menu waits for a new press.
					if (dialog_.result_ == 0) {
						return Pop();
					}
					dialog_		= null;
					selectMenu_		= -1;
					frame_			= 0;
					frame2_			= 0;
				}
				// (x + 1) % int.MaxValue keeps the counter in 0..int.MaxValue-1: at int.MaxValue -
				// 1 the sum is int.MaxValue and wraps to 0 instead of overflowing.
				frame_ = (frame_ + 1) % int.MaxValue;
				// After a press, the choice waits 10 frames. Then 0 returns result 0, 1 asks to
				// overwrite, 2 asks to delete, and any other index removes all menu forms.
				if (selectMenu_ != -1) {
					frame2_ = (frame2_ + 1) % int.MaxValue;
					if (frame2_ >= 10) {
						if (select_ == 0) {
							result_ = 0;
							return Pop();
						}
						if (select_ == 1) {
							// セーブする
							result_ = 1;
							dialog_ = MakeDialog(LT("今のセーブデータに\n上書きされます"), BUTTONSTR_HAI_IIE, 1);
							return Push(dialog_);
						}
						if (select_ == 2) {
							result_ = 2;
							dialog_ = MakeDialog(LT("今のセーブデータは\n消えてしまいます"), BUTTONSTR_HAI_IIE, 1);
							return Push(dialog_);
						}
						return apdat_.RemoveAllMenuForms();
					}
				}
				// A press records select_ in selectMenu_ and restarts frame2_, which starts the
				// delay above.
				if (canvas_.CheckKeyPulse(bririlin.unity.ui.Canvas.IN_PUSH)) {
					selectMenu_ = select_;
					frame2_		= 0;
				}
				
			} else if (type_ == TYPE.TALK) {
				// 会話 (初期チュートリアルなど)
				textLay_.Frame();
				// The same resCom_ sprite animation is stepped each frame here and in the event,
				// fortune, gacha and rank-up branches.
				apdat_.resCom_.seb[8].Frame();
				if (canvas_.CheckKeyPulse(bririlin.unity.ui.Canvas.IN_PUSH) ||
					(bririlin.common.cfg.Config.DEBUG_CMD && canvas_.CheckKeyState(SubForm.MENU_ZOKUSEI4))) {
					// A press first completes text that is still typing. Once the text is fully
					// shown, the press moves to the next string, and past the last string the talk
					// pops or chains to talk nextIndex_.
					if (textLay_.IsEnd()) {
						textIdx_++;
						if (textIdx_ < textAry_.Length) {
							textLay_.SetText(textAry_[textIdx_]);
						} else {
							// トーク終了
							if (nextIndex_ == -1) {
								return Pop();
							} else {
								// 続きを読む
								string strTalkScript	= main.AppData.talks_[nextIndex_];
								if (talkArg_ != null) {
									// Placeholders in the script are filled from talkArg_ before
									// it is split.
									strTalkScript = StringUtil.Replace(strTalkScript, talkArg_);
								}
								string[] talkScript		= StringUtil.Split(strTalkScript,  "\t");
								int humanIndex			= JInteger.ParseInt(talkScript[0]);
								if (humanIndex == -1) {
									// A character index of -1 is taken from save_.ints[8], and if
									// that is also -1 the index becomes 0.
									humanIndex			= (int)apdat_.save_.ints[8];
								}
								if (humanIndex == -1) {
									humanIndex = 0;
								}
								humanCharaIndex_	= humanIndex;
								nextIndex_			= JInteger.ParseInt(talkScript[1]);
								// At least one page field is needed, since textAry_[0] is shown at
								// once.
								textAry_			= new string[talkScript.Length - 2];
								JSystem.Arraycopy(talkScript, 2, textAry_, 0, talkScript.Length - 2);
								textIdx_			= 0;
								textLay_.SetText(textAry_[textIdx_]);
							}
						}
					} else {
						textLay_.Flush();
					}
				}
			} else if (type_ == TYPE.EVENT) {
				// 特殊
				frame_ = (frame_ + 1) % int.MaxValue;
				if (bririlin.common.cfg.Config.DEBUG_CMD && canvas_.CheckKeyState(SubForm.MENU_ZOKUSEI4)) {
					frame_ = 700;
				}
				if (frame_ >= BUILD_STEP_Y) {
					apdat_.resCom_.seb[8].Frame();
					if (canvas_.CheckKeyPulse(bririlin.unity.ui.Canvas.IN_PUSH) ||
						(bririlin.common.cfg.Config.DEBUG_CMD && canvas_.CheckKeyState(SubForm.MENU_ZOKUSEI4))) {
						page_++;
						if (page_ < eventIds_.Length) {
							try {
								SetEvent(page_);
							} catch (Exception e) {
								if (bririlin.common.cfg.Config.PRINT) {
									bririlin.unity.util.Log.Info(e);
								}
								return Pop();
							}
						} else {
							return Pop();
						}
					}
				} else {
					if (canvas_.CheckKeyPulse(bririlin.unity.ui.Canvas.IN_PUSH) ||
						(bririlin.common.cfg.Config.DEBUG_CMD && canvas_.CheckKeyState(SubForm.MENU_ZOKUSEI4))) {
						frame_ = BUILD_STEP_Y;
					}
				}
			} else if (type_ == TYPE.CONFIG) {
				// 設定
				if (IsFeedOutFinish()) {
					try {
						// Leaving settings writes the system save. A failed save is only logged,
						// and the form still pops.
						apdat_.SaveSystem();
					} catch (Exception e) {
						if (bririlin.common.cfg.Config.PRINT) {
							bririlin.unity.util.Log.Info(e);
						}
					}
					return Pop();
				}
				frame_		= (frame_ + 1) % 20;
				if (canvas_.CheckKeyRepeat(bririlin.unity.ui.Canvas.IN_LEFT)) {
					// Left and right wrap over CONFIG_NAMES: with 4 settings, left from 0 gives
					// (0-1+4)%4 = 3.
					select_ = (select_ - 1 + CONFIG_NAMES.Length) % CONFIG_NAMES.Length;
				}
				if (canvas_.CheckKeyRepeat(bririlin.unity.ui.Canvas.IN_RIGHT)) {
					select_ = (select_ + 1) % CONFIG_NAMES.Length;
				}
				// The stored value is turned into a menu index: reversed settings swap 0 and 1,
				// and orientation maps -1 to 0 and anything else to 1.
				int value = GetTouchValue(CONFIG_VALUES[select_], 0);
				if (CONFIG_VALUE_REVERSE[select_]) {
					value		= (value + 1) % 2;
				}
				if (select_ == CONFIG_ORIENTATION) {
					if (value == -1) {
						value = 0;
					} else {
						value = 1;
					}
				}
				int prevValue = value;
				// The speed setting can change only while sysSave_.ints[11] is not 0. Up and down
				// wrap within CONFIG_VALUE_MAX, so with a max of 3, up from 0 gives (0+3-1)%3 = 2.
				if (select_ != CONFIG_SPEED || apdat_.sysSave_.ints[11] != 0) {
					if (canvas_.CheckKeyRepeat(bririlin.unity.ui.Canvas.IN_UP)) {
						value	= (value + CONFIG_VALUE_MAX[select_] - 1) % CONFIG_VALUE_MAX[select_];
					}
					if (canvas_.CheckKeyRepeat(bririlin.unity.ui.Canvas.IN_DOWN)) {
						value	= (value + 1) % CONFIG_VALUE_MAX[select_];
					}
				}
				// Only a changed value is written back, after undoing the same mapping: a reversed
				// setting swaps again, and orientation index 0 stores -1 while 1 stores the app's
				// current orientation.
				if (prevValue != value) {
					if (CONFIG_VALUE_REVERSE[select_]) {
						value		= (value + 1) % 2;
					}
					if (select_ == CONFIG_ORIENTATION) {
						if (value == 0) {
							value = -1;
						} else {
							value = app_.GetOrientation();
						}
					}
					SetTouchValue(CONFIG_VALUES[select_], value);
				}
				if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)) {
					StartFeedOut();
					return true;
				}
			} else if (type_ == TYPE.MANUAL) {
				// マニュアル
				if (IsFeedOutFinish()) {
					return Pop();
				}
				frame_ = (frame_ + 1) % 20;
				frame2_ = (frame2_ + 1) % int.MaxValue;
				
				int prevPage = page_;
				
				// Down or right and up or left move through manualTexts_ with wrap-around.
				if (canvas_.CheckKeyRepeat(bririlin.unity.ui.Canvas.IN_DOWN | bririlin.unity.ui.Canvas.IN_RIGHT)) {
					page_ = (page_ + 1) % apdat_.manualTexts_.Length;
				}
				if (canvas_.CheckKeyRepeat(bririlin.unity.ui.Canvas.IN_UP | bririlin.unity.ui.Canvas.IN_LEFT)) {
					page_ = ((page_ + apdat_.manualTexts_.Length - 1) % apdat_.manualTexts_.Length);
				}
				// The text is rebuilt only on a page change, and Flush shows it whole at once
				// rather than typing it out.
				if (prevPage != page_) {
					textLay_.SetText(StringUtil.Replace(apdat_.manualTexts_[page_], JString.ValueOf(26)));
					textLay_.Flush();
				}
				if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)) {
					StartFeedOut();
					return true;
				}
				if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.SITE)) {
					bririlin.unity.ui.Canvas.OpenBrowser(bririlin.common.cfg.Config.URL_SITE);
					return true;
				}
			} else if (type_ == TYPE.SAVE) {
				// セーブ
				if (saveState_ == 0) {
					// saveState_ goes from 0 to 1 to 2 on successive frames, so the save runs on
					// the second update after the form opens.
					saveState_ = 1;
				} else if (saveState_ == 1) {
					try {
						apdat_.SaveGame(true, true);
						text_ = LT("ゲームセーブ完了");
					}catch(Exception e) {
						if (bririlin.common.cfg.Config.PRINT) {
							bririlin.unity.util.Log.Info(e);
						}
						// On failure, text_ is built from the message, apdat_.saveLine_ and the
						// exception, joined by tabs into the template.
						text_ = LT("<0>【<1>】<2>", LT("セーブに失敗しました") + "\t" + apdat_.saveLine_ + "\t"  + e);
					}
					// State 2 keeps text_ on screen until back or confirm pops the form.
					saveState_ = 2;
				} else if (saveState_ == 2) {
					if ( apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU, bririlin.unity.ui.Canvas.IN_PUSH)) {
						return Pop();
					}
				}
				
			} else if (type_ == TYPE.NEWS) {
				// インフォメーション & ニュース
				frame_ = (frame_ + 1) % 20;
				if (canvas_.CheckKeyRepeat(bririlin.unity.ui.Canvas.IN_UP)) {
					// Up and down wrap over pagesNum_, but confirm advances page_ without wrapping
					// and pops once it passes the last page.
					page_ = ((page_ + pagesNum_ - 1) % pagesNum_);
				}
				if (canvas_.CheckKeyRepeat(bririlin.unity.ui.Canvas.IN_DOWN)) {
					page_ = ((page_ + 1 + pagesNum_) % pagesNum_);
				}
				
				if (canvas_.CheckKeyPulse(bririlin.unity.ui.Canvas.IN_PUSH) ||
					(bririlin.common.cfg.Config.DEBUG_CMD && canvas_.CheckKeyState(SubForm.MENU_ZOKUSEI4))) {
					page_++;
					if (page_ >= pagesNum_) {
						return Pop();
					}
				}
			} else if (type_ == TYPE.WAIT) {
				// value1_ is a frame countdown: a form started at 3 pops on its third update, and
				// one started at 0 or below pops on its first.
				value1_--;
				if (value1_ <= 0) {
					return Pop();
				}
			} else if (type_ == TYPE.BUILD) {
				// 基地
				if (apdat_.CheckAlreadyEvent(10) &&
					!apdat_.CheckAlreadyEvent(11)) {
					// Event 11 runs once, after event 10 has run.
					apdat_.ExecEvent(11);
				}
				if (dialog_ != null) {
					// Any closed dialog makes InitBuild rebuild buildList_ before it is read
					// below.
					InitBuild();
					dialog_		= null;
				}
				
				if (canvas_.CheckKeyPulse(bririlin.unity.ui.Canvas.IN_PUSH)) {
					// An entry with chip[0] of -1 or -2 switches to the game form in destruct or
					// chip-change mode. Any other entry opens a confirm form whose ary1_ holds the
					// models of every non-negative entry in the category, so the form can page
					// through them starting from the chosen one.
					if (select_ < buildList_[buildCategory_].Length) {
						int[] chip = buildList_[buildCategory_][select_];
						if (chip[0] == -1) {
							formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
							apdat_.frmGame_.DestructMode();
							return true;
						} else if (chip[0] == -2) {
							formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
							apdat_.frmGame_.ChangeChipMode();
							return true;
						} else {
							Vector ary1 = new Vector();
							for (int j = 0; j < buildList_[buildCategory_].Length; j++) {
								int[] chip1 = buildList_[buildCategory_][j];
								if (chip1[0] < 0) {
									continue;
								}
								ary1.AddElement(apdat_.chipModels_[chip1[1]]);
							}
							SubForm build = new SubForm(TYPE.BUILD_CONFIRM);
							build.ary1_ = ary1;
							build.select_ = ary1.IndexOf(apdat_.chipModels_[chip[1]]);
							build.chipModel_ = apdat_.chipModels_[chip[1]];
							// IndexOf gives -1 when the model is not in ary1_; that is clamped to
							// 0.
							if (build.select_ < 0) {
								build.select_ = 0;
							}
							return Push(build);
						}
					} else if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)) {
						// Leaving clears new_ on each state-1 model the player owns at least one
						// of. Unowned models keep their new_ flag.
						for (int i = 0; i < apdat_.chipModels_.Length; i++) {
							if (apdat_.chipModels_[i] == null) continue;
							if (apdat_.chipModels_[i].state_ != 1) {
								continue;
							}
							
							if (apdat_.chipModels_[i].new_) {
								if (apdat_.haveChipModels_[i] > 0) {
									apdat_.chipModels_[i].new_ = false;
								}
							}
						}
						return Pop();
					}
				} else if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.SYOUSAI) &&
					select_ < buildList_[buildCategory_].Length) {
					SubForm build = new SubForm(TYPE.BUILD_INFO);
					// Details use the model of the current entry, so they open only when select_
					// is in range.
					build.chipModel_ = apdat_.chipModels_[buildList_[buildCategory_][select_][1]];
					return Push(build);
				}
				if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)) {
					return Pop();
				} 
				
			} else if (type_ == TYPE.DEBUG_TIMEADVANCE) {
				// デバックメニュー
				frame_++;
				// For the first five frames (mode_ 0) all forms are drawn. After that, up and down
				// change value1_ by 1, and it never goes below 0.
				if (mode_ == 0) {
					if (frame_ > 4) {
						mode_ = 1;
					}
					formMan_.DrawAllForms();
				} else {
					int idif = 1;
					if (canvas_.CheckKeyRepeat(bririlin.unity.ui.Canvas.IN_DOWN)) {
						value1_ = value1_ + idif;
					} else if (canvas_.CheckKeyRepeat(bririlin.unity.ui.Canvas.IN_UP)) {
						value1_ = main.AppData.ClampMin(value1_ - idif, 0);
					}
					if (canvas_.CheckKeyPulse(bririlin.unity.ui.Canvas.IN_PUSH)) {
						// value1_ is taken as hours: 2 becomes 2 * 3600000 = 7200000 milliseconds
						// in save_.lngs[1].
						apdat_.save_.lngs[1]	= value1_ * 3600000;
						return Pop();
					}
					if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)) {
						return Pop();
					}
				}
				
			} else if (type_ == TYPE.QUEST_MATCHING) {
				network.NetController netctrl	= network.NetController.GetInstance();
				// threadState_ 1 means matching is running. Confirm cancels a request that was
				// sent, or closes if none was sent, and otherwise the form stays.
				if (threadState_ == 1) {
					// matching
					// マッチング中
					if (canvas_.CheckKeyPulse(bririlin.unity.ui.Canvas.IN_PUSH)) {
						if (netctrl.IsMatchingStart()) {
							// リクエストが投げられてるので、マッチングをキャンセルする
							netctrl.ConnectMatchingCancel();
							return Pop();
						} else if (netctrl.IsMatchingNone()) {
							// リクエストが投げられてないので、画面を閉じる
							return Pop();
						}
					}
					return true;
				} else if (threadState_ == 2) {
					// retry
					threadState_ = 0;
				} else if (threadState_ == 3) {
					// cancel
					// キャンセル後の処理
					threadState_ = 0;
					if (netctrl.IsMatchingCancel()) {
						// Cancel
					} else if (netctrl.IsMatchingCancelComplete()) {
						// キャンセル完了して
						// DBの更新も終わったので閉じる
					}else {
						Push(LT("マッチングに失敗しました。"));
					}
					return Pop();
				}
				// While connected, page_ 0 polls the matching state and page_ 1 waits 100 frames
				// after success before popping. A lost connection pushes a failure dialog and
				// pops.
				if (netctrl.IsConnectionActive()) {
					if (page_ == 1) {
						// 完了時
						frame_	= (frame_ + 1) % int.MaxValue;
						if (frame_ >= 100) {
							return Pop();
						}
						
					}
					if (page_ == 0) {
						// 処理中
						if (netctrl.IsMatchingTimeout()) {
							// タイムアウト
							Push(LT("マッチング処理がタイムアウトしました。"));
							return Pop();
						} else if (netctrl.IsMatchingCancel()) {
							// キャンセル処理中
						} else if (netctrl.IsMatchingCancelComplete()) {
							bririlin.unity.util.Log.Info("###### IsMatchingCancelComplete() ");
							return Pop();
						} else if (netctrl.IsMatchingFailed() || netctrl.IsMatchingFinish()) {
							// マッチング失敗
							Push(MakeDialog(LT("マッチングに失敗しました。")));
							return Pop();
						} else if (netctrl.IsMatchingComplete()) {
							// On completion, each friend id except the player's own is resolved to
							// a Human and added to ary2_, and the first one found becomes human_.
							// Each found friend plays sound 17 and sets page_ to 1. With no
							// friends found, page_ stays 0, so the complete state is polled again
							// on the next frame.
							ary1_		= new Vector();
							ary2_		= new Vector();
							bririlin.unity.util.Log.Info("###### netctrl.GetQuestFriendIdsNum() " + netctrl.GetQuestFriendIdsNum());
							if (netctrl.GetQuestFriendIdsNum() == 0) {
								
							} else {
								for (int i = 0;i < netctrl.GetQuestFriendIdsNum();i++) {
									// フレンドのいる情報を集める
									long id = netctrl.GetQuestFriendIds(i);
									if (id == system.friend.MyFriend.GetInstance().GetMyFriendID()) {
										// 自分は除く
										continue;
									}
									game.Human human = netctrl.GetHumanFriend(id);
									if (human == null) continue;
									ary2_.AddElement(human);
									bririlin.unity.util.Log.Info("###### " + human.GetName());
									bririlin.unity.util.Log.Info("###### human.GetParam(0) " + human.GetParam(0));
									bririlin.unity.util.Log.Info("###### human.GetParam(1) " + human.GetParam(1));
									bririlin.unity.util.Log.Info("###### human.GetParam(2) " + human.GetParam(2));
									bririlin.unity.util.Log.Info("###### human.GetParam(3) " + human.GetParam(3));
									bririlin.unity.util.Log.Info("###### human.GetParam(4) " + human.GetParam(4));
									bririlin.unity.util.Log.Info("###### human.GetParam(5) " + human.GetParam(5));
									if (human_ == null) {
										human_ = human;
									}
									// 効果音
									apdat_.PlaySe(17);
									// 演出に切り替えて
									page_ = 1;
								}
							}
						}
					}
				} else {
					// カキコ失敗時
					// 通信エラーになったとき
					Push(MakeDialog(LT("マッチングに失敗しました。")));
					return Pop();
				}
			} else if (type_ == TYPE.LOGIN_BONUS) {
				// ログインボーナス
				if (IsFeedOutFinish()) {
					// 表示を終了したので、
					// 次回表示時用として、フラグをクリアしておく
					apdat_.save_.ints[MENU_IRAI]++;
					// When the fade-out ends, the counter in save_.ints[MENU_IRAI] advances. When
					// it reaches 10, it returns to 0 and the ten flags save_.ints[47] to
					// save_.ints[56] are cleared.
					if (apdat_.save_.ints[MENU_IRAI] >= 10) {
						for (int j = 0; j < 10; j++) {
							apdat_.save_.ints[47 + j] = 0;
						}
						apdat_.save_.ints[MENU_IRAI] = 0;
					}
					
					// list1_[0] is added as medals and list1_[1] as research points, each only
					// when positive. Then the time is stored in lngs[3] and the game autosaves.
					if (list1_[0] > 0) {
						apdat_.AddMedal(list1_[0], 0);
					}
					if (list1_[1] > 0) {
						apdat_.AddResearchPoint(list1_[1]);
					}
					
					apdat_.save_.lngs[3] = main.AppData.GetTimeMillis();
					apdat_.AutoSave();
					// Both friend notices can be pushed in the same frame before this form pops.
					if (system.friend.MyFriend.GetInstance().GetFriendTourokuSaremashitaList().Size() > 0) {
						// フレンドが登録再申請をだしている
						SubForm friend3		= new SubForm(TYPE.FRIEND_SHINSEI_KYOKA_SAREMASHITA);
						Push(friend3);
					}
					if (system.friend.MyFriend.GetInstance().GetFriendShinseiSaremashitaList().Size() > 0) {
						// フレンドが登録申請をだしている
						SubForm friend3		= new SubForm(TYPE.FRIEND_SHINSEI_SAREMASHITA_LIST);
						friend3.mode_		= 1;
						Push(friend3);
					}
					return Pop();
				}
				frame_ = (frame_ + 1) % int.MaxValue;
				
				// On the first frame only one event runs: 151 if it has never run, otherwise
				// SOUBI_LIST3_STEP_X.
				if (frame_ == 1) {
					if (!apdat_.CheckAlreadyEvent(151)) {
						apdat_.ExecEvent(151);
						return true;
					} else {
						apdat_.ExecEvent(SOUBI_LIST3_STEP_X);
						return true;
					}
				}
				// Confirm is accepted only while GetAnimationFrame(frame_, 10, 5) is above 0, and
				// it closes with a full fade-out.
				if (canvas_.CheckKeyPulse(bririlin.unity.ui.Canvas.IN_PUSH) && GetAnimationFrame(frame_, 10, 5) > 0) {
					StartFeedOutFull();
					return true;
				}
			} else if (type_ == TYPE.URANAI) {
				// 占い屋
				if (IsFeedOutFinish()) {
					return Pop();
				}
				if (!apdat_.CheckAlreadyEvent(MENU_SHOP_GOUSEI)) {
					apdat_.ExecEvent(MENU_SHOP_GOUSEI);
				}
				frame_ = (frame_ + 1) % int.MaxValue;
				frame2_ = (frame2_ + 1) % int.MaxValue;
				apdat_.resCom_.seb[8].Frame();
				textLay_.Frame();
				// page_ advances on confirm. At 0, a random fortune is picked, or select_ 100
				// leaves. At 1, RANK_COST[select_] friend points are paid for rank select_. Pages
				// 2 and 3 show text, where a press first completes typing. Page 4 offers another
				// try at the same rank or leaving.
				if (canvas_.CheckKeyPulse(bririlin.unity.ui.Canvas.IN_PUSH)) {
					if (page_ == 0) {
						if (select_ == 100) {
							StartFeedOutFull();
							return true;
						}
						value0_	= main.AppData.Random(ary1_.Size());
					
						page_ = 1;
					} else if (page_ == 1) {
						if (select_ == 100) {
							page_ = 0;
						} else {
							// A shortage pushes a message and leaves page_ and the points
							// unchanged.
							if (apdat_.GetFriendPoint() < data.UranaiData.RANK_COST[select_]) {
								return Push(MakeDialog(LT("フレンドポイントが足りません。")));
							}
							apdat_.SubFriendPoint(data.UranaiData.RANK_COST[select_]);
							value1_	= select_;
							page_ = 2;
							apdat_.PlayJingle(61);
						}
					} else if (page_ == 2) {
						if (!textLay_.IsEnd()) {
							textLay_.Flush();
							return true;
						}
						page_ = 3;
					} else if (page_ == 3) {
						if (!textLay_.IsEnd()) {
							textLay_.Flush();
							return true;
						}
						page_ = 4;
					} else if (page_ == 4) {
						if (select_ == 0) {
							if (apdat_.GetFriendPoint() < data.UranaiData.RANK_COST[value1_]) {
								return Push(MakeDialog(LT("フレンドポイントが足りません。")));
							}
							apdat_.SubFriendPoint(data.UranaiData.RANK_COST[value1_]);
							value0_	= main.AppData.Random(ary1_.Size());
						
							page_ = 2;
							apdat_.PlayJingle(61);
						} else {
							StartFeedOutFull();
							return true;
						}
					}
					int seId					= eventIds_[0];
					int[] window				= apdat_.resInterface_.seb[BUILD_W].GetSprite(0, 1);
					// After any confirm that does not return, the layout is recreated at the
					// window sprite's size (elements 4 and 5) and loaded with the text for the new
					// page.
					textLay_					= new bririlin.unity.ui.TextLayout();
					textLay_.SetSize(window[4], window[5]);
					textLay_.SetSpeed(500);
					textLay_.SetColor(main.AppData.COLOR_WHITE);
					textLay_.SetLineSpace(2);
					textLay_.SetAnchor(MENU_SHIPPO_HENKOU);
					string strText = data.UranaiData.TEXT[page_];
					// Page 3 compares Random(100) with the rank's ratio table. With ratio {20,
					// 50}, a roll below 20 gives the first text, below 70 the second, and anything
					// else the third, each with its kouka value inserted. The outcome goes to
					// save_.ints[MENU_ZISSEKI], and the fortune and rank go to ints[41] and
					// ints[42].
					if (page_ == 3) {
						data.UranaiData data1 = (data.UranaiData)ary1_.ElementAt(value0_);
						int[] ratio = null;
						int[] kouka = null;
						if (value1_ == 0) {
							ratio = data1.ratioBronze_;
							kouka = data1.koukaBronze_;
						} else if (value1_ == 1) {
							ratio = data1.ratioSilver_;
							kouka = data1.koukaSilver_;
						} else if (value1_ == 2) {
							ratio = data1.ratioGold_;
							kouka = data1.koukaGold_;
						}
						apdat_.save_.ints[41] = value0_;
						apdat_.save_.ints[42] = value1_;
						int randomNum = main.AppData.Random(100);
						if (randomNum < ratio[0]) {
							strText = StringUtil.Replace(data1.textBimyou_, JString.ValueOf(kouka[0]));
							apdat_.save_.ints[MENU_ZISSEKI] = 0;
						} else if (randomNum < ratio[0] + ratio[1]) {
							strText = StringUtil.Replace(data1.textHutsuu_, JString.ValueOf(kouka[1]));
							apdat_.save_.ints[MENU_ZISSEKI] = 1;
						} else {
							strText = StringUtil.Replace(data1.textDaiseikou_, JString.ValueOf(kouka[2]));
							apdat_.save_.ints[MENU_ZISSEKI] = 2;
						}
					}
					textLay_.SetText(strText);
					// Pages 2 and 3 type out from frame_ 0, and the other pages appear at once.
					if (page_ != 2 && page_ != 3) {
						textLay_.Flush();
					}
					if (page_ == 2 || page_ == 3) {
						frame_ = 0;
					}
					frame2_ = 0;
				}
			} else if (type_ == TYPE.SHOP_HUKU) {
				// 服装ガチャショップ
				if (IsFeedOutFinish()) {
					return Pop();
				}
				if (!apdat_.CheckAlreadyEvent(96)) {
					apdat_.ExecEvent(96);
				}
				bool isExit						= false;
				frame_ = (frame_ + 1) % int.MaxValue;
				if (canvas_.CheckKeyPulse(bririlin.unity.ui.Canvas.IN_PUSH)) {
					// value2_ 0 is browsing: a press buys the selected entry for its friend-point
					// price, marks it state 2 and unlocks each part it holds (index not -1).
					// value2_ 1 shows the purchase, and the next press returns to browsing.
					if (value2_ == 0) {
						data.GatyaData gatya		= (data.GatyaData)ary1_.ElementAt(select_);
						// An entry already in state 2 cannot be bought again.
						if (gatya.state_ == 2) {
							return Push(MakeDialog(LT("すでに購入済です。")));
						}
						if (apdat_.GetFriendPoint() < gatya.price_) {
							return Push(MakeDialog(LT("フレンドポイントが足りません。")));
						}
						apdat_.SubFriendPoint(gatya.price_);
						gatya.ChangeState(2);
						if (gatya.body_ != -1) {
							apdat_.bodyData_[gatya.body_].ChangeState(1);
						}
						if (gatya.head_ != -1) {
							apdat_.headData_[gatya.head_].ChangeState(1);
						}
						if (gatya.boushi_ != -1) {
							apdat_.boushiData_[gatya.boushi_].ChangeState(1);
						}
						if (gatya.shippo_ != -1) {
							apdat_.shippoData_[gatya.shippo_].ChangeState(1);
						}
						if (gatya.hair_ != -1) {
							apdat_.hairData_[gatya.hair_].ChangeState(1);
						}
						apdat_.PlaySe(8);
						frame_ = 0;
						value2_ = 1;
					} else {
						value2_ = 0;
					}
				} else if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)) {
					isExit = true;
				} else if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.HOME)) {
					isExit = true;
				}
				// On leaving, each entry that passes Check(4), is still in state 0 and has a term
				// script whose first script now passes moves to state 1.
				if (isExit) {
					for (int i = 0; i < apdat_.gatyaData_.Length; i++) {
						if (apdat_.gatyaData_[i] == null) {
							continue;
						}
						if (!apdat_.gatyaData_[i].Check(4)) {
							continue;
						}
						if (apdat_.gatyaData_[i].state_ != 0) {
							continue;
						}
						if (apdat_.gatyaData_[i].termScript_.Length <= 0) {
							continue;
						}
						if (apdat_.CheckTermScript(apdat_.gatyaData_[i].termScript_[0])) {
							apdat_.gatyaData_[i].ChangeState(1);
						}
					}
					StartFeedOutFull();
					return true;
				}
			} else if (type_ == TYPE.GATYA) {
				// ガチャ
				if (IsFeedOutFinish()) {
					return Pop();
				}
				if (dialog_ != null) {
					// A closed not-enough-tickets dialog answered with 0 opens the ticket purchase
					// form; any other answer just clears it.
					if (dialog_.result_ == 0) {
						dialog_ = null;
						return Push(new system.form.BillingForm(2));
					}
					dialog_ = null;
				}
				frame_ = (frame_ + 1) % int.MaxValue;
				frame2_ = (frame2_ + 1) % int.MaxValue;
				apdat_.resCom_.seb[8].Frame();
				textLay_.Frame();
				bool isText = false;
				if (canvas_.CheckKeyPulse(bririlin.unity.ui.Canvas.IN_PUSH)) {
					// page_ 0 chooses the draw type, where 100 leaves and 101 opens the prize
					// list. Page 1 confirms payment, page 2 types the text, page 3 steps through
					// results, and page 4 offers another draw or leaving.
					if (page_ == 0) {
						if (select_ == 100) {
							StartFeedOutFull();
							return true;
						} else if (select_ == 101) {
							SubForm form = new SubForm(TYPE.GATYA_KEIHIN_LIST_ITEM);
							return Push(form);
						} else {
							value0_	= select_;
							page_ = 1;
						}
					} else if (page_ == 1) {
						if (select_ == 0) {
							// Paying needs GetMedal() of at least COST[value0_]. The cost is
							// subtracted before the draw below.
							if (apdat_.GetMedal() < data.GatyaData.COST[value0_]) {
								dialog_ = MakeDialog(LT("チケットが足りません。\nチケットを購入しますか？"), BUTTONSTR_HAI_IIE, 1);
								return Push(dialog_);
							}
							page_ = 2;
							apdat_.SubMedal(data.GatyaData.COST[value0_]);
							isText = true;
						} else {
							page_ = 0;
						}
					} else if (page_ == 2) {
						if (!textLay_.IsEnd()) {
							textLay_.Flush();
							return true;
						}
						page_ = 3;
					} else if (page_ == 3) {
						// Each press on page 3 moves resultIndex_ to the next drawn prize. Past
						// the last one, page_ becomes 4, and event 49 runs once if any result
						// holds a clothing part.
						data.GatyaData.resultIndex_++;
						if (data.GatyaData.resultIndex_ >= data.GatyaData.result_.Size()) {
							page_ = 4;
							if (!apdat_.CheckAlreadyEvent(49)) {
								bool isFuku = false;
								for (int i = 0; i < data.GatyaData.result_.Size(); i++) {
									data.GatyaData gatyaData = (data.GatyaData)data.GatyaData.result_.ElementAt(i);
									if (gatyaData.body_ != -1 || 
										gatyaData.head_ != -1 ||
										gatyaData.boushi_ != -1 ||
										gatyaData.shippo_ != -1 ||
										gatyaData.hair_ != -1) {
										isFuku = true;
										break;
									}
									
								}
								if (isFuku) {
									apdat_.ExecEvent(49);
								}
							}
						}
					} else if (page_ == 4) {
						if (select_ == 0) {
							if (apdat_.GetMedal() < data.GatyaData.COST[value0_]) {
								dialog_ = MakeDialog(LT("チケットが足りません。\nチケットを購入しますか？"), BUTTONSTR_HAI_IIE, 1);
								return Push(dialog_);
							}
							page_ = 2;
							apdat_.SubMedal(data.GatyaData.COST[value0_]);
							isText = true;
						} else {
							StartFeedOutFull();
							return true;
						}
					}
					if (isText) {
						apdat_.PlayJingle(61);
						// Draw type 0 draws 1 prize and any other type draws 11, and list1_ is
						// sized to match.
						if (value0_ == 0) {
							data.GatyaData.Randomize(1);
							list1_ = new int[1];
						} else {
							data.GatyaData.Randomize(11);
							list1_ = new int[11];
						}
						// Each prize is granted in turn. A chip adds one owned copy and 5 to
						// kikonashiNokori_, an equipment item adds an Equip whose zokusei_ is kept
						// in list1_[i], other items add one to stock, and parts are unlocked. The
						// game autosaves afterward.
						for (int i = 0; i < data.GatyaData.result_.Size(); i++) {
							data.GatyaData gatya	= (data.GatyaData)data.GatyaData.result_.ElementAt(i);
							if (gatya.Check(2)) {
								gatya.ChangeState(2);
							}
							if (gatya.chip_ != -1) {
								apdat_.haveChipModels_[gatya.chip_]++;
								apdat_.chipModels_[gatya.chip_].ChangeState(1);
								apdat_.chipModels_[gatya.chip_].kikonashiNokori_ += 5;
							}
							if (gatya.item_ != -1) {
								data.ItemData itemData = apdat_.itemData_[gatya.item_];
								if (itemData.equip_ != -1) {
									int zokusei = apdat_.equipData_[itemData.equip_].zokusei_;
									game.Equip equip	= new game.Equip(apdat_.equipData_[itemData.equip_], zokusei);
									apdat_.AddEquip(equip);
									list1_[i] = (int)equip.zokusei_;
									
								} else {
									itemData.AddStock(1);
								}
							}
							if (gatya.body_ != -1) {
								apdat_.bodyData_[gatya.body_].ChangeState(1);
							}
							if (gatya.head_ != -1) {
								apdat_.headData_[gatya.head_].ChangeState(1);
							}
							if (gatya.boushi_ != -1) {
								apdat_.boushiData_[gatya.boushi_].ChangeState(1);
							}
							if (gatya.shippo_ != -1) {
								apdat_.shippoData_[gatya.shippo_].ChangeState(1);
							}
							if (gatya.hair_ != -1) {
								apdat_.hairData_[gatya.hair_].ChangeState(1);
							}
						}
						apdat_.AutoSave();
					}
					int seId					= eventIds_[0];
					int[] window				= apdat_.resInterface_.seb[BUILD_W].GetSprite(0, 1);
					textLay_					= new bririlin.unity.ui.TextLayout();
					textLay_.SetSize(window[4], window[5]);
					textLay_.SetSpeed(500);
					textLay_.SetColor(main.AppData.COLOR_WHITE);
					textLay_.SetLineSpace(2);
					textLay_.SetAnchor(MENU_SHIPPO_HENKOU);
					// Each page's text is the ary2_ entry at index page_.
					string strText				= (string)ary2_.ElementAt(page_);
					textLay_.SetText(strText);
					if (page_ == 3) {
						textLay_.Flush();
					}
					if (page_ == 2 || page_ == 3) {
						frame_ = 0;
					}
					frame2_ = 0;
				}
				if (page_ == 0) {
					string strText = null;
					// On page 0 the text alternates every NEW_BUILDING_END_FRAME frames: with N =
					// 30, frames 0 to 29 give frame_/N = 0 and show ary2_, and frames 30 to 59
					// give 1 and show ary3_.
					if (frame_ / NEW_BUILDING_END_FRAME % 2 == 0) {
						strText			= (string)ary2_.ElementAt(page_);
					} else {
						strText			= (string)ary3_.ElementAt(page_);
					}
					textLay_.SetText(strText);
					textLay_.Flush();
				}
			} else if (type_ == TYPE.GATYA_KEIHIN_LIST_AVATAR || type_ == TYPE.GATYA_KEIHIN_LIST_BUILDGING || type_ == TYPE.GATYA_KEIHIN_LIST_ITEM) {
				// ガチャで入手したアイテム一覧 アバター
				//  ガチャで入手したアイテム一覧 建物
				//  ガチャで入手したアイテム一覧 アイテム
				
				if (page_ != value0_) {
					if (page_ == 1) {
						Push(new SubForm(TYPE.GATYA_KEIHIN_LIST_AVATAR));
					} else if (page_ == 2) {
						Push(new SubForm(TYPE.GATYA_KEIHIN_LIST_BUILDGING));
					} else if (page_ == 0) {
						Push(new SubForm(TYPE.GATYA_KEIHIN_LIST_ITEM));
					}
					return Pop();
				}
				if (canvas_.CheckKeyPulse(bririlin.unity.ui.Canvas.IN_PUSH)) {
					// The item tab reads element 0 of ary1_ and the building tab reads element 2.
					// Only equipment items and buildings open a detail form.
					if (type_ == TYPE.GATYA_KEIHIN_LIST_ITEM) {
						Vector tmp			= (Vector)ary1_.ElementAt(0);
						data.GatyaData gatya	= (data.GatyaData)tmp.ElementAt(select_);
						data.ItemData item	= apdat_.itemData_[gatya.item_];
						if (item.equip_ != -1) {
							data.EquipData equipData	= apdat_.equipData_[item.equip_];
							game.Equip equip			= new game.Equip(equipData, equipData.zokusei_);
							SubForm detail				= new SubForm(TYPE.SOUBI_DETAIL);
							detail.ary1_				= new Vector();
							detail.ary1_.AddElement(equip);
							return Push(detail);
						}
					} else if (type_ == TYPE.GATYA_KEIHIN_LIST_BUILDGING) {
						Vector tmp					= (Vector)ary1_.ElementAt(2);
						data.GatyaData gatya		= (data.GatyaData)tmp.ElementAt(select_);
						SubForm build				= new SubForm(TYPE.BUILD_INFO);
						build.chipModel_			= apdat_.chipModels_[gatya.chip_];
						return Push(build);
					}
				}
				
			} else if (type_ == TYPE.ZISSEKI_RANKUP) {
				// ユキオがランクアップ
				frame_ = (frame_ + 1) % int.MaxValue;
				if (frame2_ > 0) {
					frame2_ = (frame2_ + 1) % int.MaxValue;
				}
				apdat_.resCom_.seb[8].Frame();
				int cursor	= GetAnimationFrame(frame_, 10, 0);
				int push	= GetAnimationFrame(frame_, 10, 1);
				// Presses count only while GetAnimationFrame(frame_, 10, 1) is above 0. The first
				// press starts frame2_ counting, and the second pops the form.
				if (canvas_.CheckKeyPulse(bririlin.unity.ui.Canvas.IN_PUSH) && push > 0) {
					if (frame2_ == 0) {
						frame2_ = 1;
					} else {
						return Pop();
					}
				}
			} else if (type_ == TYPE.KIYAKU) {
				// 規約表示
				frame_ = (frame_ + 1) % int.MaxValue;
				if (canvas_.CheckKeyPulse(bririlin.unity.ui.Canvas.IN_PUSH)) {
					// select_ 100 opens the terms page for the device language, and a failed open
					// shows a message.
					if (select_ == 100) {
						string url;
						if (bririlin.unity.util.Language.Japanese()) {
							url	= "http://app.example/android/policy/app_gm" + bririlin.common.cfg.Config.PID + "_kiyaku.html";
						} else {
							url	= "http://app.example/android/en/policy/app_gm" + bririlin.common.cfg.Config.PID + "_kiyaku.html";
						}
						if (!bririlin.unity.ui.Canvas.OpenBrowser(url)) {
							Push(MakeDialog(system.BririlinText.LT("通信に失敗しました")));
						}
					} else if (select_ == 101) {
						// Accepting sets sysSave_.ints[15] and ints[26] to 1 and increments
						// ints[16], clamped at int.MaxValue, saving after each step. A failure
						// shows the error and keeps the form open.
						try {
							apdat_.sysSave_.ints[15]	= new bririlin.unity.util.SecureInt(1);
							apdat_.SaveSystem();
							apdat_.sysSave_.ints[16] = main.AppData.ClampMax(apdat_.sysSave_.ints[16] + 1, int.MaxValue);
							apdat_.SaveSystem();
							apdat_.sysSave_.ints[26]		 = new bririlin.unity.util.SecureInt(1);
							apdat_.SaveSystem();
						} catch (Exception e) {
							if (bririlin.common.cfg.Config.PRINT) {
								Log.Info(e);
							}
							return Push(MakeDialog(LT("<0>【<1>】<2>", LT("セーブに失敗しました") + "\t" + type_ + "\t" + e)));
						}
						return Pop();
					} else if (select_ == SHOP_BUKI_LIST_W) {
						// This choice removes every form and returns true.
						formMan_.RemoveAllForms();
						return true;
					}
				}
			} else if (type_ == TYPE.TICKET_RIREKI) {
				// チケット履歴表示
				int prevPage = page_;
				// There are two tabs, and both (page_+1+2)%2 and (page_-1+2)%2 swap 0 and 1.
				if (canvas_.CheckKeyPulse(bririlin.unity.ui.Canvas.IN_DOWN | bririlin.unity.ui.Canvas.IN_RIGHT)) {
					page_ = ((page_ + 1 + 2) % 2);
				} else if (canvas_.CheckKeyPulse(bririlin.unity.ui.Canvas.IN_UP | bririlin.unity.ui.Canvas.IN_LEFT)) {
					page_ = ((page_ - 1 + 2) % 2);
				} else if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)) {
					return Pop();
				}
				// On a tab change, the list is rebuilt from ary2_ for tab 0 or ary1_ for tab 1,
				// with rows 17 high and TICKET_SHOP_LIST_Y_NUM rows visible (17*Y/17 = Y).
				// Selection and scroll go back to 0.
				if (prevPage != page_) {
					if (page_ == 0) {
						numElements_				= ary2_.Size();
					} else {
						numElements_				= ary1_.Size();
					}
					numMaxElements_					= numElements_;
					listViewH_						= 17 * TICKET_SHOP_LIST_Y_NUM;
					numMaxViewW_					= TICKET_SHOP_LIST_X_NUM;
					numMaxViewH_					= listViewH_ / 17;
					listBoxHeight_					= 17;
					space_							= 0;
					scrollValue_					= 0;
					select_							= 0;
					touchScroll_					= 0;
				}
			} else if (type_ == TYPE.SHOP_BUILDING) {
				// 建物ショップ
				if (IsFeedOutFinish()) {
					return Pop();
				}
				// Event 17 runs on the first visit only.
				if (!apdat_.CheckAlreadyEvent(17)) {
					apdat_.ExecEvent(17);
				}
				
				if (canvas_.CheckKeyPulse(bririlin.unity.ui.Canvas.IN_PUSH)) {
					data.ChipModel chip = apdat_.chipModels_[buildList_[buildCategory_][select_][1]];
					// A model with no purchasable stock left shows a message. Otherwise the
					// confirm form gets every non-negative entry of the category for paging, as in
					// the build menu.
					if (chip.GetKounyuuKanousuu() <= 0) {
						return Push(MakeDialog(LT("在庫がありません。")));
					}
					Vector ary1							= new Vector();
					for (int i = 0; i < buildList_[buildCategory_].Length; i++) {
						int[] tmp2						= buildList_[buildCategory_][i];
						if (tmp2[0] < 0) {
							continue;
						}
						ary1.AddElement(apdat_.chipModels_[tmp2[1]]);
					}
					SubForm build						= new SubForm(TYPE.SHOP_BUILDING_CONFIRM);
					build.ary1_							= ary1;
					build.select_						= ary1.IndexOf(chip);
					build.chipModel_					= chip;
					if (build.select_ < 0) build.select_ = 0;
					return Push(build);
				} else if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)) {
					StartFeedOutFull();
					return true;
				}
				
			} else if (type_ == TYPE.BUILD_INFO) {
				// 設置物情報
				if (IsFeedOutFinish()) {
					return Pop();
				}
				game.Building building = null;
				if (mapchip_ != null) {
					building = mapchip_.GetBuilding();
				}
				// A dialog closed with any result other than -1 closes this info form too.
				if (dialog_ != null) {
					TYPE dialog = dialog_.type_;
					int dialogResult = dialog_.result_;
					dialog_ = null;
					if (dialogResult != -1) {
						return Pop();
					}
				}
				frame_ = (frame_ + 1) % 20;
				if (canvas_.CheckKeyPulse(bririlin.unity.ui.Canvas.IN_PUSH)) {
					StartFeedOut();
					return true;
				}
				if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)) {
					StartFeedOut();
					return true;
				}
			} else if (type_ == TYPE.BUILD_CONFIRM || type_ == TYPE.SHOP_BUILDING_CONFIRM) {
				// 建物購入確認
				if (IsFeedOutFinish()) {
					return Pop();
				}
				// frame2_ plays the purchase effect once: it is set to 1 on purchase, counts up,
				// and returns to 0 after the frame count of resCom_.seb[60].
				if (frame2_ > 0) {
					frame2_++;
					if (frame2_ >= apdat_.resCom_.seb[60].GetMaxFrame()) {
						frame2_ = 0;
					}
				}
				// Up and down wrap through ary1_ and switch chipModel_ to the model shown. A null
				// ary1_ disables paging.
				if (canvas_.CheckKeyRepeat(bririlin.unity.ui.Canvas.IN_UP)) {
					if (ary1_ != null) {
						select_		= (select_ - 1 + ary1_.Size()) % ary1_.Size();
						chipModel_	= (data.ChipModel)ary1_.ElementAt(select_);
					}
				} else if (canvas_.CheckKeyRepeat(bririlin.unity.ui.Canvas.IN_DOWN)) {
					if (ary1_ != null) {
						select_		= (select_ + 1 + ary1_.Size()) % ary1_.Size();
						chipModel_	= (data.ChipModel)ary1_.ElementAt(select_);
					}
				} else if (canvas_.CheckKeyPulse(bririlin.unity.ui.Canvas.IN_PUSH)) {
					// A non-zero select2_ means the buy or place button is under the cursor. It is
					// cleared so one press acts once, and any other press fades out.
					if (select2_ != 0) {
						select2_ = 0;
						data.ChipModel chip = chipModel_;
						if (type_ == TYPE.BUILD_CONFIRM) {
							int bld	= chip.GetPrice();
							// Placing a model with flag MENU_ZOKUSEI4 needs an owned copy, and a
							// positive price needs enough money. On failure this form pops and a
							// message is pushed.
							if (chip.Check(MENU_ZOKUSEI4) && apdat_.haveChipModels_[chip.id_] <= 0) {
								Pop();
								return Push(MakeDialog(LT("数が足りません\n既存の設置物を撤去して下さい")));
							}
							if (bld > 0 && bld > apdat_.GetMoney()) {
								// お金が足らない
								Pop();
								return Push(new SubFormOkanegaTarimasenSub());
							}
							// On success, all sub-forms close and the game form becomes current in
							// build mode for the chip, with effect wait and rotation reset to 0.
							apdat_.RemoveAllSubForms();
							apdat_.frmGame_.buildEffectWait_ = 0;
							formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
							apdat_.frmGame_.buildRotate_ = 0;
							apdat_.frmGame_.BuildMode(chip.id_);
						} else {
							// A shop purchase pays GetParam(1), marks the model state 1, adds one
							// owned copy and one to kounyuuNum_, and stays open while the effect
							// plays.
							if (chip.GetKounyuuKanousuu() <= 0) {
								return Push(MakeDialog(LT("在庫がありません。")));
							}
							int price = chip.GetParam(1);
							if (price > 0 && price > apdat_.GetMoney()) {
								// お金が足らない
								return Push(new SubFormOkanegaTarimasenSub());
							}
							frame2_ = 1;
							apdat_.SubMoney(price, 0);
							chipModel_.ChangeState(1);
							apdat_.haveChipModels_[chipModel_.id_]++;
							chipModel_.kounyuuNum_++;
							apdat_.PlaySe(8);
						}
					} else {
						StartFeedOut();
						return true;
					}
				} else if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)) {
					StartFeedOut();
					return true;
				}
			} else {
				// Types without a branch here are handled by Update2, which skips the shared
				// handling below.
				return Update2();
			}
			
			// Branches that did not return reach this point: back pops directly, and home removes
			// all menu forms and sub-forms.
			if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)) {
				return Pop();
			}
			if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.HOME)) {
				apdat_.RemoveAllMenuForms();
				apdat_.RemoveAllSubForms();
				return true;
			}
			return true;
		}
		
	}
}
