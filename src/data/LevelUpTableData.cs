/*
 * Holds one level-up table row, giving the experience value for a group and level, read from a
 * tab-separated string.
 */
using System;
using java.lang;
using main;
using bririlin.unity.util;

namespace data
{
	/**
	 * レベルアップテーブルのデータ
	 */
	public class LevelUpTableData : BaseData
	{
		public static AppData apdat_;
		
		// データ
		/** テーブル種別 */
		public int group_;
		/** レベル */
		public int level_;
		/** 必要経験値 */
		public int exp_;

		public LevelUpTableData ()
		{
		}

		public LevelUpTableData (string src)
		{
			Load (src);
		}

		/// <summary>
		/// Reads five columns in order: id, group, level, exp, flags.
		/// </summary>
		public new void Load (string src)
		{			
			if (apdat_ == null) {
				apdat_ = AppData.GetInstance ();
			}
			int i = 0;
			string[] array = StringUtil.Split (src, "\t");
			id_ = JInteger.ParseInt (array [i++]);
			group_ = JInteger.ParseInt (array [i++]);
			level_ = JInteger.ParseInt (array [i++]);
			exp_ = JInteger.ParseInt (array [i++]);
			flag_ = JInteger.ParseInt (array [i++]);
		}
	}
}
