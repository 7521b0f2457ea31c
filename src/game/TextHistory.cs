/*
 * One entry of the text log: the text, its kind, a frame counter, and optional extras such as a
 * Human, money, an icon value, a chat flag and a popup frame. The main constructor marks the entry
 * TYPE_BATTLE when the map's data passes Check(8), and TYPE_NORMAL otherwise. Serialize saves the
 * Human only as its id. Deserialize puts that id into hid_ and leaves human_ untouched.
 */
using bririlin.unity.util;
using bririlin.unity.ui;
using bririlin.unity;
using bririlin;
using main;
using java.io;
using game;
using data;

namespace game {
	public class TextHistory {
		static AppData apdat_;

		// テキストを最大何件分まで保持しておくか
		public const int HISTORY_LIMIT = 4;
		// フェードアウトが開始されるフレーム
		public const int FRAME_FEEDOUT_START = 100;
		// 消えるフレーム
		public const int FRAME_END = 116;

		// テキストの種類
		public int type_;
		// 表示開始からのフレーム
		public int frame_;
		// テキスト
		public string text_;
		public Human human_;
		/// <summary>
		/// Filled only by Deserialize.
		/// </summary>
		public int hid_;

		public int yuudouId_;

		public int money_;
		public int icon_syurui_;
		public bool chat_;
		public int popupframe_;


		// 通常のテキスト
		public const int TYPE_NORMAL = 0;
		// バトルのログ
		public const int TYPE_BATTLE = 1;

		public TextHistory() {
			if(apdat_ == null) {
				apdat_ = AppData.GetInstance();
			}
		}

		/// <summary>
		/// map must not be null, and frame_ starts at 0.
		/// </summary>
		public TextHistory(Map map, string text, Human human = null, int yuudouId = -1, int money = 0, int icon_syurui = -1, bool chat = false, int popup_frame = 0) {
			if(apdat_ == null) {
				apdat_ = AppData.GetInstance();
			}

			this.type_ = TYPE_NORMAL;

			if(map.data_.Check(8) == true) {
				// マップがバトルフィールドならこのテキストはバトルのテキスト
				this.type_ = TYPE_BATTLE;
			}

			this.text_ = text;
			this.human_ = human;
			this.yuudouId_ = yuudouId;
			this.money_ = money;
			this.icon_syurui_ = icon_syurui;
			this.chat_ = chat;
			this.popupframe_ = popup_frame;
		}

		public void Serialize(OutputStream os) {
			StreamUtil.WriteInt(os, type_);
			StreamUtil.WriteString(os, text_);
			StreamUtil.WriteInt(os, frame_);

			// -1 is written when there is no Human.
			int id = -1;
			if(human_ != null) {
				id = human_.id_;
			}
			StreamUtil.WriteInt(os, id);

			StreamUtil.WriteInt(os, yuudouId_);
			StreamUtil.WriteInt(os, money_);
			StreamUtil.WriteInt(os, icon_syurui_);
			StreamUtil.WriteBoolean(os, chat_);
			StreamUtil.WriteInt(os, popupframe_);
		}

		public void Deserialize(InputStream stream) {
			// Reads in exactly the order that Serialize writes, so both must change together.
			type_ = StreamUtil.ReadInt(stream);
			text_ = StreamUtil.ReadString(stream);
			frame_ = StreamUtil.ReadInt(stream);
			hid_ = StreamUtil.ReadInt(stream);
			yuudouId_ = StreamUtil.ReadInt(stream);
			money_ = StreamUtil.ReadInt(stream);
			icon_syurui_ = StreamUtil.ReadInt(stream);
			chat_ = StreamUtil.ReadBoolean(stream);
			popupframe_ = StreamUtil.ReadInt(stream);
		}
	}

}
