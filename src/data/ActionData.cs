/*
 * Parses one tab-separated master row into an action record, reading the id, icon, state, text and
 * flag columns in that order, and caches the AppData singleton on first load. The stream methods
 * are empty, so nothing about an action is saved.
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
	/**
	 * アクションデータ
	 */
	public class ActionData:BaseData
	{
		static public AppData apdat_;
		public int icon_;
		public int state_;
		public string text_;

		public ActionData()
		{
		}

		public ActionData(string src)
		{
			Load(src);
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
			icon_ = JInteger.ParseInt(sp[n++]);
			state_ = JInteger.ParseInt(sp[n++]);
			text_ = sp[n++];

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
