/*
 * Holds hint message rows and one shared pick: Randomize chooses an index across AppData.hintData_
 * and GetText returns that row's text.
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

	/// <summary>
	/// ゲーム中のメッセージ を保存するクラス
	/// </summary>
	public class HintData : BaseData
	{
		public static AppData apdat_;

		public string text_;

		/// <summary>
		/// Starts at 0, so GetText before any Randomize returns the first hint.
		/// </summary>
		private static int _hint_index;

		public HintData()
		{
		}

		public HintData(string src)
		{
			this.Load(src);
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
			this.text_ = data[num++];
			this.flag_ = JInteger.ParseInt(data[num++]);
		}

		/// <summary>
		/// Hints carry no save state, so nothing is written or read.
		/// </summary>
		public void Serialize(OutputStream os)
		{
		}

		public void Deserialize(InputStream stream)
		{
		}

		public static string GetText()
		{
			return apdat_.hintData_[_hint_index].text_;
		}

		public static void Randomize()
		{
			_hint_index = AppData.Random(apdat_.hintData_.Length);
		}
	}
}
