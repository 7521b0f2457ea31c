/*
 * Drives a sub-form's bottom button row, its teardown and its per-frame update. Finish disposes
 * the form's event resources and runs any delayed script. It autosaves only when no other form
 * with id 4 and no battle form remains, then clears the touch pads of the game, battle and lobby
 * forms. Update polls the network, works out the view area, picks background music and runs fades
 * and key checks. It then steps Update1 one or more times.
 */
using game;
using java.lang;
using bririlin.unity.form;
using bririlin.unity.ui;
using bririlin.unity.util;
using bririlin.unity.surface;
using main;
using surface;
using network;
using system.form;
using bririlin.common.cfg;
namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Centres the buttons in the window box with 6px gaps. For example, a width of 400 and 3
		/// texts give a stride of 96 and an offset of (400-288+6)/2=59, so both margins are 59.
		/// Each button's touch value is touch_value_type | (touch_value_start + j), since + binds
		/// tighter than |.
		/// </summary>
		public void DrawBottomButton(Graphics g, int[] wnd, string[] texts, int touch_value_type, int touch_value_start)
		{
			int bttn_h = 90;
			int menu_h = MENU_SHOP_BUILDING;
			int i = bttn_h + 6;
			int bttn_l = wnd[WNDRET_BOX_LEFT] + (wnd[WNDRET_BOX_WIDTH] - i * texts.Length + (i - bttn_h)) / 2;
			int bttn_t = wnd[WNDRET_BOTTOM] - 41;
			for (int j = 0; j < texts.Length; j++)
			{
				apdat_.resInterface_.seb[17].DrawFrame(g, bttn_l + i * j, bttn_t, apdat_.resInterface_.img, 0, -1);
				TextLayout.Draw(g, texts[j], bttn_l + i * j, bttn_t, bttn_h, menu_h - 2, AppData.COLOR_WHITE, 1, MENU_SHIPPO_HENKOU);
				GameView.AddTouch(g, MyFormEditor.Key.STATE.BOX_ARC, bttn_l + i * j, bttn_t, bttn_h, menu_h, touch_value_type | touch_value_start + j, TouchOption.Create().Margin(0, 0, 0, 0));
			}
		}

		public override bool Finish()
		{
			base.Finish();
			if (resEvents_ != null)
			{
				// Each entry is disposed and nulled, then the array itself is dropped.
				for (int i = resEvents_.Length - 1; i >= 0; i--)
				{
					if (resEvents_[i] != null)
					{
						resEvents_[i].Dispose();
					}
					resEvents_[i] = null;
				}
				resEvents_ = null;
			}
			if (delayEvent_ != null && apdat_ != null && apdat_.save_ != null)
			{
				// The delay event's rideChara_ is written into the save before the delayed script
				// runs.
				apdat_.save_.ints[8] = delayEvent_.rideChara_;
				apdat_.ExecuteScript(apdat_.GetDelayScript(delayEvent_.delayId_), true, delayEvent_.args_, delayEvent_.argi_, delayEvent_.line_);
			}
			int num = 0;
			int num2 = 0;
			if (formMan_ != null)
			{
				// This counts the other open forms with id 4 and the battle form, skipping this
				// one. Autosave below needs both counts to be zero.
				for (int j = 0; j < formMan_.GetFormsNum(); j++)
				{
					FormBase formBase = formMan_.GetForm(j);
					if (formBase == this)
					{
						continue;
					}
					if (formBase.GetId() == 4)
					{
						num++;
					}
					if (formBase == apdat_.frmBattle_)
					{
						num2++;
					}
				}
			}
			FormManager instance = FormManager.GetInstance();
			if (type_ != TYPE.CONFIG && type_ != TYPE.NONE && num == 0 && apdat_ != null && apdat_.save_ != null && num2 == 0)
			{
				apdat_.UpdateSoftMenuNew();
				apdat_.AutoSave();
			}
			if (apdat_ != null && apdat_.frmGame_ != null)
			{
				apdat_.frmGame_.InitFpsBoost();
			}
			if (apdat_ != null && apdat_.frmBattle_ != null)
			{
				apdat_.frmBattle_.ClearTouchPad();
			}
			if (apdat_ != null && apdat_.frmGame_ != null)
			{
				apdat_.frmGame_.ClearTouchPad();
			}
			if (apdat_ != null && apdat_.frmLobby_ != null)
			{
				apdat_.frmLobby_.ClearTouchPad();
			}
			return true;
		}

		public override bool Resume()
		{
			base.Resume();
			return true;
		}

		public override bool Update()
		{
			base.Update();
			if (NetController.GetInstance().IsConnectionActive())
			{
				NetController instance = NetController.GetInstance();
				instance.Update();
				if (instance.CheckNOPMillsecond())
				{
					instance.ConnectNOP();
				}
			}
			if (TapjoyForm.AcquireBalance())
			{
				return true;
			}
			// The modulo keeps the counter from overflowing. At int.MaxValue-1 the next value is
			// int.MaxValue % int.MaxValue = 0.
			apdat_.drawCounter_ = (apdat_.drawCounter_ + 1) % int.MaxValue;
			if (Config.DEBUG_CMD_DEV && canvas_.CheckKeyPulse(1))
			{
				return formMan_.Push(new DebugForm());
			}
			VIEW_W = view_.GetGameWidth();
			VIEW_X = (view_.GetGameWidth() - VIEW_W) / 2;
			VIEW_Y = 0;
			// The top bar reserves space only while no battle form exists. VIEW_H is the rest of
			// the game height.
			if (apdat_ != null && !apdat_.ExistForm(apdat_.frmBattle_))
			{
				VIEW_Y = apdat_.GetTopBarHeight();
			}
			VIEW_H = view_.GetGameHeight() - VIEW_Y;
			// A size change rebuilds the scroll list. The old values are stored only after the
			// comparison.
			if (_oldViewW != VIEW_W || _oldViewH != VIEW_H)
			{
				ResetScrollList();
			}
			_oldViewW = VIEW_W;
			_oldViewH = VIEW_H;
			if (configData_[type_].windowId_ <= 0)
			{
				formMan_.DrawAllForms();
			}
			bool hasBattle = false;
			bool hasGame = false;
			// The scan stops at the first form with id 0 or 1, so whichever comes first decides.
			for (int k = 0; k < formMan_.GetFormsNum(); k++)
			{
				FormBase item = formMan_.GetForm(k);
				if (item.GetId() == 0)
				{
					hasBattle = true;
					break;
				}
				if (item.GetId() == 1)
				{
					hasGame = true;
					break;
				}
			}
			if (hasBattle)
			{
			}
			else if (hasGame || apdat_.save_ == null)
			{
				apdat_.PlayBgm(27);
			}
			else if (type_ != TYPE.KIYAKU)
			{
				if (apdat_.save_.ints[9] == 31)
				{
					apdat_.save_.ints[9] = 31;
					apdat_.PlayBgm(apdat_.save_.ints[9]);
				}
				else if (apdat_.save_.ints[9] == 30)
				{
					if (apdat_.resSound_.sound[30].GetState() == 3)
					{
						apdat_.save_.ints[9] = 31;
						apdat_.PlayBgm(apdat_.save_.ints[9]);
					}
				}
				else
				{
					apdat_.PlayBgm(apdat_.GetBGM());
				}
			}
			// While th_ is set, only QUEST_MATCHING goes on. Other types blank the soft labels,
			// draw and return, skipping fades and input.
			if (th_ != null && type_ != TYPE.QUEST_MATCHING)
			{
				SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[MyFormEditor.SoftLabel.SOFT.NONE], MyFormEditor.SoftLabel.softLabels_[MyFormEditor.SoftLabel.SOFT.NONE], null, null);
				formMan_.DrawAllForms();
				return true;
			}
			FormManager instance2 = FormManager.GetInstance();
			untilActiveHide_ = false;
			// The form keeps drawing while wait_ counts down. With wait_=2, frame one leaves 1 and
			// returns, and frame two reaches 0 and goes on.
			if (wait_ > 0)
			{
				formMan_.DrawAllForms();
				wait_--;
				if (wait_ > 0)
				{
					return true;
				}
			}
			if (th_ == null)
			{
				UpdateFeedIn();
				UpdateFeedOut();
				UpdateFeedInFull();
				UpdateFeedOutFull();
				if (IsFeedInOut())
				{
					return true;
				}
			}
			int num = 0;
			if (canvas_.CheckKeyState(131072))
			{
				num++;
			}
			if (canvas_.CheckKeyState(524288))
			{
				num++;
			}
			if (canvas_.CheckKeyState(65536))
			{
				num++;
			}
			if (canvas_.CheckKeyState(262144))
			{
				num++;
			}
			// When more than one of these four key states is held at once, the key buffer is
			// cleared.
			if (num > 1)
			{
				canvas_.ClearKeyBuffer();
			}
			if (GetNotes() != null && canvas_.CheckKeyPulse(2048))
			{
				object[] notes = GetNotes();
				SubForm subForm = MakeNotes((string)notes[0], (string)notes[1]);
				subForm.notes_ = notes[2];
				// The notes form gets this form's type in arg1_.
				subForm.arg1_ = (int)type_;
				return base.Push(subForm);
			}
			loopCounter_ = (loopCounter_ + 1) % int.MaxValue;
			// jingle_ is one-shot: it is played, then reset to -1.
			if (jingle_ != -1)
			{
				apdat_.PlayJingle(jingle_);
			}
			jingle_ = -1;
			apdat_.resCom_.seb[0].Frame();
			apdat_.resCom_.seb[1].Frame();
			apdat_.resCom_.seb[36].Frame();
			apdat_.resCom_.seb[40].Frame();
			apdat_.resCom_.seb[42].Frame();
			apdat_.resCom_.seb[41].Frame();
			apdat_.resCom_.seb[44].Frame();
			int num2 = 1;
			if (Config.DEBUG_FAST && canvas_.CheckKeyState(16))
			{
				num2 = 20;
				if (canvas_.CheckKeyState(32))
				{
					num2 *= 20;
				}
			}
			if (Config.DEBUG_FAST && canvas_.CheckKeyState(32))
			{
				num2 = 4;
				if (canvas_.CheckKeyState(32))
				{
					num2 *= 2;
				}
			}
			// The first step always runs. Extra steps run only while Active() holds, and each
			// passes its index to UpdateGameTime.
			for (int i = 0; i < num2; i++)
			{
				if (i == 0 || Active())
				{
					Update1();
					apdat_.UpdateGameTime(i);
				}
			}
			return true;
		}
	}
}
