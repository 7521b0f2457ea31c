/*
 * Draws one SubForm per frame. It works out the view rectangle below the top bar and checks the
 * form stacked directly above this one to decide whether this form is hidden. It then picks a draw
 * origin from the window kind in configData_, draws a background, and lets _draw paint the
 * contents in form-local coordinates. Screen-level overlays come last: fade wipes, top info,
 * connection and autosave marks, debug network figures and the home indicator. VIEW_X/Y/W/H and
 * _oldViewW/H are fields written here on every call.
 */
using bririlin.unity.form;
using bririlin.unity.ui;
using main;

namespace form
{

	public partial class SubForm : MyFormBase
	{
		//---------------------------------------------------------------------
		// 描画
		//---------------------------------------------------------------------

		public override void Draw(Graphics g)
		{
			// The base form is drawn first, so everything below paints over it.
			base.Draw(g);

			// ビューの座標とサイズを設定
			VIEW_W = view_.GetGameWidth();
			// VIEW_W was just set to the full game width, so this term is 0; for example (480 -
			// 480) / 2 = 0.
			VIEW_X = (view_.GetGameWidth() - VIEW_W) / 2;

			// The view starts under the top bar only when apdat_ exists and no battle form is
			// open; otherwise it starts at the screen top.
			VIEW_Y = 0;
			if (apdat_ != null && !apdat_.ExistForm(apdat_.frmBattle_))
			{
				VIEW_Y = apdat_.GetTopBarHeight();
			}
			// The height is what remains below the offset, e.g. game height 800 with a 40-pixel
			// top bar gives VIEW_H 760.
			VIEW_H = view_.GetGameHeight() - VIEW_Y;

			if(_oldViewW != VIEW_W || _oldViewH != VIEW_H)
			{
				ResetScrollList();
			}

			// The sizes are stored after the comparison, so the next frame compares against this
			// frame's size.
			_oldViewW = VIEW_W;
			_oldViewH = VIEW_H;

			bool bgVisible = true;

			int id = FormManager.GetInstance().GetFormIndex(this);
			int num = FormManager.GetInstance().GetFormsNum() - 1;
			// Every path through the body breaks, so only the topmost form is inspected, and only
			// when it lies above this one. When this form is the topmost, the loop does not run
			// and the background stays visible.
			for (int i = num; i > id; i--)
			{
				FormBase temp = FormManager.GetInstance().GetForm(i);
				if (temp.GetId() == 901)
				{
					break;
				}

				// Forms with id 901, and any form whose id is not 4, leave this form visible. The
				// cast on the next line relies on id 4 forms being SubForms.
				if (temp.GetId() != 4) break;

				SubForm subForm = (SubForm)temp;
				// Above a NONE or NORMAL SubForm, this form stays visible if that form is WAIT, or
				// if it is DIALOG or NONE sitting directly on top of this one. Otherwise this form
				// is hidden only when it is itself NONE or NORMAL. Any other window kind above
				// always hides it.
				if (configData_[subForm.type_].windowId_ == WINDOW.NONE ||
					configData_[subForm.type_].windowId_ == WINDOW.NORMAL)
				{
					if (subForm.type_ == TYPE.WAIT)
					{
						break;
					}

					if ((subForm.type_ == TYPE.DIALOG || subForm.type_ == TYPE.NONE) &&
						id == FormManager.GetInstance().GetFormsNum() - 2)
					{
						break;
					}

					if (configData_[type_].windowId_ == WINDOW.NONE ||
						configData_[type_].windowId_ == WINDOW.NORMAL)
					{
						bgVisible = false;
					}
					break;
				}
				else
				{
					bgVisible = false;
					break;
				}
			}

			// A hidden form still draws while the title form exists.
			if (!apdat_.ExistForm(apdat_.frmTitle_) && bgVisible == false) return;

			// メニュー画面はレイアウトが変わるのでここで更新
			if ((type_ == TYPE.MAIN_MENU || submenuParent_ != null))
			{
				UpdateMenuLayout();
			}

			int cX = x_;
			int cY = y_;

			// This offset survives only for ALL_WITHOUT_TOP_BAR, because every other branch below
			// replaces cY.
			if (apdat_.ExistForm(apdat_.frmGame_) || apdat_.ExistForm(apdat_.frmLobby_))
			{
				cY += configData_[type_].offset_;
			}

			if (configData_[this.type_].windowId_ == WINDOW.ALL_WITHOUT_TOP_BAR)
			{
			}
			else if (configData_[this.type_].windowId_ == WINDOW.ALL)
			{
				cX = VIEW_X;
				cY = apdat_.GetTopBarHeight();
			}
			else if (configData_[this.type_].windowId_ == WINDOW.NORMAL)
			{
				if (!apdat_.ExistForm(apdat_.frmBattle_))
				{
					cX = VIEW_X;
					cY = apdat_.GetTopBarHeight();
				}
				else
				{
					cX = VIEW_X;
					cY = 0;
				}
			}
			else if (configData_[this.type_].windowId_ == WINDOW.NONE)
			{
				if (!apdat_.ExistForm(apdat_.frmBattle_)
					&& !apdat_.ExistForm(apdat_.frmTitle_))
				{
					cX = VIEW_X;
					cY = apdat_.GetTopBarHeight();
				}
				else
				{
					cX = VIEW_X;
					cY = 0;
				}
			}
			else
			{
				// Centres a 240-pixel-wide span, e.g. width 480 puts cX at x_ + 120.
				cX = cX + (view_.GetGameWidth() - 240) / 2;
				cY = apdat_.GetTopBarHeight();
			}

			// The background is drawn only by the top form, with a NONE or NORMAL window and
			// neither th_ nor friendForm_ set.
			if ((configData_[this.type_].windowId_ == WINDOW.NORMAL ||
				configData_[this.type_].windowId_ == WINDOW.NONE)
				&& th_ == null
				&& friendForm_ == null)
			{
				if (apdat_.IsTopForm(this))
				{
					if (type_ == TYPE.MAIN_MENU ||
						type_ == TYPE.INFO_MENU ||
						type_ == TYPE.SONOTA_MENU ||
						type_ == TYPE.ZITEN_MENU)
					{
						// While a menu fades, the blend mode applies to the background only; it is
						// reset after the background is drawn.
						if (GetFeedInOutAlpha() != 255)
						{
							g.SetRenderMode(1, GetFeedInOutAlpha(), 255 - GetFeedInOutAlpha());
						}
					}

					if (!apdat_.ExistForm(apdat_.frmGame_) &&
						!apdat_.ExistForm(apdat_.frmLobby_) &&
						(type_ == TYPE.NONE ||
						type_ == TYPE.DIALOG ||
						type_ == TYPE.NEW_GAME ||
						type_ == TYPE.CHARA_TSUIKA))
					{
						apdat_.DrawSebScale(g, 0, 0, apdat_.resInterface_.seb[30],
							0, view_.GetGameWidth(), view_.GetGameHeight());
					}
					else if (apdat_.ExistForm(apdat_.frmBattle_))
					{
						if (apdat_.frmBattle_.state_ == 9)
						{
							// ゲームから抜けた時、帰ってこないかもしれないのでここでは描画しない
						}
						else
						{
							apdat_.DrawSebScale(g, 0, 0, apdat_.resInterface_.seb[30],
								0, view_.GetGameWidth(), view_.GetGameHeight());
						}
					}
					else
					{
						// Outside the full-screen cases, the background starts at cY and fills the
						// rest of the screen.
						apdat_.DrawSebScale(g, 0, cY, apdat_.resInterface_.seb[30],
							0, view_.GetGameWidth(), view_.GetGameHeight() - cY);
					}

					if (type_ == TYPE.MAIN_MENU ||
						type_ == TYPE.INFO_MENU ||
						type_ == TYPE.SONOTA_MENU ||
						type_ == TYPE.ZITEN_MENU)
					{
						if (GetFeedInOutAlpha() != 255)
						{
							g.SetRenderMode(0, 255, 0);
						}
					}
				}
			}


			g.SetSharpnessEnable(true, 1, MENU_ZITEN, MENU_ZITEN);

			// _draw works relative to (cX, cY), so form code never adds the window position
			// itself.
			g.SetOrigin(cX, cY);

			try
			{
				_draw(g);
			}
			finally
			{
				// The origin is reset even if _draw throws, so the overlays below and later forms
				// draw from (0, 0).
				g.SetOrigin(0, 0);
				// TextGraphicの関係でEnableも0クリアする必要がある
				g.SetSharpnessEnable(false);

				if (touchInvalidTime_ != 0)
				{
					// A zero touchInvalidTime_ turns this off; otherwise touch components keep
					// being cleared for 500 ms after it.
					if ((java.lang.JSystem.CurrentTimeMillis()
						- touchInvalidTime_) < 500)
					{
						surface.GameView.GetInstance().ClearTouchComponent();
					}
				}
			}

			if (apdat_.IsTopForm(this))
			{
				apdat_.DrawSoftMenu(g, canvas_.GetSoftLabelL(), canvas_.GetSoftLabelR());
			}

			// Fade-in wipe. For LOGIN_BONUS, 10-pixel stripes are used: even rows ease from 10 to
			// 0 starting at frame 2, and odd rows, anchored to their row bottom, start at frame 6.
			// With q = VIEW_H / 10 + 1, a 760 height gives 77 rows.
			if (IsFeedInFull())
			{
				if (type_ == SubForm.TYPE.LOGIN_BONUS)
				{
					const int maxFrame = 4;
					const int SIZE = 10;

					int wait = 2;
					int n = (GetFeedInFullFrame() - wait);
					if (n < 0) n = 0;
					int a = bririlin.unity.graph.Graph.Easing(SIZE, 0, maxFrame, n, 0);

					g.SetColor(AppData.COLOR_BLACK);

					int q = (VIEW_H / SIZE) + 1;

					for (int i = 0; i < q; i += 2)
					{
						int bx = 0;
						int by = VIEW_Y + i * SIZE;

						g.FillRect(bx, by, VIEW_W, a);

					}

					wait = 2 + maxFrame;
					n = (GetFeedInFullFrame() - wait);
					if (n < 0) n = 0;
					a = bririlin.unity.graph.Graph.Easing(SIZE, 0, maxFrame, n, 0);

					for (int i = 1; i < q; i += 2)
					{
						int bx = 0;
						int by = VIEW_Y + i * SIZE;

						g.FillRect(bx, by + SIZE - a, VIEW_W, a);

					}
				}
				else if (type_ == SubForm.TYPE.GATYA)
				{
					// For GATYA, a 30-pixel checkerboard is used: cells where i and j have equal
					// parity shrink toward their bottom-right corner from frame 2, and the other
					// cells shrink toward their top-left from frame 6.
					const int maxFrame = 4;
					const int SIZE = 30;

					int wait = 2;
					int n = (GetFeedInFullFrame() - wait);
					if (n < 0) n = 0;
					int a = bririlin.unity.graph.Graph.Easing(SIZE, 0, maxFrame, n, 0);

					g.SetColor(AppData.COLOR_BLACK);

					int p = VIEW_W / SIZE;
					int q = (VIEW_H / SIZE) + 1;

					for (int j = 0; j < q; j++)
					{
						for (int i = j % 2; i < p; i += 2)
						{
							int bx = VIEW_X + i * SIZE;
							int by = VIEW_Y + j * SIZE;

							g.FillRect(bx + SIZE - a, by + SIZE - a, a, a);
						}
					}

					wait = 2 + maxFrame;
					n = (GetFeedInFullFrame() - wait);
					if (n < 0) n = 0;
					a = bririlin.unity.graph.Graph.Easing(SIZE, 0, maxFrame,n, 0);

					for (int j = 0; j < q; j++)
					{
						for (int i = (j + 1) % 2; i < p; i += 2)
						{
							int bx = VIEW_X + i * SIZE;
							int by = VIEW_Y + j * SIZE;

							g.FillRect(bx, by, a, a);
						}
					}
				}
				else if (GetFeedInFullFrame() < 4)
				{
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(VIEW_X, VIEW_Y, VIEW_W, VIEW_H);
				}
				else
				{
					int a = bririlin.unity.graph.Graph.Easing(VIEW_H / 2,
						0, 8, GetFeedInFullFrame() - 4, 0);

					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(VIEW_X, VIEW_Y, VIEW_W, a);
					g.FillRect(VIEW_X, VIEW_Y + VIEW_H - a, VIEW_W, a);

				}
			}

			// Fade-out mirrors the fade-in, easing sizes from 0 up to SIZE. In the GATYA case, the
			// first cell set starts at frame 0 instead of frame 2.
			if (IsFeedOutFull())
			{
				if (type_ == SubForm.TYPE.LOGIN_BONUS)
				{
					const int maxFrame = 4;
					const int SIZE = 10;

					int wait = 2;
					int n = GetFeedOutFullFrame() - wait;
					if (n < 0) n = 0;
					int a = bririlin.unity.graph.Graph.Easing(0, SIZE, maxFrame, n, 0);

					g.SetColor(AppData.COLOR_BLACK);

					int q = (VIEW_H / SIZE) + 1;

					for (int i = 0; i < q; i += 2)
					{
						int bx = 0;
						int by = VIEW_Y + i * SIZE;

						g.FillRect(bx, by, VIEW_W, a);

					}

					wait = 2 + maxFrame;
					n = GetFeedOutFullFrame() - wait;
					if (n < 0) n = 0;
					a = bririlin.unity.graph.Graph.Easing(0, SIZE, maxFrame, n, 0);

					for (int i = 1; i < q; i += 2)
					{
						int bx = 0;
						int by = VIEW_Y + i * SIZE;

						g.FillRect(bx, by + SIZE - a, VIEW_W, a);

					}
				}
				else if (type_ == SubForm.TYPE.GATYA)
				{
					const int maxFrame = 4;
					const int SIZE = 30;

					int n = GetFeedOutFullFrame();
					if (n < 0) n = 0;
					int a = bririlin.unity.graph.Graph.Easing(0, SIZE, maxFrame, n, 0);

					g.SetColor(AppData.COLOR_BLACK);

					int p = VIEW_W / SIZE;
					int q = (VIEW_H / SIZE) + 1;

					for (int j = 0; j < q; j++)
					{
						for (int i = j % 2; i < p; i += 2)
						{
							int bx = VIEW_X + i * SIZE;
							int by = VIEW_Y + j * SIZE;

							g.FillRect(bx + SIZE - a, by + SIZE - a, a, a);
						}
					}

					n = GetFeedOutFullFrame() - maxFrame;
					if (n < 0) n = 0;
					a = bririlin.unity.graph.Graph.Easing(0, SIZE, maxFrame, n, 0);

					for (int j = 0; j < q; j++)
					{
						for (int i = (j + 1) % 2; i < p; i += 2)
						{
							int bx = VIEW_X + i * SIZE;
							int by = VIEW_Y + j * SIZE;

							g.FillRect(bx, by, a, a);
						}
					}
				}
				else if (GetFeedOutFullFrame() >= 8)
				{
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(VIEW_X, VIEW_Y, VIEW_W, VIEW_H);
				}
				else
				{
					int a = bririlin.unity.graph.Graph.Easing(0, VIEW_H / 2, 8, GetFeedOutFullFrame(), 0);
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(VIEW_X, VIEW_Y, VIEW_W, a);
					g.FillRect(VIEW_X, VIEW_Y + VIEW_H - a, VIEW_W, a);
				}
			}

			if (configData_[type_].windowId_ == WINDOW.ALL &&
				!apdat_.ExistForm(apdat_.frmTitle_))
			{
				apdat_.DrawTopInfo(g);
			}

			// QUEST_MATCHING shows no connection overlay. For other types, pending th_,
			// friendForm_ or bform_ work blocks touch input every frame.
			if (type_ == TYPE.QUEST_MATCHING)
			{
				//マッチングフォームは通信なしにするので表示を変える
			}
			else if (th_ != null || friendForm_ != null || bform_ != null)
			{
				view_.ClearTouchComponent();

				if (apdat_.IsTopForm(this))
				{
					system.form.ConnectForm.DrawConnect(g);
				}
			}

			if (apdat_.IsTopForm(this))
			{
				apdat_.DrawAutoSaveInfo(g);
			}

			if (bririlin.common.cfg.Config.SHOW_DEBUG &&
				surface.GamePad.debugButtonMode_ == 1 &&
				!surface.GamePad.GetInstance().hide_ &&
				!formMan_.IsPause() &&
				!cfg.MyConfig.DEBUG &&
				!cfg.MyConfig.PTW)
			{
				g.PushFont(8);

				{
					network.NetController net = network.NetController.GetInstance();
					g.SetColor(net.IsConnectionActive() ?
						Graphics.GetColorOfRGB(0, 0, 255) : Graphics.GetColorOfRGB(255, 0, 0));

					g.DrawString("U " + (net.IsConnectedUDP() ? LT("●") : "-"), VIEW_W - 2, VIEW_Y + 2 + 9, 4);
					g.DrawString("R " + net.GetReceiveDataSizePerSecondUDP(), VIEW_W - 2, VIEW_Y + 2 + 18, 4);
					g.DrawString("S " + net.GetSendDataSizePerSecondUDP(), VIEW_W - 2, VIEW_Y + 2 + 27, 4);
				}

				g.PopFont();
			}

			if (apdat_.IsTopForm(this))
			{
				// The home indicator background is drawn last, so it sits above every other
				// overlay.
				DrawHomeIndicatorBG(g);
			}
		}
	}
}
