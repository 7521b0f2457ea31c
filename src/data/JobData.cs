/*
 * Describes one job: appearance references, weapon types, and initial and maximum values for six
 * parameters, parsed from a tab-separated row, plus save state for discovery. GetParam
 * interpolates a parameter between its two values by level. The Get*Data methods resolve the
 * appearance indexes through the shared AppData, and GetSkillString encodes a human's skills for
 * this job as text.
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

	public class JobData : BaseData
	{
		public static AppData apdat_;
		public int sort_;
		public string name_;
		public int icon_;
		public int body_;
		public int hair_;
		public int boushi_;
		public string explain_;
		public int[] bukiType_;
		public int lvTableIndex_;

		public int initParam0_;
		public int initParam1_;
		public int initParam2_;
		public int initParam3_;
		public int initParam4_;
		public int initParam5_;
		public int maxParam0_;
		public int maxParam1_;
		public int maxParam2_;
		public int maxParam3_;
		public int maxParam4_;
		public int maxParam5_;
		public int initBuki_;

		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;

		public const int FLAG_INIT_FIND = 1;

		public const int FLAG_MAHOU_OK = 2;
		public int state_;

		public bool new_;

		public const int JOB_0 = 0;
		public const int JOB_1 = 1;

		/// <summary>
		/// At this level and above, GetParam returns the maximum value directly.
		/// </summary>
		private const int LEVEL_MAX = 100;

		public const int ID_0 = 0;

		public const int ID_1 = 1;

		public const int ID_2 = 2;

		public const int ID_3 = 3;

		public const int ID_4 = 4;

		public const int ID_5 = 5;

		public const int ID_6 = 6;

		public JobData()
		{
		}

		public JobData(int id, string src)
		{
			this.sort_ = id;
			this.Load(src);
		}



		public void NewGame()
		{
			// Because the job passes through unfound first, FLAG_INIT_FIND jobs end up found with
			// new_ set by ChangeState.
			this.ChangeState(STATE_UNFINDED);

			if (this.Check(FLAG_INIT_FIND))
			{
				this.ChangeState(STATE_FINDED);
			}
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
			this.icon_ = JInteger.ParseInt(data[num++]);
			this.body_ = JInteger.ParseInt(data[num++]);
			this.hair_ = JInteger.ParseInt(data[num++]);
			this.boushi_ = JInteger.ParseInt(data[num++]);
			this.explain_ = data[num++];
			this.bukiType_ = AppData.GetIntArray(data[num++]);
			this.lvTableIndex_ = JInteger.ParseInt(data[num++]);
			this.initParam0_ = JInteger.ParseInt(data[num++]);
			this.initParam1_ = JInteger.ParseInt(data[num++]);
			this.initParam2_ = JInteger.ParseInt(data[num++]);
			this.initParam3_ = JInteger.ParseInt(data[num++]);
			this.initParam4_ = JInteger.ParseInt(data[num++]);
			this.initParam5_ = JInteger.ParseInt(data[num++]);

			this.maxParam0_ = JInteger.ParseInt(data[num++]);
			this.maxParam1_ = JInteger.ParseInt(data[num++]);
			this.maxParam2_ = JInteger.ParseInt(data[num++]);
			this.maxParam3_ = JInteger.ParseInt(data[num++]);
			this.maxParam4_ = JInteger.ParseInt(data[num++]);
			this.maxParam5_ = JInteger.ParseInt(data[num++]);
			this.initBuki_ = JInteger.ParseInt(data[num++]);
			this.flag_ = JInteger.ParseInt(data[num++]);
		}

		public void ChangeState(int state)
		{
			// new_ is raised whenever the job enters found from any other state, including each
			// time NewGame resets it to unfound and then sets it found again.
			if (this.state_ != STATE_FINDED && state == STATE_FINDED)
			{
				this.new_ = true;
			}
			this.state_ = state;
		}

		/// <summary>
		/// Deserialize must read the same byte and boolean in this order.
		/// </summary>
		public void Serialize(OutputStream os)
		{
			StreamUtil.WriteByte(os, (sbyte)this.state_);
			StreamUtil.WriteBoolean(os, this.new_);

		}

		public void Deserialize(InputStream stream)
		{
			this.state_ = StreamUtil.ReadByte(stream);
			this.new_ = StreamUtil.ReadBoolean(stream);
		}

		/// <summary>
		/// 初期値と最大値の間をレベルで補間したパラメータ値を返す.
		/// </summary>
		/// <param name="level">the level</param>
		/// <param name="p">the p</param>
		/// <returns>the param</returns>
		public int GetParam(int level, int p)
		{
			int j = 0;
			int h = 0;
	
			// p selects one of the pairs 0 to 5; any other value leaves both at 0, so the result
			// is 0.
			if (p == 0)
			{
				j = this.initParam0_;
				h = this.maxParam0_;
			}
			else if (p == 1)
			{
				j = this.initParam1_;
				h = this.maxParam1_;
			}
			else if (p == 2)
			{
				j = this.initParam2_;
				h = this.maxParam2_;
			}
			else if (p == 3)
			{
				j = this.initParam3_;
				h = this.maxParam3_;
			}
			else if (p == 4)
			{
				j = this.initParam4_;
				h = this.maxParam4_;
			}
			else if (p == 5)
			{
				j = this.initParam5_;
				h = this.maxParam5_;
			}

			float tmp;
			// The step per level is spread over 99 levels. Example: init 10, max 208 and level 50
			// give 198/99 = 2.0, then 10 + 2.0 * 49 = 108; the cast drops any fractional part
			// toward zero.
			tmp = (h - j) / 99f;
			int value = j + (int)(tmp * (level - 1));
			// At level 100 or more the maximum is returned exactly, without the float step.
			if(level >= LEVEL_MAX) value = h;

			return value;
		}

		public static int GetLevelMax()
		{
			return 50;
		}

		public BodyData GetBodyData()
		{
			// -1 means no reference and gives null.
			if (this.body_ == -1)
			{
				return null;
			}
			return apdat_.bodyData_[this.body_];
		}

		public HairData GetHairData()
		{
			if (this.hair_ == -1)
			{
				return null;
			}
			return apdat_.hairData_[this.hair_];
		}

		public BoushiData GetBoushiData()
		{
			if (this.boushi_ == -1)
			{
				return null;
			}
			return apdat_.boushiData_[this.boushi_];
		}

		public ShippoData GetShippoData()
		{
			// Requires body_ to be other than -1, because GetBodyData returns null for -1.
			return GetBodyData().GetShippoData();
		}

		public HeadData GetHeadData()
		{
			return GetBodyData().GetHeadData();
		}

		public string GetSkillString(Human human)
		{
			string foo = string.Empty;
	
			// Keeps only skills whose skillData_.job_ equals this job's id and joins them as
			// id&level with # between entries. For skills 3 at level 2 and 7 at level 1 the result
			// is "3&2#7&1"; with no matching skills it is empty.
			for (int i = 0; i < human.skillInfo_.Size(); i++)
			{
				SkillInfo si = human.skillInfo_.ElementAt(i);
	
				if (si.skillData_.job_ != this.id_)
				{
					continue;
				}
	
				if (foo.Length == 0)
				{
					foo += si.skillData_.id_ + "&" + si.level_;
				}
				else
				{
					foo += "#" + si.skillData_.id_ + "&" + si.level_;
				}
			}
	
			return foo;
		}

		/// <summary>
		/// True if either non-null job has the given id; null arguments are skipped.
		/// </summary>
		public static bool IsJob(int jobId, JobData job0, JobData job1)
		{
			if (job0 != null)
			{
				if (job0.id_ == jobId)
				{
					return true;
				}
			}
			if (job1 != null)
			{
				if (job1.id_ == jobId)
				{
					return true;
				}
			}
	
			return false;
		}


	}
}
