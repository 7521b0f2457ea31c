/*
 * Models one request: fixed fields loaded from a tab-separated row, plus save state for discovery,
 * acceptance and kill counters. Jutaku accepts the request and allocates counters when the first
 * term is a kill term (id 65 or 67). UpdateIraiEnemyKillNum bumps those counters, and
 * CheckTermScript compares counters, item stock or scene values against each term's bounds. Haki
 * drops acceptance and counters, and the static helpers count accepted requests against a cap.
 */
namespace data
{
	using System;
	using java.lang;
	using java.util;
	using java.io;

	using bririlin.unity.util;

	using form;
	using main;
	using game;

	public class IraiData : BaseData
	{
		public static AppData apdat_;

		public int sort_;
		public string name_;
		public int chara_;
		public static readonly string[] CATEGORY_NAME = new string[]{ Language.LT("ｱｲﾃﾑ"), Language.LT("装備"), Language.LT(" 服装 "), Language.LT("すべて")};
		public int[][] clearTermScript_;
		public int category_;
		public int[][] housyuu_;
		public int[][] findTermScript_;

		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;
		public const int STATE_CLEAR = 2;
		public int state_;

		public const int FLAG_INIT_FIND = 1;
		public const int FLAG_ICHIDODAKE = 2;
		public bool new_;
		public bool jutaku_;
		/// <summary>
		/// One counter per entry of clearTermScript_, indexed the same way; null until Jutaku
		/// allocates it.
		/// </summary>
		public int[] num_;
		public bool tasseisumi_;

		public const int HOUSYUU_TYPE_ITEM = 0;
		public const int HOUSYUU_TYPE_SOUBI = 1;
		public const int HOUSYUU_TYPE_GATYA = 2;
		public const int HOUSYUU_TYPE_TICKET = 3;
		public const int HOUSYUU_TYPE_HEART = 4;

		public const int IRAI_SOZAI_KOSUU = 10;

		public IraiData()
		{
		}

		public IraiData(int id, string src)
		{
			this.sort_ = id;
			this.Load(src);
		}

		public void NewGame()
		{
			this.ChangeState(STATE_UNFINDED);
			// 初期表示
			if (this.Check(FLAG_INIT_FIND))
			{
				this.ChangeState(STATE_FINDED);
			}
			this.new_ = true;
			this.jutaku_ = false;
			this.tasseisumi_ = false;
			this.num_ = null;
		}

		public void ChangeState(int state)
		{
			this.state_ = state;
		}

		public void Load(string src)
		{
			if (apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			int num = 0;
			string[] data = StringUtil.Split(src, "\t");
			this.id_ = JInteger.ParseInt(data[num++]);
			this.name_ = data[num++];
			this.chara_ = JInteger.ParseInt(data[num++]);
			this.clearTermScript_ = EventData.ReadScript(data[num++]);
			this.category_ = JInteger.ParseInt(data[num++]);
			this.housyuu_ = AppData.GetInt2Array(data[num++]);
			this.findTermScript_ = EventData.ReadScript(data[num++]);
			this.flag_ = JInteger.ParseInt(data[num++]);
		}

		public void Serialize(OutputStream os)
		{
			StreamUtil.WriteByte(os, (sbyte)this.state_);
			StreamUtil.WriteBoolean(os, this.new_);
			StreamUtil.WriteBoolean(os, this.jutaku_);
			StreamUtil.WriteBoolean(os, this.tasseisumi_);

			// The length byte comes first so Deserialize knows how many ints follow; a null array
			// is written as length 0.
			int len = 0;
			if (this.num_ != null)
			{
				len = this.num_.Length;
			}
			StreamUtil.WriteByte(os, (sbyte)len);

			if (this.num_ != null)
			{
				for (int i = 0; i < this.num_.Length; i++)
				{
					StreamUtil.WriteInt(os, this.num_[i]);
				}
			}
		}

		public void Deserialize(InputStream stream)
		{
			this.state_ = StreamUtil.ReadByte(stream);
			this.new_ = StreamUtil.ReadBoolean(stream);
			this.jutaku_ = StreamUtil.ReadBoolean(stream);
			this.tasseisumi_ = StreamUtil.ReadBoolean(stream);

			int len = StreamUtil.ReadByte(stream);
			// With length 0, num_ is not assigned and keeps whatever value it had before the read.
			if (len != 0)
			{
				this.num_ = new int[len];
				for (int i = 0; i < len; i++)
				{
					this.num_[i] = StreamUtil.ReadInt(stream);
				}
			}
		}

		/// <summary>
		/// 依頼を受ける.
		/// </summary>
		public void Jutaku()
		{
			this.jutaku_ = true;

			// Only the first term decides whether counters are needed, but the array gets one slot
			// for every term.
			if ((this.clearTermScript_[0])[1] == 65 || (this.clearTermScript_[0])[1] == 67)
			{
				this.num_ = new int[this.clearTermScript_.Length];
			}
		}

		/// <summary>
		/// 依頼を断る.
		/// </summary>
		public void Haki()
		{
			this.jutaku_ = false;
			this.num_ = null;
			// Dropping a request returns it to found from any state, including STATE_CLEAR.
			this.ChangeState(STATE_FINDED);
		}

		/// <summary>
		/// 依頼敵かどうか.
		/// </summary>
		/// <param name="enemy"> かんてきorペットの 敵</param>
		public bool IsIraiEnemy(Human enemy)
		{
			bool flag = false;
			// Term id 65 matches on character index and minimum pet level, and 67 on minimum level
			// only; the first matching term returns true.
			for (int i = 0; i < this.clearTermScript_.Length; i++)
			{
				if ((this.clearTermScript_[i])[1] == 65)
				{
					// キャラ
					if (enemy.characterIndex_ != (this.clearTermScript_[i])[2])
					{
						continue;
					}
					// レベル
					if (enemy.GetPetLevel() < (this.clearTermScript_[i])[3])
					{
						continue;
					}
					return true;
				}
				else if ((this.clearTermScript_[i])[1] == 67)
				{
					// レベル
					if (enemy.GetPetLevel() < (this.clearTermScript_[i])[2])
					{
						continue;
					}
					return true;
				}
			}
			return flag;
		}

		/// <summary>
		/// 依頼敵しかの数を更新
		/// </summary>
		/// <param name="enemy"> かんてきorペットの 敵</param>
		public void UpdateIraiEnemyKillNum(Human enemy)
		{
			// Only accepted requests count kills, and num_ must then be allocated, which Jutaku
			// does only when the first term is 65 or 67.
			if (!this.jutaku_)
			{
				return;
			}

			// Every matching term gets its own counter increased, so one kill can advance several
			// terms.
			for (int i = 0; i < this.clearTermScript_.Length; i++)
			{
				if ((this.clearTermScript_[i])[1] == 65)
				{
					// キャラ
					if (enemy.characterIndex_ != (this.clearTermScript_[i])[2])
					{
						continue;
					}
					// レベル
					if (enemy.GetPetLevel() < (this.clearTermScript_[i])[3])
					{
						continue;
					}
					this.num_[i] = AppData.ClampMax(this.num_[i] + 1, int.MaxValue);
				}
				else if ((this.clearTermScript_[i])[1] == 67)
				{
					// レベル
					if (enemy.GetPetLevel() < (this.clearTermScript_[i])[2])
					{
						continue;
					}
					this.num_[i] = AppData.ClampMax(this.num_[i] + 1, int.MaxValue);
				}
			}
		}

		/// <summary>
		/// イベント終了条件が満たされているかどうか
		/// </summary>
		/// <param name="argi"> </param>
		public bool CheckTermScript(int[] argi)
		{
			bool flag = true;
			// Terms are combined with AND: the loop stops at the first failing term, and an empty
			// term list yields true.
			for (int i = 0; i < this.clearTermScript_.Length; i++)
			{
				flag = this.CheckTermScript(this.clearTermScript_[i], argi, i);
				if (!flag)
				{
					break;
				}
			}
			return flag;
		}

		/// <summary>
		/// A term is laid out as a negate flag, the term id, id-specific arguments from index 2,
		/// then a minimum and an optional maximum. Example: for {0,64,5,3,10} the code reads the
		/// stock of item 5; a stock of 4 passes because 3 &lt;= 4 &lt;= 10, and a stock of 12
		/// fails.
		/// </summary>
		public bool CheckTermScript(int[] terms, int[] argi, int index)
		{
			long param0 = 0L;
			param0 = 0L;
			int[] array = terms;
			int termId;
			int offs;
	
			termId = array[1];
			try
			{
				offs = 2;
				AppData appData = apdat_;
				bool flag = true;
				switch (termId)
				{
					// Each case moves offs past its own arguments, so the bounds start at index 3
					// for 64 and 67, at 4 for 65, and at 2 for 42 to 44; any other id leaves
					// param0 at 0.
					case 64:
						param0 = appData.itemData_[array[offs++]].GetStock();
						break;
					case 65:
	
						Character enemy = appData.characters_[array[offs++]];
						int levelMax = array[offs++];
	
						param0 = this.num_[index];
						break;
					case 42:
						param0 = appData.scene_.GetBuildParamAll(2);
						break;
					case 43:
						param0 = appData.scene_.GetBuildParamAll(3);
						break;
					case 44:
						param0 = appData.scene_.GetFriendNum();
						break;
					case 67:
	
						int levelMax2 = array[offs++];
	
						param0 = this.num_[index];
						break;
				}
				// When no bound follows the arguments, the comparison is skipped and the term
				// counts as met.
				if (flag && offs < array.Length)
				{
					flag = array[offs] <= param0 && (array.Length <= offs + 1 || !(param0 > array[offs + 1]));
				}
				// A leading 1 inverts the result.
				if (terms[0] == 1)
				{
					flag = !flag;
				}
				if (!flag)
				{
					return false;
				}
			}
			catch (System.Exception ex)
			{
				// Any exception, such as from a null num_ or an out-of-range index, is logged and
				// the method falls through to return true.
				if (cfg.MyConfig.PRINT)
				{
					Log.Info("termId:" + termId);
				}
				Log.Info(ex);
			}
			return true;
		}

		public static int GetIraiJutyuuKensuuMax()
		{
			// Base cap of two accepted requests, tripled to six with the subscription bonus.
			int num = 2;
	
			if (AppData.GetInstance().IsSubscriptionBonus())
			{
				num *= 3;
			}
	
			return num;
		}

		public static int GetIraiJutyuuKensuu()
		{
			int num = 0;
			AppData appData = apdat_;
			for (int i = 0; i < appData.iraiData_.Length; i++)
			{
				if ((appData.iraiData_)[i] != null)
				{
					if ((appData.iraiData_)[i].jutaku_)
					{
						num++;
					}
				}
			}
			return num;
		}
	}
}
