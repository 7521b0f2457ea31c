/*
 * Runs the lobby screen as a game form with a five-value state machine. Init clears this map's
 * NPCs when the map data has flag 2, spawns new NPCs on marked chips at a density set by quest
 * progress, and starts a fade-in. _update moves from fade-in to the main state, consumes touch
 * results stored in select_, menuCommand_ and mode_ through SetTouchValue, records passing
 * encounters with friends, and fades out into the main game form. _draw registers the touch
 * regions and menus that produce those values, while Draw paints the square wipe of the fades.
 * errFunc_ and errLine_ mark the method in progress for ToString.
 */
namespace form
{


	/// <summary>
	/// ロビー画面
	/// </summary>
	public class LobbyForm : GameFormBase
	{
		/// <summary>
		/// State codes kept in state_ and set through ChangeState; FEED_IN and FEED_OUT each last
		/// 16 frames in _update, and Draw paints a square wipe over the screen during them.
		/// </summary>
		public const int STATE_MAIN = 0;
		public const int STATE_CATCH = 1;
		public const int STATE_CAPTURE_EXE = 2;
		public const int STATE_FEED_IN = 3;
		public const int STATE_FEED_OUT = 4;


		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public LobbyForm() : base(2)
		{
				// Singletons cached once and used by every method below.
				apdat_ = main.AppData.GetInstance();
				canvas_ = bririlin.unity.ui.Canvas.GetInstance();
				formMan_ = FormManager.GetInstance();
		}

		public override string ToString()
		{
			// errFunc_ is set on entry by _draw (2), UpdateOffscreen (3), RenderGameScreen (4),
			// MakeZSortMain (5) and OnTouchEvent (10), then reset to -1; a value other than -1
			// names the last method that set it and returned or threw before its reset.
			return "LobbyForm:" + state_ + "," + errFunc_ + "," + errLine_;
		}


		/// <summary>
		/// 初期化処理です。
		/// </summary>
		public override bool Init()
		{
			base.Init();
			// mode_ 1 makes _draw register the PAD touch region instead of the CAMERA one.
			mode_ = 1;
			SetCursor((int)apdat_.GetMyHuman().x_, (int)apdat_.GetMyHuman().y_);
			// Setting the minimum and maximum to the same value pins the zoom at 150 percent.
			scaleMax_ = 150;
			scaleMin_ = 150;
			SetScale(150);
			action_ = -1;
			drawActionBar_ = false;
			drawFriendBar_ = false;
			drawFriendMenuBar_ = false;


			// Runs from the end so that removing an element cannot shift the unvisited indices;
			// NPCs on this map are dropped only when the map data has flag 2, before the spawn
			// below adds new ones.
			for(int i = apdat_.humans_.Size() - 1; i >= 0; i--)
			{
					game.Human h = apdat_.humans_.ElementAt(i);
					if(h == apdat_.GetMyHuman()) continue;
					if(h.type_ == game.Human.TYPE_NPC && h.map_ == map_ && h.map_ != null && h.map_.data_.Check(2)){
						apdat_.RemoveHuman(h);
					}
			}
			// Later checks overwrite earlier ones, so the highest cleared quest index wins: only
			// quest 0 cleared gives 5, quest 4 cleared gives 1; with none cleared the interval
			// stays 999.
			int spawn = 999;
			if(apdat_.questData_[0].clear_){
					spawn = 5;
			}
			if(apdat_.questData_[1].clear_){
					spawn = 4;
			}
			if(apdat_.questData_[2].clear_){
					spawn = 3;
			}
			if(apdat_.questData_[3].clear_){
					spawn = 2;
			}
			if(apdat_.questData_[4].clear_){
					spawn = 1;
			}
			int defCount = 0;
			// Walks the chips row by row, with the first index as the row, and counts eligible
			// chips (model type 20 with an npcChara_ set); an NPC appears only when that running
			// count is a multiple of spawn, so spawn 3 fills the 3rd, 6th, 9th eligible chip.
			for(int i = 0; i < map_.mapchips_.Length ; i++){
					for(int j = 0; j < map_.mapchips_[ i ].Length ; j++){
							game.MapChip chip = map_.mapchips_[i][j];
							data.ChipModel model = chip.GetModel();
							if(model == null) continue;
							if(model.type_ != 20) continue;
							if(model.npcChara_ == -1) continue;
							defCount++;
							if(defCount % spawn != 0) continue;
							// Each NPC stands at its chip center and gets a command queue of state
							// 5, a wait of 20 * (1 + Random(30)) frames, then state 0; if Random
							// returns 4 the wait is 100 frames.
							game.Human human = new game.Human(game.Human.TYPE_NPC, model.npcChara_);
							human.ChangeState(0, false);
							human.map_ = map_;
							human.x_ = chip.GetCenter()[0];
							human.y_ = chip.GetCenter()[1];
							human.AddCommandState(5);
							human.AddCommandWait(20 * ( 1 + main.AppData.Random(30) ), false);
							human.AddCommandState(0);
							apdat_.humans_.AddElement(human);
					}
			}



			/*左右のソフトキーの状態*/

			softLabels_ = new MyFormEditor.SoftLabel.SOFT[][]{
			//state0
			new MyFormEditor.SoftLabel.SOFT[]{MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MENU/*no*/},
			//state1
			new MyFormEditor.SoftLabel.SOFT[2],
			//state2
			new MyFormEditor.SoftLabel.SOFT[2],
			//state3
			new MyFormEditor.SoftLabel.SOFT[2],
			//state4
			new MyFormEditor.SoftLabel.SOFT[2],
			};

			// _update switches to STATE_MAIN after 16 frames of this state.
			ChangeState(STATE_FEED_IN);
			UpdateCursor();
			return true;
		}


		/// <summary>
		/// ゲーム画面を描画します。
		/// </summary>
		public override bool RenderGameScreen(bririlin.unity.ui.Graphics g, bririlin.unity.graphics.Offscreen offscreen)
		{
			base.RenderGameScreen( g,  offscreen);
			// When another form is on top and the offscreen already holds an image with no reset
			// or capture pending, the previous image is kept and nothing is redrawn.
			if(apdat_.IsTopForm(this) == false && !offscreen.IsEmpty && resetOffscreen_ == false && formMan_.IsCapturing() == false){
				return false;
			}
			errFunc_ = 4;
			errLine_ = 0;
			bool showBuild = ! ((int)apdat_.save_.ints[ 10 ] == 0);
			game.Map map = map_;
			int[] cell = GetCurCellLocation();
			bool zahyo = true;
			zahyo = ! map.CheckLot(cell[0], cell[1]);


			// single is true outside scene mode; the effect layer and several overlays in _draw
			// appear only then.
			bool single = ! sceneMode_;
			int view_w = VIEW_W;
			int view_h = VIEW_H;
			// Screen origin shifted by the camera; world coordinates plus this offset give view
			// coordinates.
			int view_x = VIEW_X - camX_;
			int view_y = VIEW_Y - camY_;

			game.MapChip chip = null;
			data.ChipModel model = null;

			bririlin.unity.graphics.MeshManager mm = g.GetMeshManager();
			// VIEW_W and VIEW_H are swapped to the game size only for the effect and weather
			// background; the finally block restores the saved values even when an exception is
			// logged and swallowed.
			try{
				VIEW_W = GetGameWidth();
				VIEW_H = GetGameHeight();

				// The map effect is skipped while catching, and is drawn with the negated view
				// offset at the current view size.
				if(single && state_ != STATE_CATCH){
						apdat_.DrawEffect(g, 0, 0, map_.effect_, (int)-view_x, (int)-view_y, VIEW_W, VIEW_H, -1);
				}
				DrawTenkiHutsuuBack(g, camX_, camY_, scale_);
				errLine_ = 400;
			}catch(System.Exception e){
				bririlin.unity.util.Log.Info(e);
			}finally{
				VIEW_W = view_w;
				VIEW_H = view_h;
			}

			errFunc_ = -1;
			errLine_ = -1;
			return true;
		}


		/// <summary>
		/// 更新処理1(描画を伴わない処理を記述)
		/// </summary>
		protected override bool _update(int frameCount, bool skip)
		{
			// A logout dialog left in dialog_ by the MACHI_MODORU branch below starts the fade-out
			// on each update while it is there.
			if(dialog_ != null && dialog_.type_ == SubForm.TYPE.LOGOUT_LOBBY){
				ChangeState(STATE_FEED_OUT);
			}

			base._update(frameCount, skip);

			// While build tracking is active the state machine, input and encounter checks are all
			// skipped.
			if(isBuildTrack_){
				return true;
			}


			game.Map map = map_;

			//遷移アニメ
			if(state_ == STATE_FEED_IN){
					// menuFrame_ restarts from 0 so the soft menu drawn in _draw animates in from
					// the start of the main state.
					if(frame_ >= 16){
							menuFrame_ = 0;
							ChangeState(STATE_MAIN);
					}
			}else if(state_ == STATE_FEED_OUT){
					if(frame_ >= 16){
							// Called on every update once 16 frames have passed; it switches the
							// current form.
							ToGameForm();
					}
			}else if(state_ == STATE_MAIN){
					// The error is cleared after leaving so the same error does not start another
					// fade-out.
					if(network.NetController.GetInstance().IsError()){
							ChangeState(STATE_FEED_OUT);
							network.NetController.GetInstance().ClearError();
							return true;
					}
					// On maps whose data has flag 16, losing the connection shows a timeout dialog
					// and leaves the lobby.
					if(map_.data_.Check(16) && !network.NetController.GetInstance().IsConnectionActive()){
							base.Push(SubForm.MakeDialog( MyFormBase.LT("タイムアウトしました。") ));
							ChangeState(STATE_FEED_OUT);
							network.NetController.GetInstance().ClearError();
							return true;
					}

					// With AUTO_RUN and no battle, a QUEST menu command and a click on key 1048576
					// are injected, and the rest of the update is skipped.
					if(frameCount == 0 && cfg.MyConfig.AUTO_RUN && apdat_.battle_ == null){
						menuCommand_ = MyFormEditor.SoftLabel.SOFT.QUEST;
						canvas_.KeyClick(1048576);
						return true;
					}


					bool result = UpdateCursor();

					// Input, events and encounters are handled only on the call with frameCount 0.
					if(frameCount == 0){
						// Event 13 runs once, only after event 12 has run; events 162 and 163 also
						// run once each, and only while connected.
						if(apdat_.CheckAlreadyEvent(12) == true && apdat_.CheckAlreadyEvent(13) == false){
								apdat_.ExecEvent(13);
						}
						if(network.NetController.GetInstance().IsConnectionActive()){
							if(apdat_.CheckAlreadyEvent(162) == false){
								apdat_.ExecEvent(162);
							}
							if(drawFriendMenuBar_ == true && apdat_.CheckAlreadyEvent(163) == false){
								apdat_.ExecEvent(163);
							}
						}


						focusWait_--;

						// A pulse of key 1048576 dispatches on select_, which touch regions fill
						// through SetTouchValue: 4000 opens info for the focused human, 4001 to
						// 4999 talk to the human at index select_ - 4000, 2000+n plays an
						// animation, 3000+n shows a balloon, 7000 and 7010 open the friend list
						// and event 173, and any other value tries the nearest shop.
						if(canvas_.CheckKeyPulse(1048576)){
							int[] aniCharas = new int[]{ 4, 6, 7, 9, };
							int[] aniFukids = new int[]{ 6, 16, 8, 5, };
							if(select_ == 4000){
									select_ = 0;
									if(focus_ != null){
											// The friend info form receives focus_ both directly
											// and as the only element of ary1_; the focus is then
											// cleared.
											SubForm form = new SubForm(SubForm.TYPE.FRIEND_INFO);
											form.human_ = focus_;
											form.ary1_ = new java.util.Vector();
											form.ary1_.AddElement(focus_);
											focus_ = null;
											return base.Push( form );
									}
							}else if(select_ >= 4001 && select_ < 5000){
									game.Human f = apdat_.humans_.ElementAt(select_ - 4000);
									// Picks a talk script by save value 45 modulo the script
									// count, so a value of 7 with 3 scripts runs script 1; select_
									// is left unchanged on this path.
									int i = (int)apdat_.save_.ints[45] % f.GetCharacter().talkExecScript_.Length;
									apdat_.ExecuteScript(f.GetCharacter().talkExecScript_[i]);
							}else if(select_ >= 2000 && select_ < 2000 + aniCharas.Length){
									// select_ 2002 gives index 2 and state 7; the 3000 range maps
									// the same way, so 3001 shows balloon 16 for 30 frames.
									int no = select_ - 2000;
									select_ = 0;
									apdat_.GetMyHuman().ChangeState(aniCharas[no], false );
							}else if(select_ >= 3000 && select_ < 3000 + aniFukids.Length){
									apdat_.GetMyHuman().SetFukidashi( aniFukids[select_ - 3000], 30);
								select_ = 0;
							}else{
								if(select_ == 7000){
									SubForm form = new SubForm(SubForm.TYPE.FRIEND_LIST_LOBBY);
									return base.Push( form );
								}else if(select_ == 7010){
									// The dialog returned by event 173 is also kept in dialog_ and
									// tagged with id 110 before being pushed.
									dialog_ = apdat_.ExecEvent(173);
									dialog_.dialogId_ = 110;
									return base.Push( dialog_ );
								}else{
									// This fallback also covers building indices written by
									// OnPadClick: the shop nearest the player opens only if its
									// model names a subform other than MAX and its termEvent_ has
									// run; the building is set to state 2 first.
									game.Human my = apdat_.GetMyHuman();
									game.Building shop = map_.GetNearShop(apdat_.GetMyHuman());
									if(cfg.MyConfig.SCRIPT_TEST){
									}else if(null != shop && shop.GetModel() != null && shop.GetModel().subform_ != SubForm.TYPE.MAX && apdat_.CheckAlreadyEvent(shop.GetModel().termEvent_)){
										bool open = true;
										if(open){
											   shop.ChangeState( 2 );
											   SubForm form = new SubForm( shop.GetModel().subform_ );
											return base.Push( form );
										}
									}
								}
							}
						}

						// While connected, each other friend on the player's map that is visible,
						// not yet flagged 0x800000, within distance 72, and not idle together with
						// the player counts as a passing encounter.
						if(network.NetController.GetInstance().IsConnectionActive()){
							game.Human my = apdat_.GetMyHuman();
							for(int i = 0; i < apdat_.humans_.Size(); i++){
								game.Human f = apdat_.humans_.ElementAt(i);
								if(f == my) continue;
								if(f.friend_ == null) continue;
								if(f.map_ != my.map_) continue;
								if(bririlin.unity.util.BitUtil.Check(f.flag_, 0x800000)) continue;
								if(! f.Visible()) continue;
								if(f.frame_ == 0 && my.frame_ == 0) continue;
								double dist = my.GetDistance(f);
								if(dist > 8 * 9) continue;
								// A human already in the encounter history only gets flag
								// 0x800000, which skips it on later updates.
								if(game.FriendHistory.CheckSurechigai( f, 0 ) != null){
									f.flag_ = bririlin.unity.util.BitUtil.On(f.flag_, 0x800000);
								}else{
									// A new encounter is added to the history, shown as an effect
									// and a text log line, and increments save counters 58 and 72
									// through ClampMax with int.MaxValue.
									game.FriendHistory.AddHistory(f, 0);
									apdat_.AddEffectSurechigai(my.effects_, (int)f.x_, (int)f.y_, 0);
									apdat_.scene_.AddTextHistory(map_, bririlin.unity.util.StringUtil.Replace(LT("<co=85,238,255><0>さん</co>とすれちがいました"), f.GetName()), f, -1, 0, -1, false, 0);
									apdat_.save_.ints[58] = (bririlin.unity.util.SecureInt)main.AppData.ClampMax((int)apdat_.save_.ints[58] + 1, int.MaxValue);
									apdat_.save_.ints[72] = (bririlin.unity.util.SecureInt)main.AppData.ClampMax((int)apdat_.save_.ints[72] + 1, int.MaxValue);
								}
							}
						}
					}
			}

			if(frameCount == 0)
			{
						// Online, leaving goes through a logout dialog that triggers the fade-out
						// at the top of the next update; offline the fade-out starts at once.
						if(menuCommand_ == MyFormEditor.SoftLabel.SOFT.MACHI_MODORU){
							if(network.NetController.GetInstance().IsConnectionActive()){
								dialog_ =  new SubForm(SubForm.TYPE.LOGOUT_LOBBY);
								return base.Push(dialog_);
							}else{
								ChangeState(STATE_FEED_OUT);
							}
						}else if(menuCommand_ == MyFormEditor.SoftLabel.SOFT.MODORU_FRIEND_MENU){
								// The back command closes all three overlay bars together.
								drawActionBar_ = false;
								drawFriendBar_ = false;
								drawFriendMenuBar_ = false;
						}
			}

			errFunc_ = -1;
			errLine_ = -1;
			return true;
		}

		/// <summary>
		/// Leaves the lobby: the player returns to mapHome_ and the resulting position is stored in
		/// save values 4 and 5, the offscreen is reset, and the main game form becomes current
		/// before an autosave.
		/// </summary>
		protected void ToGameForm(){
			game.Map map = apdat_.frmGame_.map_;
			java.util.Vector<game.MapChip> startHouses = map.GetStartPos();
			game.MapChip startChip = startHouses.FirstElement();

			game.Human my = apdat_.GetMyHuman();
			my.SetMap(my.mapHome_, false);
			apdat_.save_.ints[4] = (bririlin.unity.util.SecureInt)(int)my.x_;
			apdat_.save_.ints[5] = (bririlin.unity.util.SecureInt)(int)my.y_;
			ResetOffscreen();

			// Runs from the end so removals cannot skip elements; other humans on the lobby map go
			// back to their home map with onlineFriendId_ cleared to -1, or are removed when they
			// have no home.
			for(int i = apdat_.humans_.Size() - 1; i >= 0; i--)
			{
					game.Human f = apdat_.humans_.ElementAt(i);
					if(f == apdat_.GetMyHuman()) continue;
					if(f.map_ == map_){
							if(f.mapHome_ != null){
									f.onlineFriendId_ = -1;
									f.SetMap(f.mapHome_, false);
							}else{
							apdat_.RemoveHuman(f);
							}
					}
			}

			formMan_.ChangeCurrentForm( apdat_.frmGame_, false );
			apdat_.AutoSave();
		}


		/// <summary>
		/// オフスクリーンに何か描画前に毎回リセットが必要な場合はオーバーライドして実装します。
		/// </summary>
		public override void UpdateOffscreen()
		{
				// Marker 3 stays set only if the base call throws.
				errFunc_ = 3;
				errLine_ = 0;
			base.UpdateOffscreen();
				errFunc_ = -1;
				errLine_ = -1;
		}


		public override void MakeZSortMain(){
				// Marker 5 stays set only if the base call throws.
				errFunc_ = 5;
				errLine_ = 0;
				base.MakeZSortMain();
				errFunc_ = -1;
				errLine_ = -1;
		}


		/// <summary>
		/// 描画処理を記述します。
		/// </summary>
		public override void Draw(bririlin.unity.ui.Graphics g)
		{
			base.Draw(g);
			DrawTopInfo( g );

			// Fade-out: for the first 12 frames a centered square hole shrinks from the game
			// height toward 0, and four black rectangles cover everything around it; with width
			// 320, view_h 482 and w 100 the hole spans x 110 to 210 and y 191 to 291. Later frames
			// are fully black.
			if(state_ == STATE_FEED_OUT){
					if(frame_ < 12){
							int view_h = view_.GetGameHeight() + 2;
						int w = bririlin.unity.graph.Graph.Easing(view_.GetGameHeight(), 0, 12, frame_, 50);
						int left = (view_.GetGameWidth() - w)/2;
						int right = left + w;
						int top = (view_h - w)/2;
						int bottom = top + w;
						g.SetColor(main.AppData.COLOR_BLACK);
						g.FillRect(0, 0, (int)(view_.GetGameWidth()), top);
						g.FillRect(0, top, left, w);
						g.FillRect(right, top, (view_.GetGameWidth() - right), w);
						g.FillRect(0, bottom, view_.GetGameWidth(), (view_h - bottom));
					}else{
						g.SetColor(main.AppData.COLOR_BLACK);
						g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight() + 2);
					}
			}
			// Fade-in mirrors the fade-out: fully black for 4 frames, then the hole grows from 0
			// to view_h over frames 4 to 16, matching the 16-frame switch to STATE_MAIN in
			// _update.
			if(state_ == STATE_FEED_IN){
					if(frame_ >= 4){
							int view_h = view_.GetGameHeight() + 2;
						int w = bririlin.unity.graph.Graph.Easing(0, view_h, 12, frame_ - 4, 50);
						int left = (view_.GetGameWidth() - w)/2;
						int right = left + w;
						int top = (view_h - w)/2;
						int bottom = top + w;
						g.SetColor(main.AppData.COLOR_BLACK);
						g.FillRect(0, 0, (int)(view_.GetGameWidth()), top);
						g.FillRect(0, top, left, w);
						g.FillRect(right, top, (view_.GetGameWidth() - right), w);
						g.FillRect(0, bottom, view_.GetGameWidth(), (view_h - bottom));

					}else{
						g.SetColor(main.AppData.COLOR_BLACK);
						g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight() + 2);
					}
			}

			if(apdat_.IsTopForm(this)){
				int width = apdat_.resInterface_.seb[180].GetBoundingRect()[2];
				int height = apdat_.resInterface_.seb[180].GetBoundingRect()[3];
				// The banner shows while system save value 25 is 0 and event 170 has run; in the
				// main state, touching it writes 7010, which _update turns into event 173.
				if((int)apdat_.sysSave_.ints[25] == 0 && apdat_.CheckAlreadyEvent(170)){
					int x = 0;
					int y = apdat_.GetTopBarHeight() + 21;
					apdat_.resInterface_.seb[180].DrawFrame(g, x, y, apdat_.resInterface_.img, 0, -1);
					if(state_ == STATE_MAIN){
						surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, x, y, width, height, 0x20000 | 7010, bririlin.unity.surface.TouchOption.Create(4).Margin(0, 0, 0, 0));
					}
					// Until event 171 runs, an overlay blinks on for 10 updates and off for 10,
					// and its frame alternates every 8 draws.
					if(! apdat_.CheckAlreadyEvent(171) && update_ / 10 % 2 == 0){
						apdat_.resCom_.seb[45].DrawFrame(g, x, y, apdat_.resCom_.img, draw_ / 8 % 2, -1);
					}
				}
			}
		}


		public override void _draw(bririlin.unity.ui.Graphics g)
		{
			base._draw(g);
			errFunc_ = 2;
			errLine_ = 0;
			bool showBuild = ! ((int)apdat_.save_.ints[ 10 ] == 0);
			game.Map map = map_;
			int[] cell = GetCurCellLocation();
			bool zahyo = true;
			zahyo = ! map.CheckLot(cell[0], cell[1]);


			bool single = ! sceneMode_;
			int view_x = VIEW_X - camX_;
			int view_y = VIEW_Y - camY_;

			game.MapChip chip = null;
			data.ChipModel model = null;

			// When the cursor cell is a lot with a building, the chip is moved to the building's
			// anchor cell at (xi_, yi_) before its model is read.
			if(zahyo == false){
					chip = map.mapchips_[cell[1]][cell[0]];
					if(chip.GetBuilding() != null){
							game.Building b = chip.GetBuilding();
							chip = map.mapchips_[b.yi_][b.xi_];
							model = chip.GetModel();
					}
					model = chip.GetModel();
			}

			// mode_ 0 registers a camera drag region, any other mode a pad region; when
			// CheckFirstTouch reports true the region covers -1000 to 1000 with flag 40, otherwise
			// only the view rectangle.
			if(state_ == STATE_MAIN){
				if(mode_ == 0){
						if(view_.CheckFirstTouch(18)){
							surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, -1000, -1000, 2000, 2000, 0, bririlin.unity.surface.TouchOption.Drag(1, 1).Flag(40) );
						}else{
							surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, VIEW_X, VIEW_Y, VIEW_W, VIEW_H, 0, bririlin.unity.surface.TouchOption.Drag(1, 1) );
						}
				}else{
					if(view_.CheckFirstTouch(56)){
							surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.PAD, -1000, -1000, 2000, 2000, 0, bririlin.unity.surface.TouchOption.Drag(1, 1).Flag(40) );
					}else{
							surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.PAD, VIEW_X, VIEW_Y, VIEW_W, VIEW_H, 0, bririlin.unity.surface.TouchOption.Drag(1, 1) );
					}
				}
			}

			// Player info is hidden while any of the three overlay bars is open.
			if(apdat_.IsTopForm(this) && single && ! isBuildTrack_ && ! drawActionBar_ && ! drawFriendBar_ && ! drawFriendMenuBar_){
					DrawMyInfo(g);
			}

			//吹き出し（気絶
			if(apdat_.IsTopForm(this) && single && cursorHideWait_ > 0){
					if(state_ == STATE_MAIN || state_ == STATE_CATCH){
							if(focus_ != null && focus_.state_ != 3){
								// World to screen: (world + view offset) * scale_ / 100; world x
								// 100 with view_x -20 at scale 150 gives screen x 120.
								float x = (focus_.x_ + view_x) * scale_ / 100f;
								float y = (focus_.y_ + view_y + 6) * scale_ / 100f;
									// This block draws a marker with a MENU_COMMAND touch only for
									// tracked, non-NPC focus targets without flag 40 for types 0
									// and 2 and with no balloon showing.
									if(cfg.MyConfig.SCRIPT_TEST){
									}else if(! this.trackingFocus_
											|| (focus_.type_ == 0 && bririlin.unity.util.BitUtil.Check(focus_.flag_, 40))
											|| (focus_.type_ == 2 && bririlin.unity.util.BitUtil.Check(focus_.flag_, 40))
											|| focus_.type_ == game.Human.TYPE_NPC){
									}else{
										if(focus_.fukidashiNo_ == -1){
											y += focus_.headOffY_ * scale_ / 100f - 30;
											apdat_.resInterface_.seb[10].DrawFrame(g, x - 15, y, apdat_.resInterface_.img, 7, -1);
											surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.MENU_COMMAND, (int)x - 15, (int)y, 30, 30, 20, bririlin.unity.surface.TouchOption.Create(4).Margin(0, 0, 0, 0));
										}
									}
							}
					}
			}

			if(cfg.MyConfig.SCRIPT_TEST){
			}else if(apdat_.IsTopForm(this) && single && state_ == STATE_MAIN && apdat_.CheckAlreadyEvent(28)){
				for(int i = 0; i < map_.buildings_.Size(); i++){
					game.Building b = (game.Building)map_.buildings_.ElementAt(i);
					data.ChipModel m = b.GetModel();
					if(m == null) continue;
					if(m.shopChara_ == -1) continue;
					if(! apdat_.CheckAlreadyEvent(m.termEvent_)){continue;}
					if(apdat_.CheckAlreadyEvent(m.termYazirushiSyuuryouEvent_) && ! data.ChipModel.IsNewMark(m.id_)){continue;}
					int[] pos = b.GetMapChip().GetZKaiwaPos();

					DrawAnnotation(g, pos[0], pos[1] - 30, view_x, view_y);

				}
				game.Human my = apdat_.GetMyHuman();
				int[] cell2 = map.GetCellLocation(my.x_, my.y_);
				// When the player stands on a lot next to a shop whose event has run, a bobbing
				// icon (moving one pixel every 10 updates) is drawn with touch value 0x20000 plus
				// the building index, along with a name tag and, when no overlay bar is open, a
				// welcome text box at the bottom.
				if(map.CheckLot(cell2[0], cell2[1])){
					game.Building near = map.GetNearShop(my);
					if(near != null){
						data.ChipModel m = near.GetModel();
						if(apdat_.CheckAlreadyEvent(m.termEvent_)){
								game.MapChip show = near.GetMapChip();
								int[] center = show.GetZKaiwaPos();
								float x = (center[0] + view_x) * scale_ / 100f;
								float y = (center[1] - 24 + view_y) * scale_ / 100f;
							int[] shrimp = apdat_.resInterface_.seb[88].GetSprite(0, 0);
							int left = (int)x;
							// Sprite entries 4 and 5 serve as the icon width and height, placing
							// it above the anchor point and sizing the touch area.
							int top = (int)y - shrimp[5];
								apdat_.resInterface_.seb[88].DrawFrame(g, left, top + update_ / 10 % 2, apdat_.resInterface_.img,0, -1);
								surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, left - shrimp[4] / 2, top, shrimp[4], shrimp[5], 0x20000 | map_.buildings_.IndexOf(near), bririlin.unity.surface.TouchOption.Create(4).Margin(0, 0, 0, 0));
							apdat_.resInterface_.seb[38].DrawFrame(g, left, top - 28,apdat_.resInterface_.img,0, -1);
							g.PushFont(10);
							g.SetColor(main.AppData.COLOR_BLACK);
							g.DrawString(m.name_, left, top - 28 + 12, 34);
							g.PopFont();

							if(! drawActionBar_ && ! drawFriendBar_ && ! drawFriendMenuBar_){
									shrimp = apdat_.resInterface_.seb[95].GetSprite(0, 1);
									apdat_.resInterface_.seb[95].DrawFrame(g, VIEW_X, VIEW_H, apdat_.resInterface_.img,0, -1);
									left = VIEW_X + shrimp[6];
									int top2 = VIEW_H + shrimp[7];
									bririlin.unity.ui.TextLayout.Draw(g, LT("<0>\nいらっしゃいませ", m.name_), left, top2, shrimp[4], shrimp[5], main.AppData.COLOR_WHITE, 2, 34);
							}
						}
					}
				}


				}

			if(cfg.MyConfig.SCRIPT_TEST){
			}else if(apdat_.IsTopForm(this) && single && cursorHideWait_ > 0){
					if(state_ == STATE_MAIN || state_ == STATE_CATCH){
						if(focus_ != null && focus_.state_ != 3){
							// A type 0 focus gets a marker with touch value 4000; an NPC focus
							// gets the bobbing icon with 4000 plus its index in humans_, which
							// _update reads back as a talk target.
							if(focus_.type_ == 0){
									float x = (focus_.x_ + view_x) * scale_ / 100f;
									float y = (focus_.y_ + view_y + 6) * scale_ / 100f;
									y += focus_.headOffY_ * scale_ / 100f - 30;
								apdat_.resInterface_.seb[10].DrawFrame(g, x - 15, y, apdat_.resInterface_.img, 7, -1);
								surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, (int)x - 15, (int)y, 30, 30, 0x20000 | 4000, bririlin.unity.surface.TouchOption.Create(4).Margin(0, 0, 0, 0) );
								}else if(focus_.type_ == game.Human.TYPE_NPC){
									float x = (focus_.x_ + view_x) * scale_ / 100f;
									float y = (focus_.y_ - 24 + view_y) * scale_ / 100f;
								int[] shrimp = apdat_.resInterface_.seb[88].GetSprite(0, 0);
								int left = (int)x;
								int top = (int)y - shrimp[5];
									apdat_.resInterface_.seb[88].DrawFrame(g, left, top + update_ / 10 % 2, apdat_.resInterface_.img,0, -1);
									surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, left - shrimp[4] / 2, top, shrimp[4], shrimp[5], 0x20000 | 4000 + apdat_.humans_.IndexOf(focus_), bririlin.unity.surface.TouchOption.Create(4).Margin(0, 0, 0, 0));
								}
						}
					}
			}

			if(cfg.MyConfig.SCRIPT_TEST){
			}else if(focus_ == null){
					game.Human n = GetNearNPCCustomer(apdat_.GetMyHuman());
					if(n != null){
							//実際の座標数値に直す
							float x = (n.x_ + view_x) * scale_ / 100f;
							float y = (n.y_ - 24 + view_y) * scale_ / 100f;
						int[] shrimp = apdat_.resInterface_.seb[88].GetSprite(0, 0);
							int left = (int)x;
							int top = (int)y - shrimp[5];
								apdat_.resInterface_.seb[88].DrawFrame(g, left, top + update_ / 10 % 2, apdat_.resInterface_.img,0, -1);
								surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, left - shrimp[4] / 2, top, shrimp[4], shrimp[5], 0x20000 | 4000 + apdat_.humans_.IndexOf(n), bririlin.unity.surface.TouchOption.Create(4).Margin(0, 0, 0, 0));
					}
			}

			apdat_.DrawFriendPointBar(g, 0, apdat_.GetTopBarHeight(), true);

			if(network.NetController.GetInstance().IsConnectionActive()){
					DrawChatMessage( g, network.NetController.GetInstance().chat_history_, camX_, camY_ );
			}
			// Soft labels depend on progress and connection: after event 10 the row includes
			// MACHI_MODORU, with ACTION only when online; pending friend requests or registrations
			// replace the last slot with MAIL.
			if(state_ == STATE_MAIN){
				MyFormEditor.SoftLabel.SOFT[] label = null;
				if(! drawActionBar_ && ! drawFriendBar_ && ! drawFriendMenuBar_){
					if(apdat_.IsTopForm(this)){
						if(apdat_.CheckAlreadyEvent(10)){
								if(network.NetController.GetInstance().IsConnectionActive()){
										label = new MyFormEditor.SoftLabel.SOFT[]{MyFormEditor.SoftLabel.SOFT.MENU/*Menu*/, MyFormEditor.SoftLabel.SOFT.QUEST, MyFormEditor.SoftLabel.SOFT.ACTION, MyFormEditor.SoftLabel.SOFT.MACHI_MODORU, MyFormEditor.SoftLabel.SOFT.MAX};
										if(cfg.MyConfig.SCRIPT_TEST){
												label = new MyFormEditor.SoftLabel.SOFT[]{MyFormEditor.SoftLabel.SOFT.NONE/*Menu*/, MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.ACTION, MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE};
										}
								}else{
										label = new MyFormEditor.SoftLabel.SOFT[]{MyFormEditor.SoftLabel.SOFT.MENU/*Menu*/, MyFormEditor.SoftLabel.SOFT.QUEST, MyFormEditor.SoftLabel.SOFT.MACHI_MODORU, MyFormEditor.SoftLabel.SOFT.MAX};
								}
								if(
									system.friend.MyFriend.GetInstance().GetFrienShinseiSaremashitaNum() > 0 ||
									system.friend.MyFriend.GetInstance().shinseisaremashita_ == true ||
									system.friend.MyFriend.GetInstance().tourokusaremashita_ == true){
									label[label.Length - 1] = MyFormEditor.SoftLabel.SOFT.MAIL;
								}
						}else{
							label = new MyFormEditor.SoftLabel.SOFT[]{MyFormEditor.SoftLabel.SOFT.MENU/*Menu*/, MyFormEditor.SoftLabel.SOFT.QUEST};
						}

						// SCRIPT_TEST passes int.MaxValue as the menu frame and hides the second
						// ITEM/TAPJOY menu drawn 92 units above the view bottom.
						int softFrame = menuFrame_;
						if(cfg.MyConfig.SCRIPT_TEST){
								softFrame = int.MaxValue;
						}
						apdat_.DrawMainMenu(g, label, ! view_.CheckFirstTouch(56), softFrame);

						if(cfg.MyConfig.SCRIPT_TEST){
						}else{
							apdat_.DrawMainMenu(g, new MyFormEditor.SoftLabel.SOFT[]{MyFormEditor.SoftLabel.SOFT.ITEM, MyFormEditor.SoftLabel.SOFT.TAPJOY }, 0, VIEW_Y + VIEW_H - 92, ! view_.CheckFirstTouch(56), softFrame);
						}
					}
				}else{
						label = new MyFormEditor.SoftLabel.SOFT[]{MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MACHI_MODORU};
				}
				if(drawActionBar_ == true && apdat_.IsTopForm(this)){
						DrawActionList(g);
				}else if(drawFriendBar_ == true && apdat_.IsTopForm(this)){
						DrawFriendList(g);
				}else if(drawFriendMenuBar_ == true && apdat_.IsTopForm(this)){
						DrawFriendMenu(g);
				}
					// While an overlay bar is open only the back label is drawn, which sends
					// MODORU_FRIEND_MENU to _update.
					if(apdat_.IsTopForm(this)){
						if(drawActionBar_ || drawFriendBar_ || drawFriendMenuBar_){
								label = new MyFormEditor.SoftLabel.SOFT[]{MyFormEditor.SoftLabel.SOFT.MODORU_FRIEND_MENU};
								apdat_.DrawMainMenu(g, label, ! view_.CheckFirstTouch(56), int.MaxValue);
						}
					}
			}else{
					// Outside the main state the canvas's own left and right soft labels are
					// drawn.
					apdat_.DrawSoftMenuMain(g, canvas_.GetSoftLabelL(), canvas_.GetSoftLabelR());
			}
			errFunc_ = -1;
			errLine_ = -1;
		}


		/// <summary>
		/// アプリ停止から再開時の処理を記述します。
		/// </summary>
		public override bool Resume()
		{
			base.Resume();
			return true;
		}


		/// <summary>
		/// フォーム終了処理を記述します。
		/// </summary>
		public override bool Finish()
		{
			base.Finish();
			return true;
		}


		public override int GetTouchValue(int type, int index)
		{
			// Only the high 16 bits choose the field: 0xd0000 is menuCommand_, 0x20000 is select_,
			// 0x120000 is mode_; other types go to the base form. SetTouchValue uses the same
			// mapping.
			type = (int)(type & 0xffff0000);
			switch(type){
			case 0xd0000:
				return(int)(menuCommand_);
			case 0x20000:
				return select_;
			case 0x120000:
				return mode_;
			}
			return base.GetTouchValue(type, index);
		}

		public override void SetTouchValue(int type, int value)
		{
			type = (int)(type & 0xffff0000);
			switch(type){
			case 0xd0000:
				menuCommand_ = (MyFormEditor.SoftLabel.SOFT)value;
				break;
			case 0x20000:
				select_ = value;
				break;
			case 0x120000:
				mode_ = (int)value;
				break;
			default:
				base.SetTouchValue(type, value);
				break;
			}
		}

		/// <summary>
		/// タッチイベントを受け取ります。
		/// </summary>
		public override bool OnTouchEvent(bririlin.unity.surface.TouchEvent e)
		{
			// Camera and pad events are handed to their handlers and return false, leaving
			// errFunc_ at 10.
			base.OnTouchEvent(e);
			errFunc_ = 10;
			errLine_ = 0;
			if(e.component.id == (int)MyFormEditor.Key.STATE.CAMERA){
					OnTouchCamera(e.type, e.component.value, e);
					return false;
			}
			if(e.component.id == (int)MyFormEditor.Key.STATE.PAD){
					OnTouchPad(e.type, e.component.value, e);
					return false;
			}
			errFunc_ = -1;
			errLine_ = -1;
			return true;
		}

		public override int GetHashCode(){
				return base.GetHashCode();
		}



		protected override bool TouchGameObject(int touchX, int touchY)
		{
			// Touching a human other than the player focuses it and resets focusWait_; any other
			// touch clears the focus and reports that no object was hit.
			game.Human human = GetHuman(touchX, touchY, -1);
			if(human != null){
				if(human != apdat_.GetMyHuman()){
					focus_ = human;
					focusWait_ = 0;
					return true;
				}
			}
			focus_ = null;
			return false;
		}


		protected override void OnPadClick()
		{
			// In the main state on a lot, picks the nearest surrounding building that has a
			// subform by squared distance to its talk position, stores its index in select_ (or -1
			// when none qualifies), and when one is found injects key 1048576 so that _update's
			// shop fallback opens it.
			if(state_ == STATE_MAIN){
					game.Human my = apdat_.GetMyHuman();
					int[] cell = map_.GetCellLocation(my.x_, my.y_);
					if(map_.CheckLot(cell[0], cell[1])){
						java.util.Vector<game.Building> huts = map_.GetAroundBuilding(cell[0], cell[1], 1);
						game.Building near = null;
						float dist = int.MinValue;

						for(int i = 0; i < huts.Size(); i++){

								game.Building h = huts.ElementAt(i);
								if(h == null || h.GetModel().subform_ == SubForm.TYPE.MAX) continue;
								data.ChipModel m = h.GetModel();

								game.MapChip show = h.GetMapChip();
								int[] center = show.GetZKaiwaPos();
								float d = (center[0] - my.x_) * (center[0] - my.x_) + (center[1] - my.y_) * (center[1] - my.y_);
								if( near == null ){
									near = h;
									dist = d;
								}else if( d < dist ){
									near = h;
									dist = d;
								}
						}
						select_ = -1;
						if(near != null){
								cursorHideWait_ = 100;
								select_ = map_.buildings_.IndexOf(near);
								canvas_.KeyClick(1048576);
						}
					}
			}
		}

		/**
		 * 指定キャラの周辺にいる会話可能なNPCを拾います。
		 *
		 */
		public game.Human GetNearNPCCustomer(game.Human check)
		{
			// Returns the nearest visible NPC on this form's map whose distance from check is
			// under 48, or null; on equal distances the earlier human in humans_ is kept.
			game.Human near = null;
			double dist = 0;
			for(int i = 0; i < apdat_.humans_.Size(); i++){
				game.Human h = apdat_.humans_.ElementAt(i);
				if(h == check) continue;
				if(! h.Visible()) continue;
				if(h.map_ != map_) continue;
				if(h.type_ != game.Human.TYPE_NPC) continue;
				float distX = System.Math.Abs(h.x_ - check.x_);
				float distY = System.Math.Abs(h.y_ - check.y_);
				double kyori = check.GetDistance(h);
				if(kyori < 48) {
					if(near == null || kyori < dist){
						near = h;
						dist = kyori;
					}
				}
			}
			return near;
		}




	}



























}
