/*
 * Shows a talk dialog with the same layout as the other talk form: a centred backdrop, an SEB
 * animation anchored to the bottom, and a bottom text box whose text appears one character at a
 * time. Here the SEB sequence is id 2 and its frame counter starts at 36 instead of 0. Update
 * advances that counter and wraps it at the sequence's last frame. Draw reads it, registers two
 * half-screen click areas with one id, and passes new text to the layout only when the localized
 * string changes.
 */
using bririlin;
using bririlin.unity.ui;

namespace form
{
	/// <summary>
	/// Talk Dialog (Normal) のサブフォームクラス
	/// 編集可能
	/// </summary>
	public class SubFormKaiwaHutsuu : SubFormEx
	{
		//============================================================
		/// <summary>
		/// タイムラインで使用されるイベントのID
		/// </summary>
		//============================================================
		public enum TimeLineEventId
		{
			MAX_ID
		}

		//ここから↓にデザイナが作成したパーツ等のデータメンバを追加する。
		//１パーツに対し、座標、大きさのデータメンバを３個、表示非表示フラグ、アラーム通知関連データメンバなどを最低限さくせいする。
		//はずかしがらずに機能通りの名前にしてｗ予期せぬ不具合防止にもなる。

		protected int dx6_;
		protected int dy6_;
		protected int height6_;
		protected int u6_;
		protected int v6_;

		/// <summary>
		/// loopNum7_ counts how many times frame7_ has wrapped back to 0.
		/// </summary>
		protected int loopNum7_;
		/// <summary>
		/// This field is public and passed as given as the SEB flip argument.
		/// </summary>
		public int flipMode7_;

		protected int dx3_;
		protected int dy3_;
		protected int u3_;
		protected int v3_;

		protected bool isVisible1_ = true;
		protected int dx1_ = -92;
		protected int dy1_ = -84;
		protected int width1_ = 240;
		protected int height1_ = 300;

		protected bool isVisible6_ = true;
		protected int width6_ = 240;
		protected int alpha6_ = 255;
		protected int imageId6_ = 30;

		protected bool isVisible7_ = true;
		protected int dx7_ = -20;
		protected int dy7_ = -70;
		protected int width7_ = 240;
		protected int height7_ = 170;

		protected int scale7_ = 100;
		protected int alpha7_ = 255;
		/// <summary>
		/// The counter starts at 36, and the first Update makes it 37 before the wrap test. If the
		/// sequence has 37 or fewer frames, that first Update wraps it to 0.
		/// </summary>
		protected int frame7_ = 36;
		protected int sebId7_ = 2;

		protected bool isVisible3_ = true;
		protected int width3_ = 240;
		protected int height3_ = 84;

		protected int alpha3_ = 255;
		protected int imageId3_ = 8;

		protected bool isVisible5_ = true;
		protected int dx5_ = -110;
		protected int dy5_ = -17;
		protected int width5_ = 220;
		protected int height5_ = 48;

		protected string text5_ = "あういえおかきくけこさしすせそたちつ\nあういえおかきくけこさしすせそたちつ\nあういえおかきくけこさしすせそたちつ";

		protected int alpha5_ = 255;
		/// <summary>
		/// Init replaces this instance with a newly configured one.
		/// </summary>
		protected MyFormEditor.MyTextLayout textLayout5_ = new MyFormEditor.MyTextLayout();
		protected string oldTextLayoutText5_ = string.Empty;

		// 基本メソッド
		//============================================================
		/// <summary>
		/// コンストラクタ
		/// </summary>
		//============================================================
		public SubFormKaiwaHutsuu()
		{
			//適用非適用に関わらず最低限初期化しておく値など
			width6_ = 240;
			// height6_ needs view_, so it is assigned here. The other assignments repeat the field
			// defaults.
			height6_ = view_.GetGameHeight() + 1;	// 280の次は？つまり全体画面高さ＋1
			width7_ = 240;
			height7_ = 170;
			width3_ = 240;
			height3_ = 84;
		}

		//============================================================
		/// <summary>
		/// 初期化
		/// </summary>
		//============================================================
		public override bool Init()
		{
			// base.Init runs first, and its result is returned unchanged.
			bool result = base.Init();

			//SOFTLABEL
			oldSoftLabelRight_ = FormManager.GetInstance().GetCurrentForm().GetRightSoftLabel();
			// The current form's two soft labels are saved before SetSoftLabel below overwrites
			// them.
			oldSoftLabelLeft_ = FormManager.GetInstance().GetCurrentForm().GetLeftSoftLabel();
			// SOFT.MAX becomes NONE before any id indexes softLabels_. softId3_ is normalised but
			// not passed.
			if (softId1_ == MyFormEditor.SoftLabel.SOFT.MAX) softId1_ = MyFormEditor.SoftLabel.SOFT.NONE;
			if (softId2_ == MyFormEditor.SoftLabel.SOFT.MAX) softId2_ = MyFormEditor.SoftLabel.SOFT.NONE;
			if (softId3_ == MyFormEditor.SoftLabel.SOFT.MAX) softId3_ = MyFormEditor.SoftLabel.SOFT.NONE;
			SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[softId1_], MyFormEditor.SoftLabel.softLabels_[softId2_], null, null);

			//Text
			textLayout5_ = new MyFormEditor.MyTextLayout();
			// The layout is 220 x 48, matching width5_ and height5_. Characters appear one at a
			// time at speed 500.
			textLayout5_.SetFontSize(12);
			textLayout5_.SetLineSpace(4);
			textLayout5_.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
			textLayout5_.SetSize(220, 48);
			textLayout5_.SetAnchor(17);
			textLayout5_.isOneCharacterAtATime = true;
			textLayout5_.SetSpeed(500);
			// Clearing the last text makes the next Draw pass any non-empty localized string to
			// this new layout.
			oldTextLayoutText5_ = string.Empty;

			return result;
		}

		//============================================================
		/// <summary>
		/// 更新処理
		/// </summary>
		//============================================================
		public override bool Update()
		{
			// ここに記述することでスクロールしなくなるが…
			bScrollListStay_ = true;

			// アニメーションframe7_ start
			if (++frame7_ >= apdat_.resFormEditor_.seb[sebId7_].GetMaxFrame()) { frame7_ = 0; loopNum7_++; }
			// アニメーションframe7_ end
			base.Update();

			// frame7_ steps by one per Update and resets to 0 when it reaches the SEB's
			// GetMaxFrame, adding 1 to loopNum7_. Update always returns true.
			return true;
		}


		//============================================================
		/// <summary>
		/// 描画処理
		/// </summary>
		//============================================================
		public override void Draw(Graphics g)
		{
			// A negative loopCounterEx_ stops the whole Draw, including the touch areas and
			// base.Draw.
			if (loopCounterEx_ < 0)
			{
				//ポップアップ閉じてく最中だったらここでRetuen;
				return;
			}
			DrawBefore(g);

			// パーツ描画
			surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.KEYCLICK, 0, 0, view_.GetGameWidth(), view_.GetGameHeight() / 2, 65556);
			// Together with the line above, two areas with id 65556 cover the top and bottom
			// halves, split at height / 2. They are registered whatever the part visibility.
			surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.KEYCLICK, 0, view_.GetGameHeight() / 2, view_.GetGameWidth(), view_.GetGameHeight() / 2, 65556);
			// 塗
			if (isVisible6_)
			{
				int tx6 = dx6_;
				int ty6 = dy6_;
				int tw6 = width6_;
				int th6 = height6_;
				int ts6 = 100;
				int ta6 = alpha6_;
				int pId6 = imageId6_;
				int pu6 = u6_;
				int pv6 = v6_;
				
				// Like the text box, this backdrop is centred horizontally on the game view.
				tx6 += (leftX_ + ((view_.GetGameWidth() - tw6) / 2));
				// Only the x offset is centred. The backdrop starts at topY_ and is one pixel
				// taller than the game area.
				ty6 += topY_;
	
				g.SetRenderMode(0, ta6);
				g.DrawScaledImage(apdat_.resInterface_.img[pId6], tx6, ty6, tw6, th6, pu6, pv6, apdat_.resInterface_.img[pId6].GetWidth(), apdat_.resInterface_.img[pId6].GetHeight());
			}
			// SEB Image
			if (isVisible7_)
			{
				int tx7 = dx7_;
				int ty7 = dy7_;
				int tw7 = width7_;
				int th7 = height7_;
				int scale7 = scale7_;
				int frm7 = frame7_;
				int ta7 = alpha7_;

				tx7 += leftX_;
				// The SEB image's y is measured from the bottom: topY_ + height - 170 - 70. Its x
				// is leftX_ - 20.
				ty7 += topY_ + view_.GetGameHeight() - th7;

				g.SetRenderMode(0, ta7);
				// The frame drawn is the one Update last produced, so the first Draw after Init
				// shows frame 37 or 0.
				MyFormEditor.SebImage.Draw(apdat_.resFormEditor_, g, tx7, ty7, sebId7_, frm7, -1, -1, scale7, 17, flipMode7_);
				g.SetRenderMode();
			}
			// 梯
			if (isVisible3_)
			{
				int tx3 = dx3_;
				int ty3 = dy3_;
				int tw3 = width3_;
				int th3 = height3_;
				int ts3 = 100;
				int ta3 = alpha3_;
				int pId3 = imageId3_;
				int pu3 = u3_;
				int pv3 = v3_;

				tx3 += (leftX_ + ((view_.GetGameWidth() - tw3) / 2));
				// The box sits on the bottom edge (topY_ + height - 84), centred horizontally, and
				// is drawn in render mode 1.
				ty3 += topY_ + view_.GetGameHeight() - th3;
				g.SetRenderMode(1, ta3);
				g.DrawScaledImage(apdat_.resFormEditor_.img[pId3], tx3, ty3, tw3, th3, pu3, pv3, apdat_.resFormEditor_.img[pId3].GetWidth(), apdat_.resFormEditor_.img[pId3].GetHeight());
				g.SetRenderMode();

				// 文字列
				if (isVisible5_)
				{
					// tx5 = -110 + tx3 + 240 / 2 = tx3 + 10 and ty5 = -17 + ty3 + 84 / 2 = ty3 +
					// 25.
					int tx5 = dx5_ + tx3 + tw3 / 2;
					int ty5 = dy5_ + ty3 + th3 / 2;
					int tw5 = width5_;
					int th5 = height5_;
					int ts5 = 100;

					string str5 = text5_;
					int ta5=alpha5_;
					int lnsz5= 12;
					g.PushFont(lnsz5);

					string allStr5 = MyFormBase.LT(str5, string.Empty);
					textLayout5_.SetColor(Graphics.GetColorOfRGB(0, 0, 0, ta3));
					// The layout receives text only when the localized string changes, not on
					// every frame.
					if (oldTextLayoutText5_ != allStr5)
					{
						oldTextLayoutText5_ = allStr5;
						textLayout5_.SetText(allStr5);
					}
					// Frame runs once per Draw, right before the layout is drawn.
					textLayout5_.Frame();
					textLayout5_.Draw(g, tx5, ty5, -1, -1);

					// The static line spacing is reset to 0 before the font size is popped.
					Graphics.SetLineSpace(0);
					g.PopFont();
				}
			}

			// base.Draw comes after every part, so it draws on top.
			base.Draw(g);
		}


		#region Run関連

		// タッチイベント処理
		/// <summary>
		/// OnTouchTextInput
		/// </summary>
		protected override void OnTouchTextInput(MyFormEditor.Key.ID keyId)
		{
			// Text-input touches match no case and do nothing.
			switch (keyId)
			{
				default:
					break;
			}
		}

		//============================================================
		/// <summary>
		/// タッチイベント処理
		/// </summary>
		//============================================================
		public override bool OnTouchEvent(bririlin.unity.surface.TouchEvent e)
		{
			// The base result is ignored, and true is always returned.
			base.OnTouchEvent(e);

			return true;
		}

		//============================================================
		/// <summary>
		/// タッチした時の処理
		/// </summary>
		//============================================================
		public override bool OnTouch(MyFormEditor.Key.ID keyId)
		{
			// Every key is treated as handled, with no action of its own.
			switch (keyId)
			{
				default:
					break;
			}
			return true;
		}

		//============================================================
		/// <summary>
		/// 押されたままに対する処理
		/// </summary>
		//============================================================
		protected override void OnHold(int id)
		{
			// Forwards to the base.
			base.OnHold(id);
		}

		//============================================================
		/// <summary>
		/// 押されたままに対する処理
		/// </summary>
		//============================================================
		protected override void OnHold(MyFormEditor.Key.ID id)
		{
			// Forwards to the base.
			base.OnHold(id);
		}

		//============================================================
		/// <summary>
		/// 押されたままに対する処理
		/// </summary>
		//============================================================
		protected override void OnHold(surface.CUSTOM_KEY_ID id)
		{
			// Custom-key holds are dropped without calling the base.
			switch (id)
			{
				default:
					break;
			}
		}

		//============================================================
		/// <summary>
		/// ページ切り替え処理
		/// </summary>
		//============================================================
		public override void UpdatePage()
		{
			// Page changes are left to the base.
			base.UpdatePage();
		}
		#endregion
		#region タイムライン関連
		//============================================================
		/// <summary>
		/// タイムラインイベント処理
		/// </summary>
		/// <param name="eventId">タイムラインで保持されているイベントのID</param>
		//============================================================
		protected override void OnTimeLineEvent(int eventId)
		{
			// The cast is unchecked. The enum declares only MAX_ID (0).
			OnTimeLineEvent((TimeLineEventId)eventId);
		}
		//============================================================
		/// <summary>
		/// タイムラインイベント処理
		/// </summary>
		/// <param name="eventId">タイムラインで保持されているイベントのID</param>
		//============================================================
		protected virtual void OnTimeLineEvent(TimeLineEventId eventId)
		{
		}
		//============================================================
		/// <summary>
		/// 指定イベントの指定フレームにジャンプ
		/// </summary>
		/// <param name="eventId">イベントのID</param>
		//============================================================
		public void GotoTimeLineFrame(TimeLineEventId eventId)
		{
			// Converts the enum to int for the base call.
			base.GotoTimeLineFrame((int)eventId);
		}
		//============================================================
		/// <summary>
		/// 指定イベントの現在フレームを取得
		/// </summary>
		/// <param name="eventId">イベントのID</param>
		/// <returns>指定イベントの現在フレーム</returns>
		//============================================================
		protected int GetTimeLineFrame(TimeLineEventId eventId)
		{
			// Returns the base's current frame for the converted id.
			return base.GetTimeLineFrame((int)eventId);
		}
		//============================================================
		/// <summary>
		/// 指定イベントの現在フレームが指定フレームかどうか
		/// </summary>
		/// <param name="eventId">イベントのID</param>
		/// <returns>true:指定フレーム false:指定フレーム以外</returns>
		//============================================================
		protected bool IsOnTimeLineFrame(TimeLineEventId eventId)
		{
			// Returns the base's answer for the converted id.
			return base.IsOnTimeLineFrame((int)eventId);
		}

		#endregion
	}
}
