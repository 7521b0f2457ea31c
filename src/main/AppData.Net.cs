using bririlin.unity.io;
using bririlin.unity.system;

namespace main
{
	/// <summary>
	/// The game's own calls to the API host (GET, UTF-8 text replies, one value per line; line 0
	/// is the status, 0 for success). A failure throws and leaves its text in Http.
	/// </summary>
	public partial class AppData
	{
		private const string CGI_URL = "http://game-api.example/";

		/// <summary>
		/// Registers this install: uid is the player's id ("-1" for none yet), type the kind of
		/// install. Reply: status, then the latest version of the app.
		/// </summary>
		public byte[] CgiRegist(string uid, string type)
		{
			return Http.Connect(CGI_URL + "regist?uid=" + uid + "&type=" + type + "&version=" + VERSION, null, false);
		}

		/// <summary>
		/// The player's scores on the server: index lists the rankings ("0,1"). Reply: status,
		/// then the scores comma-separated in that order (empty for none).
		/// </summary>
		public byte[] CgiGetScore(string index)
		{
			string friendId = null;
			BririlinBase service = BririlinBase.GetInstance();
			if (service != null)
			{
				friendId = service.GetFriendId();
			}
			return Http.Connect(CGI_URL + "score?index=" + index + "&friendid=" + (friendId != null ? friendId : "-1") + "&version=" + VERSION, null, false);
		}
	}
}
