/*
 * Holds one town-development event definition parsed from a tab-separated row, plus its discovery
 * state. NewGame resets that state, and ChangeState raises new_ whenever the state moves into
 * STATE_FINDED. Serialize and Deserialize store only state_.
 */
using System;
using java.io;
using java.lang;
using main;
using bririlin.unity.util;

namespace data
{
	/**
	 * まち起こしイベントのデータ
	 */
	public class MachiOkoshiData : BaseData
	{
		public static AppData apdat_;
		
		// データ
		/** タイトル */
		public string name_;
		/** 町おこし小イベント種別 */
		public int type_;
		/** 費用 */
		public int cost_;
		/** 説明文 */
		public string explain_;
		/** イベント開始テキスト */
		public string text_;
		/** 所要時間 */
		public int minute_;

		/** 初期状態で発見済 */
		public const int FLAG_INIT_FIND = 0x01;

		/** 状態 : 発生条件未発見 */
		public const int STATE_UNFINDED = 0;
		/** 状態 : 発生条件発見 */
		public const int STATE_FINDED = 1;
		/** 状態 */
		public int state_;
		/** 新規発生したかどうか */
		public bool new_;
		
		/** 町おこし小イベント種別 : 街おこし */
		public const int TYPE_MACHI = 0;
		/** 町おこし小イベント種別 : 戦い */
		public const int TYPE_TATAKAI = 1;
		
		/** idコード マチ娘 ミリア */
		public const int ID_0 = 0;
		/** idコード マチ娘 キャット */
		public const int ID_1 = 1;
		/** idコード マチ娘 フロシー */
		public const int ID_2 = 2;
		/** idコード マチ娘 レイス */
		public const int ID_3 = 3;
		
		/// <summary>
		/// Indexed by type_: TYPE_MACHI (0) picks the first label and TYPE_TATAKAI (1) the second.
		/// </summary>
		public static readonly string[] TYPE_NAME = new string[]{
			Language.LT("町", string.Empty),
			Language.LT("戦い", string.Empty),
		};

		public MachiOkoshiData ()
		{
		}
		
		public MachiOkoshiData (int id, string src)
		{
			id_ = id;
			Load (src);
		}
		
		/// <summary>
		/// Passing through STATE_UNFINDED first makes an initially found event a real transition,
		/// so new_ gets set.
		/// </summary>
		public void NewGame ()
		{
			ChangeState (STATE_UNFINDED);
			if (Check (FLAG_INIT_FIND)) {
				ChangeState (STATE_FINDED);
			}
		}
		
		public new void Load (string src)
		{			
			if (apdat_ == null) {
				apdat_ = AppData.GetInstance ();
			}
			int i = 0;
			string[] array = StringUtil.Split (src, "\t");
			id_ = JInteger.ParseInt (array [i++]);
			name_ = array [i++];
			type_ = JInteger.ParseInt (array [i++]);
			cost_ = JInteger.ParseInt (array [i++]);
			explain_ = array [i++];
			text_ = array [i++];
			minute_ = JInteger.ParseInt (array [i++]);
			flag_ = JInteger.ParseInt (array [i++]);
		}

		/** 状態を変更 */
		public void ChangeState (int state)
		{
			// This method only sets new_ and never clears it. Entering FINDED again while already
			// FINDED leaves new_ unchanged.
			if (state_ != STATE_FINDED && state == STATE_FINDED) {
				new_ = true;
			}
			state_ = state;
		}

		public new void Serialize (OutputStream os)
		{
			// The state is written as one signed byte, so it must fit in -128..127. new_ is not
			// saved.
			StreamUtil.WriteByte (os, (sbyte)state_);
		}
		
		public new void Deserialize (InputStream stream)
		{
			
			state_ = StreamUtil.ReadByte (stream);
		}
	}
}
