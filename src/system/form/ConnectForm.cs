/**
 *  アプリケーション接続中フォーム
 */
using System;


using form;
using java.lang;
using bririlin.unity.io;
using bririlin.unity.ui;
using main;
using data;

namespace system.form
{

	using Exception = System.Exception;
	using Storage = bririlin.unity.io.Storage;
	using Canvas = bririlin.unity.ui.Canvas;
	using ResourceManager = bririlin.unity.ui.ResourceManager;
	using TextLayout = bririlin.unity.ui.TextLayout;
	using AppData = main.AppData;

	/// <summary>
	/// Shows a waiting screen while communication is in progress: it dims the game view with a
	/// black fill, then draws a hint panel from sprite 177 of the interface resources, with a
	/// heading, the current hint text and a "通信中" label whose trailing dots cycle with the frame
	/// counter. The frame counter, the close flag and the resource manager are static, so every
	/// instance shares them. Setting close_ makes the next Update pop the form. DrawConnect lazily
	/// creates and initializes one shared instance, then draws and updates it on each call,
	/// swallowing any exception.
	/// </summary>
	public class ConnectForm : MyFormBase
	{

		//-------------------------------------------------------------
		//  定数定義
		//-------------------------------------------------------------
		public static int FORMID_CONNECT = 902;

		//-------------------------------------------------------------
		//  変数定義
		//-------------------------------------------------------------
		// フレームカウンタ
		public static int frame_ = 0;

		// 終了フラグ
		public static bool close_ = false;

		// このフォームのインスタンス
		private static ConnectForm form_ = null;

		// リソースマネージャ
		internal static ResourceManager resConnect_ = null;


		//-------------------------------------------------------------
		//  初期化メソッド
		//-------------------------------------------------------------
		public ConnectForm() : base(FORMID_CONNECT) {
		}


		public override string ToString() {
			return "ConnectForm";
		}


		public override bool Init() {
			base.Init();

			// アプリケーションデータを取得
			apdat_ = AppData.GetInstance();

			// キャンバスを取得
			canvas_ = Canvas.GetInstance();

			// フォームマネージャを取得
			formMan_ = FormManager.GetInstance();

			// ---------
			// リソース

			// リソースマネージャの初期化
			if (resConnect_ == null) {
				// The resource manager is built and loaded only while it is null, so later Init
				// calls reuse the already loaded data.
				resConnect_ = new ResourceManager(null, null, null, null, null, null
					, null).SetRecordNameBits(0);
				resConnect_.Load(Storage.Read(
					3, false, "connect.dat"), 
					3);
			}


			// --------
			//  変数

			frame_ = 0;

			// Because these fields are static, calling Init on any instance resets the shared
			// counter and clears a pending close request.
			close_ = false;


			// ソフトキー
			SetSoftLabel(string.Empty, string.Empty);

			return true;
		}


		//-------------------------------------------------------------
		//  フレーム更新メソッド
		//-------------------------------------------------------------
		public override bool Update() {
			base.Update();

			// The modulo wraps the counter before it can overflow: at int.MaxValue - 1, adding one
			// gives int.MaxValue, which becomes 0.
			frame_ = ((frame_ + 1) % int.MaxValue);

			if (close_) {
				// Once close_ is set, the form pops at once and skips the sleep below.
				return Pop();
			}

			// Each update yields and then sleeps 50 ms, which throttles the loop. An interrupted
			// sleep is ignored.
			try {
				JThread.Yield();
				JThread.Sleep(50);
			}
			catch (Exception e) {
			}

			return true;
		}


		//-------------------------------------------------------------
		//  表示メソッド
		//-------------------------------------------------------------
		public override void Draw(Graphics g) {
			base.Draw(g);
			try {
				g.SetOrigin(0, 0);
				g.SetRenderMode(1, 51, 204);
				g.SetColor(AppData.COLOR_BLACK);
				// The fill runs at origin (0,0) and covers the whole game area before the panel is
				// centred.
				g.FillRect(0, 0, view_.GetGameWidth()
					, view_.GetGameHeight());
				g.SetRenderMode(0, 255, 0);
			}
			finally {
			}

			// Centres a 240x240 area and shifts it 13 pixels down. For example, a 480x320 view
			// gives an origin of (120, 53).
			g.SetOrigin((view_.GetGameWidth() - 240) / 2
				, (view_.GetGameHeight() - 240) / 2 + 13);
			try {
				_draw(g);
			}
			finally {
				// Resetting the origin in finally keeps later drawing unshifted even if _draw
				// throws.
				g.SetOrigin(0, 0);
			}
		}


		//-------------------------------------------------------------
		//  内部処理メソッド
		//-------------------------------------------------------------
		private void _draw(Graphics g) {
			int[] f;

			// 背景
			f = apdat_.resInterface_.seb[177].GetSprite(0, 0);

			// 背景画像を表示
			int x = 35;
			int y = 70;
			apdat_.resInterface_.seb[177].DrawFrame(g
				, x, y, apdat_.resInterface_.img, 0, -1);


			// テキスト

			g.PushFont(10);
			// 項目名
			f = apdat_.resInterface_.seb[177].GetSprite(0, 1);
			// Entries 6 and 7 of the sprite array offset the text box from the panel position
			// (35,70), and entries 4 and 5 give its width and height.
			int x1 = x + f[6];
			int y1 = y + f[7];
			int w1 = f[4];
			int h1 = f[5];
			TextLayout.Draw(g, LT("★ヒント★")
				, x1, y1
				, w1, h1
				, Graphics.GetColorOfRGB(133, 62, 12)
				, 0, 34);

			// 値
			f = apdat_.resInterface_.seb[177].GetSprite(0, 2);
			int x2 = x + f[6];
			int y2 = y + f[7];
			int w2 = f[4];
			int h2 = f[5];
			TextLayout.Draw(g, HintData.GetText()
				, x2, y2
				, w2, h2
				, AppData.COLOR_BLACK
				, 1
				, 34);

			// 通信中
			f = apdat_.resInterface_.seb[177].GetSprite(0, 3);
			int x3 = x + f[6];
			int y3 = y + f[7];
			int w3 = f[4];
			int h3 = f[5];
			string _str = BririlinText.LT("通信中");
			// The dot count is frame_/4 % 4, so it ranges from 0 to 3 and changes every 4 frames.
			// At frame 13 it is 3 dots, and at frame 16 it is 0.
			for (int i = frame_ / 4 % 4, j = 0; j < i; j++) {
				_str += ".";
			}
			TextLayout.Draw(g, _str, x3 + 13, y3, w3, h3
				, AppData.COLOR_WHITE, 0
				, 33);

			g.PopFont();
		}


		//-------------------------------------------------------------
		//  静的メソッド（共通で使用したいメソッドを集める）
		//-------------------------------------------------------------
		public static void DrawConnect(Graphics g) {
			try {
				// Only the first call creates and initializes the shared instance.
				if (form_ == null) {
					form_ = new ConnectForm();
					form_.Init();
				}

				// 受信後の画面を表示
				form_.Draw(g);
				// Draw runs before Update, so the counter advanced here shows up in the dots on
				// the next call.
				form_.Update();
			}
			catch (Exception e) {
			}
		}


		//-------------------------------------------------------------
		//  復帰系メソッド
		//-------------------------------------------------------------
		public override bool Resume() {
			return base.Resume();
		}


		//-------------------------------------------------------------
		//  終了系メソッド
		//-------------------------------------------------------------
		public override bool Finish() {
			return base.Finish();
		}


		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}
}
