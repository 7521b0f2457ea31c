/*
 * Terrain chip conversion record. One tab-separated row gives a chip number, eight integer-array
 * columns and a flag value. NewGame and the stream methods are empty, so nothing is reset or
 * saved.
 */
using System;

using bririlin.unity.ui;
using java.lang;
using java.io;

using bririlin.unity.util;
using java.util;
using main;

namespace data
{
	/// <summary>
	/// 地形置換データ
	/// </summary>
	public class ChipConvData:BaseData
	{
		static public AppData apdat_;

		public int chip_;
		public int[] chipD_;
		public int[] chipE_;
		public int[] chipF_;
		public int[] chipG_;
		public int[] chipH_;
		public int[] chipI_;
		public int[] chipJ_;
		public int[] chipK_;

		public ChipConvData()
		{
		}

		public ChipConvData(int id, string src)
		{
			// Load overwrites this id with the row's first column, so the row wins; for example,
			// ChipConvData(5, "7\t...") ends with id_ 7.
			id_ = id;
			Load(src);
		}


		/// ニューゲーム初期化
		public void NewGame()
		{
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
			int n=0;
			string[] sp = StringUtil.Split(src, "\t");
			id_ = JInteger.ParseInt(sp[n++]);//=no
			chip_ = JInteger.ParseInt(sp[n++]);
			chipD_ = AppData.GetIntArray(sp[n++]);
			chipE_ = AppData.GetIntArray(sp[n++]);
			chipF_ = AppData.GetIntArray(sp[n++]);
			chipG_ = AppData.GetIntArray(sp[n++]);
			chipH_ = AppData.GetIntArray(sp[n++]);
			chipI_ = AppData.GetIntArray(sp[n++]);
			chipJ_ = AppData.GetIntArray(sp[n++]);
			chipK_ = AppData.GetIntArray(sp[n++]);
			flag_ = JInteger.ParseInt(sp[n++]);
			
		}

		public void Serialize(OutputStream os)
		{
		}
		
		public void Deserialize(InputStream stream)
		{
		}
	}
}
