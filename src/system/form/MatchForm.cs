using global::form;
using global::surface;
using bririlin.common.cfg;
using bririlin.unity.io;
using bririlin.unity.system;
using bririlin.unity.ui;
using bririlin.unity.util;

namespace system.form
{
	/// <summary>
	/// A form that works in one of two modes, chosen by type_. TALK lists up to USER_MAX matched
	/// inns that can be picked for download. DIALOG shows a visitor ranking. Network work runs on a
	/// worker thread through Run, which stores its results in fields and threadState_. Update polls
	/// that state on the form loop, and Run itself never pushes or pops forms.
	/// </summary>
	public class MatchForm : global::form.MyFormBase, java.lang.JRunnable
	{
		public const int FORMID_MATCH = 904;
		public const SubForm.TYPE TYPE_MATCHING = SubForm.TYPE.TALK;
		public const SubForm.TYPE TYPE_RANKING = SubForm.TYPE.DIALOG;
		/// <summary>
		/// Picks both the behaviour and the configData_ row. configData_ has two rows, so
		/// (int)type_ must be 0 or 1 or the lookups in Draw and SetSoftlabel throw.
		/// </summary>
		public SubForm.TYPE type_;
		/// <summary>
		/// Stays true from construction until the first _update clears it, so _draw shows nothing
		/// on frames before the form has updated once.
		/// </summary>
		public bool untilActiveHide_;
		
		/// <summary>
		/// Ranges over 0..USER_MAX. Values below USER_MAX are list rows, and USER_MAX is the
		/// command row, where command_ picks which of the two buttons is meant.
		/// </summary>
		private int select_;
		private int command_;
		private int x_;
		private int y_;
		private int loopCounter_;
		/// <summary>
		/// Set once content has been drawn. After that a running request draws its connection
		/// overlay on top of the window instead of replacing it.
		/// </summary>
		private bool draw_;
		private UserRecord[] userList_ = new UserRecord[0];
		/// <summary>
		/// One row per type, indexed by (int)type_. Entries 0 and 1 are cast to softkey values in
		/// SetSoftlabel, and entry 2 is the vertical offset Draw adds when the game form is at
		/// index 0.
		/// </summary>
		private static readonly int[][] configData_ =
		{
			new int[]{ 0, 3, 13 },
			new int[]{ 0, 3, 13 }
		};
		/// <summary>
		/// One player entry. Matching fills everything except rank_, while ranking fills only the
		/// ids, visitor_, name_, innName_ and rank_.
		/// </summary>
		private class UserRecord
		{
			public int rank_;
			public int friendId_;
			public int number_;
			public int visitor_;
			public string innName_;
			public int year_;
			public int month_;
			public int week_;
			public long money_;
			public string country_;
			public string name_;
			public Image image_;
		}
		internal int USER_MAX = 3;
		internal int TOPRANK_MAX = 7;
		/// <summary>
		/// Index 0 holds the top entries and index 1 the player's own entry. Both start empty, so a
		/// ranking frame drawn before any result shows blank rows.
		/// </summary>
		private UserRecord[][] rankList_ = java.util.JTool.MakeArray<UserRecord[][]>(new int[]{2, 0});
		private UserRecord dlUser_;
		private const int THTYPE_MATCHING = 0;
		private const int THTYPE_RANKING  = 1;
		private const int THTYPE_DOWNLOAD = 2;
		/// <summary>
		/// Selects the branch in Run. Run only has branches for MATCHING and RANKING, so for any
		/// other type only the login and pending upload steps run before it reports success.
		/// </summary>
		private int threadType_;
		private const int THSTATE_NONE = 0;
		private const int THSTATE_RUN = 1;
		private const int THSTATE_SUCCESS = 2;
		private const int THSTATE_FAILURE = 3;
		/// <summary>
		/// Run sets RUN to SUCCESS or FAILURE on the worker thread, and _update moves it back to
		/// NONE on the form loop.
		/// </summary>
		private int threadState_;
		private string error_;
		/// <summary>
		/// Static, so it is shared by all instances. When non-null, the next Run sends it with the
		/// save values before its main request and then clears it.
		/// </summary>
		private static byte[] upload_;
		private java.lang.JThread th_;
		
		/// <summary>
		/// Leaves type_ at the enum's default value.
		/// </summary>
		public MatchForm() : base(MatchForm.FORMID_MATCH)
		{
			untilActiveHide_ = true;
		}

		public MatchForm(SubForm.TYPE type) : base(MatchForm.FORMID_MATCH)
		{
			type_ = type;
			select_ = 0;
			untilActiveHide_ = true;
		}

		public override string ToString()
		{
			return "MatchForm:"+type_;
		}

		public override bool Init()
		{
			base.Init();
			if(type_ == SubForm.TYPE.TALK){
			}else if(type_ == SubForm.TYPE.DIALOG){
				// The ranking dialog fetches right away. The TALK list stays empty until the
				// refresh command starts a matching request.
				ThreadStart(THTYPE_RANKING);
			}
			SetSoftlabel();
			return true;
		}
		
		public override void Draw(Graphics g)
		{
			base.Draw(g);
			
			int x = x_;
			int y = y_;
			if(formMan_.GetForm(0) == apdat_.frmGame_){
				y += configData_[(int)type_][2];
			}
			// Centres the 240x240 layout on larger screens. For example, a game width of 320 gives
			// an x offset of (320-240)/2 = 40.
			if(view_.GetGameWidth() > 240 || view_.GetGameHeight() > 240){
				x += (view_.GetGameWidth() - 240) / 2;
				y += (view_.GetGameHeight() - 240) / 2;
			}
			
			// All _draw coordinates are relative to this origin. Exceptions from _draw are
			// swallowed, and finally resets the origin so later drawing is not shifted.
			g.SetOrigin(x, y);
			try {
				_draw(g);
			}
			catch(System.Exception){
			}
			finally {
				g.SetOrigin(0,0);
			}
		}
		
		private void _draw(Graphics g)
		{
			if(untilActiveHide_) return;
			// When another form is on top, this one still draws if every form above it has id 4.
			// The topmost of them must be a menu or share type_, and the ones below it must all be
			// menus.
			if(!apdat_.IsTopForm(this)){
				bririlin.unity.form.FormBase top = formMan_.GetTopForm();
				if(top.GetId() != 4) return;
				SubForm sub = (SubForm)top;
				if(!sub.IsMenu() && sub.type_ != type_) return;
				for(int i = formMan_.GetFormsNum() - 2; i >= 0; i--){
					top = formMan_.GetForm(i);
					if(top == this) break;
					if(top.GetId() != 4 || !((SubForm)top).IsMenu()) return;
				}
			}
			if(!Active()) return;
			// While a request runs and nothing has been drawn yet, only the connection indicator
			// is shown.
			if(threadState_ != THSTATE_NONE && !draw_){
				ConnectForm.DrawConnect(g);
				return;
			}
			draw_ = true;
			if(type_ == SubForm.TYPE.TALK){
				int[] ret = DrawWindow(g, 226, 220, LT("全国の旅館"), 8, 24, 21, 0);
				g.SetColor(60,100,200);
				g.DrawString(LT("訪問する旅館を選びましょう"), 240 / 2, GetBoxHeaderY(ret[WNDRET_BOX_TOP]), 2);
				int w = 54;
				int h = 54;
				int s = 51;
				int x0 = ret[WNDRET_BOX_LEFT];
				int y0 = ret[WNDRET_BOX_TOP] + 2;
				int w0 = ret[WNDRET_BOX_RIGHT] - x0;
				// With USER_MAX 3, s 51 and h 54 this gives 2*51+54 = 156 pixels. The 51 pixel
				// step is smaller than the 54 pixel row, so rows overlap by 3 pixels.
				int h0 = (USER_MAX - 1) * s + h;
				g.SetColor(0x33,0x19,0x12);
				g.FillRect(x0, y0, w0, h0);
				g.SetColor(0x6C,0x39,0x2E);
				g.FillRect(x0, y0, w0-1, h0-1);
				g.SetColor(0xA8,0x5F,0x50);
				g.FillRect(x0+1, y0+1, w0-2, h0-2);
				for(int i = 0 ; i < USER_MAX ; i++){
					// Rows past the end of userList_ are drawn as empty placeholders and get no
					// touch region.
					UserRecord ur = i < userList_.Length ? userList_[i] : null;
					g.SetColor(0x83,0x44,0x37);
					g.FillRect(x0+2, y0+2, w-4, h-4);
					if(ur != null){
						g.DrawImage(userList_[i].image_, x0+3, y0+3);
					}
					else {
						g.SetColor(0xEE,0xCE,0x95);
						g.FillRect(x0+3, y0+3, 48, 48);
					}
					int x1 = x0+w-1;
					g.SetColor(0x83,0x44,0x37);
					g.FillRect(x1, y0+2, ret[WNDRET_BOX_RIGHT]-x1-2, h-4);
					if(ur != null){
						g.SetColor(0xFE,0xF2,0xDE);
						g.FillRect(x1+1, y0+3, ret[WNDRET_BOX_RIGHT]-x1-4, h-6);
						int x2 = x1 + 10;
						int x3 = ret[WNDRET_BOX_RIGHT] - 4 - 10;
						int y2 = y0 + 5;
						g.SetColor(60,100,200);
						g.DrawString(ur.innName_, x2, y2);
						g.SetColor(30, 30, 30);
						g.DrawString(ur.name_, x3-15, y2, 4);
						g.SetColor(60, 200, 100);
						g.DrawString(ur.country_, x3, y2, 4);
						y2 += 16;
						g.SetColor(30, 30, 30);
						// year_ and month_ are stored zero-based and shown plus one as two digits.
						g.DrawString(LT("<0>年<1>月", Format(ur.year_+1,2) + "\t" + Format(ur.month_+1,2)), x2, y2);
						g.DrawString(YEN(ur.money_), x3, y2, 4);
						y2 += 16;
						g.SetColor(60, 100, 200);
						g.DrawString(LT("訪問者"), x2, y2);
						g.SetColor(30, 30, 30);
						g.DrawString(LT("<0> 人", ur.visitor_), x3, y2, 4);
						if(threadState_ == THSTATE_NONE){
							// The 0x20000 high bits route this touch region to select_ through
							// GetTouchValue and SetTouchValue. Regions are only registered while
							// no request is running.
							GameView.AddTouch(g, MyFormEditor.Key.STATE.LIST, x0,y0,w0,h, 0x20000 | i, bririlin.unity.surface.TouchOption.Create(16));
						}
					}
					else {
						g.SetColor(0xEE,0xCE,0x95);
						g.FillRect(x1+1, y0+3, ret[WNDRET_BOX_RIGHT]-x1-4, h-6);
					}
					if(i == select_ && threadState_ == THSTATE_NONE){
						apdat_.resCom_.seb[0].Draw(g, ret[WNDRET_RIGHT]-12, y0+10, apdat_.resCom_.img, -1);
					}
					y0 += s;
				}
				y0 = GetBoxFooterY(ret[WNDRET_BOX_BOTTOM]);
				int[] area = null;
				
				g.SetColor(0x00,0x00,0x00);
				// Both flags are true only when the cursor is on the command row, command_ matches
				// this button and the form is idle.
				area = DrawCommand(g,
					MyFormBase.LT("リストを更新"), 65, y0, 2,
					select_ == USER_MAX && command_ == 0 && threadState_ == THSTATE_NONE,
					10,
					select_ == USER_MAX && command_ == 0 && threadState_ == THSTATE_NONE);
				if(threadState_ == THSTATE_NONE){
					// (3<<16)|0 is 0x30000 with 0 in the low bits, which matches the DlgCommand
					// case that stores command_.
					GameView.AddTouch(g, MyFormEditor.Key.STATE.DLGCMD, area[0], area[1], area[2], area[3], 0x20000 | USER_MAX, bririlin.unity.surface.TouchOption.Create().ExtendValues((3<<16)|0));
				}
				area = DrawCommand(g,
					MyFormBase.LT("ランキング"), 240/2+55, y0, 2,
					select_ == USER_MAX && command_ == 1 && threadState_ == THSTATE_NONE,
					10,
					select_ == USER_MAX && command_ == 1 && threadState_ == THSTATE_NONE);
				if(threadState_ == THSTATE_NONE) GameView.AddTouch(g, MyFormEditor.Key.STATE.DLGCMD, area[0], area[1], area[2], area[3], 0x20000 | USER_MAX, bririlin.unity.surface.TouchOption.Create().ExtendValues((3<<16)|1));
				if(threadState_ != THSTATE_NONE){
					ConnectForm.DrawConnect(g);
				}
			}
			else if(type_ == SubForm.TYPE.DIALOG){
				int[] ret = DrawWindow(g, 226, 220, LT("訪問者ランキング"), 8, 24, 21, MyFormBase.WNDFLAG_BOX);
				int x0 = ret[MyFormBase.WNDRET_BOX_LEFT] + 10;
				int y0 = GetBoxHeaderY(ret[MyFormBase.WNDRET_BOX_TOP]);
				g.SetColor(60,100,200);
				g.DrawString(MyFormBase.LT("", TOPRANK_MAX), x0, y0);
				g.DrawString(MyFormBase.LT("女将"), x0+115+18, y0, 2);
				g.DrawString(MyFormBase.LT("訪問者"), ret[MyFormBase.WNDRET_BOX_RIGHT]-5, y0, 4);
				y0 = ret[MyFormBase.WNDRET_BOX_TOP] + 11;
				for(int i = 0 ; i < TOPRANK_MAX ; i++){
					UserRecord ur = i < rankList_[0].Length ? rankList_[0][i] : null;
					g.SetColor(206,187,153);
					g.DrawLine(x0-1, y0 + 12, ret[MyFormBase.WNDRET_BOX_RIGHT]-10, y0 + 12);
					if(ur != null){
						g.SetColor(60,100,200);
						// The rank label is printed only when it differs from the previous row, so
						// ties share one label. Ranks 1, 2, 2 show "2" once.
						if(i == 0 || rankList_[0][i-1].rank_ != ur.rank_){
							g.DrawString(MyFormBase.LT("<0>位", ur.rank_), x0, y0);
						}
						g.SetColor(30,30,30);
						g.DrawString(ur.innName_, x0+24+42, y0, 2);
						g.SetColor(60,100,200);
						g.DrawString(ur.name_, x0+115+18, y0, 2);
						g.SetColor(30,30,30);
						g.DrawString(MyFormBase.LT("<0>人", ur.visitor_), ret[MyFormBase.WNDRET_BOX_RIGHT]-10, y0, 4);
					}
					y0 += 21;
				}
				y0 = MyFormBase.GetBoxFooterY(ret[MyFormBase.WNDRET_BOX_BOTTOM]);
				// The player's own line appears only when the ranking returned a second group that
				// has entries.
				if(rankList_[1].Length > 0){
					UserRecord ur = rankList_[1][0];
					g.SetColor(0,0,0);
					g.DrawString2(MyFormBase.LT("貴方の旅館は <co=60,100,200><0>人</co>に訪問され <co=60,100,200><1>位</co>です",
							MyFormBase.Comma(ur.visitor_)+"\t"+ur.rank_), 240/2, y0, 2);
				}
				if(threadState_ != THSTATE_NONE){
					ConnectForm.DrawConnect(g);
				}
			}
		}
		
		public override bool Finish()
		{
			base.Finish();
			return true;
		}
		
		public override bool Resume()
		{
			base.Resume();
			return true;
		}
		
		public override bool Update()
		{
			base.Update();
			bool ret = _update();
			// Runs after _update so the softkeys reflect any state change made on this frame.
			SetSoftlabel();
			return ret;
		}
		
		private bool _update()
		{
			untilActiveHide_ = false;
			// While RUN, input is ignored. On SUCCESS, a download re-inits the game form and
			// closes this one, and other types fall through. On FAILURE, the error dialog is
			// pushed, and the ranking dialog also closes itself.
			if(threadState_ != THSTATE_NONE){
				if(threadState_ == THSTATE_RUN) return true;
				if(threadState_ == THSTATE_SUCCESS){
					threadState_ = THSTATE_NONE;
					if(threadType_ == THTYPE_DOWNLOAD){
						apdat_.frmGame_.Init();
						return Pop();
					}
				}
				else if(threadState_ == THSTATE_FAILURE){
					threadState_ = THSTATE_NONE;
					if(Config.PRINT) Log.Info(error_);
					Push(SubForm.MakeDialog(error_));
					if(type_ == SubForm.TYPE.DIALOG){
						return Pop();
					}
				}
			}
			// The modulo keeps the counter from overflowing. int.MaxValue-1 plus one gives
			// int.MaxValue % int.MaxValue = 0.
			loopCounter_ = (loopCounter_ + 1) % int.MaxValue;
			apdat_.resCom_.seb[0].Frame();
			apdat_.resCom_.seb[1].Frame();
			if(type_ == SubForm.TYPE.TALK){
				// There are four positions: three rows plus the command row. Moving up from 0
				// gives (0-1+4)%4 = 3, which is the command row.
				int max = USER_MAX+1;
				if(canvas_.CheckKeyRepeat(0x20000)){
					select_ = (select_ - 1 + max) % max;
				}
				else if(canvas_.CheckKeyRepeat(0x80000)){
					select_ = (select_ + 1 + max) % max;
				}
				// Confirming on the command row starts a refresh (command_ 0) or opens the ranking
				// (command_ 1). Confirming on a filled row downloads that entry, and an empty row
				// is ignored.
				if(canvas_.CheckKeyPulse(0x100000)){
					if(select_ == max-1){
						if(command_ == 0){
							ThreadStart(THTYPE_MATCHING);
						}
						else if(command_ == 1){
							return Push(new MatchForm(SubForm.TYPE.DIALOG));
						}
					}
					else if(select_ < userList_.Length){
						dlUser_ = userList_[select_];
						ThreadStart(THTYPE_DOWNLOAD);
					}
				}
				else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){
					return Pop();
				}
			}
			else if(type_ == SubForm.TYPE.DIALOG){
				if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){
					return Pop();
				}
			}
			return true;
		}

		public int[] DrawCommand(Graphics g, string str, int x, int y, int anchor, bool active, int margin, bool cursor) {
			// Forwards to the shared command renderer with this form and the frame counter. The
			// returned array is used as the touch region's x, y, width and height.
			return apdat_.DrawCommand(g, str, x, y, anchor, active, margin, cursor, this, loopCounter_);
		}
		
		public override int GetTouchValue(int type, int index)
		{
			// Only the high 16 bits pick the case, so 0x20005 is treated as 0x20000. The base call
			// also receives the masked type.
			type = type & (0xFFFF << 16);
			switch(type){
			case 0x20000: // SetList
				return select_;
			case 0x30000: // DlgCommand
				return command_;
			}
			return base.GetTouchValue(type, index);
		}
		
		public override void SetTouchValue(int type, int value)
		{
			type = type & (0xFFFF << 16);
			switch(type){
			case 0x20000: // SetList
				select_ = value;
				break;
			case 0x30000: // DlgCommand
				command_ = value;
				break;
			default:
				base.SetTouchValue(type, value);
				break;
			}
		}
		
		public override bool CheckMainWindow()
		{
			return false;
		}
		
		public void SetSoftlabel()
		{
			MyFormEditor.SoftLabel.SOFT soft0 = (MyFormEditor.SoftLabel.SOFT)configData_[(int)type_][0];
			MyFormEditor.SoftLabel.SOFT soft1 = (MyFormEditor.SoftLabel.SOFT)configData_[(int)type_][1];
			// Both softkeys are cleared while a request runs, so back cannot be pressed in the
			// middle of a request.
			if(threadState_ != THSTATE_NONE){
				soft1 = MyFormEditor.SoftLabel.SOFT.NONE;
				soft0 = MyFormEditor.SoftLabel.SOFT.NONE;
			}
			SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[soft0], MyFormEditor.SoftLabel.softLabels_[soft1], null, null);
		}
		
		/// <summary>
		/// Overwrites th_ and the state with no check. _update returns early while RUN, so a new
		/// request can only start once the state is NONE.
		/// </summary>
		public void ThreadStart(int type)
		{
			threadType_ = type;
			threadState_ = THSTATE_RUN;
			error_ = null;
			th_ = new java.lang.JThread(this);
			th_.Start();
		}
		
		/// <summary>
		/// Runs on the worker thread. It logs in if needed, sends any pending upload, runs the
		/// branch for threadType_, and then marks success.
		/// </summary>
		public void Run()
		{
			try {
				BririlinService service = BririlinService.GetInstance();
				
				if(!service.IsLogin()){
					service.ConnectLogin(true, false);
				}

				if(upload_ != null){
					// Builds the comma list of three save ints followed by one long. The matching
					// branch later splits it back as year, month, week and money.
					string value = apdat_.save_.ints[0] + "," + apdat_.save_.ints[1] + "," + apdat_.save_.ints[2];
					GameDataRecord search = new GameDataRecord(0, true);
					search.Add("v0", (long)(int)apdat_.save_.ints[0]);
					search.Add("s0", (string)apdat_.save_.strs[0]);
					search.Add("s1", value+","+apdat_.save_.lngs[0]);
					search.Add("d0", upload_);
					search.Add("d1", RecordStore.ReadRecord(0, 1 + main.AppData.currentSaveSlot_));
					search.Add("is_alive", 1L);
					service.ConnectGameData(search);
					upload_ = null;
				}
				if(threadType_ == THTYPE_MATCHING){
					string values = "friendid, number, v0";
					string where = "pid="+Config.PID+", ban=0, is_alive=1, reg_friend=1";
					// Searches records whose v0 lies within five of the player's own value. For
					// example, 20 searches 15 to 25.
					GameDataRecord[] ret = service.ConnectGameDataSearch(values, where, null, "v0", (int)apdat_.save_.ints[0], (int)apdat_.save_.ints[0]-5, (int)apdat_.save_.ints[0]+5, "50,50", 2);
					int friendId = java.lang.JInteger.ParseInt(service.GetFriendId()); 
					// The player's own record keeps weight 0 and the others get 100. The loop
					// below then draws up to USER_MAX distinct records by weighted random choice.
					// With four candidates at 100 each, a draw of 250 falls in the third
					// cumulative bucket (100, 200, 300), and that entry's weight is then zeroed.
					int[] weight = new int[ret.Length];
					for(int i = 0 ; i < ret.Length; i++){
						int d_friendId = ret[i].GetFriendId();
						if(d_friendId == friendId){
							continue;
						}
						weight[i] = 100;
					}
					java.util.Vector rets = new java.util.Vector();
					for(int i = 0 ; i < USER_MAX; i++){
						int sum = 0;
						foreach(int w in weight) sum += w; 
						// Stops early when fewer than USER_MAX candidates remain.
						if(sum <= 0) break;
						int rand = main.AppData.Random(sum);
						sum = 0;
						for(int j = 0 ; j < weight.Length; j++){
							sum += weight[j];
							if(rand < sum){
								rets.AddElement(ret[j]);
								weight[j] = 0;
								break;
							}
						}
					}
					
					GameDataRecord[] userList = new GameDataRecord[rets.Size()];
					for(int i = 0 ; i < rets.Size(); i++){
						GameDataRecord row = (GameDataRecord) rets.ElementAt(i);
						// A second request fetches the detail fields for each picked record.
						GameDataRecord data = new GameDataRecord(row.GetFriendId(), row.GetNumber(), true);
						data.Add("v1"); // 来店訪問者数
						data.Add("s0"); // 旅館名
						data.Add("s1"); // プレイヤー情報
						data.Add("d0"); // 旅館構成画像
						data.Add("country");
						data.Add("t_user.name");
						userList[i] = data;
					}
					
					userList = service.ConnectGameData(userList);
					
					UserRecord[] userRecords = new UserRecord[userList.Length];
					for(int i = 0 ; i < userRecords.Length; i++){
						GameDataRecord data = userList[i];
						UserRecord info = new UserRecord();
						info.friendId_ = data.GetFriendId();
						info.number_ = data.GetNumber();
						info.visitor_ = (int) data.GetValue("v1");
						info.innName_ = data.GetString("s0");
						info.country_ = data.GetString("country");
						info.name_ = data.GetString("t_user.name");
						info.image_ = Image.Load(data.GetData("d0"));
						// s1 needs at least four comma fields, or the indexing throws and the
						// request ends as a failure.
						string[] vals = StringUtil.Split(data.GetString("s1"), ",");
						info.year_ = java.lang.JInteger.ParseInt(vals[0]);
						info.month_ = java.lang.JInteger.ParseInt(vals[1]);
						info.week_ = java.lang.JInteger.ParseInt(vals[2]);
						info.money_ = java.lang.JLong.ParseLong(vals[3]);
						userRecords[i] = info;
					}
					
					// The whole array is swapped in at the end, so the list only changes when all
					// records are built.
					userList_ = userRecords;
				}
				else if(threadType_ == THTYPE_RANKING){
					string values = "friendid, number, v0, t_user.name, s0";
					string where = "pid="+Config.PID+", ban=0, is_alive=1";
					GameDataRecord[][] records = service.ConnectGameDataRanking(service.GetFriendId(), values, where, "v0", ""+TOPRANK_MAX, true, null);
					// Each returned group replaces the matching rankList_ slot. rankList_ has two
					// slots, so at most two groups fit.
					for(int i = 0 ; i < records.Length; i++){
						rankList_[i] = new UserRecord[records[i].Length];
						for(int j = 0 ; j < rankList_[i].Length; j++){
							GameDataRecord d = records[i][j];
							UserRecord ur = rankList_[i][j] = new UserRecord();
							ur.friendId_ = d.GetFriendId();
							ur.number_ = d.GetNumber();
							ur.visitor_ = (int) d.GetValue("v0");
							ur.name_ = d.GetString("t_user.name");
							ur.innName_ = d.GetString("s0");
							ur.rank_ = (int) d.GetValue("_rank");
							if(ur.name_ == null){
								ur.name_ = "--";
							}
						}
					}
				}
				threadState_ = THSTATE_SUCCESS;
			}
			catch(System.Exception){
				// Stores the error text that _update shows in a dialog on the form loop.
				error_ = Http.PopErrorText();
				threadState_ = THSTATE_FAILURE;
				th_ = null;
			}
			finally {
				// th_ is cleared on both success and failure.
				th_ = null;
			}
		}
		
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
