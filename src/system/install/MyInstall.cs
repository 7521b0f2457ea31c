/*
 * A singleton that keeps two lists of partner package names. opened_ goes to and from the system
 * save through Load and Write; installed_ goes to and from the game save through LoadGame and
 * WriteGame. SetOpened and SetInstalled keep both lists free of duplicates. Both lists are stored
 * as a count followed by that many strings. An id is only an index into APPLI, so an id outside it
 * throws IndexOutOfRangeException.
 */
using System.Collections.Generic;
using bririlin.unity.util;
using java.io;

namespace system.install
{
	/// <summary>
	/// The partner applications the game introduces (InstallForm). The system save's block holds
	/// the ones the player was sent to the store for; the game save's block the ones found
	/// installed during that game.
	/// </summary>
	public class MyInstall
	{
		/// <summary>
		/// {package, name} of each partner application.
		/// </summary>
		private static readonly string[][] APPLI = new string[][]
		{
			new string[] { "net.welmelia.android.kairoland", "ｴｸｻﾝﾌﾟﾙ" },
		};
		private static MyInstall instance_;
		private List<string> opened_ = new List<string>();
		private List<string> installed_ = new List<string>();

		private MyInstall()
		{
		}

		public static MyInstall GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new MyInstall();
			}
			return instance_;
		}

		/// <summary>
		/// Empties both lists but leaves the save blocks untouched.
		/// </summary>
		public void Init()
		{
			opened_ = new List<string>();
			installed_ = new List<string>();
		}

		public string GetPackage(int id)
		{
			return APPLI[id][0];
		}

		public string GetName(int id)
		{
			return APPLI[id][1];
		}

		public void SetOpened(int id)
		{
			// Entries are package names, not ids, so saved entries still match if the order of
			// APPLI changes.
			if (!opened_.Contains(APPLI[id][0]))
			{
				opened_.Add(APPLI[id][0]);
			}
		}

		public bool CheckInstalled(int id)
		{
			return installed_.Contains(APPLI[id][0]);
		}

		public void SetInstalled(int id)
		{
			if (!installed_.Contains(APPLI[id][0]))
			{
				installed_.Add(APPLI[id][0]);
			}
		}

		public void Load(byte[] data)
		{
			opened_ = Read(data);
		}

		public byte[] Write()
		{
			return Write(opened_);
		}

		/// <summary>
		/// When take is false, the installed list is cleared; when it is true, the previous game's
		/// list is kept. opened_ is not touched here.
		/// </summary>
		public void NewGame(bool take)
		{
			if (!take)
			{
				installed_ = new List<string>();
			}
		}

		public void LoadGame(byte[] data)
		{
			installed_ = Read(data);
		}

		public byte[] WriteGame()
		{
			return Write(installed_);
		}

		private static List<string> Read(byte[] data)
		{
			List<string> list = new List<string>();
			// A null or empty block gives an empty list instead of a failed read.
			if (data == null || data.Length == 0)
			{
				return list;
			}
			ByteArrayInputStream stream = new ByteArrayInputStream(data);
			int n = StreamUtil.ReadInt(stream);
			for (int i = 0; i < n; i++)
			{
				list.Add(StreamUtil.ReadString(stream));
			}
			return list;
		}

		private static byte[] Write(List<string> list)
		{
			ByteArrayOutputStream os = new ByteArrayOutputStream();
			// Matches Read: for example, {"p", "q"} is written as the count 2 followed by "p" and
			// then "q".
			StreamUtil.WriteInt(os, list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				StreamUtil.WriteString(os, list[i]);
			}
			return os.ToByteArray();
		}
	}
}
