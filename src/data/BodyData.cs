/*
 * Body master record. Load fills the fixed fields from one tab-separated row, NewGame resets the
 * per-save discovery state, and Serialize and Deserialize write and read that state as short,
 * boolean, short in matching order. Head and tail links resolve through the shared AppData arrays.
 * Static IsNewMark scans the whole bodyData_ array, so apdat_ must already have been set by some
 * Load call.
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
	 * 体データ
	 */
	public class BodyData:BaseData
	{
		static public AppData apdat_;
		public int sort_;
		public string name_;
		public int gender_;
		public int imgIdBody_;
		public int imgIdHand_;
		public int refHead_;
		public int refShippo_;

		/// 初期状態 未発見
		public const int STATE_UNFINDED = 0;
		/// 発見済み
		public const int STATE_FINDED = 1;
		/// 現在の状態
		public int state_;
		/// NEWかどうか
		public bool new_;

		/// 着こなしボーナス用（体は着せないが専用データはある）
		public int kikonashi_;
		public const int KIKONASHI_MAX = 5;

		/// 使ったときに貰える調査ポイント
		public const int BONUS_RESEARCH_POINT = 10;

		/// 初期ロード時に発見済み
		public const int FLAG_INIT_FIND = 0x01;
		/// 2020年告知記念種族
		public const int FLAG_JUUZIN = 0x02;
		//newgame時に発見済み
		public const int FLAG_NEW_GAME = 0x04;

		public BodyData()
		{
		}

		public BodyData(int no, string src)
		{
			sort_ = no;
			Load(src);
		}

		/// ニューゲーム初期化
		public void NewGame()
		{
			new_ = true;
			ChangeState(STATE_UNFINDED);
			// A body flagged FLAG_INIT_FIND starts found with new_ cleared. Any other body starts
			// unfound but with new_ true, which IsNewMark ignores until its state becomes
			// STATE_FINDED.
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
			int n = 0;
			string[] sp = StringUtil.Split(src, "\t");
			id_ = JInteger.ParseInt(sp[n++]);
			name_ = sp[n++];
			gender_ = JInteger.ParseInt(sp[n++]);
			imgIdBody_ = JInteger.ParseInt(sp[n++]);
			imgIdHand_ = JInteger.ParseInt(sp[n++]);
			refHead_ = JInteger.ParseInt(sp[n++]);
			refShippo_ = JInteger.ParseInt(sp[n++]);
			flag_ = JInteger.ParseInt(sp[n++]);

		}

		public void ChangeState(int state)
		{
			state_ = state;
		}

		public void Serialize(OutputStream os)
		{
			// The short casts truncate values outside -32768..32767. Deserialize must read the
			// fields in exactly this order.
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
		/// 体に使う専用の尻尾を返す
		public ShippoData GetShippoData()
		{
			// -1 means there is no dedicated tail. Any other value is used directly as an index
			// into shippoData_, so it must be in range; GetHeadData follows the same rule.
			if (refShippo_ != -1)
			{
				return apdat_.shippoData_[refShippo_];
			}
			return null;
		}
		/// 体に使う専用の頭を返す
		public HeadData GetHeadData()
		{
			if (refHead_ != -1)
			{
				return apdat_.headData_[refHead_];
			}
			return null;
		}

		/// 着こなしボーナスACK
		public bool IsKikonashiOK()
		{
			return true;
		}
		/// 新着情報
		static public bool IsNewMark()
		{
			for (int i = 0; i < apdat_.bodyData_.Length; i++)
			{
				if (apdat_.bodyData_[i] == null)
				{
					continue;
				}
				if (apdat_.bodyData_[i].state_ != STATE_FINDED)
				{
					continue;
				}
				if (apdat_.bodyData_[i].new_)
				{
					return (true);
				}
			}
			return (false);
		}
	}
}
