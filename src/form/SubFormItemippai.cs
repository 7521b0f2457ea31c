/*
 * Draws an "item box is full" popup over a full-screen fill: a dialog window holding a heading, a
 * current/maximum count, two image buttons with white labels, a framed guide box and a save-mark
 * image. Every part is positioned relative to the window's top-left and size (tx46, ty46, tw46,
 * th46). Init saves the current form's soft labels before installing this popup's own, and sets
 * the images used for the UP and DOWN keys. Update pins the scroll list on every frame. Draw
 * registers a click area for each button, and the touch and hold handlers add no behaviour of
 * their own.
 */
using bririlin;
using bririlin.unity.ui;

namespace form
{
	/// <summary>
	/// アイテムいっぱい画面のサブフォームクラス
	/// 編集可能
	/// </summary>
	public class SubFormItemippai : SubFormEx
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

		protected int dx3_;
		protected int dy3_;
		protected int width3_;
		protected int height3_;
		protected int u3_;
		protected int v3_;

		protected int dx46_;
		protected int dy46_;

		protected int dx20_;

		protected int dx6_;
		protected int u6_;
		protected int v6_;

		protected int dx5_;
		protected int u5_;
		protected int v5_;

		protected int dx44_;
		protected int u44_;
		protected int v44_;

		/// <summary>
		/// These two fields are public and only read here. They are the two values handed to the
		/// "&lt;0&gt;/&lt;1&gt;" count text in Draw.
		/// </summary>
		public int num_;
		public int num2_;

		protected bool isVisible1_ = true;
		protected int dx1_ = -23;
		protected int dy1_ = 37;
		protected int width1_ = 240;
		protected int height1_ = 300;

		protected bool isVisible3_ = true;
		protected int alpha3_ = 255;
		protected int imageId3_ = 30;

		protected bool isVisible46_ = true;
		protected int width46_ = 230;
		protected int height46_ = 146;

		/// <summary>
		/// Draw places this heading at a fixed x of 40. Only its y follows the window, so moving
		/// dx46_ does not move it sideways.
		/// </summary>
		protected string text46_ = "アイテムボックスがいっぱいです";

		protected bool isVisible8_ = true;
		protected int dx8_ = 16;
		protected int dy8_ = -14;
		protected int width8_ = 54;
		protected int height8_ = 12;

		protected string text8_ = "<0>/<1>";

		protected int alpha8_ = 255;

		protected bool isVisible20_ = true;
		protected int dy20_ = 32;
		protected int width20_ = 200;
		protected int height20_ = 65;

		protected int alpha20_ = 255;

		protected bool isVisible6_ = true;
		protected int dy6_ = 47;
		protected int width6_ = 180;
		protected int height6_ = 27;

		protected int alpha6_ = 255;
		protected int imageId6_ = 13;

		protected bool isVisible11_ = true;
		protected int dx11_ = -54;
		protected int dy11_ = -7;
		protected int width11_ = 108;
		protected int height11_ = 12;

		protected string text11_ = "ボックスを拡張する";

		protected int alpha11_ = 255;

		protected bool isVisible5_ = true;
		protected int dy5_ = 18;
		protected int width5_ = 180;
		protected int height5_ = 27;

		protected int alpha5_ = 255;
		protected int imageId5_ = 13;

		protected bool isVisible9_ = true;
		protected int dx9_ = -42;
		protected int dy9_ = -6;
		protected int width9_ = 84;
		protected int height9_ = 12;

		protected string text9_ = "アイテムを売る";

		protected int alpha9_ = 255;

		protected bool isVisible44_ = true;
		protected int dy44_ = -34;
		protected int width44_ = 160;
		protected int height44_ = 34;

		protected int alpha44_ = 255;
		protected int imageId44_ = 11;

		protected bool isVisible48_ = true;
		protected int dx48_ = -49;
		protected int dy48_ = -14;
		protected int width48_ = 60;
		protected int height48_ = 12;

		protected string text48_ = "現在の数…";

		protected int alpha48_ = 255;

		// 基本メソッド
		//============================================================
		/// <summary>
		/// コンストラクタ
		/// </summary>
		//============================================================
		public SubFormItemippai()
		{
			//適用非適用に関わらず最低限初期化しておく値など
			width3_ = view_.GetGameWidth();
			// width3_ and height3_ come from view_ at construction, so the fill covers the whole
			// game area. The field initializers already hold 230 and 146, so the next two
			// assignments write the same values again.
			height3_ = view_.GetGameHeight() + 1;	// 280の次は？つまり全体画面高さ＋1
			width46_ = 230;
			height46_ = 146;
		}

		//============================================================
		/// <summary>
		/// 初期化
		/// </summary>
		//============================================================
		public override bool Init()
		{
			// base.Init runs first, and its result is returned unchanged after the setup below.
			bool result = base.Init();

			//SOFTLABEL
			oldSoftLabelRight_ = FormManager.GetInstance().GetCurrentForm().GetRightSoftLabel();
			// The current form's right and left soft labels are read into the old-label fields
			// before SetSoftLabel below replaces them. Reversing the order would save this popup's
			// own labels instead.
			oldSoftLabelLeft_ = FormManager.GetInstance().GetCurrentForm().GetLeftSoftLabel();
			// SOFT.MAX is turned into SOFT.NONE before any id is used to index softLabels_.
			// softId3_ is normalised too but is never passed to SetSoftLabel.
			if (softId1_ == MyFormEditor.SoftLabel.SOFT.MAX) softId1_ = MyFormEditor.SoftLabel.SOFT.NONE;
			if (softId2_ == MyFormEditor.SoftLabel.SOFT.MAX) softId2_ = MyFormEditor.SoftLabel.SOFT.NONE;
			if (softId3_ == MyFormEditor.SoftLabel.SOFT.MAX) softId3_ = MyFormEditor.SoftLabel.SOFT.NONE;
			// Only the first two ids are shown. The third and fourth label slots get null.
			SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[softId1_], MyFormEditor.SoftLabel.softLabels_[softId2_], null, null);

			// imageByKeyCode_
			this.imageByKeyId_[MyFormEditor.Key.ID.DOWN] = new ImageDataByKeyId(main.AppData.GetInstance().resInterface_.img[13], 0, 0, 180, 27, 0, 0, false, false);
			// DOWN and UP both get a 180x27 region of interface image 13, which is also the image
			// the two buttons draw (imageId5_, imageId6_). Both are at scale 100.
			this.imageScaleByKeyId_[MyFormEditor.Key.ID.DOWN] = 100;
			this.imageByKeyId_[MyFormEditor.Key.ID.UP] = new ImageDataByKeyId(main.AppData.GetInstance().resInterface_.img[13], 0, 0, 180, 27, 0, 0, false, false);
			this.imageScaleByKeyId_[MyFormEditor.Key.ID.UP] = 100;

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

			// bScrollListStay_ is set before base.Update on every call. The base result is ignored
			// and true is always returned.
			base.Update();

			return true;
		}


		//============================================================
		/// <summary>
		/// 描画処理
		/// </summary>
		//============================================================
		public override void Draw(Graphics g)
		{
			// While loopCounterEx_ is negative, nothing is drawn, not even base.Draw.
			if (loopCounterEx_ < 0)
			{
				//ポップアップ閉じてく最中だったらここでRetuen;
				return;
			}
			DrawBefore(g);

			// パーツ描画
			// 塗
			if (isVisible3_)
			{
				// The ts* locals in this method hold 100 and are not passed to any draw call.
				int tx3 = dx3_;
				int ty3 = dy3_;
				int tw3 = width3_;
				int th3 = height3_;
				int ts3 = 100;
				int ta3 = alpha3_;
				int pId3 = imageId3_;
				int pu3 = u3_;
				int pv3 = v3_;
				
				// The fill's stored offsets are relative to leftX_ and topY_. None of the window
				// parts add these two values.
				tx3 += leftX_;
				ty3 += topY_;
	
				g.SetRenderMode(0, ta3);
				// The whole source image (from u3_, v3_ across its full width and height) is
				// scaled into the tw3 x th3 rectangle.
				g.DrawScaledImage(apdat_.resInterface_.img[pId3], tx3, ty3, tw3, th3, pu3, pv3, apdat_.resInterface_.img[pId3].GetWidth(), apdat_.resInterface_.img[pId3].GetHeight());
			}
			// ウィンドウバックグラウンド
			// 外
			if (isVisible46_)
			{
				int tx46 = dx46_;
				int ty46 = dy46_;
				int tw46 = width46_;
				int th46 = height46_;
				int ts46 = 100;
				// If DrawWindow returns false, Draw returns at once. The window's contents, the
				// origin reset and base.Draw are all skipped for that frame.
				if (!DrawWindow(g, string.Empty, 0
					, main.Res.GetImage(main.Res.RESINTERFACE_IMG.DIALOG)
					, main.Res.GetImage(main.Res.RESFORMEDITOR_IMG.CANCEL_BUTTON), tx46, ty46, 100)) return;
				// テキスト
				g.PushFont(12);	//p2
				// The heading is drawn in bold at font size 12, inside its own PushFont and
				// PopFont pair, so the font size does not leak to the parts below.
				g.DrawTextBold(text46_, 40, 14 + ty46, 150, Graphics.GetColorOfRGB(0, 0, 0, 255), 34);
				g.PopFont();
				// 文字列
				if (isVisible8_)
				{
					// The count text is anchored from the window centre. With the defaults, tx8 =
					// 16 + tx46 + 230/2 = tx46 + 131 and ty8 = -14 + ty46 + 146/2 = ty46 + 59.
					int tx8 = dx8_ + tx46 + tw46 / 2;
					int ty8 = dy8_ + ty46 + th46 / 2;
					int tw8 = width8_;
					int th8 = height8_;
					int ts8 = 100;

					string str8 = text8_;
					int ta8 = alpha8_;
					g.SetColor(0, 0, 0, ta8);
					int lnsz8 = 12;
					g.PushFont(lnsz8);
					// num_ and num2_ are joined with a tab into one string and passed with the
					// "<0>/<1>" pattern.
					g.DrawString(MyFormBase.LT(str8, string.Empty + num_ + "\t" + num2_), tx8, ty8, 17);
					g.PopFont();
				}
				// ガイド
				if (isVisible20_)
				{
					// The guide box is centred in the window and then shifted. (146 - 65) / 2 = 40
					// with integer division, so ty20 = ty46 + 72, and tx20 = dx20_ + tx46 + 15.
					int tx20 = dx20_ + tx46 + (tw46 - width20_) / 2;
					int ty20 = dy20_ + ty46 + (th46 - height20_) / 2;
					int tw20 = width20_;
					int th20 = height20_;
					int ts20 = 100;
					
					int ta20 = alpha20_;
					g.SetRenderMode(0, ta20);
					// The three colours all carry alpha ta20. The render mode is reset straight
					// after, so the alpha does not carry over to the next part.
					MyFormEditor.Shape.DrawBox(g, tx20, ty20, tw20, th20, new int[] { Graphics.GetColorOfRGB(180, 141, 84, ta20), Graphics.GetColorOfRGB(233, 226, 106, ta20), Graphics.GetColorOfRGB(254, 242, 213, ta20) });
					g.SetRenderMode();
				}
				// ボタン
				if (isVisible6_)
				{
					// The lower button is centred and then pushed down. tx6 = dx6_ + tx46 + (230 -
					// 180) / 2 = tx46 + 25, and ty6 = 47 + ty46 + 119 / 2 = ty46 + 106.
					int tx6 = dx6_ + tx46 + (tw46 - width6_) / 2;
					int ty6 = dy6_ + ty46 + (th46 - height6_) / 2;
					int tw6 = width6_;
					int th6 = height6_;
					int ts6 = 100;
					
					int ta6 = alpha6_;
					int pId6 = imageId6_;
					int pu6 = u6_;
					int pv6 = v6_;
					g.SetRenderMode(0, ta6);
					// After the image, a click area with id 65555 is registered at the same
					// top-left. Its size is written as the literal 180 x 27, so it does not follow
					// changes to width6_ or height6_.
					g.DrawScaledImage(apdat_.resInterface_.img[pId6], tx6, ty6, tw6, th6, pu6, pv6, apdat_.resInterface_.img[pId6].GetWidth(), apdat_.resInterface_.img[pId6].GetHeight());
					// スクロールリストに追加
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.KEYCLICK, tx6, ty6, 180, 27, 65555);
			
					if (isVisible11_)
					{
						// The label is drawn from the button centre. tx11 = -54 + tx6 + 90 = tx6 +
						// 36 and ty11 = -7 + ty6 + 13 = ty6 + 6. It is drawn only while the button
						// itself is visible.
						int tx11 = dx11_ + tx6 + tw6 / 2;
						int ty11 = dy11_ + ty6 + th6 / 2;
						int tw11 = width11_;
						int th11 = height11_;
						int ts11 = 100;
						string str11 = text11_;
						int ta11 = alpha11_;
						g.SetColor(255, 255, 255, ta11);
						int lnsz11 = 12;
						g.PushFont(lnsz11);
						g.DrawString(MyFormBase.LT(str11, string.Empty), tx11, ty11, 17);
						g.PopFont();
					}
			
				}
				// ボタン
				if (isVisible5_)
				{
					// The upper button uses the same centring with dy5_ = 18, so ty5 = ty46 + 77,
					// which is 29 pixels above the lower button.
					int tx5 = dx5_ + tx46 + (tw46 - width5_) / 2;
					int ty5 = dy5_ + ty46 + (th46 - height5_) / 2;
					int tw5 = width5_;
					int th5 = height5_;
					int ts5 = 100;
			
					int ta5 = alpha5_;
					int pId5 = imageId5_;
					int pu5 = u5_;
					int pv5 = v5_;
					g.SetRenderMode(0, ta5);
					// Its click area uses id 65553. Like the other button, its 180 x 27 size is
					// written as literals.
					g.DrawScaledImage(apdat_.resInterface_.img[pId5], tx5, ty5, tw5, th5, pu5, pv5, apdat_.resInterface_.img[pId5].GetWidth(), apdat_.resInterface_.img[pId5].GetHeight());
					// スクロールリストに追加
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.KEYCLICK, tx5, ty5, 180, 27, 65553);
			
					if (isVisible9_)
					{
						// tx9 = -42 + tx5 + 90 = tx5 + 48 and ty9 = -6 + ty5 + 13 = ty5 + 7. The
						// label is drawn in white at alpha ta9.
						int tx9 = dx9_ + tx5 + tw5 / 2;
						int ty9 = dy9_ + ty5 + th5 / 2;
						int tw9 = width9_;
						int th9 = height9_;
						int ts9 = 100;
						string str9 = text9_;
						int ta9 = alpha9_;
						g.SetColor(255, 255, 255, ta9);
						int lnsz9 = 12;
						g.PushFont(lnsz9);
						g.DrawString(MyFormBase.LT(str9, string.Empty), tx9, ty9, 17);
						g.PopFont();
					}
			
				}
				// セーブマーク
				if (isVisible44_)
				{
					// The save mark comes from resFormEditor_ rather than resInterface_. It is
					// centred and raised, so ty44 = -34 + ty46 + 112 / 2 = ty46 + 22 and tx44 =
					// tx46 + 35.
					int tx44 = dx44_ + tx46 + (tw46 - width44_) / 2;
					int ty44 = dy44_ + ty46 + (th46 - height44_) / 2;
					int tw44 = width44_;
					int th44 = height44_;
					int ts44 = 100;
					
					int ta44 = alpha44_;
					int pId44 = imageId44_;
					int pu44 = u44_;
					int pv44 = v44_;
					g.SetRenderMode(0, ta44);
					g.DrawScaledImage(apdat_.resFormEditor_.img[pId44], tx44, ty44, tw44, th44, pu44, pv44, apdat_.resFormEditor_.img[pId44].GetWidth(), apdat_.resFormEditor_.img[pId44].GetHeight());
				}
				// 文字列
				if (isVisible48_)
				{
					// This label lands at tx46 + 66, ty46 + 59. That is the same row as the count
					// text at tx46 + 131, so the two read as one line.
					int tx48 = dx48_ + tx46 + tw46 / 2;
					int ty48 = dy48_ + ty46 + th46 / 2;
					int tw48 = width48_;
					int th48 = height48_;
					int ts48 = 100;

					string str48 = text48_;
					int ta48 = alpha48_;
					g.SetColor(0, 0, 0, ta48);
					int lnsz48 = 12;
					g.PushFont(lnsz48);
					g.DrawString(MyFormBase.LT(str48, string.Empty), tx48, ty48, 17);
					g.PopFont();
				}

				// The origin is set back to 0,0 once all window parts are drawn, before base.Draw
				// runs.
				g.SetOrigin(0, 0);

			}

			// base.Draw runs after every part, so anything it draws appears on top of this popup.
			base.Draw(g);
		}

		#region Run関連

		// タッチイベント処理
		/// <summary>
		/// OnTouchTextInput
		/// </summary>
		protected override void OnTouchTextInput(MyFormEditor.Key.ID keyId)
		{
			// No key has a case, so text-input touches do nothing here and the base is not called.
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
			// The base result is discarded, and the event is always reported as handled.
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
			// No key has a case, so every touch is reported as handled without any action here.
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
			// Holds by integer id are passed straight to the base.
			base.OnHold(id);
		}

		//============================================================
		/// <summary>
		/// 押されたままに対する処理
		/// </summary>
		//============================================================
		protected override void OnHold(MyFormEditor.Key.ID id)
		{
			// Holds by key id are passed straight to the base.
			base.OnHold(id);
		}

		//============================================================
		/// <summary>
		/// 押されたままに対する処理
		/// </summary>
		//============================================================
		protected override void OnHold(surface.CUSTOM_KEY_ID id)
		{
			// Custom-key holds are swallowed here without calling the base.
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
			// Page changes are left entirely to the base.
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
			// The cast does not check its range, so any integer the timeline passes reaches the
			// typed overload. The only declared member is MAX_ID (0).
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
			// The typed timeline helpers only convert the enum to int for the base calls.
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
			// Returns whatever frame the base reports for the converted id.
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
			// The true or false result comes straight from the base for the converted id.
			return base.IsOnTimeLineFrame((int)eventId);
		}

		#endregion
	}
}
