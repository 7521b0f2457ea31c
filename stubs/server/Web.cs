// Stand-in backend, web half: the maker's web API on its two hosts (portal and API; the Host
// header is not looked at, the paths differ), a plain HTTP/1.1 server on 127.0.0.1. Each CGI
// answers in the format its caller parses (bririlin.unity.system.BririlinBase,
// system.friend.MyFriend, main.AppData.Net, system.billing.BillingManager); a failure is a status
// other than 200 whose body is the text the game shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace server
{
	public class Web
	{
		/// <summary>
		/// A reply other than 200.
		/// </summary>
		private class Failure : Exception
		{
			public readonly int status_;

			public Failure(int status, string text) : base(text)
			{
				status_ = status;
			}
		}

		private class Account
		{
			public string uid_;
			public string pass_;
			public long friendId_;
			public string country_;
		}

		/// <summary>
		/// A row of the game-data table: a player's numbered record of named values.
		/// </summary>
		private class GameRecord
		{
			public long friendId_;
			public int number_;
			public bool public_;
			public Dictionary<string, string> values_ = new Dictionary<string, string>();
		}

		private class Migration
		{
			public byte[] data_;
			public int state_;
		}

		private const int FRIEND_FIELDS = 42;

		private readonly object lock_ = new object();
		private readonly Random random_ = new Random();
		private readonly Dictionary<string, Account> accounts_ = new Dictionary<string, Account>();
		private long nextFriendId_ = 10000001;
		/// <summary>
		/// Friend records (the 42 fields of Friend.Set) by friend id, as registered.
		/// </summary>
		private readonly Dictionary<long, string[]> friends_ = new Dictionary<long, string[]>();
		/// <summary>
		/// relations_[a][b]: b as a sees it (1 friend, 2 b applied to a, 3 a applied to b).
		/// </summary>
		private readonly Dictionary<long, Dictionary<long, int>> relations_ = new Dictionary<long, Dictionary<long, int>>();
		/// <summary>
		/// battles_[a][b]: when b last called friend a into a battle (seconds), sent as a's view of b.
		/// </summary>
		private readonly Dictionary<long, Dictionary<long, long>> battles_ = new Dictionary<long, Dictionary<long, long>>();
		private readonly List<GameRecord> records_ = new List<GameRecord>();
		private readonly Dictionary<string, Migration> migrations_ = new Dictionary<string, Migration>();
		private readonly Dictionary<string, long> counters_ = new Dictionary<string, long>();
		private readonly List<string> purchases_ = new List<string>();
		/// <summary>
		/// Parts of a split body (Http.SPLIT_SIZE) received so far, by CGI and caller.
		/// </summary>
		private readonly Dictionary<string, byte[][]> splits_ = new Dictionary<string, byte[][]>();
		private int installs_;

		private TcpListener listener_;

		public int Listen(int port)
		{
			listener_ = new TcpListener(IPAddress.Loopback, port);
			listener_.Start();
			Thread thread = new Thread(Accept);
			thread.IsBackground = true;
			thread.Start();
			return ((IPEndPoint)listener_.LocalEndpoint).Port;
		}

		private void Accept()
		{
			while (true)
			{
				TcpClient client = listener_.AcceptTcpClient();
				ThreadPool.QueueUserWorkItem(delegate(object o) { Serve(client); });
			}
		}

		/// <summary>
		/// One request a connection: the head up to the blank line, a body of Content-Length
		/// bytes; the reply closes the connection.
		/// </summary>
		private void Serve(TcpClient client)
		{
			try
			{
				using (client)
				{
					NetworkStream stream = client.GetStream();
					MemoryStream head = new MemoryStream();
					byte[] buffer = new byte[8192];
					int end = -1;
					while (end < 0)
					{
						int n = stream.Read(buffer, 0, buffer.Length);
						if (n <= 0)
						{
							return;
						}
						head.Write(buffer, 0, n);
						end = IndexOf(head.GetBuffer(), (int)head.Length, "\r\n\r\n");
					}
					byte[] all = head.ToArray();
					string[] lines = Encoding.ASCII.GetString(all, 0, end).Split("\r\n");
					string[] request = lines[0].Split(' ');
					int length = 0;
					foreach (string line in lines.Skip(1))
					{
						int colon = line.IndexOf(':');
						if (colon > 0 && line.Substring(0, colon).Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
						{
							length = int.Parse(line.Substring(colon + 1).Trim());
						}
					}
					MemoryStream body = new MemoryStream();
					body.Write(all, end + 4, all.Length - end - 4);
					while (body.Length < length)
					{
						int n = stream.Read(buffer, 0, buffer.Length);
						if (n <= 0)
						{
							return;
						}
						body.Write(buffer, 0, n);
					}
					string target = request[1];
					int q = target.IndexOf('?');
					string path = (q < 0 ? target : target.Substring(0, q)).TrimStart('/');
					Dictionary<string, string> query = ParseQuery(q < 0 ? string.Empty : target.Substring(q + 1));
					int status = 200;
					byte[] reply;
					try
					{
						lock (lock_)
						{
							reply = Handle(path, query, body.ToArray());
						}
					}
					catch (Failure e)
					{
						status = e.status_;
						reply = Encoding.UTF8.GetBytes(e.Message);
					}
					catch (Exception e)
					{
						status = 400;
						reply = Encoding.UTF8.GetBytes(e.Message);
					}
					Console.WriteLine("[web] " + request[0] + " /" + path + " " + status);
					string answer = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Error") + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: "
						+ reply.Length + "\r\nConnection: close\r\n\r\n";
					byte[] h = Encoding.ASCII.GetBytes(answer);
					stream.Write(h, 0, h.Length);
					stream.Write(reply, 0, reply.Length);
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("[web] " + e.Message);
			}
		}

		private static int IndexOf(byte[] data, int length, string text)
		{
			for (int i = 0; i + text.Length <= length; i++)
			{
				int j = 0;
				while (j < text.Length && data[i + j] == text[j])
				{
					j++;
				}
				if (j == text.Length)
				{
					return i;
				}
			}
			return -1;
		}

		// ---------------------------------------------------------------- CGIs

		private byte[] Handle(string path, Dictionary<string, string> query, byte[] body)
		{
			// The friend and billing CGIs post their parameters as a form.
			if (path.StartsWith("friend/") || path.StartsWith("billing/"))
			{
				foreach (KeyValuePair<string, string> e in ParseQuery(Encoding.UTF8.GetString(body)))
				{
					query[e.Key] = e.Value;
				}
			}
			if (query.ContainsKey("splits"))
			{
				body = Join(path, query, body);
				if (body == null)
				{
					return new byte[0];
				}
			}
			switch (path)
			{
				case "service/start":
					return Text("latest=" + Settings.latest_);
				case "service/login":
					return Login(query);
				case "gamedata/write":
					WriteRecord(Caller(query), ParseQuery(Encoding.UTF8.GetString(body)));
					return new byte[0];
				case "gamedata/read":
					return ReadRecords(Caller(query), Encoding.UTF8.GetString(body));
				case "gamedata/search":
					return Search(query);
				case "gamedata/ranking":
					return Ranking(query);
				case "migration/start":
					return MigrationStart(body);
				case "migration/read":
					return MigrationRead(Get(query, "code"));
				case "migration/complete":
				case "migration/cancel":
				case "migration/state":
					return MigrationState(path.Substring(10), Get(query, "code"));
				case "counter/access":
					{
						string key = Get(query, "id") + "/" + Get(query, "name");
						long count;
						counters_.TryGetValue(key, out count);
						counters_[key] = count + long.Parse(Get(query, "count"));
						return Text("count=" + counters_[key]);
					}
				case "regist":
					installs_++;
					return Text("0\n" + Settings.latest_ + "\n");
				case "score":
					// No CGI uploads scores, so every ranking asked for is empty.
					return Text("0\n" + new string(',', Get(query, "index").Split(',').Length - 1) + "\n");
				case "friend/host_udp":
					return Text("127.0.0.1|" + Settings.udpPort_ + "|" + (Settings.maintenance_ ? 1 : 0));
				case "friend/host_tcp":
					return Text("127.0.0.1|" + Settings.tcpPort_ + "|" + (Settings.maintenance_ ? 1 : 0));
				case "friend/regist":
					return FriendRegist(Caller(query), Get(query, "data"));
				case "friend/list":
					{
						long me = Caller(query);
						return FriendLines(me, Relations(me).Keys);
					}
				case "friend/data":
					{
						long me = Caller(query);
						List<long> ids = new List<long>();
						foreach (string id in Get(query, "ids").Split(',', StringSplitOptions.RemoveEmptyEntries))
						{
							ids.Add(long.Parse(id.Trim()));
						}
						// The friend selection of a quest asks for the records of all friends: a call into battle
						// to each of them (a search by ID is of a non-friend and does not count).
						foreach (long id in ids.Where(i => Relations(me).GetValueOrDefault(i) == 1))
						{
							Of(battles_, id)[me] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
						}
						return FriendLines(me, ids);
					}
				case "friend/apply":
					return FriendApply(Caller(query), long.Parse(Get(query, "target")));
				case "friend/answer":
					return FriendAnswer(Caller(query), long.Parse(Get(query, "target")), Get(query, "accept") == "1");
				case "friend/remove":
					{
						long me = Caller(query);
						long target = long.Parse(Get(query, "target"));
						Relations(me).Remove(target);
						Relations(target).Remove(me);
						// Parting drops the calls into battle, or a friendship made again pays them again
						Of(battles_, me).Remove(target);
						Of(battles_, target).Remove(me);
						return new byte[0];
					}
				case "billing/regist":
					purchases_.Add(Caller(query) + "|" + Get(query, "order") + "|" + Get(query, "product"));
					return new byte[0];
				case "billing/gift":
					// Gifts are granted by the operator; the stand-in has none to give.
					Caller(query);
					return new byte[0];
			}
			throw new Failure(404, "not found: /" + path);
		}

		/// <summary>
		/// A part of a split body: null until the last part, then the whole body.
		/// </summary>
		private byte[] Join(string path, Dictionary<string, string> query, byte[] part)
		{
			int index = int.Parse(query["split"]);
			int count = int.Parse(query["splits"]);
			string key = path + "|" + Get(query, "uid") + "|" + Get(query, "friendid");
			byte[][] parts;
			if (index == 0 || !splits_.TryGetValue(key, out parts) || parts.Length != count)
			{
				parts = new byte[count][];
				splits_[key] = parts;
			}
			parts[index] = part;
			if (index < count - 1)
			{
				return null;
			}
			splits_.Remove(key);
			if (parts.Any(p => p == null))
			{
				throw new Failure(400, "missing part");
			}
			return parts.SelectMany(p => p).ToArray();
		}

		/// <summary>
		/// A new account (regist=1 and no uid), or the account uid with its password. An account
		/// this server has not seen (it keeps nothing between runs) is taken as sent.
		/// </summary>
		private byte[] Login(Dictionary<string, string> query)
		{
			string uid = Get(query, "uid");
			Account account;
			if (uid.Length == 0)
			{
				if (Get(query, "regist") != "1")
				{
					throw new Failure(403, "ログインに失敗しました。");
				}
				account = new Account();
				account.uid_ = RandomText(16);
				account.pass_ = RandomText(16);
				account.friendId_ = nextFriendId_++;
				accounts_[account.uid_] = account;
			}
			else if (accounts_.TryGetValue(uid, out account))
			{
				if (account.pass_ != Get(query, "pass"))
				{
					throw new Failure(403, "ログインに失敗しました。");
				}
			}
			else
			{
				account = new Account();
				account.uid_ = uid;
				account.pass_ = Get(query, "pass");
				long id;
				account.friendId_ = long.TryParse(Get(query, "friendid"), out id) ? id : nextFriendId_++;
				nextFriendId_ = Math.Max(nextFriendId_, account.friendId_ + 1);
				accounts_[uid] = account;
			}
			account.country_ = Get(query, "country");
			return Text("uid=" + Enc(account.uid_) + "&pass=" + Enc(account.pass_) + "&friendid=" + account.friendId_);
		}

		// ---------------------------------------------------------------- friends

		private byte[] FriendRegist(long me, string data)
		{
			string[] s = data.Split('|');
			if (s.Length != FRIEND_FIELDS)
			{
				throw new Failure(400, "bad record");
			}
			s[0] = me.ToString();
			friends_[me] = s;
			return new byte[0];
		}

		private Dictionary<long, int> Relations(long id)
		{
			return Of(relations_, id);
		}

		/// <summary>
		/// table[id], made empty the first time it is asked for.
		/// </summary>
		private static Dictionary<long, T> Of<T>(Dictionary<long, Dictionary<long, T>> table, long id)
		{
			Dictionary<long, T> r;
			if (!table.TryGetValue(id, out r))
			{
				r = new Dictionary<long, T>();
				table[id] = r;
			}
			return r;
		}

		/// <summary>
		/// The records of ids, one a line, with the relation as me sees each; an id never
		/// registered has the record of an account with nothing set.
		/// </summary>
		private byte[] FriendLines(long me, IEnumerable<long> ids)
		{
			StringBuilder sb = new StringBuilder();
			foreach (long id in ids)
			{
				string[] s;
				if (!friends_.TryGetValue(id, out s))
				{
					if (!accounts_.Values.Any(a => a.friendId_ == id))
					{
						continue;
					}
					s = Enumerable.Repeat("-1", FRIEND_FIELDS).ToArray();
					s[0] = id.ToString();
					s[1] = s[9] = s[12] = string.Empty;
					s[35] = s[36] = s[37] = s[38] = s[41] = "0";
				}
				s = (string[])s.Clone();
				int state;
				s[36] = (Relations(me).TryGetValue(id, out state) ? state : 0).ToString();
				long date;
				if (Of(battles_, me).TryGetValue(id, out date))
				{
					// The date of id's last call into battle, not yet taken (Friend.Set raises the bonus)
					s[38] = date.ToString();
					s[40] = "0";
				}
				sb.Append(string.Join("|", s)).Append('\n');
			}
			return Text(sb.ToString());
		}

		private byte[] FriendApply(long me, long target)
		{
			if (target == me || !friends_.ContainsKey(target))
			{
				throw new Failure(404, "フレンドが見つかりません。");
			}
			int state;
			Relations(me).TryGetValue(target, out state);
			if (state == 2 || state == 1)
			{
				// The other one applied first: both are friends now.
				Relations(me)[target] = 1;
				Relations(target)[me] = 1;
			}
			else
			{
				Relations(me)[target] = 3;
				Relations(target)[me] = 2;
			}
			return new byte[0];
		}

		private byte[] FriendAnswer(long me, long target, bool accept)
		{
			int state;
			if (!Relations(me).TryGetValue(target, out state) || state != 2)
			{
				throw new Failure(404, "申請が見つかりません。");
			}
			if (accept)
			{
				Relations(me)[target] = 1;
				Relations(target)[me] = 1;
			}
			else
			{
				Relations(me).Remove(target);
				Relations(target).Remove(me);
			}
			return new byte[0];
		}

		// ---------------------------------------------------------------- game data

		private GameRecord FindRecord(long friendId, int number)
		{
			return records_.Find(r => r.friendId_ == friendId && r.number_ == number);
		}

		/// <summary>
		/// The caller's record (friendid 0 or the caller's own): the values set in it.
		/// </summary>
		private void WriteRecord(long me, Dictionary<string, string> line)
		{
			int number = int.Parse(Get(line, "number"));
			GameRecord record = FindRecord(me, number);
			if (record == null)
			{
				record = new GameRecord();
				record.friendId_ = me;
				record.number_ = number;
				records_.Add(record);
			}
			record.public_ = Get(line, "public") == "1";
			foreach (KeyValuePair<string, string> e in line)
			{
				if (e.Key != "friendid" && e.Key != "number" && e.Key != "public" && e.Key != "keys")
				{
					record.values_[e.Key] = e.Value;
				}
			}
		}

		/// <summary>
		/// A value of a record: its own, or one the server keeps beside it (the player's
		/// country, friend name and whether a friend record is registered); null for none.
		/// </summary>
		private string Column(GameRecord r, string key)
		{
			switch (key)
			{
				case "friendid": return r.friendId_.ToString();
				case "number": return r.number_.ToString();
				case "country":
					{
						Account a = accounts_.Values.FirstOrDefault(x => x.friendId_ == r.friendId_);
						return a != null ? a.country_ : null;
					}
				case "t_user.name":
					{
						string[] s;
						return friends_.TryGetValue(r.friendId_, out s) ? WebUtility.UrlDecode(s[1]) : null;
					}
				case "reg_friend": return friends_.ContainsKey(r.friendId_) ? "1" : "0";
			}
			string v;
			return r.values_.TryGetValue(key, out v) ? v : null;
		}

		private string RecordLine(GameRecord r, IEnumerable<string> keys, string extra)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("friendid=").Append(r.friendId_).Append("&number=").Append(r.number_);
			foreach (string key in keys)
			{
				string v = Column(r, key);
				if (key != "friendid" && key != "number" && v != null)
				{
					sb.Append('&').Append(Enc(key)).Append('=').Append(Enc(v));
				}
			}
			return sb.Append(extra).Append('\n').ToString();
		}

		/// <summary>
		/// Each line asks for one record by friendid (0 for the caller's) and number, with the keys
		/// wanted (all when none); another player's record only when public.
		/// </summary>
		private byte[] ReadRecords(long me, string lines)
		{
			StringBuilder sb = new StringBuilder();
			foreach (string line in lines.Split('\n', StringSplitOptions.RemoveEmptyEntries))
			{
				Dictionary<string, string> q = ParseQuery(line);
				long id = long.Parse(Get(q, "friendid"));
				GameRecord r = FindRecord(id == 0 ? me : id, int.Parse(Get(q, "number")));
				if (r == null || (!r.public_ && r.friendId_ != me))
				{
					continue;
				}
				string keys = Get(q, "keys");
				sb.Append(RecordLine(r, keys.Length > 0 ? List(keys) : r.values_.Keys.ToList(), string.Empty));
			}
			return Text(sb.ToString());
		}

		/// <summary>
		/// The public records meeting where ("key=value, ..."); a condition on a value the server
		/// does not keep (pid, ban) holds.
		/// </summary>
		private List<GameRecord> Where(string where)
		{
			List<GameRecord> rows = new List<GameRecord>();
			foreach (GameRecord r in records_)
			{
				bool ok = r.public_;
				foreach (string cond in List(where))
				{
					int eq = cond.IndexOf('=');
					string v = eq < 0 ? null : Column(r, cond.Substring(0, eq).Trim());
					ok &= v == null || v == cond.Substring(eq + 1).Trim();
				}
				if (ok)
				{
					rows.Add(r);
				}
			}
			return rows;
		}

		private long Key(GameRecord r, string key)
		{
			long v;
			return long.TryParse(Column(r, key), out v) ? v : 0;
		}

		/// <summary>
		/// Records with key in min..max, nearest to value first: at most limit[0] at or below
		/// value and limit[1] above it.
		/// </summary>
		private byte[] Search(Dictionary<string, string> q)
		{
			string key = Get(q, "key");
			long value = long.Parse(Get(q, "value"));
			long min = long.Parse(Get(q, "min"));
			long max = long.Parse(Get(q, "max"));
			string[] limit = Get(q, "limit").Split(',');
			List<GameRecord> rows = Where(Get(q, "where")).FindAll(r => Key(r, key) >= min && Key(r, key) <= max);
			IEnumerable<GameRecord> below = rows.Where(r => Key(r, key) <= value).OrderByDescending(r => Key(r, key)).Take(int.Parse(limit[0]));
			IEnumerable<GameRecord> above = rows.Where(r => Key(r, key) > value).OrderBy(r => Key(r, key)).Take(int.Parse(limit[limit.Length - 1]));
			StringBuilder sb = new StringBuilder();
			foreach (GameRecord r in below.Concat(above).OrderBy(r => Math.Abs(Key(r, key) - value)))
			{
				sb.Append(RecordLine(r, List(Get(q, "values")), string.Empty));
			}
			return Text(sb.ToString());
		}

		/// <summary>
		/// Records ranked by key, highest first (order "asc": lowest first), equal keys sharing a
		/// rank: list 0 the top limit, list 1 (around=1) the target's records.
		/// </summary>
		private byte[] Ranking(Dictionary<string, string> q)
		{
			string key = Get(q, "key");
			List<GameRecord> rows = Where(Get(q, "where"));
			rows = Get(q, "order").Equals("asc", StringComparison.OrdinalIgnoreCase) ? rows.OrderBy(r => Key(r, key)).ToList() : rows.OrderByDescending(r => Key(r, key)).ToList();
			int[] rank = new int[rows.Count];
			for (int i = 0; i < rows.Count; i++)
			{
				rank[i] = i > 0 && Key(rows[i], key) == Key(rows[i - 1], key) ? rank[i - 1] : i + 1;
			}
			List<string> values = List(Get(q, "values"));
			StringBuilder sb = new StringBuilder();
			int top = int.Parse(Get(q, "limit"));
			for (int i = 0; i < rows.Count && i < top; i++)
			{
				sb.Append(RecordLine(rows[i], values, "&list=0&_rank=" + rank[i]));
			}
			if (Get(q, "around") == "1")
			{
				for (int i = 0; i < rows.Count; i++)
				{
					if (rows[i].friendId_.ToString() == Get(q, "target"))
					{
						sb.Append(RecordLine(rows[i], values, "&list=1&_rank=" + rank[i]));
					}
				}
			}
			return Text(sb.ToString());
		}

		// ---------------------------------------------------------------- migration

		/// <summary>
		/// Keeps the data under a new eight-digit code (state 0: waiting).
		/// </summary>
		private byte[] MigrationStart(byte[] data)
		{
			string code;
			do
			{
				code = random_.Next(10000000, 100000000).ToString();
			}
			while (migrations_.ContainsKey(code));
			Migration m = new Migration();
			m.data_ = data;
			migrations_[code] = m;
			return Text("code=" + code);
		}

		private byte[] MigrationRead(string code)
		{
			Migration m;
			if (!migrations_.TryGetValue(code, out m) || m.state_ != 0)
			{
				throw new Failure(404, "ﾃﾞｰﾀｺｰﾄﾞが正しくありません。");
			}
			return m.data_;
		}

		/// <summary>
		/// complete: the data arrived (state 1); cancel: withdrawn while waiting (state -1); state:
		/// as it is. An unknown code is -1.
		/// </summary>
		private byte[] MigrationState(string cgi, string code)
		{
			Migration m;
			if (!migrations_.TryGetValue(code, out m))
			{
				if (cgi == "complete")
				{
					throw new Failure(404, "ﾃﾞｰﾀｺｰﾄﾞが正しくありません。");
				}
				return Text("state=-1");
			}
			if (cgi == "complete" && m.state_ == 0)
			{
				m.state_ = 1;
			}
			else if (cgi == "cancel" && m.state_ == 0)
			{
				m.state_ = -1;
				m.data_ = null;
			}
			return Text("state=" + m.state_);
		}

		// ---------------------------------------------------------------- helpers

		/// <summary>
		/// The caller's friend id; the friend, billing and game-data CGIs need one.
		/// </summary>
		private static long Caller(Dictionary<string, string> query)
		{
			long id;
			if (!long.TryParse(Get(query, "friendid"), out id))
			{
				throw new Failure(403, "ログインしていません。");
			}
			return id;
		}

		private static string Get(Dictionary<string, string> query, string key)
		{
			string v;
			return query.TryGetValue(key, out v) ? v : string.Empty;
		}

		private static List<string> List(string text)
		{
			return text.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
		}

		private static Dictionary<string, string> ParseQuery(string text)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach (string pair in text.Trim().Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				values[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return values;
		}

		private static string Enc(string text)
		{
			return WebUtility.UrlEncode(text);
		}

		private static byte[] Text(string text)
		{
			return Encoding.UTF8.GetBytes(text);
		}

		private string RandomText(int length)
		{
			const string chars = "0123456789abcdef";
			char[] c = new char[length];
			for (int i = 0; i < length; i++)
			{
				c[i] = chars[random_.Next(chars.Length)];
			}
			return new string(c);
		}
	}
}
