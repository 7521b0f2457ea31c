/*
 * Runs one friend-server exchange on a background JThread while the form draws the connecting
 * panel, and hands the outcome back through threadState_. Init marks the state as running and
 * starts the thread. Run logs in if needed, does the work chosen by type_, and sets success or
 * failure. Update polls that state on the form's own loop. On success it saves the system save and
 * pops with 1; on failure it pops with -1 and pushes an error dialog holding error_.
 */
using bririlin.unity.io;
using bririlin.unity.ui;
using bririlin.unity.util;
using form;
using java.lang;
using java.util;
using system.friend;
using system.friend.ui;

namespace system.form
{
	/// <summary>
	/// Talks to the friend server while the connecting panel shows, then closes with result_ 1,
	/// or -1 and an error dialog. type_ says what it does:
	/// 16 registers the player's entry when needed and takes the friend list,
	/// 17 takes the friends' records again, 18 applies to the friends of friendList_,
	/// 19 sends the player's answers to the applications, 20 ends the friendships of friendList_.
	/// </summary>
	public class FriendForm : MyFormBase, JRunnable
	{
		public const int FORMID_FRIEND = 903;
		public const int TYPE_UPDATE = 16;
		public const int TYPE_DATA = 17;
		public const int TYPE_APPLY = 18;
		public const int TYPE_ANSWER = 19;
		public const int TYPE_REMOVE = 20;

		private const int THSTATE_RUN = 1;
		private const int THSTATE_SUCCESS = 2;
		private const int THSTATE_FAILURE = 3;

		public int type_;
		public Vector<Friend> friendList_ = new Vector<Friend>();
		private JThread th_;
		private int threadState_;
		private string error_;

		public FriendForm(int type) : base(FORMID_FRIEND)
		{
			type_ = type;
		}

		public override string ToString()
		{
			return "FriendForm:" + type_;
		}

		public override bool Init()
		{
			base.Init();
			SetSoftLabel(string.Empty, string.Empty);
			// Set before Start so that the Updates arriving while Run is still working match
			// neither branch and only keep the form open.
			threadState_ = THSTATE_RUN;
			th_ = new JThread(this);
			th_.Start();
			return true;
		}

		public override bool Update()
		{
			base.Update();
			if (threadState_ == THSTATE_SUCCESS)
			{
				// 登録済みかはシステムセーブに残す
				BririlinService.GetInstance().Save();
				return Pop(1);
			}
			if (threadState_ == THSTATE_FAILURE)
			{
				// Pop comes before Push, so the error dialog takes this form's place instead of
				// sitting over it.
				Pop(-1);
				formMan_.Push(MakeErrorDialog(error_, null));
			}
			return true;
		}

		public override void Draw(Graphics g)
		{
			base.Draw(g);
			ConnectForm.DrawConnect(g);
		}

		public void Run()
		{
			try
			{
				BririlinService service = BririlinService.GetInstance();
				if (!service.IsLogin())
				{
					service.ConnectLogin(true, false);
				}
				MyFriend myFriend = MyFriend.GetInstance();
				if (type_ == TYPE_UPDATE)
				{
					FriendData data = FriendData.GetInstance();
					// Registers only when the server has no entry yet or the friend data changed
					// since then; the list is fetched in both cases.
					if (!data.CheckRegistFriend() || data.changed_)
					{
						myFriend.CgiRegistFriend();
					}
					myFriend.CgiGetFriendList();
				}
				else if (type_ == TYPE_DATA)
				{
					// Only entries in state FRIENDSTATE_FRIEND are asked for. With none, no
					// request is sent at all, and the form still ends with success.
					Vector<string> ids = new Vector<string>();
					for (int i = 0; i < myFriend.friends_.Size(); i++)
					{
						Friend friend = myFriend.friends_.ElementAt(i);
						if (friend.friend_state_.Get() == Friend.FRIENDSTATE_FRIEND)
						{
							ids.AddElement(SecureString.ToString(friend.friendId_));
						}
					}
					if (ids.Size() > 0)
					{
						myFriend.CgiGetFriendDataList(ids, false);
					}
				}
				else if (type_ == TYPE_APPLY)
				{
					// Requests go one at a time. An exception stops the loop, so the entries
					// before it were sent and the rest were not, and the form reports failure.
					for (int i = 0; i < friendList_.Size(); i++)
					{
						myFriend.CgiApplyFriend(friendList_.ElementAt(i));
					}
				}
				else if (type_ == TYPE_ANSWER)
				{
					for (int i = 0; i < myFriend.friends_.Size(); i++)
					{
						Friend friend = myFriend.friends_.ElementAt(i);
						// Entries with neither friend_touroku_ nor friend_kotowaru_ set are
						// skipped; friend_touroku_ itself is passed as the answer.
						if (friend.friend_state_.Get() == Friend.FRIENDSTATE_SHINSEI_SARETA && (friend.friend_touroku_ || friend.friend_kotowaru_))
						{
							myFriend.CgiAnswerFriend(friend, friend.friend_touroku_);
						}
					}
				}
				else if (type_ == TYPE_REMOVE)
				{
					for (int i = 0; i < friendList_.Size(); i++)
					{
						myFriend.CgiRemoveFriend(friendList_.ElementAt(i));
					}
				}
				// Reached only when every call above returned without throwing.
				threadState_ = THSTATE_SUCCESS;
			}
			catch (System.Exception e)
			{
				if (bririlin.common.cfg.Config.PRINT)
				{
					Log.Info(e);
				}
				// error_ is written before the failure state, so Update has the text once it sees
				// THSTATE_FAILURE.
				error_ = Http.PopErrorText();
				threadState_ = THSTATE_FAILURE;
			}
			finally
			{
				th_ = null;
			}
		}
	}
}
