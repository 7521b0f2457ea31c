/*
 * Hat master record with the same lifecycle as the body record. A tab-separated row supplies the
 * id, name, gender, image and flags, NewGame sets the initial found state, and the save stream
 * holds the state, the new mark and the bonus count. IsNewMark reports whether any found hat still
 * carries the new mark.
 */
using System;

using bririlin.unity.ui;
using java.lang;
using java.io;

using bririlin.unity.util;
using java.util;

using data;
using main;
using cfg;

namespace data
{
	/**
	 * 帽子データ
	 */
	public class BoushiData:BaseData
	{
		static public AppData apdat_;
		public int sort_;
		public string name_;
		public int gender_;
		public int imgId_;

		/// 初期状態 未発見
		public const int STATE_UNFINDED = 0;
		/// 発見済み
		public const int STATE_FINDED = 1;
		/// 現在の状態
		public int state_;
		/// NEWかどうか
		public bool new_;

		/// 着こなしボーナス用
		public int kikonashi_;

		/// 初期ロード時に発見済み
		public const int FLAG_INIT_FIND = 0x01;
		/// ニューゲーム時に発見済み
		public const int FLAG_NEW_GAME = 0x04;

		public BoushiData()
		{
		}

		public BoushiData(int no, string src)
		{
			sort_ = no;
			Load(src);
		}

		/// ニューゲーム初期化
		public void NewGame()
		{
			new_ = true;
			ChangeState(STATE_UNFINDED);
			if (Check(FLAG_INIT_FIND))
			{
				ChangeState(STATE_FINDED);
				new_ = false;
			}
			kikonashi_ = 0;
		}

		/**
		 * CSVのデータ置換
		 */
		public void Load(string src)
		{
			if (apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			// Columns are read by position through the running index n, so reordering CSV columns
			// requires reordering these reads. A row with fewer than five fields runs past the end
			// of sp.
			int n=0;
			string[] sp = StringUtil.Split(src, "\t");
			id_ = JInteger.ParseInt(sp[n++]);
			name_ = sp[n++];
			gender_ = JInteger.ParseInt(sp[n++]);
			imgId_ = JInteger.ParseInt(sp[n++]);
			flag_ = JInteger.ParseInt(sp[n++]);

		}
		
		public void ChangeState(int state)
		{
			state_ = state;
		}
		
		public void Serialize(OutputStream os)
		{
			StreamUtil.WriteShort(os, (short)state_);
			StreamUtil.WriteBoolean(os, new_);
			StreamUtil.WriteShort(os, (short)kikonashi_);
		}
		
		public void Deserialize(InputStream stream)
		{
			state_ = StreamUtil.ReadShort(stream);
			new_ = StreamUtil.ReadBoolean(stream);
			kikonashi_ = StreamUtil.ReadShort(stream);
		}
		/// 着こなしボーナスACK
		public bool IsKikonashiOK()
		{
			// A hat whose imgId_ is -1 returns false here, and any other image id returns true.
			return (imgId_ != -1);
		}

		/// 新着情報
		static public bool IsNewMark()
		{
			for (int i = 0; i < apdat_.boushiData_.Length; i++)
			{
				if (apdat_.boushiData_[i] == null)
				{
					continue;
				}
				if (apdat_.boushiData_[i].state_ != STATE_FINDED)
				{
					continue;
				}
				if (apdat_.boushiData_[i].new_)
				{
					return (true);
				}
			}
			return (false);
		}
	}
}
