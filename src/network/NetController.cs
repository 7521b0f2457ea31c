/*
 * Runs the client side of online play on top of ANetworkClient: lobby registration, friend
 * presence, chat, quest matching and in-quest battle sync. Outgoing requests are built as Command
 * objects. They are sent either with SendCommandSequence, after which the caller checks fields the
 * reply handler has set, or with SendReliableCommand. Battle events are queued by the Push methods
 * and flushed in batches from PreUpdate. Each incoming reply goes through ProcessingCommand, which
 * dispatches on the command id and updates shared state: lobbyId_, lobbyList_, the matching and
 * quest fields, the chat lists and the Human objects in AppData.humans_. Remote players are found
 * by friend id or quest human id, and per-human sequence numbers drop stale packets.
 */
namespace network
{
	#region USINGS
	using java.lang;
	using java.util;
	using bririlin.unity.math;
	using bririlin.unity.util;
	using main;
	using network.socket;
	using data;
	using game;
	using surface;
	using form;
	#endregion
	
	/// <summary>
	/// オンライン通信（広場・フレンド・チャット・マッチング・クエスト）を制御する
	/// </summary>
	public class NetController : ANetworkClient
	{
		#region フィールド
		/// <summary>シングルトンを実現するためのインスタンス</summary>
		protected static NetController	 instance_ = null;
		
		/// <summary>ゲームデータ</summary>
		AppData apdat_;
		
		/// <summary>ロビーID。サーバー側で指定する。</summary>
		protected short lobbyId_ = -1;
		
		/// <summary>ユーザー情報を登録済みかどうか</summary>
		protected bool registedUserInfo_;
		
		/// <summary>ロビー広場一覧</summary>
		public Vector<int[]> lobbyList_;
		
		/// <summary>マッチングID</summary>
		int matchingId_;
		
		/// <summary>マッチング状態</summary>
		int matchingState_;
		
		/// <summary>マッチング状態：なし</summary>
		public const int MATCHINGSTATE_NONE = 0;
		
		/// <summary>マッチング状態：開始</summary>
		public const int MATCHINGSTATE_START_MATCHING = 0;
		
		/// <summary>マッチング状態：開始</summary>
		public const int MATCHINGSTATE_MATCHING = 1;
		
		/// <summary>マッチング状態：中止</summary>
		public const int MATCHINGSTATE_CANCEL = 2;
		
		/// <summary>マッチング状態：中止完了</summary>
		public const int MATCHINGSTATE_CANCEL_COMPLETE = 3;
		
		/// <summary>マッチング状態：終了</summary>
		public const int MATCHINGSTATE_FINISH = 4;
		
		/// <summary>マッチング状態：クエスト残り時間で選択できる時間がなくなったとき</summary>
		public const int MATCHINGSTATE_TIMEOUT = 9;
		
		/// <summary>マッチング状態：マッチング失敗</summary>
		public const int MATCHINGSTATE_FAILED = 10;
		
		/// <summary>フレンドID一覧</summary>
		long[] questFriendIds_;
		
		/// <summary>クエスト状態</summary>
		int questState_;
		
		/// <summary>クエスト状態：用意</summary>
		public const int QUESTSTATE_PREPARE = 0;
		
		/// <summary>クエスト状態：準備完了</summary>
		public const int QUESTSTATE_READY = 1;
		
		/// <summary>クエスト状態：クエスト開始</summary>
		public const int QUESTSTATE_START = 2;
		
		/// <summary>
		/// Percent scale of the window. GetGameWidth and GetGameHeight divide the GameView size by
		/// it, so with 150 a view 960 pixels wide becomes 960*100/150 = 640 game units.
		/// </summary>
		public const int WINDOW_SCALE = 150;
		
		/// <summary>
		/// Friends whose profile must be requested. ProcessingCommand adds a human here when a
		/// position (402) or chat (406) arrives without profile data. PreUpdate drains the list
		/// into command 502, at most ten per command, and marks each human requestFriendInfo_.
		/// </summary>
		Vector<Human> _request_friend_info_list;
		/// <summary>
		/// Pending damage events. Each is an int[9] of from id, to id, damage, critical, knockback,
		/// dir, skill id, effect dir and slip, with the three flags stored as 0 or 1.
		/// PushDamageCommand fills it and SendDamgeCommand empties it.
		/// </summary>
		Vector<int[]> _request_damage_list;
		/// <summary>
		/// Pending attack-target pairs {from quest id, to quest id}. PushTargetCommand fills it and
		/// SendTargetCommand sends up to 100 per command.
		/// </summary>
		Vector<int[]> _request_kougeki_target_list;
		/// <summary>
		/// Pending projectile events. Each is an int[8] of from, to, equip id, skill id, damage,
		/// critical, knockback and wait. PushBalletCommand fills it and SendBalletCommand sends up
		/// to 60 per command.
		/// </summary>
		Vector<int[]> _request_ballet_list;
		
		/// <summary>
		/// チャット履歴
		/// </summary>
		public Vector<ChatMessage> chat_history_;
		
		/// <summary>
		/// チャットログ
		/// </summary>
		public Vector<ChatMessage> chat_log_;
		#endregion

		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		private NetController() : base()
		{
			// AppData is fetched once and held for the singleton's lifetime. Every lookup of
			// humans, data tables, forms and the battle goes through this reference.
			apdat_ = AppData.GetInstance();
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// クエスト状態
		/// </summary>
		public int QuestState{
			get {
				return questState_;
			}
			// The setter is protected, so outside code can only read the quest state;
			// ProcessingCommand mostly writes questState_ directly.
			protected set{
				questState_ = value;
			}
		}
		/// <summary>
		/// マッチングID
		/// </summary>
		public int MatchingId{
			get {
				return matchingId_;
			}
			// matchingId_ stays -1 until reply 420 assigns it, and ConnectMatchingRequest resets
			// it to -1.
			protected set{
				matchingId_ = value;
			}
		}
		#endregion

		#region メソッド
		/// <summary>
		/// The finalizer runs the Stop override, so the base shutdown and the reset of match and
		/// quest state both happen here too.
		/// </summary>
		~NetController()
		{
			Stop();
		}

		/// <summary>
		/// シングルトンなインスタンスを提供する
		/// </summary>
		public static NetController GetInstance()
		{
			// The first call creates the controller and later calls return the same object. The
			// constructor only captures AppData, and Init is not called from here.
			if( instance_ == null){
				instance_ = new NetController();
			}
			return instance_;
		}
		
		/// <summary>
		/// ネットワーク初期化処理
		/// </summary>
		protected override void Init()
		{
			// base.Init runs first, so the base client is set up before this class resets its own
			// lists and states.
			base.Init();
			
			// Cleared so that the check in ConnectRegistUserInfo passes only once a fresh reply
			// 400 has been handled.
			registedUserInfo_ = false;
			
			// バトル通信に必要な変数の初期化
			lobbyList_ = new Vector<int[]>();
			
			// All request queues and chat lists are recreated empty, which drops anything left
			// from an earlier connection.
			_request_friend_info_list = new Vector<Human>();
			
			_request_damage_list = new Vector<int[]>();
			_request_kougeki_target_list = new Vector<int[]>();
			_request_ballet_list = new Vector<int[]>();
			
			// チャット
			chat_history_ = new Vector<ChatMessage>();
			chat_log_ = new Vector<ChatMessage>();
			
			// Resets match and quest state as Stop does. A matchingId_ of -1 means no match, and
			// reply 422 also accepts any id while it is -1.
			matchingId_ = -1;
			matchingState_ = MATCHINGSTATE_NONE;
			questState_ = QUESTSTATE_PREPARE;
			
			// Starts the idle timer from now, so CheckNOPMillsecond measures its first interval
			// from initialization.
			lastNOPMillsecond_ = JSystem.CurrentTimeMillis();
			
			// シーケンス初期化
			for( int i = 0; i < apdat_.humans_.Size(); i++ ){
				Human human = apdat_.humans_.ElementAt(i);
				human.sequence_ = -1;
			}
		}
		
		/// <summary>
		/// ネットワーク中止
		/// </summary>
		public override void Stop()
		{
			// Only match and quest state are reset here. The queues, chat lists, lobbyId_ and
			// questFriendIds_ keep their contents until the next Init or a reply changes them.
			base.Stop();
			matchingId_ = -1;
			matchingState_ = MATCHINGSTATE_NONE;
			questState_ = QUESTSTATE_PREPARE;
			
		}
		
		/// <summary>
		/// ログイン
		/// </summary>
		protected override void Login(string passwd="")
		{
			// The base login runs first. With an empty password the three setup calls run in
			// order. Each of them stops the connection and throws on failure, so a failed
			// registration skips the lobby steps.
			base.Login(passwd);
			if( passwd.Length == 0 ){
				// ユーザー登録
				ConnectRegistUserInfo();
				
				// 広場変更
				ConnectLobbyGetLobby();
				
				// 広場一覧
				ConnectLobbyGetLobbyList();
			}
		}
		
		/// <summary>
		/// ユーザー情報登録コマンド送信
		/// </summary>
		/// <returns></returns>
		public bool ConnectRegistUserInfo()
		{
			// Builds command 500 describing the local player. Missing parts are sent as -1, which
			// keeps the field layout fixed. Apart from the two view-size shorts after the name,
			// the field order is the same one ProcessingCommand reads for other players in reply
			// 423, after their friend id and transition byte.
			Human human = apdat_.GetMyHuman();
			
			long friendId = system.friend.MyFriend.GetInstance().GetMyFriendID();
			
			int body = -1;
			int head = -1;
			int hair = -1;
			int boushi = -1;
			int shippo = -1;
			// Each appearance slot is sent as its id, or as -1 when the slot is empty.
			if( human.body_ != null ){
				body = human.body_.id_;
			}
			if( human.head_ != null ){
				head = human.head_.id_;
			}
			if( human.hair_ != null ){
				hair = human.hair_.id_;
			}
			if( human.boushi_ != null ){
				boushi = human.boushi_.id_;
			}
			if( human.shippo_ != null ){
				shippo = human.shippo_.id_;
			}
			
			Command cmd = Command.MakeCommand(500);
			cmd.AddString(human.GetName());
			// Sends the game area size plus 96 in each direction, the same margin
			// CheckHitWindowRect uses by default. For a 640 by 360 game area the values are 736
			// and 456.
			cmd.AddShort((short)(GetGameWidth()+96));
			cmd.AddShort((short)(GetGameHeight()+96));
			cmd.AddShort((short)body);
			cmd.AddShort((short)head);
			cmd.AddShort((short)hair);
			cmd.AddShort((short)boushi);
			cmd.AddShort((short)shippo);
			
			short eq_buki_id = -1;
			short eq_buki_level = -1;
			sbyte eq_buki_zokusei = -1;
			short eq_buki_plus0 = -1;
			short eq_buki_plus1 = -1;
			short eq_buki_plus2 = -1;
			// Weapon fields default to -1. Only the first three entries of tsuikaSeinou_ are sent,
			// so with two entries the third plus field stays -1.
			if( human.buki_ != null ){
				eq_buki_id = (short)human.buki_.equipData_.id_;
				eq_buki_level = (short)human.buki_.GetLevel();
				eq_buki_zokusei = (sbyte)(int)human.buki_.zokusei_;
				eq_buki_plus0 = (short)(human.buki_.tsuikaSeinou_.Size() > 0 ? human.buki_.tsuikaSeinou_.ElementAt(0).id_ : -1);
				eq_buki_plus1 = (short)(human.buki_.tsuikaSeinou_.Size() > 1 ? human.buki_.tsuikaSeinou_.ElementAt(1).id_ : -1);
				eq_buki_plus2 = (short)(human.buki_.tsuikaSeinou_.Size() > 2 ? human.buki_.tsuikaSeinou_.ElementAt(2).id_ : -1);
			}
			cmd.AddShort(eq_buki_id);
			cmd.AddShort(eq_buki_level);
			// The attribute goes through sbyte to byte, so a -1 value goes out as the byte 255.
			cmd.AddByte((byte)eq_buki_zokusei);
			cmd.AddShort(eq_buki_plus0);
			cmd.AddShort(eq_buki_plus1);
			cmd.AddShort(eq_buki_plus2);
			
			short eq_tate_id = -1;
			short eq_tate_level = -1;
			sbyte eq_tate_zokusei = -1;
			short eq_tate_plus0 = -1;
			short eq_tate_plus1 = -1;
			short eq_tate_plus2 = -1;
			// The shield fields follow the same rules and order as the weapon block above.
			if( human.tate_ != null ){
				eq_tate_id = (short)human.tate_.equipData_.id_;
				eq_tate_level = (short)human.tate_.GetLevel();
				eq_tate_zokusei = (sbyte)(int)human.tate_.zokusei_;
				eq_tate_plus0 = (short)(human.tate_.tsuikaSeinou_.Size() > 0 ? human.tate_.tsuikaSeinou_.ElementAt(0).id_ : -1);
				eq_tate_plus1 = (short)(human.tate_.tsuikaSeinou_.Size() > 1 ? human.tate_.tsuikaSeinou_.ElementAt(1).id_ : -1);
				eq_tate_plus2 = (short)(human.tate_.tsuikaSeinou_.Size() > 2 ? human.tate_.tsuikaSeinou_.ElementAt(2).id_ : -1);
			}
			cmd.AddShort(eq_tate_id);
			cmd.AddShort(eq_tate_level);
			cmd.AddByte((byte)eq_tate_zokusei);
			cmd.AddShort(eq_tate_plus0);
			cmd.AddShort(eq_tate_plus1);
			cmd.AddShort(eq_tate_plus2);
			
			// job_0_id and job_1_id hold the level from GetJobLevel and GetJobSubLevel, not an id.
			// The job ids themselves go out below as the bytes human.job_ and human.jobSub_. When
			// the job data object is missing, level -1 is sent.
			int job_0_id = -1;
			if( human.GetJobData() != null ){
				job_0_id = human.GetJobLevel();
			}
			
			int job_1_id = -1;
			if( human.GetJobSubData() != null ){
				job_1_id = human.GetJobSubLevel();
			}
			
			cmd.AddByte((byte)human.job_);
			cmd.AddShort((short)job_0_id);
			cmd.AddByte((byte)human.jobSub_);
			cmd.AddShort((short)job_1_id);
			// Six parameters from GetParam(index, true), each narrowed to a short.
			cmd.AddShort((short)human.GetParam(0, true));
			cmd.AddShort((short)human.GetParam(1, true));
			cmd.AddShort((short)human.GetParam(2, true));
			cmd.AddShort((short)human.GetParam(3, true));
			cmd.AddShort((short)human.GetParam(4, true));
			cmd.AddShort((short)human.GetParam(5, true));
			
			int pet1_pettype = -1;
			int pet1_petlevel = -1;
			int pet1_petrank = -1;
			int pet1_seikaku0 = -1;
			int pet1_seikaku1 = -1;
			int pet1_seikaku2 = -1;
			int pet1_seikaku3 = -1;
			int pet1_seikakux = -1;
			int pet1_seikakuy = -1;
			
			int pet2_pettype = -1;
			int pet2_petlevel = -1;
			int pet2_petrank = -1;
			int pet2_seikaku0 = -1;
			int pet2_seikaku1 = -1;
			int pet2_seikaku2 = -1;
			int pet2_seikaku3 = -1;
			int pet2_seikakux = -1;
			int pet2_seikakuy = -1;
			
			// Only the first two pets are sent. Each contributes type, level, rank, four seikaku
			// ids, seikakuX_ and seikakuY_. With one pet the second block is all -1, and the
			// receiver's pet id check then creates no second pet.
			if( human.pets_.Size() > 0 ){
				Human pet = human.pets_.ElementAt(0);
				pet1_pettype = pet.characterIndex_;
				pet1_petlevel = pet.GetPetLevel();
				pet1_petrank = pet.GetRank();
				pet1_seikaku0 = pet.seikaku_[0].id_;
				pet1_seikaku1 = pet.seikaku_[1].id_;
				pet1_seikaku2 = pet.seikaku_[2].id_;
				pet1_seikaku3 = pet.seikaku_[3].id_;
				pet1_seikakux = pet.seikakuX_;
				pet1_seikakuy = pet.seikakuY_;
			}
			if( human.pets_.Size() > 1 ){
				Human pet = human.pets_.ElementAt(1);
				pet2_pettype = pet.characterIndex_;
				pet2_petlevel = pet.GetPetLevel();
				pet2_petrank = pet.GetRank();
				pet2_seikaku0 = pet.seikaku_[0].id_;
				pet2_seikaku1 = pet.seikaku_[1].id_;
				pet2_seikaku2 = pet.seikaku_[2].id_;
				pet2_seikaku3 = pet.seikaku_[3].id_;
				pet2_seikakux = pet.seikakuX_;
				pet2_seikakuy = pet.seikakuY_;
			}
			cmd.AddShort((short)pet1_pettype);
			cmd.AddShort((short)pet1_petlevel);
			cmd.AddShort((short)pet1_petrank);
			cmd.AddShort((short)pet1_seikaku0);
			cmd.AddShort((short)pet1_seikaku1);
			cmd.AddShort((short)pet1_seikaku2);
			cmd.AddShort((short)pet1_seikaku3);
			cmd.AddShort((short)pet1_seikakux);
			cmd.AddShort((short)pet1_seikakuy);
			cmd.AddShort((short)pet2_pettype);
			cmd.AddShort((short)pet2_petlevel);
			cmd.AddShort((short)pet2_petrank);
			cmd.AddShort((short)pet2_seikaku0);
			cmd.AddShort((short)pet2_seikaku1);
			cmd.AddShort((short)pet2_seikaku2);
			cmd.AddShort((short)pet2_seikaku3);
			cmd.AddShort((short)pet2_seikakux);
			cmd.AddShort((short)pet2_seikakuy);
			
			// One flag byte, 1 when HaveMigawari() is true. Receivers store it as
			// questHaveMigawari_.
			byte switch_bit = 0;
			if( human.HaveMigawari()==true ){
				switch_bit = 1;
			}
			cmd.AddByte(switch_bit);
			
			cmd.Commit();
			// registedUserInfo_ is set only when ProcessingCommand handles reply 400, and it is
			// read right after this call with 30.
			SendCommandSequence(cmd, 30);
			
			// Without that reply the connection is stopped and an exception is raised. This also
			// ends Login before the lobby steps.
			if( !registedUserInfo_ ){
				Stop();
				throw new System.Exception(Language.LT("ユーザー情報の登録に失敗"));
			}
			
			return true;
		}
		
		/// <summary>
		/// 広場変更コマンド送信
		/// </summary>
		/// <returns></returns>
		public short ConnectLobbyChange(short lobbyId)
		{
			// The old list is cleared because it belongs to the previous lobby. Only reply 411
			// refills it.
			lobbyList_.RemoveAllElements();
			
			// The return value is lobbyId_ after the call. Reply 412 sets it to the new id, or,
			// when the server answers -1, leaves it unchanged and pushes a dialog.
			Command cmd = Command.MakeCommand(512, new short[]{lobbyId});
			SendCommandSequence(cmd, 30);
			
			return lobbyId_;
		}
		
		/// <summary>
		/// 広場情報要求コマンド送信
		/// </summary>
		/// <returns></returns>
		public short ConnectLobbyGetLobby()
		{
			// lobbyId_ starts at -1 and only replies 410 and 412 write it. If it is still -1 after
			// this call, the connection is stopped and an exception is thrown.
			Command cmd = Command.MakeCommand(510);
			SendCommandSequence(cmd, 30);
			
			if( lobbyId_ == -1 ){
				Stop();
				throw new System.Exception(Language.LT("ロビーIDの取得に失敗"));
			}
			
			return lobbyId_;
		}
		
		/// <summary>
		/// 広場情報一覧の要求
		/// </summary>
		/// <returns></returns>
		public Vector<int[]> ConnectLobbyGetLobbyList()
		{
			// Emptied first so that the size check below reflects only reply 411. An empty list
			// after the call counts as failure: the connection is stopped and an exception is
			// thrown.
			lobbyList_.RemoveAllElements();
			
			Command cmd = Command.MakeCommand(511);
			SendCommandSequence(cmd, 30);
			
			if( lobbyList_.Size() == 0 ){
				Stop();
				throw new System.Exception(Language.LT("ロビー一覧の取得に失敗"));
			}
			
			return lobbyList_;
		}
		
		/// <summary>
		/// マッチング開始要求コマンド送信
		/// </summary>
		public void ConnectMatchingRequest(int questid)
		{
			// Match and quest state are reset before the request, because reply 420 is accepted
			// only in MATCHINGSTATE_NONE.
			matchingId_ = -1;
			matchingState_ = MATCHINGSTATE_NONE;
			questState_ = QUESTSTATE_PREPARE;
			
			Command command = Command.MakeCommand(520);
			// The quest id is narrowed to a short.
			command.AddShort((short)questid);
			command.Commit();
			
			SendReliableCommand(new Command[]{command});
		}


		///////////////////////////////////////////////////////////////
		//  フレンド
		/// <summary>
		/// フレンド情報要求コマンド送信
		/// </summary>
		/// <param name="friendIds"></param>
		public void ConnectMatchingGetFriendInfo(long friendIds)
		{
			// The body is a type byte of 1 followed by a single friend id.
			Command command = Command.MakeCommand(523);
			command.AddByte(1); // 型
			command.AddLong(friendIds);
			command.Commit();
			SendCommandSequence(command, 30);
		}

		///////////////////////////////////////////////////////////////
		//  クエスト
		/// <summary>
		/// マッチング中止要求コマンド送信
		/// </summary>
		public void ConnectMatchingCancel()
		{
			// Marks the local state as cancelling before sending. A reply 421 with the same
			// matching id later moves it to MATCHINGSTATE_CANCEL_COMPLETE.
			matchingState_ = MATCHINGSTATE_CANCEL;
			questState_ = QUESTSTATE_PREPARE;
			
			Command command = Command.MakeCommand(521);
			// Sends the current matchingId_, which is -1 if no reply 420 has been accepted.
			command.AddInt(matchingId_);
			command.Commit();
			
			SendReliableCommand(new Command[]{command});
		}
		
		/// <summary>
		/// マッチング終了要求コマンド送信
		/// </summary>
		public void ConnectMatchingFinish()
		{
			// State is reset locally at once. Reply 422, with this id or while matchingId_ is -1,
			// then sets MATCHINGSTATE_FINISH and clears questFriendIds_.
			matchingState_ = MATCHINGSTATE_NONE;
			questState_ = QUESTSTATE_PREPARE;
			
			Command command = Command.MakeCommand(522);
			command.AddInt(matchingId_);
			command.Commit();
			
			SendReliableCommand(new Command[]{command});
		}
		
		/// <summary>
		/// クエスト開始要求
		/// </summary>
		public void ConnectQuestStartRequest()
		{
			
			// Nothing changes locally here. questState_ becomes QUESTSTATE_START only when a reply
			// 430 carries the current matchingId_.
			Command command = Command.MakeCommand(530);
			command.AddInt(matchingId_);
			command.Commit();
			SendReliableCommand(new Command[]{command});
		}
		
		/// <summary>
		/// チャット
		/// </summary>
		/// <param name="msg"></param>
		public void ConnectChatSendMessage( string msg ){
			// Only the text is sent and nothing is added to chat_history_. The local bubble
			// appears only when a reply 406 arrives with the local friend id.
			Command cmd = Command.MakeCommand(505);
			cmd.AddString(msg);
			cmd.Commit();
			
			SendReliableCommand( new Command[]{ cmd } );
		}
		
		/// <summary>
		/// 最後にタッチした時間
		/// </summary>
		long lastNOPMillsecond_;
		
		/// <summary>
		/// 通信切断をするまでのインターバル
		/// </summary>
		public const long NOP_INTERVAL_MILLSECOND = 5 * 60 * 1000;
		
		/// <summary>
		/// 無操作で通信を切る
		/// </summary>
		public void ConnectNOP(){
			// Command 542 has no body. Sending it restarts the idle timer used by
			// CheckNOPMillsecond.
			Command cmd = Command.MakeCommand(542);
			SendReliableCommand( new Command[]{ cmd } );
			
			lastNOPMillsecond_ = JSystem.CurrentTimeMillis();
		}
		
		/// <summary>
		/// 無操作チェック
		/// </summary>
		public bool CheckNOPMillsecond(){
			// True only when the player has touched the screen since the last NOP and more than 5
			// * 60 * 1000 = 300000 ms have passed since that NOP. For a NOP at 1,000,000 ms
			// followed by a touch, this is true from 1,300,001 ms. Without a touch it stays false
			// however long the wait.
			return GameView.GetInstance().GetLastTouchMillsecond() > lastNOPMillsecond_
				&& JSystem.CurrentTimeMillis() > NOP_INTERVAL_MILLSECOND + lastNOPMillsecond_;
		}
		
		/// <summary>
		/// フレンドリスト取得
		/// </summary>
		/// <returns>フレンド人数</returns>
		public int ConnectGetFriendList(){
			// Friend ids are sent in blocks of 100, one command 506 each. The block count rounds
			// up: 250 friends give (250 + 99) / 100 = 3 commands, carrying 100, 100 and 50 ids.
			const int block = 100; 
			Vector<Human> friendList = system.friend.MyFriend.GetInstance().GetFriendList();
			if( friendList.Size() > 0 ){
				// 100人単位で送る
				for( int bidx = 0; bidx < (friendList.Size() + block - 1) / block; bidx++ ){
					Command command = Command.MakeCommand(506);
					
					// This count is the number of ids in this block, at most 100.
					int loop = System.Math.Min(block, friendList.Size() - bidx * block);
					command.AddShort((short)loop);
					for( int i=0; i<block; i++ ){
						int index = bidx * block + i;
						if( index >= friendList.Size() ){
							break;
						}
						Human human = friendList.ElementAt(index);
						// Each sent friend's lobbyId_ is reset to -32768. Friends not named in a
						// later reply 407 keep that value instead of an old lobby.
						command.AddLong(human.friend_.GetFriendId());
						
						// 状態初期化
						human.friend_.lobbyId_ = -32768;
					}
					
					command.Commit();
					SendReliableCommand(new Command[]{command});
				}
				
			}
			
			// Returns the friend count, which is 0 when the list is empty and nothing was sent.
			return friendList.Size();
		}
		#endregion
		
		#region 更新処理
		/// <summary>
		/// 更新前処理
		/// </summary>
		protected override void PreUpdate()
		{
			// Nothing is sent while the connection is inactive, including the friend-info queue
			// below.
			if (!IsConnectionActive()) {
				return;
			}
			
			Human human = apdat_.GetMyHuman();
			// State is sent only on an online map or on a map whose data passes Check(8). The
			// quest branch batches state bytes over reliable commands. The other branch sends at
			// most one unreliable state command per call.
			if( human.IsOnlineMap() || human.map_.data_.Check(8) ){
				// クエストか
				if( human.map_.data_.Check(8) ){
					
					// クエストステータスコマンド
					Vector<byte[]> queststate_list = new Vector<byte[]>();
					
					byte[] b;
					
					// 人間
					if( QuestState == QUESTSTATE_START ){
						// プレイヤー
						b = human.GeQuestHumanStateCommandBytes(false, -1);
						if( b != null ){
							queststate_list.AddElement(b);
						}
						
						// プレイヤーのペット
						for( int j = 0; j < human.pets_.Size(); j++ ){
							Human pet = human.pets_.ElementAt(j);
							b = pet.GeQuestHumanStateCommandBytes(false, -1);
							if( b != null ){
								queststate_list.AddElement(b);
							}
						}
						
						// リーダーの場合はイベント人間
						if( IsMatchingComplete() && IsQuestLeader() ){
							for( int m = 0; m < apdat_.humans_.Size(); m++ ){
								Human _human = apdat_.humans_.ElementAt(m);
								if( _human == human ){
									continue;
								}
								if( _human.map_ != human.map_ ){
									continue;
								}
								// Invisible humans are skipped unless their state is 23 or
								// forceQuestHumanStateCommandBytes_ is set. Reply 431 sets that
								// flag on the humans it updates.
								if(   _human.Visible() == false 
								   && _human.state_ != 23 
								   && _human.forceQuestHumanStateCommandBytes_ == false ){
									continue;
								}
								
								// Humans of type_ 3 are reported whenever they return bytes. Other
								// humans are reported only when IsKeisanTaisyou() is false, and
								// only these can trigger an attack-start command.
								if( _human.type_ == 3 ){
									b = _human.GeQuestHumanStateCommandBytes(false, -1);
									if( b != null ){
										queststate_list.AddElement(b);
									}
								}else if( _human.IsKeisanTaisyou() == false ){
									b = _human.GeQuestHumanStateCommandBytes(false, -1);
									if( b != null ){
										queststate_list.AddElement(b);
									}
									
									// In state 20 with kougekiWait_ at 0, the leader sends command
									// 532 for that human. It then sets kougekiWait_ to the attack
									// speed in frames plus AppData.Random2(16). No new 532 goes
									// out for the human until the wait is 0 again, which reply 432
									// does for the human it names.
									if( _human.state_ == 20 
									   && _human.kougekiWait_ == 0 ){
										// 攻撃開始
										Command command = Command.MakeCommand(532);
										command.AddInt(matchingId_);
										command.AddShort((short)_human.questHumanId_);
										command.Commit();
										
										SendReliableCommand(new Command[]{command});
										
										_human.kougekiWait_ = _human.GetKougekiSpeedFrame() + AppData.Random2(16);
									}
								}
							}
						}
					}
					
					// The list is split into commands of at most 20 entries, so 45 entries give
					// three commands of 20, 20 and 5. Each command starts with matchingId_ and a
					// count byte, followed by the raw state bytes.
					if( queststate_list.Size() > 0 ){
						while( queststate_list.Size() > 0 ){
							const int MAX_NUM = 20;
							int send_num = queststate_list.Size();
							if( send_num > MAX_NUM ){
								send_num = MAX_NUM;
							}
							
							Command command = Command.MakeCommand(531);
							command.AddInt(matchingId_);
							command.AddByte((byte)send_num);
							
							for( int i = 0; i < send_num; i++ ){
								byte[] ba = queststate_list.ElementAt(i);
								command.Add(ba);
							}
							
							// Sent entries are removed from the front after copying, so the next
							// pass starts at the first unsent entry.
							for( int i = 0; i < send_num && queststate_list.Size() > 0; i++ ){
								queststate_list.RemoveElementAt(0);
							}
							
							command.Commit();
							SendReliableCommand(new Command[]{command});
						}
					}
					
					// 攻撃標的
					SendTargetCommand();
					
					// ダメージ
					SendDamgeCommand();
					
					// 玉
					SendBalletCommand();
				}else{
					// Outside a quest, the local player's state goes out unreliably, and only when
					// GetMyStateCommand returns a command.
					Command command = human.GetMyStateCommand(false, -1);
					if( command != null ){
						SendUnReliableCommand(new Command[]{command});
					}
				}
			}
			
			// Queued friend-info requests are drained even off an online map, at most ten ids per
			// command 502. Each named human gets requestFriendInfo_ true, which keeps the next
			// reply 402 from queueing it again.
			while( _request_friend_info_list.Size() > 0 ){
				const int MAX_NUM = 10;
				int send_num = _request_friend_info_list.Size();
				if( send_num > MAX_NUM ){
					send_num = MAX_NUM;
				}
				
				Command command = Command.MakeCommand(502);
				command.AddByte((byte)send_num);
				for( int i = 0; i < send_num; i++ ){
					Human human_friend = _request_friend_info_list.ElementAt(i);
					command.AddLong(human_friend.friend_.GetFriendId());
					human_friend.requestFriendInfo_ = true;
				}
				
				for( int i = 0; i < send_num && _request_friend_info_list.Size() > 0; i++ ){
					_request_friend_info_list.RemoveElementAt(0);
				}
				
				command.Commit();
				SendReliableCommand(new Command[]{command});
			}
		}
		
		/// <summary>
		/// 更新後処理
		/// </summary>
		protected override void PostUpdate(){
			// Chat bubbles are aged and released only while connected.
			if (!IsConnectionActive()){
				return;
			}
			
			// チャット履歴
			for( int i=chat_history_.Size()-1; i>=0; i-- ){
				ChatMessage message = chat_history_.ElementAt(i);
				message.Update();
				
				// 60フレーム以上のチャットは古いので削除する
				if( message.frame_ >= 60 ){
					chat_history_.RemoveElementAt(i);
				}
				
				// １つのキャラクターで表示するのは１つ
				bool found_other = false;
				// A message is held back if a later entry belongs to the same human, so each human
				// shows only its newest message.
				for( int j=i+1; j<chat_history_.Size(); j++ ){
					ChatMessage message2 = chat_history_.ElementAt(j);
					if( message.human_ == message2.human_ ){
						found_other = true;
						break;
					}
				}
				if( found_other ){
					continue;
				}
				
				// Messages already shown are skipped. A hidden one is shown through AddTextHistory
				// once its sender's visibleFriend_ is true, which replies 401 and 423 set when the
				// profile arrives. The last argument is 4 for the local player and 0 for others.
				if( message.visible_ ){
					continue;
				}
				if( !message.visible_ && message.human_.visibleFriend_ ){
					message.visible_ = true;
					apdat_.scene_.AddTextHistory(message.human_.map_, message.text_, message.human_, -1, 0, -1, true, message.human_ == apdat_.GetMyHuman() ? 4 : 0);
					
				}
			}
		}
		#endregion
		
		#region 通信コールバック
		/// <summary>
		/// コマンド待ち受け
		/// </summary>
		protected override bool ProcessingCommand(Packet packet, Command command){
			// The base client sees the packet first, and a true result means it handled it. A
			// pending _exception also swallows the packet. Otherwise the id, recorded in
			// lastCmdId_, selects a branch below, and an id with no branch throws.
			bool result = base.ProcessingCommand(packet, command);
			
			if( result ){
				return result;
			}
			
			if (_exception != null) {
				return true;
			}
			
			command.BeginRead();
			short id = command.ReadCommandId();
			lastCmdId_ = id;
			
			if (id == 400) {
				// Reply 400 only marks registration as done, for ConnectRegistUserInfo to check.
				registedUserInfo_ = true;
			}
			else if (id == 410) {
				lobbyId_ = command.ReadShort();
			}
			else if (id == 411) {
				// Reply 411 replaces the list with num pairs of shorts, each stored as an int[2]
				// in read order.
				lobbyList_.RemoveAllElements();
				int num = command.ReadShort();
				for( int i=0; i<num; i++ ){
					int[] lobbylist = new int[2]{command.ReadShort(), command.ReadShort()};
					lobbyList_.Add(lobbylist);
				}
			}
			else if (id == 412) {
				// A value of -1 means the change was refused. lobbyId_ is kept and a dialog is
				// pushed instead.
				short lobbyId = command.ReadShort();
				if( lobbyId != -1){
					lobbyId_ = lobbyId;
				}
				else{
					bririlin.unity.form.FormBase frm = (bririlin.unity.form.FormBase)SubForm.MakeDialog(Language.LT("選択した広場の人数がいっぱいで、変更できませんでした。"));
					FormManager.GetInstance().Push(frm);
				}
			}
			else if (id == 403) {
				// A friend has left. If a battle is running and that human is one of its players,
				// the quest and match state are reset, questFriendIds_ is cleared and the human's
				// onlineFriendId_ is set to -1, so it stays in AppData. Otherwise the human is
				// removed.
				long friendid = command.ReadLong();
				Human human_friend = GetHumanFriend(friendid);
				
				if (human_friend != null) {
					if (apdat_.battle_  != null && apdat_.battle_.GetPlayerList(false).Contains(human_friend) ){
						QuestState = QUESTSTATE_PREPARE;
						matchingState_ = MATCHINGSTATE_NONE;
						questFriendIds_ = null;
						human_friend.onlineFriendId_ = -1;
					} else {
						apdat_.RemoveHuman(human_friend);
					}
				}
			}
			else if (id == 407) {
				// Each entry is a friend id followed by a lobby id. Ids not found in the local
				// friend list are read and ignored.
				short numByte = command.ReadShort();
				for (int i = 0; i < numByte; i++) {
					long friendId = command.ReadLong();
					short lobbyId = command.ReadShort();
					
					system.friend.ui.Friend friend = system.friend.MyFriend.GetInstance().GetFriend(friendId);
					if (friend != null) {
						friend.lobbyId_ = lobbyId;
					}
				}
			}
			else if (id == 402) {
				// Position update for a friend. Every field is read before any early return, and a
				// packet about the local player is ignored.
				long friendid = command.ReadLong();
				byte transition = command.ReadByte();
				int mapid = command.ReadShort();
				int state = command.ReadByte();
				int mframe = command.ReadShort();
				float x = command.ReadFloat();
				float y = command.ReadFloat();
				int dir = command.ReadByte();
				int fukidashi_mesid = command.ReadShort();
				int skillid = command.ReadShort();
				
				if (friendid == system.friend.MyFriend.GetInstance().GetMyFriendID() ){
					return true;
				}
				Human human_friend = GetHumanFriend(friendid);
				Human myhuman = apdat_.GetMyHuman();
				int displaywidth = GameView.GetInstance().GetGameWidth();
				int displayheight = GameView.GetInstance().GetGameWidth();
				
				// A friend reported on another map is removed locally, so humans on other maps
				// aren't kept.
				if (myhuman.map_.data_.id_ != mapid) {
					if (human_friend != null) {
						apdat_.RemoveHuman(human_friend);
					}
					return true;
				}
				
				// An unknown sender gets a new Human(0, 100) at the received position. It is
				// linked to its Friend entry, or to a new Friend holding only the id as text.
				if (human_friend == null) {
					human_friend = new Human(0, 100);
					human_friend.onlineFriendId_ = friendid;
					apdat_.humans_.AddElement(human_friend);
					human_friend.x_ = x;
					human_friend.y_ = y;
					human_friend.dir_ = dir;
					system.friend.ui.Friend friend_ = system.friend.MyFriend.GetInstance().GetFriend(friendid);
					if (friend_ == null) {
						friend_ = new system.friend.ui.Friend();
						friend_.friendId_ = ""+friendid;
					}
					human_friend.friend_ = friend_;
				}
				human_friend.map_ = myhuman.map_;
				// A packet with a sequence at or below the last one seen for this human is
				// dropped. The map is assigned before this check.
				if (command.Sequence <= human_friend.sequence_){
					return true;
				}
				human_friend.sequence_ = command.Sequence;
				// スキル
				if (InRange(apdat_.skillData_, skillid)) {
					human_friend.useSkill_ = apdat_.skillData_[skillid];
				}
				// ユーザ情報なし
				if (   human_friend.visibleFriend_ == false 
				    && human_friend.requestFriendInfo_ == false 
				    || human_friend.visibleFriend_ == true 
				    && human_friend.transition_ != transition ){
					if (_request_friend_info_list.Contains(human_friend) == false) {
						_request_friend_info_list.AddElement(human_friend);
						human_friend.ChangeState(1, false);
					}
					human_friend.x_ = x;
					human_friend.y_ = y;
					human_friend.dir_ = dir;
					human_friend.RecordState(-1);
					return true;
				}
				// State, frame and position are copied only on a state change. With an unchanged
				// state, movement is left to the smoothing below.
				int oldstate = human_friend.state_;
				if (oldstate != state) {
					human_friend.state_ = state;
					human_friend.frame_ = mframe;
					human_friend.x_ = x;
					human_friend.y_ = y;
				}
				// A bubble id of -1 clears the speech bubble; any other id shows it with 20.
				if (fukidashi_mesid == -1) {
					human_friend.SetFukidashi(-1, -1);
				} else {
					human_friend.SetFukidashi(fukidashi_mesid, 20);
				}
				human_friend.dir_ = dir;
				// If the position lies outside the view plus 48 and the map doesn't pass Check(8),
				// the human's script is cleared and it jumps straight to the new position.
				if (   CheckHitWindowRect(x, y, 48, 48) == false 
				    && human_friend.map_.data_.Check(8) == false ){
					human_friend.ClearScript();
					human_friend.ChangeState(1, false);
					human_friend.x_ = x;
					human_friend.y_ = y;
				}
				else if (oldstate == state) {
					// Queued move scripts at the front are dropped so the new move replaces them.
					// insertScriptIndex_ is 0 while moves are added and -1 afterwards.
					while (human_friend.script_.Size() > 0) {
						if (human_friend.IsMoveScript()){
							human_friend.script_.RemoveElementAt(0);
						} else {
							break;
						}
					}
					human_friend.insertScriptIndex_ = 0;
					// Within 2 units on both axes, the position is snapped. Otherwise, an x gap
					// under 8 move-speed steps adds a normal move: speed 4 and a gap of 20 give 5.
					// Larger gaps use the straight-line distance: 48 or more snaps, less uses
					// AddCommandMove2 with 8. A 40 by 10 gap at speed 4 gives 10 steps and
					// distance 41.2, so AddCommandMove2 is used.
					if (JMath.Abs(human_friend.x_ - x) <= 2 && JMath.Abs(human_friend.y_ - y) <= 2) {
						human_friend.x_ = x;
						human_friend.y_ = y;
					} else if ((int)human_friend.x_ != (int)x || human_friend.y_ != (int)y) {
						if (System.Math.Abs(x - human_friend.x_) / human_friend.GetMoveSpeed() < 8) {
							human_friend.AddCommandMove((int)x, (int)y, 0);
						} else {
							float width = System.Math.Abs(x - human_friend.x_);
							float height = System.Math.Abs(y - human_friend.y_);
							float ln = width * width + height * height;
							if (JMath.Sqrt(ln) >= 48){
								human_friend.x_ = x;
								human_friend.y_ = y;
							} else {
								human_friend.AddCommandMove2((int)human_friend.x_, (int)human_friend.y_, (int)x, (int)y, 8, 0);
							}
						}
					}
					human_friend.insertScriptIndex_ = -1;
				}
				// The state is recorded and requestFriendInfo_ is cleared, so a later packet can
				// queue a new profile request if the human still has no profile.
				human_friend.RecordState(human_friend.state_);
				human_friend.requestFriendInfo_ = false;
			}
			else if (id == 401 || id == 423) {
				// A batch of profiles. An entry whose friend id is -1 has no further fields. Reply
				// 401 carries only the base fields, so the levels, gems, extra stats, pets and
				// flag keep -1 or 0. Reply 423 carries all of them.
				sbyte numByte = (sbyte)command.ReadByte();
				for (int i = 0; i < numByte; i++) {
					long friendId = command.ReadLong();
					if (friendId == -1) {
						continue;
					}
					
					byte transition = command.ReadByte();
					string name = command.ReadString();
					int body = command.ReadShort();
					int head = command.ReadShort();
					int hair = command.ReadShort();
					int boushi = command.ReadShort();
					int shippo = command.ReadShort();
					int eq_buki = command.ReadShort();
					int eq_buki_level = -1;
					int eq_buki_gem = -1;
					int eq_buki_plus1 = -1;
					int eq_buki_plus2 = -1;
					int eq_buki_plus3 = -1;
					if (id == 423) {
						eq_buki_level = command.ReadShort();
						eq_buki_gem = command.ReadByte();
						eq_buki_plus1 = command.ReadShort();
						eq_buki_plus2 = command.ReadShort();
						eq_buki_plus3 = command.ReadShort();
					}
					int eq_tate = command.ReadShort();
					int eq_tate_level = -1;
					int eq_tate_gem = -1;
					int eq_tate_plus1 = -1;
					int eq_tate_plus2 = -1;
					int eq_tate_plus3 = -1;
					if (id == 423) {
						eq_tate_level = command.ReadShort();
						eq_tate_gem = command.ReadByte();
						eq_tate_plus1 = command.ReadShort();
						eq_tate_plus2 = command.ReadShort();
						eq_tate_plus3 = command.ReadShort();
					}
					sbyte job_0_id = (sbyte)command.ReadByte();
					int job_0_level = command.ReadShort();
					sbyte job_1_id = (sbyte)command.ReadByte();
					int job_1_level = command.ReadShort();
					int param0 = command.ReadShort();
					int param1 = command.ReadShort();
					int param2 = command.ReadShort();
					int param3 = command.ReadShort();
					int param4 = command.ReadShort();
					int param5 = command.ReadShort();
					short pet1_id = -1;
					short pet1_level = -1;
					short pet1_rank = -1;
					short pet1_seikaku0 = -1;
					short pet1_seikaku1 = -1;
					short pet1_seikaku2 = -1;
					short pet1_seikaku3 = -1;
					short pet1_seikaku_x = -1;
					short pet1_seikaku_y = -1;
					short pet2_id = -1;
					short pet2_level = -1;
					short pet2_rank = -1;
					short pet2_seikaku0 = -1;
					short pet2_seikaku1 = -1;
					short pet2_seikaku2 = -1;
					short pet2_seikaku3 = -1;
					short pet2_seikaku_x = -1;
					short pet2_seikaku_y = -1;
					sbyte switch_bit = 0;
					if (id == 423) {
						pet1_id = command.ReadShort();
						pet1_level = command.ReadShort();
						pet1_rank = command.ReadShort();
						pet1_seikaku0 = command.ReadShort();
						pet1_seikaku1 = command.ReadShort();
						pet1_seikaku2 = command.ReadShort();
						pet1_seikaku3 = command.ReadShort();
						pet1_seikaku_x = command.ReadShort();
						pet1_seikaku_y = command.ReadShort();
						pet2_id = command.ReadShort();
						pet2_level = command.ReadShort();
						pet2_rank = command.ReadShort();
						pet2_seikaku0 = command.ReadShort();
						pet2_seikaku1 = command.ReadShort();
						pet2_seikaku2 = command.ReadShort();
						pet2_seikaku3 = command.ReadShort();
						pet2_seikaku_x = command.ReadShort();
						pet2_seikaku_y = command.ReadShort();
						bririlin.unity.util.Log.Info("######## ペット " + pet1_id + "\t" + pet2_id);
						switch_bit = (sbyte)command.ReadByte();
					}
					// An entry for the local player is read but not applied.
					if (friendId != system.friend.MyFriend.GetInstance().GetMyFriendID()) {
						Human human_friend = GetHumanFriend(friendId);
						bririlin.unity.util.Log.Info("#### S_FRIEND_INFO #### " + friendId + " " + (human_friend != null));
						Human myhuman = apdat_.GetMyHuman();
						if (human_friend == null) {
							human_friend = new Human(0, 100);
							human_friend.map_ = myhuman.map_;
							human_friend.onlineFriendId_ = friendId;
							apdat_.humans_.AddElement(human_friend);
							system.friend.ui.Friend friend_ = system.friend.MyFriend.GetInstance().GetFriend(friendId);
							if (friend_ == null) {
								friend_ = new system.friend.ui.Friend();
								friend_.friendId_ = ""+friendId;
							}
							human_friend.friend_ = friend_;
						}
						// A stale entry is skipped after all its fields have been read, so the
						// next entry still parses from the right place.
						if (command.Sequence <= human_friend.sequence_) {
							continue;
						}
						human_friend.sequence_ = command.Sequence;
						human_friend.transition_ = transition;
						human_friend.name_ = name;
						// Each appearance slot is cleared and set only when its id is within the
						// matching AppData table. An id of -1 or one out of range leaves the slot
						// empty.
						human_friend.body_ = null;
						if (InRange(apdat_.bodyData_, body)) {
							human_friend.body_ = apdat_.bodyData_[body];
						}
						human_friend.head_ = null;
						if (InRange(apdat_.headData_, head)) {
							human_friend.head_ = apdat_.headData_[head];
						}
						human_friend.hair_ = null;
						if (InRange(apdat_.hairData_, hair)) {
							human_friend.hair_ = apdat_.hairData_[hair];
						}
						human_friend.boushi_ = null;
						if (InRange(apdat_.boushiData_, boushi)) {
							human_friend.boushi_ = apdat_.boushiData_[boushi];
						}
						human_friend.shippo_ = null;
						if (InRange(apdat_.shippoData_, shippo)) {
							human_friend.shippo_ = apdat_.shippoData_[shippo];
						}
						// The weapon is rebuilt on each profile, using the gem value. Its level is
						// applied only when not -1, and up to three extra stats are added when
						// their ids are in range.
						if (InRange(apdat_.equipData_, eq_buki)) {
							human_friend.buki_ = new Equip(apdat_.equipData_[eq_buki], eq_buki_gem);
							if (eq_buki_level != -1) {
								human_friend.buki_.level_ = eq_buki_level;
							}
							if (InRange(apdat_.equipData_, eq_buki_plus1)) {
								human_friend.buki_.tsuikaSeinou_.AddElement(apdat_.equipData_[eq_buki_plus1]);
							}
							if (InRange(apdat_.equipData_, eq_buki_plus2)) {
								human_friend.buki_.tsuikaSeinou_.AddElement(apdat_.equipData_[eq_buki_plus2]);
							}
							if (InRange(apdat_.equipData_, eq_buki_plus3)) {
								human_friend.buki_.tsuikaSeinou_.AddElement(apdat_.equipData_[eq_buki_plus3]);
							}
						} else {
							human_friend.buki_ = null;
						}
						// The shield is rebuilt under the same rules as the weapon.
						if (InRange(apdat_.equipData_, eq_tate)) {
							human_friend.tate_ = new Equip(apdat_.equipData_[eq_tate], eq_tate_gem);
							if (eq_tate_level != -1) {
								human_friend.tate_.level_ =  eq_tate_level;
							}
							if (InRange(apdat_.equipData_, eq_tate_plus1)) {
								human_friend.tate_.tsuikaSeinou_.AddElement(apdat_.equipData_[eq_tate_plus1]);
							}
							if (InRange(apdat_.equipData_, eq_tate_plus2)) {
								human_friend.tate_.tsuikaSeinou_.AddElement(apdat_.equipData_[eq_tate_plus2]);
							}
							if (InRange(apdat_.equipData_, eq_tate_plus3)) {
								human_friend.tate_.tsuikaSeinou_.AddElement(apdat_.equipData_[eq_tate_plus3]);
							}
						} else {
							human_friend.tate_ = null;
						}
						// The raw ids and levels are also copied into the Friend record as
						// received, without range checks.
						human_friend.friend_.name_ = name;
						human_friend.friend_.body_ = body;
						human_friend.friend_.head_ = head;
						human_friend.friend_.hair_ = hair;
						human_friend.friend_.boushi_ = boushi;
						human_friend.friend_.shippo_ = shippo;
						human_friend.friend_.buki_ = eq_buki;
						human_friend.friend_.tate_ = eq_tate;
						human_friend.job_ = job_0_id;
						human_friend.friend_.job0_ = job_0_id;
						human_friend.friend_.job0_level_ = job_0_level;
						human_friend.jobSub_ = job_1_id;
						human_friend.friend_.job1_ = job_1_id;
						human_friend.friend_.job1_level_ = job_1_level;
						human_friend.friend_.p0_ = param0;
						human_friend.friend_.p1_ = param1;
						human_friend.friend_.p2_ = param2;
						human_friend.friend_.p3_ = param3;
						human_friend.friend_.p4_ = param4;
						human_friend.friend_.p5_ = param5;
						// Old pets are removed only when the packet names at least one pet. A 401
						// reply, whose pet ids are -1, therefore keeps pets made earlier.
						if (human_friend.pets_.Size() > 0) {
							if (pet1_id != -1 || pet2_id != -1) {
								for (int j = human_friend.pets_.Size() - 1;j >= 0;j--) {
									Human pet = human_friend.pets_.ElementAt(j);
									apdat_.RemoveHuman(pet);
								}
							}
						}
						// A pet is created only if its id is set and all four seikaku ids are
						// within tokutyouData_. Its questHumanId_ is the owner's plus the pet
						// count after adding. With an empty pets_ list, the first pet gets owner +
						// 1 and the second owner + 2.
						if (pet1_id != -1
							&& InRange(apdat_.tokutyouData_, pet1_seikaku0)
							&& InRange(apdat_.tokutyouData_, pet1_seikaku1)
							&& InRange(apdat_.tokutyouData_, pet1_seikaku2)
							&& InRange(apdat_.tokutyouData_, pet1_seikaku3)) {
							Human pet = new Human(2, pet1_id);
							human_friend.pets_.AddElement(pet);
							pet.owner_ = human_friend;
							pet.petLevel_ = pet1_level;
							pet.petRank_ = pet1_rank;
							pet.seikaku_[0] = apdat_.tokutyouData_[pet1_seikaku0];
							pet.seikaku_[1] = apdat_.tokutyouData_[pet1_seikaku1];
							pet.seikaku_[2] = apdat_.tokutyouData_[pet1_seikaku2];
							pet.seikaku_[3] = apdat_.tokutyouData_[pet1_seikaku3];
							pet.seikakuX_ = pet1_seikaku_x;
							pet.seikakuY_ = pet1_seikaku_y;
							pet.map_ = human_friend.map_;
							pet.ChangeState(1, false);
							pet.questHumanId_ = pet.owner_.questHumanId_ + pet.owner_.pets_.Size();
							apdat_.humans_.AddElement(pet);
						}
						if (pet2_id != -1
							&& InRange(apdat_.tokutyouData_, pet2_seikaku0)
							&& InRange(apdat_.tokutyouData_, pet2_seikaku1)
							&& InRange(apdat_.tokutyouData_, pet2_seikaku2)
							&& InRange(apdat_.tokutyouData_, pet2_seikaku3)) {
							Human pet = new Human(2, pet2_id);
							human_friend.pets_.AddElement(pet);
							pet.owner_ = human_friend;
							pet.petLevel_ = pet2_level;
							pet.petRank_ = pet2_rank;
							pet.seikaku_[0] = apdat_.tokutyouData_[pet2_seikaku0];
							pet.seikaku_[1] = apdat_.tokutyouData_[pet2_seikaku1];
							pet.seikaku_[2] = apdat_.tokutyouData_[pet2_seikaku2];
							pet.seikaku_[3] = apdat_.tokutyouData_[pet2_seikaku3];
							pet.seikakuX_ = pet2_seikaku_x;
							pet.seikakuY_ = pet2_seikaku_y;
							pet.map_ = human_friend.map_;
							pet.ChangeState(1, false);
							pet.questHumanId_ = pet.owner_.questHumanId_ + pet.owner_.pets_.Size();
							apdat_.humans_.AddElement(pet);
						}
						// The flag is reset on each profile and then set for any nonzero byte.
						human_friend.questHaveMigawari_ = false;
						if (switch_bit != 0) {
							human_friend.questHaveMigawari_ = true;
						}
						// receiveQuestFriendInfo_ is set only by reply 423 and is not cleared
						// here.
						if (id == 423){
							human_friend.receiveQuestFriendInfo_ = true;
						}
						// Marking the human visible lets PostUpdate show its waiting chat, and
						// lets reply 402 apply positions instead of requesting the profile again.
						human_friend.visibleFriend_ = true;
						human_friend.ChangeState(0, false);
					}
				}
			}
			else if (id == 404) {
				// Only sets a flag on the friend system and adds a line of text; nothing is read
				// from the packet.
				system.friend.MyFriend.GetInstance().shinseisaremashita_ = true;
				apdat_.scene_.AddTextHistory(apdat_.GetMyHuman().map_, Language.LT("フレンド申請がありました!!"), null, -1, 0, -1, false, 0);
			}
			else if (id == 405) {
				apdat_.scene_.AddTextHistory(apdat_.GetMyHuman().map_, Language.LT("フレンド申請が許可されました!!"), null, -1, 0, -1, false, 0);
				system.friend.MyFriend.GetInstance().tourokusaremashita_ = true;
			}
			else if (id == 420) {
				// Match found. It is accepted only in MATCHINGSTATE_NONE, so a repeated 420 during
				// a match is ignored. The seed is passed to AppData.SetSrandomSeed, the friend ids
				// are kept in the received order, and a quest in PREPARE becomes READY.
				int matchingId = command.ReadInt();
				sbyte srandomseed = (sbyte)command.ReadByte();
				int num = command.ReadByte();
				if (matchingState_ == MATCHINGSTATE_NONE) {
					matchingId_ = matchingId;
					AppData.SetSrandomSeed(srandomseed);
					questFriendIds_ = new long[num];
					for (int i = 0; i < num; i++) {
						questFriendIds_[i] = command.ReadLong();
					}
					matchingState_ = MATCHINGSTATE_MATCHING;
					if( questState_ == QUESTSTATE_PREPARE ){
						questState_ = QUESTSTATE_READY;
					}
					bririlin.unity.util.Log.Info("###### マッチング終了 " + num + " " + questFriendIds_.Length);
				}
			}
			else if (id == 421){
				// Cancel completion counts only for the current matching id.
				int matchingId = command.ReadInt();
				bririlin.unity.util.Log.Info("###### マッチングの中止 " + matchingId_ + " " + matchingId);
				if (matchingId_ == matchingId) {
					matchingState_ = MATCHINGSTATE_CANCEL_COMPLETE;
				}
			}
			else if (id == 422) {
				// Finish is accepted for the current id, or for any id while no matching id has
				// been taken.
				int matchingId = command.ReadInt();
				bririlin.unity.util.Log.Info("###### マッチングの終了 " + matchingId_ + " " + matchingId);
				if (matchingId_ == matchingId || matchingId_ == -1) {
					matchingState_ = MATCHINGSTATE_FINISH;
					questState_ = QUESTSTATE_PREPARE;
					questFriendIds_ = null;
				}
			}
			else if (id == 430) {
				bririlin.unity.util.Log.Info("###### クエスト開始");
				// Only a 430 for the current match starts the quest; any other is ignored.
				int matchingId = command.ReadInt();
				if (matchingId_ == matchingId) {
					questState_ = QUESTSTATE_START;
				}
			}
			else if (id == 431) {
				// Batch of quest states. The whole packet is ignored on a mismatched id, on a
				// quest not yet started, or when the battle form or the battle is missing.
				int matchingId = command.ReadInt();
				sbyte numByte = (sbyte)command.ReadByte();
				if (matchingId_ != matchingId) {
					return true;
				}
				if( QuestState != QUESTSTATE_START ){
					return true;
				}
				if (apdat_.frmBattle_ == null || apdat_.battle_ == null) {
					return true;
				}
				
				for (int i = 0; i < numByte; i++) {
					short questHumanId = command.ReadShort();
					byte state = command.ReadByte();
					short mframe = command.ReadShort();
					float x = command.ReadFloat();
					float y = command.ReadFloat();
					sbyte dir = (sbyte)command.ReadByte();
					short useSkill = command.ReadShort();
					short hp = command.ReadShort();
					short sp = command.ReadShort();
					int koukaTypeFlag = command.ReadInt();
					
					// With QuestState START, as checked above, an unknown quest human id throws;
					// otherwise it would be skipped.
					Human human = GetHumanQuest(questHumanId);
					if( human == null){
						if( QuestState == QUESTSTATE_START ){
							throw new System.Exception(Language.LT("エラーが発生しました。"));
						}
						continue;
					}
					
					// Per-human sequence check, as in reply 402.
					if(command.Sequence <= human.sequence_ ){
						continue;
					}
					human.sequence_ = command.Sequence;
					
					// For humans where IsKeisanTaisyou() is true, the local state is kept and only
					// hp, sp and the effect flags come from the packet. A move from 0 or less to
					// above 0 revives the human, and the reverse kills it.
					if( human.IsKeisanTaisyou() ){
						if( human.type_ == 2 ){
							bririlin.unity.util.Log.Info("#### HP " + human.GetName() + " " + human.hp_ + " " + hp + " " + human.state_ + " " + state);
						}
						
						human.RecordState(human.state_);
						
						// On revival, type 0 returns to state 0 and also clears the battle form's
						// continueState_; type 2 goes to state 1.
						if( human.hp_ <= 0 && hp > 0 ){
							if( apdat_.frmBattle_ != null && apdat_.frmBattle_.continueState_ ){
								if( human.type_ == 0 ){
									apdat_.frmBattle_.continueState_ = false;
								}
							}
							
							if( human.type_ == 0 ){
								human.ChangeState(0, false);
							}else if( human.type_ == 2 ){
								human.ChangeState(1, false);
							}
							bririlin.unity.util.Log.Info("##### 復活　+ " + human.type_ + " " + human.GetName() + " " + hp + " " + sp);
						}
						
						// On death, the on-death skill runs before KillHuman. hp_ is overwritten
						// only afterwards, so both calls see the old value.
						if( hp <= 0 && human.hp_ > 0 ){
							human.ShindatokiniTsukauSkill();
							human.KillHuman(human.state_, state, true);
						}
						
						human.hp_ = hp;
						human.sp_ = sp;
						human.koukaTypeFlag_ = koukaTypeFlag;
						// This flag lets the leader keep reporting the human from PreUpdate even
						// when it is not visible.
						human.forceQuestHumanStateCommandBytes_ = true;
					}else{
						// Other humans take state, skill, direction and position from the packet.
						human.koukaTypeFlag_ = koukaTypeFlag;
						
						if( InRange(apdat_.skillData_, useSkill) ){
							human.useSkill_ = apdat_.skillData_[useSkill];
						}
						
						// The hp before the update is kept so the kill check below can compare old
						// and new.
						int beforeHp = human.GetHp();
						
						int oldstate = human.state_;
						// On a state change the frame is set and a sound is chosen by state. For
						// the attack, technique and magic states, that sound plays only if the
						// received frame is at or past the human's sound frame.
						if( oldstate !=  state ){
							human.state_ = state;
							human.frame_ = mframe;
							
							int se = -1;
							if( state == 25 ){
								se = 0;
							}else if( state == 26 ){
								se = 60;
							}else if( state == 24 ){
								se = 59;
							}else if( state == 21 ){
								if( mframe >= human.GetKougekiSeFrame() ){
									se = Battle.GetKougekiSE(human);
								}
							}else if( state == 22 ){
								apdat_.PlaySe(6);
								if( mframe >= human.GetWazaSeFrame() ){
									se = Battle.GetKougekiSE(human);
								}

								if( human.GetCharacter().type_ == 1 ){
									apdat_.AddEffectBattleAnimation(human.effects_, 12, 0, human.headOffY_ / 2, 0);
								}
							}else if( state == 27 ){
								apdat_.PlaySe(63);
								if( mframe >= human.GetFrameMahou() - 6 ){
									se = 26;
								}
							}
							
							if( se != -1 ){
								apdat_.PlaySe(se);
							}
							
							// For states 22 and 27, when the referenced skill has a sebEffectPre_
							// other than -1, that effect is added at the received position.
							if( human.useSkill_ != null ){
								if( state == 22
									|| state == 27 ){
									if( human.useSkill_.GetRefSkill(human).sebEffectPre_ != -1 ){
										int ox = (int)x;
										int oy = (int)y;
										
										apdat_.AddEffectBattleAnimation(human.map_.effect_
											, human.useSkill_.GetRefSkill(human).sebEffectPre_
											, ox
											, oy
											, 100
											, 0
											, -1
											, -1
											, -1
										);
									}
								}
							}
						}
						
						human.dir_ = dir;
						
						// ホストはスキル受け持ち
						if( !IsQuestLeader() ){
							// Non-leaders take hp and sp from the packet; the leader keeps its own
							// values.
							human.hp_ = hp;
							human.sp_ = sp;
						}
						
						if( beforeHp > 0 && hp <= 0 ){
							human.KillHuman(oldstate, state, true);
						}
						
						// Before the quest starts, the human snaps to the position with its script
						// cleared. During the quest, the same smoothing as reply 402 is used, with
						// a threshold of 6 move steps and no snap for large gaps.
						if( QuestState != QUESTSTATE_START ){
							human.x_ = x;
							human.y_ = y;
							human.ClearScript();
						}else{
							while (human.script_.Size() > 0) {
								if (human.IsMoveScript()){
									human.script_.RemoveElementAt(0);
								} else {
									break;
								}
							}
							human.insertScriptIndex_ = 0;
							if (JMath.Abs(human.x_ - x) <= 2 && JMath.Abs(human.y_ - y) <= 2) {
								human.x_ = x;
								human.y_ = y;
							} else if ((int)human.x_ != (int)x || human.y_ != (int)y) {
								if (System.Math.Abs(x - human.x_) / human.GetMoveSpeed() < 6) {
									human.AddCommandMove((int)x, (int)y, 0);
								} else {
									human.AddCommandMove2((int)human.x_, (int)human.y_, (int)x, (int)y, 8, 0);
								}
							}
							human.insertScriptIndex_ = -1;
						}
						
						human.RecordState(human.state_);
					}
				}
			}
			else if (id == 432) {
				// Attack start: resets kougekiWait_ for the named human, which lets the leader's
				// PreUpdate send command 532 for it again.
				int matchingId = command.ReadInt();
				short questHumanId = command.ReadShort();
				if (matchingId_ != matchingId) {
					return true;
				}
				if ( apdat_.frmBattle_ == null || apdat_.battle_ == null ) {
					return true;
				}
				Human human = GetHumanQuest(questHumanId);
				if(human != null){
					human.kougekiWait_ = 0;
				}
				bririlin.unity.util.Log.Info("###### 攻撃開始 " + command.Sequence);
			}
			else if (id == 433) {
				// Batch of damage events. Each is applied to its destination human when found, and
				// an unknown source is passed as null.
				int matchingId = command.ReadInt();
				if (matchingId_ != matchingId) {
					return true;
				}
				if ( apdat_.frmBattle_ == null || apdat_.battle_ == null ) {
					return true;
				}
				byte num = command.ReadByte();
				bririlin.unity.util.Log.Info("###### 攻撃 " + num + " " + command.Sequence);
				for (int i = 0; i < num; i++) {
					short srcHumanId = command.ReadShort();
					short dstHumanId = command.ReadShort();
					short damage = command.ReadShort();
					bool critical = command.ReadBoolean();
					bool knockback = command.ReadBoolean();
					sbyte dir = (sbyte)command.ReadByte();
					short skillId = command.ReadShort();
					sbyte effectDir = (sbyte)command.ReadByte();
					bool slip = command.ReadBoolean();
					Human srcHuman = GetHumanQuest(srcHumanId);
					Human dstHuman = GetHumanQuest(dstHumanId);
					
					Human.trace2_ = 210;
					if (dstHuman != null) {
						dstHuman.Damage(srcHuman, damage, critical, knockback, dir, skillId, effectDir, slip, false);
					}
					bririlin.unity.util.Log.Info("###### 攻撃 " + srcHumanId + " " + dstHumanId + " " + damage + " " + critical + " " + knockback + " " + dir + " " + skillId + " " + effectDir);
				}
			}
			else if (id == 435) {
				// Batch of projectiles. An entry adds one projectile for its equip id and another
				// for its skill id when each is in range, so it can add two, one or none.
				int matchingId = command.ReadInt();
				if (matchingId_ != matchingId) {
					return true;
				}
				if ( apdat_.frmBattle_ == null || apdat_.battle_ == null ) {
					return true;
				}
				byte num = command.ReadByte();
				for (int i = 0; i < num; i++) {
					short srcHumanId = command.ReadShort();
					short dstHumanId = command.ReadShort();
					short objectId = command.ReadShort();
					short skillId = command.ReadShort();
					short damage = command.ReadShort();
					bool critical = command.ReadBoolean();
					bool knockback = command.ReadBoolean();
					short wait = command.ReadShort();
					Human srcHuman = GetHumanQuest(srcHumanId);
					Human dstHuman = GetHumanQuest(dstHumanId);
					EquipData object_ = null;
					SkillData skill_ = null;
					if (InRange(apdat_.equipData_, objectId)) {
						object_ = apdat_.equipData_[objectId];
					}
					if (InRange(apdat_.skillData_, skillId)) {
						skill_ = apdat_.skillData_[skillId];
					}
					if(object_ != null) {
						apdat_.battle_.AddBallet(srcHuman, dstHuman, object_, damage, critical, knockback, wait);
					}
					if (skill_ != null) {
						apdat_.battle_.AddBallet(srcHuman, dstHuman, skill_, damage, critical, knockback, wait);
					}
					bririlin.unity.util.Log.Info("###### 玉 " + srcHuman + " " + damage + " " + objectId + " " + critical + " " + knockback + " " + wait);
				}
			}
			else if (id == 436) {
				// Skill use. Targets that aren't found are left out of the list, and the skill and
				// item are null when their ids are out of range. The user human itself may also be
				// null.
				int matchingId = command.ReadInt();
				if (matchingId_ != matchingId) {
					return true;
				}
				if ( apdat_.frmBattle_ == null || apdat_.battle_ == null ) {
					return true;
				}
				short questHumanId = command.ReadShort();
				Human human = GetHumanQuest(questHumanId);
				sbyte num = (sbyte)command.ReadByte();
				Vector<Human> targets = new Vector<Human>();
				bririlin.unity.util.Log.Info("###### S_REQUEST_USE_SKILL " + num);
				for (int i = 0; i < num; i++) {
					short id2 = command.ReadShort();
					Human human2 = GetHumanQuest(id2);
					if (human2 != null) {
						targets.AddElement(human2);
					}
				}
				short skillId = command.ReadShort();
				short spcost = command.ReadShort();
				short itemId = command.ReadShort();
				bool tamaKouka = command.ReadBoolean();
				short iryoku = command.ReadShort();
				short koukaFrame = command.ReadShort();
				
				SkillData skill = null;
				if (InRange(apdat_.skillData_, skillId)) {
					skill = apdat_.skillData_[skillId];
				}
				ItemData item = null;
				if (InRange(apdat_.itemData_, itemId)) {
					item = apdat_.itemData_[itemId];
				}
				bririlin.unity.util.Log.Info("######## スキル、アイテム " + (human != null ? human.GetName() : "null") + " " + skillId + "," + itemId);
				apdat_.battle_.UseSkill(human, targets, skill, spcost, item, tamaKouka, false, (int)iryoku, (int)koukaFrame);
			}
			else if (id == 434) {
				// Batch of targets. Each found source gets its target set, and null is passed when
				// the destination is unknown.
				int matchingId = command.ReadInt();
				if (matchingId_ != matchingId) {
					return true;
				}
				if ( apdat_.frmBattle_ == null || apdat_.battle_ == null ) {
					return true;
				}
				byte num = command.ReadByte();
				for (int i = 0; i < num; i++) {
					short srcId = command.ReadShort();
					short dstId = command.ReadShort();
					Human srcHuman = GetHumanQuest(srcId);
					Human dstHuman = GetHumanQuest(dstId);
					
					Human.trace_ = 113;
					if ( srcHuman != null ) {
						srcHuman.SetTarget(dstHuman, false, null);
					}
				}
			}
			else if (id == 424) {
				// Timeout and failure only set the matching state, which IsMatchingTimeout and
				// IsMatchingFailed report.
				matchingState_ = MATCHINGSTATE_TIMEOUT;
			}
			else if (id == 425) {
				matchingState_ = MATCHINGSTATE_FAILED;
				bririlin.unity.util.Log.Info("####### S_MATCHING_FAILED");
			}
			else if (id == 406) {
				// Chat. A message carrying the local player's own friend id is attached to the
				// local human.
				long friendId = command.ReadLong();
				float x = command.ReadFloat();
				float y = command.ReadFloat();
				string text = command.ReadString();
				
				Human human = GetHumanFriend(friendId);
				bririlin.unity.util.Log.Info("##### チャット " + text);
				
				if(friendId == system.friend.MyFriend.GetInstance().GetMyFriendID()){
					human = apdat_.GetMyHuman();
				}
				
				// An unknown sender gets a placeholder human, and an unknown or not yet visible
				// sender gets a friend-info request. The bubble waits until PostUpdate sees
				// visibleFriend_, instead of being shown at once.
				if( friendId != system.friend.MyFriend.GetInstance().GetMyFriendID() 
					&& (human == null || human.visibleFriend_ == false)){
					if( human == null ){
						human = new Human(0, 100);
						human.onlineFriendId_ = friendId;
						human.x_ = x;
						human.y_ = y;
						human.map_ = apdat_.GetMyHuman().map_;
						apdat_.humans_.AddElement(human);
					
						system.friend.ui.Friend friend_ = system.friend.MyFriend.GetInstance().GetFriend(friendId);
						if (friend_ == null) {
							friend_ = new system.friend.ui.Friend();
							friend_.friendId_ = ""+friendId;
						}
						human.friend_ = friend_;
					}
					
					if (_request_friend_info_list.Contains(human) == false) {
						_request_friend_info_list.AddElement(human);
						human.ChangeState(1, false);
					}
					
					// The hidden message goes into both lists. chat_log_ keeps only the last 100
					// entries, dropping the oldest.
					ChatMessage message = new ChatMessage(human, text, x, y);
					message.visible_ = false;
					chat_history_.AddElement(message);
					
					// ログに残す
					chat_log_.AddElement(message);
					if( chat_log_.Size() > 100 ){
						chat_log_.RemoveElementAt(0);
					}
					
				}else{
					// For the local player or a visible sender, the message is shown at once and
					// logged in the same way.
					ChatMessage message = new ChatMessage(human, text, x, y);
					chat_history_.AddElement(message);
					
					// ログに残す
					chat_log_.AddElement(message);
					if( chat_log_.Size() > 100 ){
						chat_log_.RemoveElementAt(0);
					}
					
					apdat_.scene_.AddTextHistory(human.map_, text, human, -1, 0, -1, true, human == apdat_.GetMyHuman() ? 4 : 0);
				}
			}else {
				// Any other id is treated as an error.
				throw new System.Exception(Language.LT("不明なコマンド"));
			}
			
			return true;
		}
		
		/// <summary>
		/// フレンドのゲーム内人間を取得する
		/// </summary>
		/// <param name="friendid"></param>
		/// <returns></returns>
		public Human GetHumanFriend(long friendid) {
			// Linear search of AppData.humans_ by GetOnlineFriendId; returns the first match, or
			// null.
			Human human = null;
			for (int i = 0; i < apdat_.humans_.Size();i++) {
				Human h = apdat_.humans_.ElementAt(i);
				if ( h.GetOnlineFriendId() == friendid) {
					human = h;
					break;
				}
			}
			
			return human;
		}
		
		/// <summary>
		/// クエスト内の人間を取得する
		/// </summary>
		/// <param name="questHumanId"></param>
		/// <returns></returns>
		public Human GetHumanQuest(int questHumanId) {
			// An id of -1 returns null at once, so a human whose questHumanId_ is -1 is never
			// matched.
			if( questHumanId == -1 ){
				return null;
			}
			Human human = null;
			for (int i = 0; i < apdat_.humans_.Size();i++) {
				Human h = apdat_.humans_.ElementAt(i);
				if(h.questHumanId_ == questHumanId ){
					human = h;
					break;
				}
			}
			
			return human;
		}
		
		/// <summary>
		/// True only for a non-null table with 0 &lt;= index &lt; Length. Incoming ids go through
		/// this before they index the data tables.
		/// </summary>
		private static bool InRange<T>(T[] data, int index) {
			return data != null && index >= 0 && index < data.Length;
		}
		
		/// <summary>
		/// Uses a margin of 96, the same value ConnectRegistUserInfo adds to the view size it
		/// registers.
		/// </summary>
		public bool CheckHitWindowRect(float x, float y){
			return CheckHitWindowRect(x, y, 96, 96);
		}

		/// <summary>
		/// プレイヤーの表示区画が入っているか
		/// </summary>
		public bool CheckHitWindowRect(float x, float y, int addW, int addH){
			// The rectangle is the game area plus the margins, centred on the local player. With a
			// 640 by 360 area, margin 48 and the player at (1000, 500), it spans x 656 to 1344 and
			// y 296 to 704.
			Human myhuman = apdat_.GetMyHuman();
			return BririlinMath.CheckHitPointRect(x
				, y
				, myhuman.x_ - (GetGameWidth() + addW) / 2 
				, myhuman.y_ - (GetGameHeight() + addH) / 2 
				, GetGameWidth() + addW
				, GetGameHeight() + addH);
		}
		#endregion
		
		#region ネットワーク状況取得
		//////////////////////////////////////////////////////
		//  クエスト
		/// <summary>
		/// マッチング前か
		/// </summary>
		public bool IsMatchingNone()
		{
			// True only while connected with no match active.
			return IsConnectionActive() && matchingState_ == MATCHINGSTATE_NONE;
		}
		
		/// <summary>
		/// マッチング開始か
		/// </summary>
		/// <returns></returns>
		public bool IsMatchingStart()
		{
			return IsConnectionActive() && matchingState_ == MATCHINGSTATE_START_MATCHING;
		}
		
		/// <summary>
		/// マッチング終了か
		/// </summary>
		public bool IsMatchingComplete()
		{
			// Requires both the MATCHING state and questFriendIds_ from reply 420. Reply 422, or
			// reply 403 during a battle, clears the ids.
			return IsConnectionActive() && matchingState_ == MATCHINGSTATE_MATCHING && questFriendIds_ != null;
		}

		/// <summary>
		/// マッチングを終了したか
		/// </summary>
		public bool IsMatchingFinish()
		{
			// This check and the three below read the state field alone, without a connection
			// check.
			return matchingState_ == MATCHINGSTATE_FINISH;
		}
		
		/// <summary>
		/// マッチング中止中か
		/// </summary>
		public bool IsMatchingCancel()
		{
			return matchingState_ == MATCHINGSTATE_CANCEL;
		}

		/// <summary>
		/// マッチング中止完了したか
		/// </summary>
		public bool IsMatchingCancelComplete()
		{
			return matchingState_ == MATCHINGSTATE_CANCEL_COMPLETE;
		}
		
		public bool IsMatchingTimeout()
		{
			return matchingState_ == MATCHINGSTATE_TIMEOUT;
		}
		
		public bool IsMatchingFailed()
		{
			return matchingState_ == MATCHINGSTATE_FAILED;
		}

		/// <summary>
		/// マッチングフレンドの先頭（リーダー　ホスト）か
		/// </summary>
		public bool IsQuestLeader()
		{
			// The leader is the first friend id received in reply 420. Before any match this is
			// false.
			if (questFriendIds_ == null || questFriendIds_.Length == 0) {
				return false;
			}
			return system.friend.MyFriend.GetInstance().GetMyFriendID() == questFriendIds_[0]; 
		}

		/// <summary>
		/// クエストに参戦しているフレンド人数
		/// </summary>
		public int GetQuestFriendIdsNum()
		{
			return questFriendIds_.Length;
		}

		/// <summary>
		/// クエストに参戦しているフレンドID
		/// </summary>
		public long GetQuestFriendIds(int index)
		{
			return questFriendIds_[index];
		}
		
		/// <summary>
		/// 自分の順番
		/// </summary>
		public int GetQuestMyIndex()
		{
			return GetQuestResidentIndex(apdat_.GetMyHuman());
		}
		
		public int GetQuestResidentIndex( Human human )
		{
			// For the local player the local friend id is used instead of its online id. Returns
			// the index in questFriendIds_, or -1 when absent.
			long myFriendId = human.GetOnlineFriendId();
			if( human == apdat_.GetMyHuman() ){
				myFriendId = system.friend.MyFriend.GetInstance().GetMyFriendID();
			}
			for (int i = 0; i < questFriendIds_.Length; i++) {
				if (questFriendIds_[i] == myFriendId) {
					return i;
				}
			}
			
			return -1;
		}
		#endregion
		
		#region バトル通信
		//////////////////////////////////////////////////////
		//  ダメージ
		/// <summary>
		/// ダメージコマンド送信
		/// </summary>
		public void PushDamageCommand(int fromId, int toId, int damage, bool critical, bool knockback, int dir, int skillId, int effectDir, bool slip)
		{
			// Only queued here; PreUpdate sends the queue during a quest through SendDamgeCommand.
			_request_damage_list.AddElement(new int[]{fromId, toId, damage, critical?1:0, knockback?1:0, dir, skillId, effectDir, slip?1:0});
		}
		
		public void SendDamgeCommand()
		{
			if( _request_damage_list == null || _request_damage_list.Size() == 0 ){
				return;
			}
			
			// Up to 60 entries per command 533, so 130 queued give commands of 60, 60 and 10. Each
			// entry is written as short, short, short, bool, bool, byte, short, byte, bool, the
			// layout that reply 433 reads.
			while( _request_damage_list.Size() > 0 ){
				const int MAX_NUM = 60;
				int send_num = _request_damage_list.Size();
				if( send_num > MAX_NUM ){
					send_num = MAX_NUM;
				}
				
				Command command = Command.MakeCommand(533);
				command.AddInt(matchingId_);
				command.AddByte((byte)send_num);
				
				for (int i = 0; i < send_num;i++) {
					int[] val = _request_damage_list.ElementAt(i);
					int fromId = val[0];
					int toId = val[1];
					int damage = val[2];
					bool critical = val[3] != 0 ? true : false;
					bool knockback = val[4] != 0 ? true : false;
					int dir = val[5];
					int skillId = val[6];
					int effectDir = val[7];
					bool slip = val[8] != 0 ? true : false;
					
					command.AddShort((short)fromId);
					command.AddShort((short)toId);
					command.AddShort((short)damage);
					command.AddBoolean(critical);
					command.AddBoolean(knockback);
					command.AddByte((byte)dir);
					command.AddShort((short)skillId);
					command.AddByte((byte)effectDir);
					command.AddBoolean(slip);
				}
				
				for(int i=0; i<send_num && _request_damage_list.Size() > 0; i++ ){
					_request_damage_list.RemoveElementAt(0); 
				}
				
				command.Commit();
				SendReliableCommand(new Command[]{command});
			}
		}
		
		//////////////////////////////////////////////////////
		//  玉
		/// <summary>
		/// 玉コマンド送信
		/// </summary>
		public void PushBalletCommand(int fromId, int toId, int equipId, int skillId, int damage, bool critical, bool knockback, int wait)
		{
			// Only queued here; PreUpdate calls SendBalletCommand during a quest.
			_request_ballet_list.AddElement(new int[]{fromId, toId, equipId, skillId, damage, critical?1:0, knockback?1:0, wait});
		}
		
		public void SendBalletCommand()
		{
			if (_request_ballet_list == null || _request_ballet_list.Size() == 0) {
				return;
			}
			
			// Up to 60 entries per command 535, in the order reply 435 reads: from, to, equip,
			// skill, damage, critical, knockback, wait.
			while( _request_ballet_list.Size() > 0 ){
				
				const int MAX_NUM = 60;
				int send_num = _request_ballet_list.Size();
				if( send_num > MAX_NUM ){
					send_num = MAX_NUM;
				}
				
				Command command = Command.MakeCommand(535);
				command.AddInt(matchingId_);
				command.AddByte((byte)send_num);
				for (int i = 0; i < send_num;i++) {
					int[] val = _request_ballet_list.ElementAt(i);
					int fromId = val[0];
					int toId = val[1];
					int equipId = val[2];
					int skillId = val[3];
					int damage = val[4];
					bool critical = val[5] != 0 ? true : false;
					bool knockback = val[6] != 0 ? true : false;
					int wait = val[7];
					command.AddShort((short)fromId);
					command.AddShort((short)toId);
					command.AddShort((short)equipId);
					command.AddShort((short)skillId);
					command.AddShort((short)damage);
					command.AddBoolean(critical);
					command.AddBoolean(knockback);
					command.AddShort((short)wait);
				}
				
				for(int i=0; i<send_num && _request_ballet_list.Size() > 0; i++ ){
					_request_ballet_list.RemoveElementAt(0); 
				}
				
				command.Commit();
				SendReliableCommand(new Command[]{command});
			}
		}
		
		///////////////////////////////////////
		//  スキル
		/// <summary>
		/// スキル使用コマンド送信
		/// </summary>
		public void PushSkillCommand(
			Human human, 
			Vector<Human> target_list, 
			SkillData skill,
			int sp, 
			ItemData item, 
			bool tama_kouka, 
			int iryoku, 
			int kouka_frame)
		{
			// Skill use is sent at once, unlike the queued damage, target and projectile events.
			// The layout matches what reply 436 reads, and a null skill or item goes out as -1.
			Command command = Command.MakeCommand(536);
			command.AddInt(matchingId_);
			command.AddShort((short)human.questHumanId_);
			command.AddByte((byte)target_list.Size());
			for (int j = 0; j < target_list.Size(); j++) {
				Human target = target_list.Get(j);
				command.AddShort((short)target.questHumanId_);
			}
			int skillId = -1;
			if (skill != null) {
				skillId = skill.id_;
			}
			command.AddShort((short)skillId);
			command.AddShort((short)sp);
			int itemId = -1;
			if (item != null) {
				itemId = item.id_;
			}
			command.AddShort((short)itemId);
			command.AddBoolean(tama_kouka);
			command.AddShort((short)iryoku);
			command.AddShort((short)kouka_frame);
			command.Commit();
			
			SendReliableCommand(new Command[]{command});
		}

		//////////////////////////////////////////////////////
		//  攻撃ターゲット
		/// <summary>
		/// 攻撃標的のコマンド送信
		/// </summary>
		public void PushTargetCommand(int fromId, int toId)
		{
			// Only queued here; PreUpdate calls SendTargetCommand during a quest.
			_request_kougeki_target_list.AddElement(new int[]{fromId, toId});
		}
		
		public void SendTargetCommand()
		{
			if( _request_kougeki_target_list == null || _request_kougeki_target_list.Size() == 0 ){
				return;
			}
			
			// Up to 100 pairs per command 534, which reply 434 reads back as two shorts per pair.
			while( _request_kougeki_target_list.Size() > 0 ){
				
				const int MAX_NUM = 100;
				int send_num = _request_kougeki_target_list.Size();
				if( send_num > MAX_NUM ){
					send_num = MAX_NUM;
				}
				
				Command command = Command.MakeCommand(534);
				command.AddInt(matchingId_);
				command.AddByte((byte)send_num);
				
				for (int i = 0; i < send_num;i++) {
					int[] val = _request_kougeki_target_list.ElementAt(i);
					int fromId = val[0];
					int toId = val[1];
					command.AddShort((short)fromId);
					command.AddShort((short)toId);
				}
				
				for(int i=0; i<send_num && _request_kougeki_target_list.Size() > 0; i++ ){
					_request_kougeki_target_list.RemoveElementAt(0); 
				}
				
				command.Commit();
				
				SendReliableCommand(new Command[]{command});
			}
		}
		#endregion
		
		#region その他
		/// <summary>
		/// オンラインクエストをプレイ中か
		/// </summary>
		public bool IsOnlineQuestPlaying()
		{
			// IsMatchingComplete already checks the connection; this adds the quest start set by
			// reply 430.
			return IsConnectionActive() && IsMatchingComplete() && QuestState == QUESTSTATE_START;
		}
		
		public int GetGameWidth()
		{
			// Integer division truncates, so a view 1000 pixels wide gives 1000*100/150 = 666.
			return GameView.GetInstance().GetGameWidth() * 100 / WINDOW_SCALE;
		}
		
		public int GetGameHeight()
		{
			return GameView.GetInstance().GetGameHeight() * 100 / WINDOW_SCALE;
		}
		
		/// <summary>
		/// 広場名の名前一覧
		/// </summary>
		public static string[] LOBBY_NAME = new string[]{ 
			Language.LT("日本語\nその1")
		  ,	Language.LT("英語\nその1")
		  , Language.LT("簡体字\nその1")
		  , Language.LT("韓国語\nその1")
		  , Language.LT("日本語\nその2")
		  , Language.LT("英語\nその2")
		  , Language.LT("繁体字\nその1")
		  , Language.LT("韓国語\nその2")
		  , Language.LT("日本語\nその3")
		  , Language.LT("英語\nその3")
		  , Language.LT("簡体字\nその2")
		  , Language.LT("繁体字\nその2")
		  , Language.LT("日本語\nその4")
		  , Language.LT("英語\nその4")
		  , Language.LT("簡体字\nその3")
		  , Language.LT("繁体字\nその3")
		  , Language.LT("日本語\nその5")
		  , Language.LT("英語\nその5")
		  , Language.LT("簡体字\nその4")
		  , Language.LT("繁体字\nその4")
		};
		
		/// <summary>
		/// ロビーID
		/// </summary>
		public short GetLobbyId(){
			// Stays -1 until a reply 410 or 412 sets it.
			return lobbyId_;
		}
		
		/// <summary>
		/// チャットログクリア
		/// </summary>
		public void ClearChatLog(){
			// Only the log is cleared; chat_history_ and its bubbles are kept.
			if( chat_log_ != null ){
				chat_log_.RemoveAllElements();
			}
		}
		#endregion
	}
}
