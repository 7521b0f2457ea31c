using System;
using System.Collections.Generic;
using System.Text;

namespace bririlin.unity.system
{
	/// <summary>
	/// One row of the service's game-data table: a player's (friend id) numbered record of named
	/// values ("v0" numbers, "s0" texts, "d0" bytes...). A record to write holds the values set
	/// with Add(key, value); a record to read names the keys wanted with Add(key) and is filled
	/// from the reply. On the wire a record is one line, "friendid=..&amp;number=..&amp;public=1&amp;key=value...",
	/// each value URL-encoded, bytes as base64, and the keys asked for as "keys=a,b,c".
	/// </summary>
	public class GameDataRecord
	{
		private int friendId_;
		private int number_;
		private bool public_;
		private List<string> keys_ = new List<string>();
		private Dictionary<string, string> values_ = new Dictionary<string, string>();

		/// <summary>
		/// The player's own record number; isPublic lets other players find and read it.
		/// </summary>
		public GameDataRecord(int number, bool isPublic)
			: this(0, number, isPublic)
		{
		}

		public GameDataRecord(int friendId, int number, bool isPublic)
		{
			friendId_ = friendId;
			number_ = number;
			public_ = isPublic;
		}

		/// <summary>
		/// Asks for key when the record is read.
		/// </summary>
		public void Add(string key)
		{
			keys_.Add(key);
		}

		public void Add(string key, long value)
		{
			values_[key] = value.ToString();
		}

		public void Add(string key, string value)
		{
			values_[key] = value != null ? value : string.Empty;
		}

		public void Add(string key, byte[] value)
		{
			values_[key] = value != null ? Convert.ToBase64String(value) : string.Empty;
		}

		public int GetFriendId()
		{
			return friendId_;
		}

		public int GetNumber()
		{
			return number_;
		}

		/// <summary>
		/// 0 when the record has no such value.
		/// </summary>
		public long GetValue(string key)
		{
			string v = GetString(key);
			return v == null || v.Length == 0 ? 0 : long.Parse(v);
		}

		/// <summary>
		/// null when the record has no such value.
		/// </summary>
		public string GetString(string key)
		{
			string v;
			return values_.TryGetValue(key, out v) ? v : null;
		}

		public byte[] GetData(string key)
		{
			string v = GetString(key);
			return v == null ? null : Convert.FromBase64String(v);
		}

		internal string ToLine()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("friendid=").Append(friendId_).Append("&number=").Append(number_).Append("&public=").Append(public_ ? 1 : 0);
			if (keys_.Count > 0)
			{
				sb.Append("&keys=").Append(BririlinBase.Enc(string.Join(",", keys_)));
			}
			foreach (KeyValuePair<string, string> e in values_)
			{
				sb.Append('&').Append(BririlinBase.Enc(e.Key)).Append('=').Append(BririlinBase.Enc(e.Value));
			}
			return sb.ToString();
		}

		internal static GameDataRecord Parse(string line)
		{
			Dictionary<string, string> values = BririlinBase.ParseQuery(line);
			string v;
			GameDataRecord record = new GameDataRecord(
				values.TryGetValue("friendid", out v) && v.Length > 0 ? int.Parse(v) : 0,
				values.TryGetValue("number", out v) && v.Length > 0 ? int.Parse(v) : 0,
				true);
			record.values_ = values;
			return record;
		}
	}
}
