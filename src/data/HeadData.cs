/*
 * Holds one head entry parsed from a tab-separated row, plus its per-save state (found, new,
 * kikonashi_). Load fills the fixed fields and caches the shared AppData. NewGame resets the save
 * state, and Serialize and Deserialize carry it. The static IsNewMark reads AppData.headData_, so
 * it relies on apdat_ having been set by an earlier Load.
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

	public class HeadData : BaseData
	{
		public static AppData apdat_;

		public int sort_;
		public string name_;
		public int gender_;
		public int imgId_;
		public int refBody_;
		public int refShippo_;

		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;
		public int state_;
		public bool new_;
		public int kikonashi_;


		public const int FLAG_INIT_FIND = 1;
		public const int FLAG_NEW_GAME = 4;

		public HeadData()
		{
		}

		public HeadData(int no, string src)
		{
			this.sort_ = no;
			this.Load(src);
		}

		/// <summary>
		/// Starts unfound and new; when Check passes FLAG_INIT_FIND the head begins found instead
		/// and is not marked new.
		/// </summary>
		public void NewGame()
		{
			this.new_ = true;
			this.ChangeState(STATE_UNFINDED);
			if (this.Check(FLAG_INIT_FIND))
			{
				this.ChangeState(STATE_FINDED);
				this.new_ = false;
			}
			this.kikonashi_ = 0;
		}

		public void Load(string src)
		{
			// apdat_ is shared by every instance and by IsNewMark, so the first Load sets it once.
			if (apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			int num = 0;
			// Columns are read in fixed order: id, name, gender, image, body ref, tail ref, flags.
			string[] data = StringUtil.Split(src, "\t");
			this.id_ = JInteger.ParseInt(data[num++]);
			this.name_ = data[num++];
			this.gender_ = JInteger.ParseInt(data[num++]);
			this.imgId_ = JInteger.ParseInt(data[num++]);
			this.refBody_ = JInteger.ParseInt(data[num++]);
			this.refShippo_ = JInteger.ParseInt(data[num++]);
			this.flag_ = JInteger.ParseInt(data[num++]);
		}

		public void ChangeState(int state)
		{
			this.state_ = state;
		}

		/// <summary>
		/// Deserialize reads short, boolean, short in this same order, so both methods must change
		/// together.
		/// </summary>
		public void Serialize(OutputStream os)
		{
			StreamUtil.WriteShort(os, (short)this.state_);
			StreamUtil.WriteBoolean(os, this.new_);
			StreamUtil.WriteShort(os, (short)this.kikonashi_);
		}

		public void Deserialize(InputStream stream)
		{
			this.state_ = StreamUtil.ReadShort(stream);
			this.new_ = StreamUtil.ReadBoolean(stream);
			this.kikonashi_ = StreamUtil.ReadShort(stream);
		}

		public bool IsKikonashiOK()
		{
			return this.imgId_ != -1;
		}

		public static bool IsNewMark()
		{
			AppData appData = apdat_;
			// Returns true as soon as any loaded head is both found and still new.
			for (int i = 0; i < appData.headData_.Length; i++)
			{
				if ((appData.headData_)[i] != null)
				{
					if ((appData.headData_)[i].state_ == STATE_FINDED)
					{
						if ((appData.headData_)[i].new_)
						{
							return true;
						}
					}
				}
			}
			return false;
		}
	}
}
