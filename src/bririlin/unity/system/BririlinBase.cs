using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using bririlin.common.cfg;
using bririlin.unity.io;
using bririlin.unity.native;
using bririlin.unity.util;
using java.io;
using java.lang;

namespace bririlin.unity.system
{
	/// <summary>
	/// The maker's service for one app (base of the game's system.BririlinService): the web API
	/// on the service's two hosts (the portal for service start and login, the API host for game
	/// data, data migration and the access counter), the login state, and the service's own block
	/// of the system save with the blocks of the game's managers in it.
	///
	/// Order of the hooks: Init calls OnInit, then OnLoad (the saved blocks, when there are any);
	/// Start gets the latest version and logs in, then calls OnStart; every web call of this class
	/// calls Connected after its reply; Write (the system save) calls OnWrite; NewGame calls
	/// OnNewGame; LoadGame calls OnLoadGame; WriteGame calls OnSaveGameBegin, then OnWriteGame.
	/// Save is called whenever the service's own state changed; the game's override writes the
	/// system save, which takes Write() into its byte block.
	///
	/// Web calls: GET (no body) or POST (body) of http://host/cgi?query, where the query always
	/// carries version, package, country and, once known, uid, pass and friendid. Replies are
	/// UTF-8 text, "key=value&amp;..." (URL-encoded values), one line per record where there are
	/// several; a status other than 200 is an error whose body is the text shown (see Http).
	/// </summary>
	public class BririlinBase
	{
		/// <summary>
		/// Gives the bytes to back up, or null when there is nothing to back up.
		/// </summary>
		public delegate byte[] BackupMethod();

		/// <summary>
		/// Countries where the app is not distributed, so that an install there is a copy from
		/// elsewhere.
		/// </summary>
		private static readonly string[] ILLEGAL_COUNTRIES = new string[] { "CN" };

		/// <summary>
		/// Package id the app is published under.
		/// </summary>
		private const string PACKAGE_NAME = "com.example.game";

		protected static BririlinBase instance_;

		protected int appliVersion_;
		protected bool login_;
		protected bool start_;

		private bool init_;
		private string portalHost_;
		private string apiHost_;
		private int flags_;
		private bool debug_;
		private int latestVersion_;
		private int startCount_;
		private string userId_;
		private string password_;
		private string friendId_;
		private BackupMethod backup_;

		[ThreadStatic]
		private static bool inConnected_;

		public static BririlinBase GetInstance()
		{
			return instance_;
		}

		/// <summary>
		/// appliVersion is this build's version, compared with the latest one the portal gives;
		/// data is the service's block of the system save (null or empty on a first start); flags
		/// are the Check flags of this build (which blocks its saves hold); debug logs each call.
		/// </summary>
		public void Init(int appliVersion, string portalHost, string apiHost, byte[] data, int flags, bool debug)
		{
			appliVersion_ = appliVersion;
			portalHost_ = portalHost;
			apiHost_ = apiHost;
			flags_ = flags;
			debug_ = debug;
			login_ = false;
			userId_ = null;
			password_ = null;
			friendId_ = null;
			startCount_ = 0;
			OnInit();
			if (data != null && data.Length > 0)
			{
				// The blocks are read with the flags the save was written with; the flags of
				// this build are added back afterwards.
				int current = flags_;
				ByteArrayInputStream stream = new ByteArrayInputStream(data);
				Dictionary<string, string> head = ParseQuery(Encoding.UTF8.GetString(StreamUtil.Read(stream, true)));
				flags_ = GetInt(head, "flags");
				startCount_ = GetInt(head, "count");
				userId_ = GetText(head, "uid");
				password_ = GetText(head, "pass");
				friendId_ = GetText(head, "friendid");
				OnLoad(stream);
				stream.Close();
				flags_ |= current;
			}
			init_ = true;
		}

		public bool IsInit()
		{
			return init_;
		}

		/// <summary>
		/// Service start, once per run after Init: the latest version from the portal (throws
		/// when the portal cannot be reached), the start count, a login (a failure leaves the
		/// player logged out), then OnStart.
		/// </summary>
		public void Start()
		{
			Dictionary<string, string> info = ParseQuery(Encoding.UTF8.GetString(Connect(portalHost_, "service/start", null, false)));
			latestVersion_ = GetInt(info, "latest");
			startCount_++;
			try
			{
				ConnectLogin(true, false);
			}
			catch (System.Exception e)
			{
				if (Config.PRINT)
				{
					Log.Info(e);
				}
			}
			Save();
			OnStart();
			start_ = true;
		}

		/// <summary>
		/// Called once a frame by the host while the app runs; the base has nothing to do there.
		/// </summary>
		public virtual void Update()
		{
		}

		/// <summary>
		/// Called when the app ends: hands the backup method's bytes to the device's backup (the
		/// "backup" preference).
		/// </summary>
		public virtual void Finish()
		{
			if (backup_ != null)
			{
				try
				{
					byte[] data = backup_();
					if (data != null)
					{
						BririlinPlugin.SetPreference("backup", data);
					}
				}
				catch (System.Exception e)
				{
					if (Config.PRINT)
					{
						Log.Info(e);
					}
				}
			}
			start_ = false;
		}

		/// <summary>
		/// After the system save was replaced (data migration): the service is initialised again
		/// from the new save by the next Init, and logs in again with the account it holds.
		/// </summary>
		public void Reboot()
		{
			init_ = false;
			login_ = false;
		}

		public void SetBackupMethod(BackupMethod method)
		{
			backup_ = method;
		}

		public int GetAppliVersion()
		{
			return appliVersion_;
		}

		public int GetLatestVersion()
		{
			return latestVersion_;
		}

		/// <summary>
		/// How many times the service was started on this save, this run included.
		/// </summary>
		public int GetStartCount()
		{
			return startCount_;
		}

		public bool IsLogin()
		{
			return login_;
		}

		/// <summary>
		/// The player's friend id given by the first login; null before it.
		/// </summary>
		public string GetFriendId()
		{
			return friendId_;
		}

		public bool Check(int flag)
		{
			return (flags_ & flag) != 0;
		}

		public void SetFlag(int flag, bool on)
		{
			if (on)
			{
				flags_ |= flag;
			}
			else
			{
				flags_ &= ~flag;
			}
		}

		/// <summary>
		/// The device is in a country where the app is not distributed, or reports none.
		/// </summary>
		public bool IsIllegalCountry()
		{
			string country = BririlinPlugin.GetCountry();
			if (country == null || country.Length != 2)
			{
				return true;
			}
			foreach (string c in ILLEGAL_COUNTRIES)
			{
				if (c.Equals(country.ToUpperInvariant()))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The package installed on the device is not the one this app is published as (a
		/// repackaged copy).
		/// </summary>
		public bool IsIllegalPackage()
		{
			string installed = BririlinPlugin.GetPackageName();
			return installed == null || !installed.Equals(PACKAGE_NAME);
		}

		// ---------------------------------------------------------------- saves

		/// <summary>
		/// The service's block of the system save: its own values, then OnWrite's blocks.
		/// </summary>
		public byte[] Write()
		{
			ByteArrayOutputStream os = new ByteArrayOutputStream();
			StringBuilder head = new StringBuilder();
			head.Append("flags=").Append(flags_).Append("&count=").Append(startCount_);
			if (userId_ != null)
			{
				head.Append("&uid=").Append(Enc(userId_)).Append("&pass=").Append(Enc(password_));
			}
			if (friendId_ != null)
			{
				head.Append("&friendid=").Append(Enc(friendId_));
			}
			StreamUtil.Write(os, Encoding.UTF8.GetBytes(head.ToString()), true);
			OnWrite(os);
			byte[] data = os.ToByteArray();
			os.Close();
			return data;
		}

		/// <summary>
		/// A new game: take tells whether the managers carry their game data over.
		/// </summary>
		public void NewGame(bool take)
		{
			OnNewGame(take);
		}

		/// <summary>
		/// The service's block of a game save, as WriteGame gave it.
		/// </summary>
		public void LoadGame(byte[] data)
		{
			if (data == null || data.Length == 0)
			{
				return;
			}
			ByteArrayInputStream stream = new ByteArrayInputStream(data);
			OnLoadGame(stream);
			stream.Close();
		}

		public byte[] WriteGame()
		{
			OnSaveGameBegin();
			ByteArrayOutputStream os = new ByteArrayOutputStream();
			OnWriteGame(os);
			byte[] data = os.ToByteArray();
			os.Close();
			return data;
		}

		public virtual void Save()
		{
		}

		public virtual void SaveAll()
		{
		}

		// ---------------------------------------------------------------- web calls

		/// <summary>
		/// Logs in with the account of this save; with regist, a save without one gets a new
		/// account first. force logs in again when already logged in. Reply: uid, pass, friendid.
		/// </summary>
		public bool ConnectLogin(bool regist, bool force)
		{
			if (login_ && !force)
			{
				return true;
			}
			if (userId_ == null && !regist)
			{
				return false;
			}
			Dictionary<string, string> ret = ParseQuery(Encoding.UTF8.GetString(Connect(portalHost_, "service/login" + (userId_ == null ? "?regist=1" : string.Empty), null, false)));
			string uid = GetText(ret, "uid");
			if (uid == null)
			{
				throw new System.Exception(Language.LT("ログインに失敗しました。"));
			}
			userId_ = uid;
			password_ = GetText(ret, "pass");
			friendId_ = GetText(ret, "friendid");
			login_ = true;
			Save();
			return true;
		}

		/// <summary>
		/// Writes the player's record (the values set in it).
		/// </summary>
		public void ConnectGameData(GameDataRecord record)
		{
			Connect("gamedata/write", Encoding.UTF8.GetBytes(record.ToLine()), true);
		}

		/// <summary>
		/// Reads the keys asked for in each record (posted one a line); the reply has the
		/// records read, one a line.
		/// </summary>
		public GameDataRecord[] ConnectGameData(GameDataRecord[] records)
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameDataRecord r in records)
			{
				sb.Append(r.ToLine()).Append('\n');
			}
			return ParseRecords(Connect("gamedata/read", Encoding.UTF8.GetBytes(sb.ToString()), true));
		}

		/// <summary>
		/// Records matching where ("key=value, ..."), with key between min and max, nearest to
		/// value first; values names the keys returned, limit the counts below and above value
		/// ("50,50"); order and mode are passed on as they are.
		/// </summary>
		public GameDataRecord[] ConnectGameDataSearch(string values, string where, string order, string key, int value, int min, int max, string limit, int mode)
		{
			string cgi = "gamedata/search?values=" + Enc(values) + "&where=" + Enc(where) + "&order=" + Enc(order) + "&key=" + Enc(key)
				+ "&value=" + value + "&min=" + min + "&max=" + max + "&limit=" + Enc(limit) + "&mode=" + mode;
			return ParseRecords(Connect(cgi, null, false));
		}

		/// <summary>
		/// Ranking by key of the records matching where: list 0 the top limit records, list 1
		/// (with around) the record of friendId with its rank. Each reply line carries its list
		/// in "list" and the rank in "_rank".
		/// </summary>
		public GameDataRecord[][] ConnectGameDataRanking(string friendId, string values, string where, string key, string limit, bool around, string order)
		{
			string cgi = "gamedata/ranking?target=" + Enc(friendId) + "&values=" + Enc(values) + "&where=" + Enc(where) + "&key=" + Enc(key)
				+ "&limit=" + Enc(limit) + "&around=" + (around ? 1 : 0) + "&order=" + Enc(order);
			GameDataRecord[] records = ParseRecords(Connect(cgi, null, false));
			List<GameDataRecord>[] lists = new List<GameDataRecord>[around ? 2 : 1];
			for (int i = 0; i < lists.Length; i++)
			{
				lists[i] = new List<GameDataRecord>();
			}
			foreach (GameDataRecord r in records)
			{
				int list = (int)r.GetValue("list");
				if (list >= 0 && list < lists.Length)
				{
					lists[list].Add(r);
				}
			}
			GameDataRecord[][] ret = new GameDataRecord[lists.Length][];
			for (int i = 0; i < lists.Length; i++)
			{
				ret[i] = lists[i].ToArray();
			}
			return ret;
		}

		/// <summary>
		/// Uploads data to move to another device; reply: the data code ("code") the other device
		/// enters.
		/// </summary>
		public string ConnectMigrationStart(byte[] data)
		{
			string code = GetText(ParseQuery(Encoding.UTF8.GetString(Connect("migration/start", data, true))), "code");
			if (code == null)
			{
				throw new System.Exception(Language.LT("データの移行に失敗しました。"));
			}
			return code;
		}

		/// <summary>
		/// The data uploaded under code, as it was uploaded.
		/// </summary>
		public byte[] ConnectMigrationRead(string code)
		{
			return Connect("migration/read?code=" + Enc(code), null, false);
		}

		/// <summary>
		/// Tells the server that the data of code arrived.
		/// </summary>
		public void ConnectMigrationComplete(string code)
		{
			Connect("migration/complete?code=" + Enc(code), null, false);
		}

		/// <summary>
		/// Withdraws the upload of code; reply: its state ("state").
		/// </summary>
		public int ConnectMigrationCancel(string code)
		{
			return GetInt(ParseQuery(Encoding.UTF8.GetString(Connect("migration/cancel?code=" + Enc(code), null, false))), "state");
		}

		/// <summary>
		/// State of the upload of code ("state": the server's number, kept by the title screen).
		/// </summary>
		public int ConnectMigrationState(string code)
		{
			return GetInt(ParseQuery(Encoding.UTF8.GetString(Connect("migration/state?code=" + Enc(code), null, false))), "state");
		}

		/// <summary>
		/// Adds count to the counter id/name; with thread, on a thread of its own, errors
		/// dropped.
		/// </summary>
		public void AccessCounter(int id, string name, int count, bool thread)
		{
			string cgi = "counter/access?id=" + id + "&name=" + Enc(name) + "&count=" + count;
			if (!thread)
			{
				Connect(cgi, null, false);
				return;
			}
			new JThread(delegate()
			{
				try
				{
					Connect(cgi, null, false);
				}
				catch (System.Exception e)
				{
					if (Config.PRINT)
					{
						Log.Info(e);
					}
				}
			}).Start();
		}

		/// <summary>
		/// A call on the API host.
		/// </summary>
		protected byte[] Connect(string cgi, byte[] send, bool split)
		{
			return Connect(apiHost_, cgi, send, split);
		}

		private byte[] Connect(string host, string cgi, byte[] send, bool split)
		{
			StringBuilder url = new StringBuilder();
			url.Append("http://").Append(host).Append('/').Append(cgi).Append(cgi.IndexOf('?') < 0 ? '?' : '&');
			url.Append("version=").Append(appliVersion_);
			url.Append("&package=").Append(Enc(BririlinPlugin.GetPackageName()));
			url.Append("&country=").Append(Enc(BririlinPlugin.GetCountry()));
			if (userId_ != null)
			{
				url.Append("&uid=").Append(Enc(userId_)).Append("&pass=").Append(Enc(password_));
			}
			if (friendId_ != null)
			{
				url.Append("&friendid=").Append(Enc(friendId_));
			}
			byte[] ret = Http.Connect(url.ToString(), send, split);
			// A call made from inside Connected does not call it again.
			if (!inConnected_)
			{
				inConnected_ = true;
				try
				{
					Connected(cgi, send, split);
				}
				finally
				{
					inConnected_ = false;
				}
			}
			return ret;
		}

		// ---------------------------------------------------------------- hooks

		protected virtual void OnInit()
		{
		}

		public virtual void OnStart()
		{
		}

		protected virtual void Connected(string cgi, byte[] send, bool split)
		{
			if (debug_)
			{
				Log.Info("connected " + cgi);
			}
		}

		protected virtual void OnLoad(InputStream stream)
		{
		}

		protected virtual void OnWrite(OutputStream os)
		{
		}

		protected virtual void OnNewGame(bool take)
		{
		}

		protected virtual void OnLoadGame(InputStream stream)
		{
		}

		protected virtual void OnWriteGame(OutputStream os)
		{
		}

		public virtual void OnSaveGameBegin()
		{
		}

		// ---------------------------------------------------------------- reply format

		internal static string Enc(string text)
		{
			return text == null ? string.Empty : WebUtility.UrlEncode(text);
		}

		internal static Dictionary<string, string> ParseQuery(string line)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach (string pair in line.Trim().Split('&'))
			{
				if (pair.Length == 0)
				{
					continue;
				}
				int eq = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				values[key] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return values;
		}

		private static GameDataRecord[] ParseRecords(byte[] reply)
		{
			List<GameDataRecord> records = new List<GameDataRecord>();
			foreach (string line in Encoding.UTF8.GetString(reply).Split('\n'))
			{
				if (line.Trim().Length > 0)
				{
					records.Add(GameDataRecord.Parse(line));
				}
			}
			return records.ToArray();
		}

		private static string GetText(Dictionary<string, string> values, string key)
		{
			string v;
			return values.TryGetValue(key, out v) && v.Length > 0 ? v : null;
		}

		private static int GetInt(Dictionary<string, string> values, string key)
		{
			string v = GetText(values, key);
			return v == null ? 0 : int.Parse(v.Trim());
		}
	}
}
