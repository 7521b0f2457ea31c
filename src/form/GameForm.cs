/*
 * Runs the town map screen as a state machine on state_, using the STATE_ values declared below.
 * _update reads key pulses and touch-set values and acts for the current state, such as building,
 * removing, moving a building or laying a road. RenderGameScreen draws map-space overlays such as
 * placement previews, cursors and smoke. _draw, Draw and DrawBottomInfo draw the screen-space UI
 * and register the touch areas whose values come back through SetTouchValue. BuildMode,
 * DestructMode and the ChangeChipMode/StartChangeChip methods switch state and rebuild the
 * buildPermissions_ grids that the update and draw code read. The road anchor fields tie the
 * placement, pricing and highlighting code together through GetBuildRoadList.
 */
using System;
using java.lang;
using java.util;
using bririlin.unity.surface;
using game;
using main;
using data;
using network;
using bririlin.unity.ui;
using bririlin.unity.graphics;
using bririlin.unity.graph;
using bririlin.unity.util;
using bririlin.unity.form;
using system.friend;
using surface;

namespace form
{
	/// <summary>
	/// Keeps the per-state data for placement, removal, moving and road drags. errFunc_ and
	/// errLine_ are set as breadcrumbs on entry to a method and put back to -1 on a normal exit,
	/// and ToString reports them.
	/// </summary>
	public class GameForm : GameFormBase
	{
		/// <summary>
		/// Values stored in state_. Init starts in STATE_FEED_IN. STATE_FEED_IN and STATE_FEED_OUT
		/// are 16-frame fade states that lead to STATE_MAIN and to the lobby form.
		/// </summary>
		public const int STATE_MAIN = 0;

		public const int STATE_CATCH = 1;

		public const int STATE_CAPTURE_EXE = 2;

		public const int STATE_BUILD = 3;

		public const int STATE_DESTRUCT = 4;

		public const int STATE_CHANGE_CHIP = 5;

		public const int STATE_BUILD_ROAD = 6;

		public const int STATE_FEED_IN = 7;

        public const int STATE_FEED_OUT = 8;
		
		/// <summary>
		/// Model id of the road being removed while a removal drag is anchored, or -1 when there is
		/// none. BuildMode and DestructMode reset it, and the destruct branch of _update sets it.
		/// </summary>
		private int destructRoadModel_;

		/// <summary>
		/// Anchor cell of a road build or road removal drag. -1 means no anchor yet, and
		/// GetBuildRoadList then returns an empty list.
		/// </summary>
		private int buildRoadStartX_;

		private int buildRoadStartY_;

		/// <summary>
		/// When not -1, GetBuildRoadList uses this as the end cell instead of the cursor. In the
		/// code here it is only ever reset to -1, never set to a cell.
		/// </summary>
		private int buildRoadEndX_;

		private int buildRoadEndY_;

		/// <summary>
		/// Rotation frame for the next placement. BuildMode sets it back to the model's default
		/// frame_ when the model's rotateFlag_ does not allow the current value.
		/// </summary>
		public int buildRotate_;

		/// <summary>
		/// Map chip of the building picked for moving, or null while the player is still choosing
		/// one in STATE_CHANGE_CHIP.
		/// </summary>
		private MapChip changeChip_;

		/// <summary>
		/// Chip tapped last in OnTouchCamera. A second tap on the same chip in STATE_MAIN turns
		/// into a key click.
		/// </summary>
		private MapChip touchChip_;

		/// <summary>
		/// Caches the AppData, Canvas and FormManager singletons that every draw and update path
		/// here reads.
		/// </summary>
		public GameForm() : base(2)
		{
			apdat_ = AppData.GetInstance();
			canvas_ = bririlin.unity.ui.Canvas.GetInstance();
			formMan_ = FormManager.GetInstance();
		}

		public override string ToString()
		{
			return "MainForm:" + state_ + "," + errFunc_ + "," + errLine_;
		}

		/// <summary>
		/// Sets mode_ to 2, fills one soft-label row per index 0–9 and begins with the fade-in
		/// state. Rows 3–6, the indices that match STATE_BUILD through STATE_BUILD_ROAD, get the
		/// MODORU label that those states' update branches check.
		/// </summary>
		public override bool Init()
		{
			base.Init();
			mode_ = 2;
			softLabels_ = new MyFormEditor.SoftLabel.SOFT[][]
			{
				new MyFormEditor.SoftLabel.SOFT[]
				{
					MyFormEditor.SoftLabel.SOFT.NONE,
					MyFormEditor.SoftLabel.SOFT.MENU
				},
				new MyFormEditor.SoftLabel.SOFT[2],
				new MyFormEditor.SoftLabel.SOFT[2],
				new MyFormEditor.SoftLabel.SOFT[] { MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU },
				new MyFormEditor.SoftLabel.SOFT[] { MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU },
				new MyFormEditor.SoftLabel.SOFT[] { MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU },
				new MyFormEditor.SoftLabel.SOFT[] { MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU },
				new MyFormEditor.SoftLabel.SOFT[2],
				new MyFormEditor.SoftLabel.SOFT[2],
				new MyFormEditor.SoftLabel.SOFT[2]
			};
			// 7 is STATE_FEED_IN, so the screen opens with the black-square fade that Draw renders
			// and _update ends after 16 frames.
			ChangeState(7);
			return true;
		}


		/// <summary>
		/// Draws overlays in map space into the offscreen. It returns false without drawing when
		/// this form is not on top, the offscreen already has content, no reset is pending and no
		/// capture is running, so a form that is covered keeps its last image.
		/// </summary>
		public override bool RenderGameScreen(Graphics g, bririlin.unity.graphics.Offscreen offscreen)
		{
			base.RenderGameScreen(g, offscreen);
			if (!apdat_.IsTopForm(this) && !offscreen.IsEmpty && !resetOffscreen_ && !formMan_.IsCapturing())
			{
				return false;
			}
			errFunc_ = 4;
			errLine_ = 0;
			bool flag = (int)apdat_.save_.ints[10] != 0;
			Map map = map_;
			// Cursor cell as {x, y}. When it is outside the lot, flag2 is true and mapChip stays
			// null, and every chip-based overlay below is skipped.
			int[] curCellLocation = GetCurCellLocation();
			bool flag2 = true;

			flag2 = !map.CheckLot(curCellLocation[0], curCellLocation[1]);

			bool flag3 = !sceneMode_;
			int vIEW_W = VIEW_W;
			int vIEW_H = VIEW_H;
			// Negated camera offsets. DrawEffect gets -x and -y, which comes back to camX_ -
			// VIEW_X and camY_ - VIEW_Y.
			int x = VIEW_X - camX_;
			int y = VIEW_Y - camY_;
			MapChip mapChip = null;
			ChipModel chipModel = null;
			bririlin.unity.graphics.MeshManager meshManager = g.GetMeshManager();
			// VIEW_W and VIEW_H are swapped for the game area size while drawing. The finally
			// block puts them back even when an exception is logged, so the other drawing code
			// sees the usual view size.
			try
			{
				VIEW_W = GetGameWidth();
				VIEW_H = GetGameHeight();
				// Moves from a cell covered by a building to the building's anchor chip. This is
				// skipped while placing, and while moving once a chip has been picked, so that the
				// preview follows the raw cursor cell.
				if (!flag2)
				{
					mapChip = map.mapchips_[curCellLocation[1]][curCellLocation[0]];
					if (mapChip.GetBuilding() != null && state_ != GameForm.STATE_BUILD)
					{
						if (state_ != STATE_CHANGE_CHIP || changeChip_ == null)
						{
							Building building = mapChip.GetBuilding();
							mapChip = map.mapchips_[building.yi_][building.xi_];
							chipModel = mapChip.GetModel();
						}
					}
					chipModel = mapChip.GetModel();
				}
				// Decides whether the selection cursor may be shown. In main and catch states it
				// is shown only for models with flag bit 32 when no human is focused, or for
				// models of type 9.
				bool flag4 = mapChip != null;
				if (flag4)
				{
					if (state_ == STATE_MAIN || state_ == STATE_CATCH)
					{
						flag4 = false;
						if (focus_ == null && chipModel != null && BitUtil.Check(chipModel.flag_, 32))
						{
							flag4 = true;
						}
						else if (chipModel != null && chipModel.type_ == 9)
						{
							flag4 = true;
						}
					}
				}
				// Cycles 0–19. DrawBuildModel draws the ghost model only while the value is below
				// 10, so the preview blinks 10 frames on and 10 off.
				if (state_ == STATE_BUILD || state_ == STATE_CHANGE_CHIP || state_ == STATE_BUILD_ROAD)
				{
					constructBlinkWait_ = (constructBlinkWait_ + 1) % 20;
				}
				int num = -1;
				int num2 = -1;
				// While a building to move is being picked, this outlines the building's footprint
				// when its anchor is allowed, or a single cell otherwise. It uses the same 6/7
				// range style pairing that DrawBuildModel uses for allowed and refused cells.
				if (state_ == STATE_CHANGE_CHIP && changeChip_ == null && mapChip != null)
				{
					int drawX_ = mapChip.drawX_;
					int drawY_ = mapChip.drawY_;
					Building building2 = mapChip.GetBuilding();
					if (building2 != null && buildPermissions_[building2.yi_][building2.xi_])
					{
						drawX_ = building2.GetMapChip().drawX_;
						drawY_ = building2.GetMapChip().drawY_;
						apdat_.DrawChipRange(g, building2.GetModel(), drawX_, drawY_, building2.GetFrame(), 6);
					}
					else
					{
						apdat_.DrawChipRange(g, drawX_, drawY_, 0, 7);
					}
				}
				else if (state_ == STATE_BUILD || (state_ == STATE_CHANGE_CHIP && changeChip_ != null) || (state_ == STATE_BUILD_ROAD && buildRoadStartX_ == -1))
				{
					ChipModel chipModel2 = apdat_.chipModels_[buildNo_];
					num = GetBuildXi(curCellLocation[0], curCellLocation[1], chipModel2);
					num2 = curCellLocation[1];
					DrawBuildModel(g, num, num2, 0, 0, mapChip);
				}
				// For models with flag 64, shows the stock count ":" plus GetNum next to the
				// preview. A negative count is drawn as ":0" with number style 9 instead of 4.
				if (state_ == STATE_BUILD && map_.CheckDataRange(num, num2))
				{
					int num3 = map_.mapchips_[num2][num].GetDrawX();
					int num4 = map_.mapchips_[num2][num].GetDrawY() - ((mapChip != null) ? mapChip.GetHeight() : 0);
					ChipModel chipModel3 = apdat_.chipModels_[buildNo_];
					int num5 = chipModel3.GetNum();
					if (chipModel3.Check(64))
					{
						if (num5 >= 0)
						{
							apdat_.DrawNumImage(g, 4, ":" + num5, num3 + 24 + 11, num4 - 14, 0, 4);
						}
						else
						{
							apdat_.DrawNumImage(g, 9, ":" + 0, num3 + 24 + 11, num4 - 14, 0, 4);
						}
					}
				}
				// Outlines every cell of the road path, or of the anchored removal path in
				// STATE_DESTRUCT. Each list cell covers the model footprint up and to the left of
				// it. For a 2×2 model at list cell (5,7) the outlined cells are (4,6), (5,6),
				// (4,7) and (5,7).
				if (state_ == STATE_BUILD_ROAD || (state_ == STATE_DESTRUCT && buildRoadStartX_ != -1))
				{
					int num6 = buildNo_;
					if (state_ == STATE_DESTRUCT)
					{
						num6 = destructRoadModel_;
					}
					Vector<int[]> vector = GetBuildRoadList(num6);
					int num7 = 0;
					for (int i = 0; i < vector.Size(); i++)
					{
						int[] array = (int[])vector.ElementAt(i);
						MapChip mapChip2 = map.mapchips_[array[1]][array[0]];
						for (int j = apdat_.chipModels_[num6].GetHeightNum() - 1; j >= 0; j--)
						{
							for (int k = apdat_.chipModels_[num6].GetWidthNum() - 1; k >= 0; k--)
							{
								int num8 = mapChip2.xi_ - k;
								int num9 = mapChip2.yi_ - j;
								if (map.CheckDataRange(num8, num9))
								{
									MapChip mapChip3 = map.mapchips_[num9][num8];
									int drawX_ = mapChip3.GetDrawX();
									int num10 = mapChip3.GetDrawY() - mapChip3.GetHeight();
									g.SetColor(AppData.COLOR_BLUE);
									g.DrawRect2((float)drawX_, (float)num10, 24f, 24f);
								}
							}
						}
					}
				}
				// Each smoke entry is {x, y, frame}. It is drawn while frame is 0 or more, moved
				// on one frame per render and removed once it reaches the sheet's max frame. The
				// loop runs backwards so that RemoveElementAt does not skip the next entry.
				for (int l = apdat_.destructSmokes_.Size() - 1; l >= 0; l--)
				{
					int[] array2 = (int[])apdat_.destructSmokes_.ElementAt(l);
                    if (array2[2] >= 0)
                    {
                        int[] bRectSeb = apdat_.GetBRectSeb(apdat_.resGame_.seb[5], array2[0], array2[1], array2[2]);
                        apdat_.resGame_.seb[5].DrawFrame(g, (float)array2[0], (float)array2[1], apdat_.resGame_.img, array2[2], -1);
                    }
                    array2[2]++;
					if (array2[2] >= apdat_.resGame_.seb[5].GetMaxFrame())
					{
						apdat_.destructSmokes_.RemoveElementAt(l);
					}
				}
				// The map effect layer is left out in scene mode and in the catch state.
				if (flag3 && state_ != STATE_CATCH)
				{
					apdat_.DrawEffect(g, 0, 0, map_.effect_, -x, -y, VIEW_W, VIEW_H, -1);
				}
				DrawTenkiHutsuuBack(g, camX_, camY_, scale_);
				// Draws the selection cursor during a short cursor display in normal play, or at
				// any time in the edit states while flag4 allows it.
				if (flag4 && ((cursorHideWait_ > 0 && flag3) || (state_ == STATE_DESTRUCT || state_ == GameForm.STATE_BUILD || state_ == GameForm.STATE_CHANGE_CHIP || state_ == GameForm.STATE_BUILD_ROAD)))
				{
					if (mapChip != null)
					{
						ChipModel chipModel4 = null;
						int num11 = mapChip.xi_;
						int num12 = mapChip.yi_;
						// Picks the model whose width and height size the cursor: the building in
						// main, the model being placed or moved, or in destruct the top or
						// under-stack model, replaced by the road model when a removal anchor
						// exists.
						if (state_ == GameForm.STATE_CHANGE_CHIP)
						{
							chipModel4 = chipModel;
							if (changeChip_ != null)
							{
								chipModel4 = apdat_.chipModels_[buildNo_];
							}
						}
						else if (state_ == GameForm.STATE_MAIN)
						{
							chipModel4 = chipModel;
						}
						else if (state_ == GameForm.STATE_DESTRUCT)
						{
							chipModel4 = mapChip.GetModel();
							if (chipModel4 == null)
							{
								chipModel4 = mapChip.GetUnderStackTopModel();
							}
							if (destructRoadModel_ != -1)
							{
								chipModel4 = apdat_.chipModels_[destructRoadModel_];
							}
						}
						else if (state_ == GameForm.STATE_BUILD_ROAD)
						{
							chipModel4 = apdat_.chipModels_[buildNo_];
						}
						else if (buildNo_ != -1)
						{
							chipModel4 = apdat_.chipModels_[buildNo_];
						}
						MapChip mapChip4 = map.mapchips_[num12][num11];
						// In the move state, a cell that is not allowed clears the model, so no
						// footprint cursor is drawn there.
						if (state_ == STATE_CHANGE_CHIP && !buildPermissions_[num12][num11])
						{
							chipModel4 = null;
						}
						int num13 = 0;
						// Removal cursor. An allowed cell is outlined at the model's full
						// footprint and can fall back to an under-stack model with flag 131072. A
						// cell that is not allowed gets a 1×1 outline. Chips whose model is type 9
						// get no cursor.
						if (state_ == STATE_DESTRUCT)
						{
							if (buildPermissions_[num12][num11])
							{
								if (chipModel4 == null)
								{
									ChipModel underStackTopModel = map.mapchips_[num12][num11].GetUnderStackTopModel();
									if (underStackTopModel != null && underStackTopModel.Check(131072))
									{
										chipModel4 = underStackTopModel;
									}
								}
								if (chipModel4 != null && mapChip != null)
								{
									if (mapChip.GetModel() == null || mapChip.GetModel().type_ != 9)
									{
										// ((int)frame_ / 4) % 2 switches between sprite frames 0
										// and 1 every 4 frames, which makes the outline blink.
										apdat_.DrawSelectChipSeb(g, mapChip4.drawX_, mapChip4.drawY_ - mapChip4.GetHeight(), apdat_.resCom_, 15, ((int)frame_ / 4) % 2 + num13, chipModel4.GetWidthNum(), chipModel4.GetHeightNum(), true);
									}
								}
							}
							else if (mapChip != null)
							{
								if (mapChip.GetModel() == null || mapChip.GetModel().type_ != 9)
								{
									apdat_.DrawSelectChipSeb(g, mapChip4.drawX_, mapChip4.drawY_ - mapChip4.GetHeight(), apdat_.resCom_, 15, ((int)frame_ / 4) % 2 + num13, 1, 1, true);
								}
							}
						}
						else if (state_ == STATE_BUILD || (state_ == STATE_CHANGE_CHIP && changeChip_ != null))
						{
							if (chipModel4 != null)
							{
								// The footprint outline is shifted by the same GetBuildXi offset
								// as the preview, so the two line up for wide models.
								num11 = GetBuildXi(num11, num12, chipModel4);
								if (map.CheckDataRange(num11, num12))
								{
									MapChip mapChip5 = map.mapchips_[num12][num11];
									apdat_.DrawSelectChipSeb(g, mapChip5.drawX_, mapChip5.drawY_ - mapChip5.GetHeight(), apdat_.resCom_, 15, ((int)frame_ / 4) % 2 + num13, chipModel4.GetWidthNum(), chipModel4.GetHeightNum(), false);
								}
							}
						}
						else if (state_ == STATE_BUILD_ROAD)
						{
							if (map.CheckDataRange(num11, num12) && mapChip != null)
							{
								if (mapChip.GetModel() == null || mapChip.GetModel().type_ != 9)
								{
									apdat_.DrawSelectChipSeb(g, mapChip4.drawX_, mapChip4.drawY_ - mapChip4.GetHeight(), apdat_.resCom_, 15, ((int)frame_ / 4) % 2 + num13, 1, 1, false);
								}
							}
						}
						else if (chipModel4 != null)
						{
							apdat_.DrawSelectChipSeb(g, mapChip4.drawX_, mapChip4.drawY_ - mapChip4.GetHeight(), apdat_.resCom_, 15, ((int)frame_ / 4) % 2 + num13, chipModel4.GetWidthNum(), chipModel4.GetHeightNum(), false);
						}
						// The move state adds one more marker sprite on the cursor cell, whether
						// or not a chip has been picked.
						if (state_ == STATE_CHANGE_CHIP)
						{
							apdat_.resGame_.seb[10].DrawFrame(g, (float)mapChip4.drawX_, (float)(mapChip4.drawY_ - mapChip4.GetHeight()), apdat_.resGame_.img, num13, -1);
						}
					}
				}
				// save_.ints[4] and [5] hold the cursor's map position. OnTouchCamera and the
				// lobby transition write them, and they are saved with the game.
				if (cursorHideWait_ > 0 && apdat_.IsTopForm(this))
				{
					apdat_.resCom_.DrawSeb(g, (float)(int)apdat_.save_.ints[4], (float)(int)apdat_.save_.ints[5], 35, 0);
				}
				errLine_ = 400;
			}
			catch (System.Exception ex)
			{
				Log.Info(ex);
			}
			finally
			{
				VIEW_W = vIEW_W;
				VIEW_H = vIEW_H;
			}
			errFunc_ = -1;
			errLine_ = -1;
			return true;
		}

		/// <summary>
		/// Runs once per game update. It first handles pending dialog results, then the base
		/// update, then the branch for the current state. Key presses are read only when frameCount
		/// is 0.
		/// </summary>
		protected override bool _update(int frameCount, bool skip)
		{
            // dialog_ is looked at here and set to null in each branch, so each result is acted on
            // once. A TOCHI_HIROGERU result other than -1 destructs the stored chip. A LOBBY_MENU
            // result other than -1 starts the fade out to the lobby.
            if (dialog_ != null)
            {
                if (dialog_.type_ == SubForm.TYPE.TOCHI_HIROGERU)
                {
                    if (dialog_.result_ != -1)
                    {
                        map_.Destruct(dialog_.mapchip_);
                    }
                    dialog_ = null;
                }
                else if (dialog_.type_ == SubForm.TYPE.LOBBY_MENU)
                {
                    if (dialog_.result_ != -1)
                    {
                        dialog_ = null;
                        ChangeState(8);
                    }
                    dialog_ = null;
                }
            }

			// When the base update returns false, this form does nothing more this update.
			bool flag = base._update(frameCount, skip);
			if (!flag)
			{
				return flag;
			}
			if (isBuildTrack_)
			{
				return true;
			}
			Map map = map_;
			bool flag2 = false;
			// The cursor is moved only on the first frame of an update and never while catching.
			if (state_ != STATE_CATCH && frameCount == 0)
			{
				flag2 = UpdateCursor();
			}
			// After 16 frames of fade-in, resets menuFrame_ so the main menu starts its own
			// animation, then enters STATE_MAIN.
			if (state_ == STATE_FEED_IN)
			{
				if (frame_ >= 16)
				{
					menuFrame_ = 0;
					ChangeState(STATE_MAIN);
				}
			}
			else if (state_ == STATE_FEED_OUT)
			{
				if (frame_ >= 16)
				{
					if(NetController.GetInstance().IsConnectionActive()){
						apdat_.frmLobby_.map_ = apdat_.scene_.GetOnlineLobbyMap();
					}else{  
						apdat_.frmLobby_.map_ = apdat_.scene_.GetLobbyMap();
					}
					Map map2 = apdat_.frmLobby_.map_;
					Human myHuman = apdat_.GetMyHuman();
					myHuman.SetMap(map2, false);
					java.util.Vector<MapChip> startPos = map2.GetStartPos();
					int num = AppData.Random(startPos.Size());
					MapChip mapChip = startPos.ElementAt(num);
					myHuman.x_ = (float)mapChip.drawX_ + 12f;
					myHuman.y_ = (float)mapChip.drawY_ + 12f;
					apdat_.save_.ints[4] = (SecureInt)(int)myHuman.x_;
					apdat_.save_.ints[5] = (SecureInt)(int)myHuman.y_;
					ResetOffscreen();
					if (NetController.GetInstance().IsConnectionActive())
					{
						NetController instance = NetController.GetInstance();
						Human myHuman2 = apdat_.GetMyHuman();
						instance.SendUnReliableCommand(new network.socket.Command[]
						{
							myHuman2.GetMyStateCommand(true, -1)
						});
					}
					formMan_.ChangeCurrentForm(apdat_.frmLobby_, false);
					apdat_.AutoSave();
					return true;
				}
			}

			else if (state_ == STATE_MAIN)
			{
				// select_ is written through SetTouchValue by touch areas and read here when key
				// 1048576 pulses. Codes 1000 to 7010 choose the command, and anything else falls
				// through to a tap on the lot under the cursor.
				if (frameCount == 0)
				{
					focusWait_--;
					Human chara = GetHuman(-1);
					if (trackingFocus_ && mode_ == 0)
					{
						if (focus_ == null)
						{
							trackingFocus_ = false;
						}
						else if (state_ == STATE_MAIN)
						{
							SetCursor((int)focus_.x_, (int)(focus_.y_ - 10f - focus_.z_));
						}
					}
					if (canvas_.CheckKeyPulse(1048576))
					{
						Map map3 = map_;
						int[] curCellLocation = GetCurCellLocation();
						// select_ goes back to 0 before it is used, so one press runs one command
						// and later presses see no stale code.
						int num2 = select_;
						select_ = 0;
						if (num2 == 1000)
						{
							return StartChangeChip(curCellLocation[0], curCellLocation[1]);
						}
						if (num2 == 2000)
						{
							DestructMode();
							return true;
						}
						if (num2 == 3000)
						{
							SubForm subForm = new SubForm(SubForm.TYPE.SOUKO);
							return Push(subForm);
						}
						if (num2 == 5000)
						{
							// Command 5000 switches mode_ between 2 and 0. _draw registers a
							// CAMERA touch area when mode_ is 0 and a PAD touch area otherwise.
							if (mode_ == 2)
							{
								mode_ = 0;
								focus_ = null;
							}
							else
							{
								mode_ = 2;
								focus_ = null;
							}
						}
						else if (num2 == 4000)
						{
							// Info for the focused human. A tracked focus, the player's own human
							// or one of the player's characters opens RESIDENT_INFO. Other type 0
							// humans open FRIEND_INFO with the friend list, type 2 opens PET_INFO
							// with the pet list. States 1 and 3 return false.
							if (focus_ != null)
							{
								if (trackingFocus_)
								{
									SubForm subForm2 = new SubForm(SubForm.TYPE.RESIDENT_INFO);
									subForm2.human_ = focus_;
									return Push(subForm2);
								}
								SubForm subForm4;
								if (focus_.state_ != 3 && focus_.state_ != 1)
								{
									if (focus_ == apdat_.GetMyHuman())
									{
										SubForm subForm3 = new SubForm(SubForm.TYPE.RESIDENT_INFO);
										subForm3.human_ = focus_;
										return Push(subForm3);
									}
									if (focus_.type_ == 0)
									{
										if (focus_.IsMyChara())
										{
											subForm4 = new SubForm(SubForm.TYPE.RESIDENT_INFO);
											subForm4.human_ = focus_;
											return Push(subForm4);
										}
										subForm4 = new SubForm(SubForm.TYPE.FRIEND_INFO);
										subForm4.human_ = focus_;
										subForm4.ary1_ = (Vector)MyFriend.GetInstance().GetFriendList();
										return Push(subForm4);
									}
									else if (focus_.type_ == 2)
									{
										subForm4 = new SubForm(SubForm.TYPE.PET_INFO);
										subForm4.human_ = focus_;
										subForm4.ary1_ = (Vector)apdat_.GetPetList();
										return Push(subForm4);
									}
								}
								return false;
							}
						}
						else if (num2 == 7000 || num2 == 7001)
						{
							java.util.Vector<Map> townMapList = apdat_.scene_.GetTownMapList();
							int num3 = townMapList.IndexOf(map_);
							int size = townMapList.Size();
							// Moves backwards for 7000 and forwards for 7001 with wrap-around,
							// skipping disabled maps, for at most size steps. With 3 maps at index
							// 0, 7000 gives (0-1+3)%3 = 2. If map_ is missing from the list,
							// IndexOf gives -1 and 7001 gives (−1+1+3)%3 = 0.
							for (int i = 0; i < size; i++)
							{
								if (num2 == 7000)
								{
									num3 = (num3 - 1 + size) % size;
								}
								else
								{
									num3 = (num3 + 1 + size) % size;
								}
								Map map4 = townMapList.ElementAt(num3);
								if (!map4.enable_)
								{
									continue;
								}
								map_ = map4;
								apdat_.scene_.currentTownMap_ = map_;
								ResetOffscreen();
								return true;
							}
						}
						else if (num2 == 7010)
						{
							dialog_ = apdat_.ExecEvent(173);
							dialog_.dialogId_ = 110;
							return Push(dialog_);
						}
						else if (map3.CheckLot(curCellLocation[0], curCellLocation[1]))
						{
							MapChip mapChip2 = map3.mapchips_[curCellLocation[1]][curCellLocation[0]];
							if (mapChip2.GetParentXi() != -1)
							{
								mapChip2 = map3.mapchips_[mapChip2.GetParentYi()][mapChip2.GetParentXi()];
							}
							ChipModel model = mapChip2.GetModel();
							if(model != null)
							{
								Building building = mapChip2.GetStructBuilding();
								if (building == null)
								{
									building = mapChip2.GetBuilding();
								}

								if (building != null)
								{
									mapChip2 = map3.mapchips_[building.yi_][building.xi_];
									model = mapChip2.GetModel();
								}
								if (model.type_ == 9)
								{
									dialog_ = new SubForm(SubForm.TYPE.TOCHI_HIROGERU);
									dialog_.mapchip_ = mapChip2;
									dialog_.chipModel_ = model;
									return Push(dialog_);
								}
								if (model.Check(32))
								{
									SubForm subForm5 = new SubForm(SubForm.TYPE.BUILD_INFO);
									subForm5.mapchip_ = mapChip2;
									subForm5.chipModel_ = mapChip2.GetModel();
									return Push(subForm5);
								}
							}
						}
					}
				}
			}
			else if (state_ == STATE_BUILD)
			{
				// The build effect counts down every update, and is cut to 0 as soon as the cursor
				// leaves the cell where the last build happened.
				if (buildEffectWait_ > 0)
				{
					buildEffectWait_--;
				}
				if (frameCount == 0)
				{
					int[] curCellLocation2 = GetCurCellLocation();
					if (buildEffectWait_ > 0)
					{
						if (curCellLocation2[0] != buildEffectX_ || curCellLocation2[1] != buildEffectY_)
						{
							buildEffectWait_ = 0;
						}
					}
					// Placement order: shift x for wide models, check bounds and IsBuildOK, check
					// permission, refuse when the price is positive and above the money, refuse a
					// stock model (flag 64) with no count left, then pay and build.
					if (canvas_.CheckKeyPulse(1048576))
					{
						errLine_ = 700;
						ChipModel chipModel = apdat_.chipModels_[buildNo_];
						curCellLocation2[0] = GetBuildXi(curCellLocation2[0], curCellLocation2[1], chipModel);
						bool flag3 = curCellLocation2[1] < 0 || buildPermissions_.Length <= curCellLocation2[1] || curCellLocation2[0] < 0 || buildPermissions_[0].Length <= curCellLocation2[0];
						Map map5 = map_;
						if (!flag3 && apdat_.scene_.IsBuildOK(map5))
						{
							if (buildPermissions_[curCellLocation2[1]][curCellLocation2[0]])
							{
								int price = apdat_.chipModels_[buildNo_].GetPrice();
								if (price > apdat_.GetMoney() && price > 0)
								{
									return Push(SubForm.MakeDialog(LT("お金が足りません。")));
								}
								if (chipModel.Check(64) && apdat_.chipModels_[buildNo_].GetNum() <= 0)
								{
									string text = LT("<0>を持っていません。");
									return Push(SubForm.MakeDialog(StringUtil.Replace(text, chipModel.name_)));
								}
								else
								{
									apdat_.SubMoney(price, 0);

									BuildBefore();
									int rotate = buildRotate_;
									// Type 10 models take their rotation from the frame of the
									// chip below them: frame 1 gives rotate 3, frame 3 gives
									// rotate 0, and any other frame keeps buildRotate_.
									if (chipModel.type_ == 10)
									{
										MapChip mapChip3 = map5.mapchips_[curCellLocation2[1]][curCellLocation2[0]];
										int frame = mapChip3.GetFrame();
										if (frame == 1)
										{
											rotate = 3;
										}
										else if (frame == 3)
										{
											rotate = 0;
										}
									}
									map5.Build(buildNo_, curCellLocation2[0], curCellLocation2[1], false, rotate);
									MapChip mapChip4 = map5.mapchips_[curCellLocation2[1]][curCellLocation2[0]];
									Building building2 = mapChip4.GetBuilding();
									apdat_.PlaySe(11);
									// A stock model with none left goes back to main. Otherwise
									// BuildMode runs again, which clears road state and rebuilds
									// the permission grids for the map as it now is.
									if (chipModel.Check(64) && chipModel.GetNum() <= 0)
									{
										ChangeState(STATE_MAIN);
									}
									else
									{
										BuildMode(buildNo_);
									}
									// The effect cell and 40-update wait drive the blink check
									// above and the in-progress line in DrawBottomInfo.
									buildEffectX_ = curCellLocation2[0];
									buildEffectY_ = curCellLocation2[1];
									buildEffectWait_ = 40;
									BuildAfter();
									bool flag4 = false;
									// Moves at most 5 kikonashiNokori_ from the model's pool to
									// the new building and clamps the pool at 0. A pool of 7 gives
									// 5 to the building and leaves 2. A pool of 3 gives 3 and
									// leaves 0. Event 145 runs the first time this happens.
									if (chipModel.kikonashiNokori_ > 0)
									{
										building2.kikonashiNokori_ = chipModel.kikonashiNokori_;
										if (building2.kikonashiNokori_ > 5)
										{
											building2.kikonashiNokori_ = 5;
										}
										chipModel.kikonashiNokori_ = chipModel.kikonashiNokori_ - building2.kikonashiNokori_;
										flag4 = true;
                                        chipModel.kikonashiNokori_ = AppData.ClampMin(chipModel.kikonashiNokori_, 0);
									}
									if (flag4 && !apdat_.CheckAlreadyEvent(145))
									{
										apdat_.ExecEvent(145);
									}
								}
							}
							else
							{
								return Push(SubForm.MakeDialog(LT("そこには設置できません")));
							}
						}
					}
					else if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU))
					{
						// MODORU leaves build mode and saves the game.
						ChangeState(STATE_MAIN);
						// 同じ押下を戻ったメニューのキーとして読ませない
						canvas_.ClearKeyBuffer();
						apdat_.SaveGame(false, true);
					}
				}
			}
			else if (state_ == STATE_DESTRUCT)
			{
				// Removal has two paths. With a road anchor set, a press removes the anchored
				// path. Otherwise a press on an allowed cell either sets a road anchor or removes
				// one chip at once.
				errLine_ = 720;
				if (frameCount == 0)
				{
					if (canvas_.CheckKeyPulse(1048576))
					{
						int[] curCellLocation3 = GetCurCellLocation();
						bool flag5 = curCellLocation3[1] < 0 || buildPermissions_.Length <= curCellLocation3[1] || curCellLocation3[0] < 0 || buildPermissions_[0].Length <= curCellLocation3[0];
						Map map6 = map_;
						if (!flag5 && apdat_.scene_.IsBuildOK(map6))
						{
							if (buildRoadStartX_ != -1)
							{
								ChipModel chipModel2 = apdat_.chipModels_[destructRoadModel_];
								Vector<int[]> vector = GetBuildRoadList(destructRoadModel_);
								BuildBefore();
								// map6.update_ is held false while the path's ground layers are
								// destructed one after another, and set true again once the loop
								// is done.
								map6.update_ = false;
								for (int i = 0; i < vector.Size(); i++)
								{
									int[] array = (int[])vector.ElementAt(i);
									MapChip mapChip5 = map6.mapchips_[array[1]][array[0]];
									ChipModel underStackTopModel = mapChip5.GetUnderStackTopModel();
									// Only cells whose under-stack top is still the anchored road
									// model are cleared, so other ground in the straight line is
									// left alone.
									if (underStackTopModel != null && underStackTopModel.id_ == destructRoadModel_)
									{
										map6.DestructGround(mapChip5);
									}
								}
								map6.update_ = true;
								apdat_.PlaySe(12);
								ResetOffscreen();
								// DestructMode clears the anchor and rebuilds the removal
								// permissions before BuildAfter refreshes the map routes.
								DestructMode();
								BuildAfter();
							}
							else if (buildPermissions_[curCellLocation3[1]][curCellLocation3[0]])
							{
								MapChip mapChip6 = map6.mapchips_[curCellLocation3[1]][curCellLocation3[0]];
								ChipModel modelOfTop = mapChip6.GetModel();
								if (modelOfTop == null)
								{
									modelOfTop = mapChip6.GetUnderStackTopModel();
								}
								// Models with flag 256 do not come off on the first press. It
								// records the parent cell as the anchor and the model id, and a
								// second press removes the whole path from GetBuildRoadList.
								if (modelOfTop.Check(256))
								{
									if (mapChip6.GetParentXi() != -1)
									{
										curCellLocation3[0] = mapChip6.GetParentXi();
										curCellLocation3[1] = mapChip6.GetParentYi();
										mapChip6 = map6.mapchips_[curCellLocation3[1]][curCellLocation3[0]];
									}
									else if (mapChip6.GetUnderStackTop().parentXi_ != -1)
									{
										curCellLocation3[0] = mapChip6.GetUnderStackTop().parentXi_;
										curCellLocation3[1] = mapChip6.GetUnderStackTop().parentYi_;
										mapChip6 = map6.mapchips_[curCellLocation3[1]][curCellLocation3[0]];
									}
									destructRoadModel_ = modelOfTop.id_;
									buildRoadStartX_ = curCellLocation3[0];
									buildRoadStartY_ = curCellLocation3[1];
								}
								else
								{
									MapChip mapChip7 = map6.mapchips_[curCellLocation3[1]][curCellLocation3[0]];
									if (buildPermissions_[curCellLocation3[1]][curCellLocation3[0]])
									{
										int modelId = modelOfTop.id_;
										Building building4 = mapChip7.GetBuilding();
										// Adds smoke at the chip centre with frame 0, and
										// RenderGameScreen animates it.
										apdat_.destructSmokes_.AddElement(new int[]
										{
											mapChip7.drawX_ + 12,
											mapChip7.drawY_ + 12,
											0
										});
										BuildBefore();
										map6.Destruct(mapChip7);
										apdat_.PlaySe(12);
										DestructMode();
										BuildAfter();
										ResetOffscreen();
										// building4 was read before Destruct, so its remaining
										// kikonashiNokori_ can be added back to the model's pool
										// afterwards.
										if (building4 != null)
										{
											modelOfTop.kikonashiNokori_ += building4.kikonashiNokori_;
										}
									}
								}
							}
						}
					}
					else if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU))
					{
						ChangeState(STATE_MAIN);
						canvas_.ClearKeyBuffer();
						apdat_.SaveGame(false, true);
					}
				}
			}
			else if (state_ == STATE_CHANGE_CHIP)
			{
				// Move state. Without a picked chip, a press on an allowed cell picks the building
				// through StartChangeChip. With one picked, the target x is shifted for the
				// building's model width before the bounds and permission checks.
				errLine_ = 730;
				if (frameCount == 0)
				{
					if (canvas_.CheckKeyPulse(1048576))
					{
						int[] curCellLocation4 = GetCurCellLocation();
						if (changeChip_ != null)
						{
							Building building5 = changeChip_.GetBuilding();
							ChipModel model2 = building5.GetModel();
							curCellLocation4[0] = GetBuildXi(curCellLocation4[0], curCellLocation4[1], model2);
						}
						bool flag6 = curCellLocation4[1] < 0 || buildPermissions_.Length <= curCellLocation4[1] || curCellLocation4[0] < 0 || buildPermissions_[0].Length <= curCellLocation4[0];
						Map map7 = map_;
						if (buildNo_ != -1)
						{
							flag6 = (curCellLocation4[1] < 0 || buildPermissions_.Length <= curCellLocation4[1] || curCellLocation4[0] < 0 || buildPermissions_[0].Length <= curCellLocation4[0]);
						}
						if (!flag6 && apdat_.scene_.IsBuildOK(map7))
						{
							if (buildPermissions_[curCellLocation4[1]][curCellLocation4[0]])
							{
								if (changeChip_ == null)
								{
									StartChangeChip(curCellLocation4[0], curCellLocation4[1]);
								}
								else
								{
									Building building6 = changeChip_.GetBuilding();
									ChipModel model3 = building6.GetModel();
									int num4 = curCellLocation4[0];
									int num5 = curCellLocation4[1];
									MapChip mapChip8 = map7.mapchips_[num5][num4];
									ChipModel model4 = mapChip8.GetModel();
									MapChip mapChip9 = changeChip_;
									// Only a different anchor cell or a different rotation counts
									// as a move. Pressing on the building's own spot with the same
									// rotation just returns to picking through ChangeChipMode.
									if (num4 != changeChip_.xi_ || num5 != changeChip_.yi_ || buildRotate_ != building6.GetFrame())
									{
										// A move costs the model's removal_. When that is positive
										// and above the money, a message is pushed and nothing
										// changes.
										int removal = model3.removal_;
										if (apdat_.GetMoney() < removal && removal > 0)
										{
											return Push(LT("お金が足りません"));
										}
										apdat_.SubMoney(removal, 0);
										BuildBefore();
										map7.Destruct(changeChip_);
										int num6 = buildRotate_;
										// The static Building.log_ flag is off only around this
										// Build call and set back on right after.
										Building.log_ = false;
										// The fourth argument is whether the old building's
										// buildWait_ had already run out. The new building then
										// takes the old wait and recomputes its combinations.
										map7.Build(buildNo_, num4, num5, building6.buildWait_ <= 0, num6);
										Building.log_ = true;
										Building building7 = mapChip8.GetBuilding();
										building7.buildWait_ = building6.buildWait_;
										building7.UpdateCombinations();
										// Type 16 models start their build wait again from the
										// model value instead of keeping the old building's wait.
										if (model3.type_ == 16)
										{
											building7.buildWait_ = model3.GetBuildWait();
										}
										buildEffectX_ = num4;
										buildEffectY_ = num5;
										buildEffectWait_ = 40;
										BuildAfter();
										apdat_.PlaySe(11);
										building7.kikonashiNokori_ = building6.kikonashiNokori_;
									}
									ChangeChipMode();
								}
							}
							else
							{
								// Pressing on a cell that is not allowed in the move state sets
								// buildPopupFrame_ to -1.
								apdat_.buildPopupFrame_ = -1;
							}
						}
					}
					else if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU))
					{
						ChangeState(STATE_MAIN);
						canvas_.ClearKeyBuffer();
						apdat_.SaveGame(false, true);
					}
				}
			}
			else if (state_ == STATE_BUILD_ROAD)
			{
				// Road laying. The cursor snaps to the last cell of the model's grid block with x
				// + (W-1) - x%W. For W=2, both x=4 and x=5 become 5, so both ends of a path sit on
				// the same block grid.
				errLine_ = 750;
				ChipModel chipModel3 = apdat_.chipModels_[buildNo_];
				int[] curCellLocation5 = GetCurCellLocation();
				curCellLocation5[0] = curCellLocation5[0] + (chipModel3.GetWidthNum() - 1) - curCellLocation5[0] % chipModel3.GetWidthNum();
				curCellLocation5[1] = curCellLocation5[1] + (chipModel3.GetHeightNum() - 1) - curCellLocation5[1] % chipModel3.GetHeightNum();
				if (canvas_.CheckKeyPulse(1048576))
				{
					Map map8 = map_;
					if (map8.CheckLot(curCellLocation5[0], curCellLocation5[1]))
					{
						MapChip mapChip10 = map8.mapchips_[curCellLocation5[1]][curCellLocation5[0]];
						ChipModel chipModel4 = apdat_.chipModels_[buildNo_];
						// The first press sets the anchor when the cell is buildable or already
						// has this road as its under-stack top. The second press pays
						// GetBuildRoadPrice and builds ground on every buildable cell in the path.
						if (buildRoadStartX_ == -1)
						{
							if (mapChip10 != null)
							{
								int xi_ = mapChip10.xi_;
								int yi_ = mapChip10.yi_;
								if (!apdat_.IsBuildPossible(map8, buildNo_, mapChip10.xi_, mapChip10.yi_, -1, null) && mapChip10.GetUnderStackTopModel() != chipModel4)
								{
									return Push(SubForm.MakeDialog(LT("そこには設置できません")));
								}
								buildRoadStartX_ = xi_;
								buildRoadStartY_ = yi_;
							}
						}
						else
						{
							int buildRoadPrice = GetBuildRoadPrice(buildNo_);
							if (buildRoadPrice > apdat_.GetMoney())
							{
								return Push(SubForm.MakeDialog(LT("お金が足りません。")));
							}
							apdat_.PlaySe(11);
							apdat_.SubMoney(buildRoadPrice, 0);
							BuildBefore();
							Vector<int[]> buildRoadList = GetBuildRoadList(buildNo_);
							for (int j = 0; j < buildRoadList.Size(); j++)
							{
								int[] array2 = (int[])buildRoadList.ElementAt(j);
								if (!apdat_.IsBuildPossible(map8, buildNo_, array2[0], array2[1], -1, null))
								{
									continue;
								}
								MapChip mapChip11 = map8.BuildGround(buildNo_, array2[0], array2[1], false);
							}
							ResetOffscreen();
							// BuildMode clears the anchor after laying, so the next press starts a
							// new path.
							BuildMode(buildNo_);
							BuildAfter();
						}
					}
				}

				else if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU))
				{
					ResetOffscreen();
					ChangeState(STATE_MAIN);
					canvas_.ClearKeyBuffer();
					apdat_.SaveGame(false, true);
				}
				else if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.CANCEL))
				{
					buildRoadStartX_ = -1;
					buildRoadStartY_ = -1;
					SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[MyFormEditor.SoftLabel.SOFT.NONE], MyFormEditor.SoftLabel.softLabels_[MyFormEditor.SoftLabel.SOFT.MODORU], null, null);
				}

			}
			// When the HIROBA menu command has been set through SetTouchValue, the lobby menu
			// dialog opens. Its result is handled at the top of the next _update.
			if (frameCount == 0 && menuCommand_ == MyFormEditor.SoftLabel.SOFT.HIROBA)
			{
				dialog_ = new SubForm(SubForm.TYPE.LOBBY_MENU);
				return Push(dialog_);
			}

			errFunc_ = -1;
			errLine_ = -1;
			return true;
		}

		public override void UpdateOffscreen()
		{
			errFunc_ = 3;
			errLine_ = 0;
			base.UpdateOffscreen();
			errFunc_ = -1;
			errLine_ = -1;
		}

		public override void MakeZSortMain()
		{
			errFunc_ = 5;
			errLine_ = 0;
			base.MakeZSortMain();
			errFunc_ = -1;
			errLine_ = -1;
		}

		/// <summary>
		/// Besides the base z-sort entry, placement states add a marker object for each chip shown
		/// as placeable in buildPermissionsDraw_ and inside the search lot. The marker is added
		/// only when the sprite rectangle overlaps the view.
		/// </summary>
		public override void MakeZSortChip(MapChip chip, int offX, int offY, int zlist)
		{
			base.MakeZSortChip(chip, offX, offY, zlist);
			int num = chip.drawX_;
			int num2 = chip.drawY_ - chip.GetHeight();
			Map map = map_;
			if (state_ == STATE_BUILD || (state_ == STATE_CHANGE_CHIP && changeChip_ != null) || state_ == STATE_BUILD_ROAD)
			{
				ChipModel chipModel = null;
				if (buildNo_ != -1)
				{
					chipModel = apdat_.chipModels_[buildNo_];
				}
				bool flag = false;
				flag = !buildPermissionsDraw_[chip.yi_][chip.xi_];
				if (!map.CheckSearchLot(chip.xi_, chip.yi_))
				{
					flag = true;
				}
				if (!flag)
				{
					int[] bRectSeb = apdat_.GetBRectSeb(apdat_.resGame_.seb[3], offX + num, offY + num2, 8);
					// Rectangle overlap test between the sprite bounds {x, y, w, h} and the view,
					// with the edges counting as overlapping.
					bool flag2 = VIEW_X <= bRectSeb[0] + bRectSeb[2] && VIEW_Y <= bRectSeb[1] + bRectSeb[3] && VIEW_X + VIEW_W >= bRectSeb[0] && VIEW_Y + VIEW_H >= bRectSeb[1];
					if (flag2)
					{
						apdat_.InsertGameObject(zlist, 3, 0, num2 + 120, 3, 0, num, num2);
					}
				}
			}
			// Every 20 updates, the chip being moved spawns effect 3. Its args are the chip's
			// cell, model id, frame and the index of its map in the scene.
			if (state_ == STATE_CHANGE_CHIP && changeChip_ == chip && update_ % 20 == 0)
			{
				TouchEffect touchEffect = view_.AddEffect(3, 0, 0, -1, null);
				touchEffect.arg_ = new int[]
				{
					chip.xi_,
					chip.yi_,
					chip.GetModelId(),
					chip.GetFrame(),
					apdat_.scene_.maps_.IndexOf(chip.map_)
				};
			}
		}

		/// <summary>
		/// Draws the top bar and friend point bar, an extra banner with a touch area and blinking
		/// hint, and then the fade masks for STATE_FEED_IN and STATE_FEED_OUT on top of everything.
		/// </summary>
		public override void Draw(Graphics g)
		{
			base.Draw(g);
			DrawTopInfo(g);
			if (apdat_.IsTopForm(this))
			{
				apdat_.DrawFriendPointBar(g, 0, apdat_.GetTopBarHeight(), (int)apdat_.save_.ints[10] != 0);
				bool flag = false;
				int width = apdat_.resInterface_.seb[180].GetBoundingRect()[2];
				int height = apdat_.resInterface_.seb[180].GetBoundingRect()[3];
				// The banner needs sysSave_.ints[25] to be 0 and event 170 done. Its blinking
				// overlay shows until event 171 is done, on alternate 10-update periods.
				if (!flag && apdat_.sysSave_.ints[25] == 0 && apdat_.CheckAlreadyEvent(170))
				{
					int num = 0;
					int num2 = apdat_.GetTopBarHeight() + 21;
					apdat_.resInterface_.seb[180].DrawFrame(g, (float)num, (float)num2, apdat_.resInterface_.img, 0, -1);
                    if (state_ == STATE_MAIN)
                    {
                        GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, num, num2, width, height, 138082, TouchOption.Create(4).Margin(0, 0, 0, 0));
                    }
                    if (!apdat_.CheckAlreadyEvent(171) && (update_ / 10 % 2) == 0)
                    {
                        apdat_.resCom_.seb[45].DrawFrame(g, (float)num, (float)num2, apdat_.resCom_.img, (int)(draw_ / 8 % 2), -1);
                    }
				}
			}
			// Fade-in: fully black for frames 0–3, then four black rectangles cover everything
			// outside a centred square whose size comes from Graph.Easing between 0 and the game
			// height plus 2. With width 320, height 240 and size 100, the opening spans x 110–210
			// and y 71–171.
			if (state_ == STATE_FEED_IN)
			{
				if (frame_ >= 4)
				{
					int num3 = view_.GetGameHeight() + 2;
					int num4 = Graph.Easing(0, num3, 12, frame_ - 4, 50);
					int num5 = (view_.GetGameWidth() - num4) / 2;
					int num6 = num5 + num4;
					int num7 = (num3 - num4) / 2;
					int num8 = num7 + num4;
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(0f, 0f, (float)view_.GetGameWidth(), (float)num7);
					g.FillRect(0f, (float)num7, (float)num5, (float)num4);
					g.FillRect((float)num6, (float)num7, (float)(view_.GetGameWidth() - num6), (float)num4);
					g.FillRect(0f, (float)num8, (float)view_.GetGameWidth(), (float)(num3 - num8));
				}
				else
				{
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(0f, 0f, (float)view_.GetGameWidth(), (float)(view_.GetGameHeight() + 2));
				}
			}
			// Fade-out uses the same four-rectangle mask with the size eased from the game height
			// towards 0 over frames 0–11. From frame 12 it is fully black until _update switches
			// forms at frame 16.
			if (state_ == STATE_FEED_OUT)
			{
				if (frame_ < 12)
				{
					int num9 = view_.GetGameHeight() + 2;
					int num10 = Graph.Easing(view_.GetGameHeight(), 0, 12, frame_, 50);
					int num11 = (view_.GetGameWidth() - num10) / 2;
					int num12 = num11 + num10;
					int num13 = (num9 - num10) / 2;
					int num14 = num13 + num10;
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(0f, 0f, (float)view_.GetGameWidth(), (float)num13);
					g.FillRect(0f, (float)num13, (float)num11, (float)num10);
					g.FillRect((float)num12, (float)num13, (float)(view_.GetGameWidth() - num12), (float)num10);
					g.FillRect(0f, (float)num14, (float)view_.GetGameWidth(), (float)(num9 - num14));
				}
				else
				{
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(0f, 0f, (float)view_.GetGameWidth(), (float)(view_.GetGameHeight() + 2));
				}
			}
		}

		/// <summary>
		/// Draws screen-space UI and registers the touch areas for the frame: camera or pad input,
		/// the building popups, the edit buttons, the bottom info, the money and stock panel and
		/// the main menu.
		/// </summary>
		public override void _draw(Graphics g)
		{
			base._draw(g);
			errFunc_ = 2;
			errLine_ = 0;
			bool flag = (int)apdat_.save_.ints[10] != 0;
			Map map = map_;
			int[] curCellLocation = GetCurCellLocation();
			bool flag2 = true;
			flag2 = !map.CheckLot(curCellLocation[0], curCellLocation[1]);
			bool flag3 = !sceneMode_;
			int num = VIEW_X - camX_;
			int num2 = VIEW_Y - camY_;
			MapChip mapChip = null;
			ChipModel chipModel = null;
			if (!flag2)
			{
				// Unlike RenderGameScreen, a building whose model is type 9 is not moved to its
				// anchor here.
				mapChip = map.mapchips_[curCellLocation[1]][curCellLocation[0]];
				if (mapChip.GetBuilding() != null)
				{
					Building building = mapChip.GetBuilding();
					if (building.GetModel().type_ != 9)
					{
						mapChip = map.mapchips_[building.yi_][building.xi_];
						chipModel = mapChip.GetModel();
					}
				}
				chipModel = mapChip.GetModel();
			}
			if (state_ == STATE_MAIN || state_ == STATE_BUILD || state_ == STATE_DESTRUCT || state_ == STATE_BUILD_ROAD || state_ == STATE_CHANGE_CHIP)
			{
				// Ids 18 and 56 passed to CheckFirstTouch are the ids OnTouchEvent sends to
				// OnTouchCamera and OnTouchPad. While that check is true, the area is a 2000-pixel
				// square from (-1000, -1000) instead of the view.
				if (mode_ == 0)
				{
					if (view_.CheckFirstTouch(18))
					{
                        GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, -1000, -1000, 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(40));
					}
					else
					{
						GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, VIEW_X, VIEW_Y, VIEW_W, VIEW_H, 0, TouchOption.Drag(1, 1));
                    }
				}
				else if (view_.CheckFirstTouch(56))
				{
					GameView.AddTouch(g, MyFormEditor.Key.STATE.PAD, -1000, -1000, 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(40));
				}
				else
				{
					GameView.AddTouch(g, MyFormEditor.Key.STATE.PAD, VIEW_X, VIEW_Y, VIEW_W, VIEW_H, 0, TouchOption.Drag(1, 1));
				}
			}
			// While machiokoshi_ has entries, seb[30] is animated at both the left and right edges
			// under the top bar.
			if (apdat_.machiokoshi_.Size() > 0)
			{
				int frame = (int)((long)update_ % (long)apdat_.resGame_.seb[30].GetMaxFrame());
				apdat_.DrawSebScale2(g, (float)0, (float)apdat_.GetTopBarHeight(), apdat_.resGame_.seb[30], frame, 0, 100, null);
				apdat_.DrawSebScale2(g, (float)VIEW_W, (float)apdat_.GetTopBarHeight(), apdat_.resGame_.seb[30], frame, 1, 100, null);
			}
			if (apdat_.buildEffects_.Size() > 0)
			{
				DrawBuildEffect(g, VIEW_H - GameFormBase.BTM_BAR_HEIGHT);
			}
			// Popup for a type 9 model under the cursor. x is the centre of the footprint: drawX -
			// (W-1)*24 + W*24/2 plus the camera offset, scaled by scale_/100. For W=3, drawX=200,
			// offset -50 and scale 100, that gives 138. The cost is drawn in number style 22 when
			// the money is short and 20 otherwise.
			if (apdat_.IsTopForm(this) && flag3 && state_ == STATE_MAIN)
			{
				int[] curCellLocation2 = GetCurCellLocation();
				if (map.CheckLot(curCellLocation2[0], curCellLocation2[1]))
				{
					MapChip mapChip2 = map.mapchips_[curCellLocation2[1]][curCellLocation2[0]];
					Building building2 = mapChip2.GetBuilding();
					if (building2 != null)
					{
						ChipModel model = building2.GetModel();
						mapChip2 = building2.GetMapChip();
						if (model.type_ == 9)
						{
							float num3 = (float)(mapChip2.drawX_ - (model.GetWidthNum() - 1) * 24 + model.GetWidthNum() * 24 / 2 + num) * (float)scale_ / 100f;
							float num4 = (float)(mapChip2.drawY_ - (model.GetHeightNum() / 2 - 1) * 24 + num2) * (float)scale_ / 100f;
							apdat_.resCom_.seb[117].DrawFrame(g, num3, num4, apdat_.resCom_.img, 0, -1);
							short[] boundingRect = apdat_.resCom_.seb[117].GetBoundingRect(0);
							apdat_.resInterface_.seb[10].DrawFrame(g, num3 + (float)boundingRect[0] + 3f, num4 + (float)boundingRect[1] + 3f, apdat_.resInterface_.img, 6, -1);
							g.PushFont(10);
							g.SetColor(AppData.COLOR_BLACK);
							g.DrawString(LT("開拓する"), num3 + (float)boundingRect[0] + 3f + 39f + 38f, num4 + (float)boundingRect[1] + 6f, 2);

							int num5 = 20;
							if (apdat_.GetMoney() < model.kounyuuHiyou_)
							{
								num5 = 22;
							}
							apdat_.DrawNumMoneyImage(g, num5, string.Empty, model.kounyuuHiyou_, string.Empty, (int)num3 + (int)boundingRect[0] + 3 + 34 + 42, (int)num4 + (int)boundingRect[1] + 5 + 14, 0, 2);


							g.PopFont();
							if (state_ == STATE_MAIN)
							{
                                GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, (int)num3 + (int)boundingRect[0], (int)num4 + (int)boundingRect[1], (int)boundingRect[2], (int)boundingRect[3], 131072, TouchOption.Create(4).Margin(0, 0, 0, 0));
                            }
						}
					}
				}
			}
			// While the cursor display is active and no human is focused, a building with flag 32
			// gets an info marker above it and two buttons below it, each with a GRADATION_BOX
			// touch area.
			if (apdat_.IsTopForm(this) && flag3 && state_ == STATE_MAIN && cursorHideWait_ > 0)
			{
				int[] curCellLocation3 = GetCurCellLocation();
				if (map.CheckLot(curCellLocation3[0], curCellLocation3[1]))
				{
					MapChip mapChip3 = map.mapchips_[curCellLocation3[1]][curCellLocation3[0]];
					Building building3 = mapChip3.GetBuilding();
					if (building3 != null)
					{
						ChipModel model2 = building3.GetModel();
						mapChip3 = building3.GetMapChip();
						if (cursorHideWait_ > 0 && focus_ == null && model2.Check(32))
						{
							float num6 = (float)(mapChip3.drawX_ - (model2.GetWidthNum() - 1) * 24 + model2.GetWidthNum() * 24 / 2 + num) * (float)scale_ / 100f;
							float num7 = (float)(mapChip3.drawY_ - (model2.GetHeightNum() - 1) * 24 + num2) * (float)scale_ / 100f;
							int num8 = (int)num6 - 18;
							int num9 = (int)num7 - 12;
							int num10 = 39;
							int num11 = 24;
							apdat_.resInterface_.seb[15].DrawFrame(g, (float)num8, (float)num9, apdat_.resInterface_.img, 0, -1);
                            if (state_ == STATE_MAIN)
                            {
                                GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, num8, num9, num10, num11, 131072, TouchOption.Create(4).Margin(0, 0, 0, 0));
                            }
                        }
					}
					if (state_ == STATE_MAIN && focus_ == null && building3 != null && building3.GetModel().Check(32))
					{
						// The under-stack model is replaced right away, because building3 cannot
						// be null inside this block.
						ChipModel chipModel2 = mapChip3.GetUnderStackTopModel();
						if (building3 != null)
						{
							chipModel2 = building3.GetModel();
						}
						float num12 = (float)(mapChip3.drawX_ - (chipModel2.GetWidthNum() - 1) * 24 + chipModel2.GetWidthNum() * 24 / 2 + num) * (float)scale_ / 100f;
						float num13 = (float)(mapChip3.drawY_ + 24 + num2) * (float)scale_ / 100f;
						num12 -= 35f;
						apdat_.resInterface_.seb[10].DrawFrame(g, num12, num13, apdat_.resInterface_.img, 5, -1);


                        GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, (int)num12, (int)num13, 30, 30, 132072, TouchOption.Create(4).Margin(0, 0, 0, 0));
                        num12 += 35f;
						apdat_.resInterface_.seb[10].DrawFrame(g, num12, num13, apdat_.resInterface_.img, 6, -1);
                        GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, (int)num12, (int)num13, 30, 30, 133072, TouchOption.Create(4).Margin(0, 0, 0, 0));
					}
				}
			}
			// Edit buttons are placed under the target footprint, 35 pixels apart. They start 35
			// pixels left of centre, or 52 for a rotatable model so that three buttons stay
			// centred. y is clamped above the bottom bar.
			if (apdat_.IsTopForm(this) && flag3)
			{
				if (state_ == STATE_BUILD || state_ == STATE_BUILD_ROAD || state_ == STATE_CHANGE_CHIP)
				{
					int[] curCellLocation4 = GetCurCellLocation();
					if (map.CheckLot(curCellLocation4[0], curCellLocation4[1]))
					{
						MapChip mapChip4 = map.mapchips_[curCellLocation4[1]][curCellLocation4[0]];
						int xi_ = mapChip4.xi_;
						int yi_ = mapChip4.yi_;
						ChipModel chipModel3 = null;
						if (buildNo_ != -1)
						{
							chipModel3 = apdat_.chipModels_[buildNo_];
						}
						if (state_ == STATE_CHANGE_CHIP && changeChip_ == null)
						{
							chipModel3 = null;
						}
						float num14 = (float)(mapChip4.drawX_ + 24 + num) * (float)scale_ / 100f;
						float num15 = (float)(mapChip4.drawY_ + 24 + num2) * (float)scale_ / 100f;
						if (state_ == STATE_BUILD || state_ == STATE_CHANGE_CHIP)
						{
							if (chipModel3 != null)
							{
								xi_ = GetBuildXi(xi_, yi_, chipModel3);
								if (map.CheckDataRange(xi_, yi_))
								{
									MapChip mapChip5 = map.mapchips_[yi_][xi_];
									num14 = (float)(mapChip5.drawX_ - (chipModel3.GetWidthNum() - 1) * 24 + chipModel3.GetWidthNum() * 24 / 2 + num) * (float)scale_ / 100f;
									num15 = (float)(mapChip5.drawY_ + 24 + num2) * (float)scale_ / 100f;
								}
							}
						}
						num15 = AppData.Clamp(num15, 0f, (float)(VIEW_Y + VIEW_H - 22 - 30));
						num14 -= 35f;
						if (chipModel3 != null && chipModel3.IsRotateModel())
						{
							num14 -= 17f;
						}
                        apdat_.resInterface_.seb[10].DrawFrame(g, num14, num15, apdat_.resInterface_.img, 0, -1);
                        GameView.AddTouch(g, MyFormEditor.Key.STATE.MENU_COMMAND, (int)num14, (int)num15, 30, 30, 851971, TouchOption.Create(4).Margin(0, 0, 0, 0));
                        num14 += 35f;
                        apdat_.resInterface_.seb[10].DrawFrame(g, num14, num15, apdat_.resInterface_.img, 1, -1);
                        GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, (int)num14, (int)num15, 30, 30, 20, TouchOption.Create(4).Margin(0, 0, 0, 0));
                        if (state_ == STATE_BUILD || state_ == STATE_CHANGE_CHIP)
						{
							if (chipModel3 != null && chipModel3.IsRotateModel())
							{
								num14 += 35f;
								apdat_.resInterface_.seb[10].DrawFrame(g, num14, num15, apdat_.resInterface_.img, 4, -1);
                                GameView.AddTouch(g, MyFormEditor.Key.STATE.MENU_COMMAND, (int)num14, (int)num15, 30, 30, 851981, TouchOption.Create(4).Margin(0, 0, 0, 0));

                            }
						}
					}
					else
					{
						float num16 = (float)((int)apdat_.save_.ints[4] + num) * (float)scale_ / 100f;
						float num17 = (float)((int)apdat_.save_.ints[5] + num2) * (float)scale_ / 100f + 30f;
						num16 -= 17f;
						apdat_.resInterface_.seb[10].DrawFrame(g, num16, num17, apdat_.resInterface_.img, 0, -1);
                        GameView.AddTouch(g, MyFormEditor.Key.STATE.MENU_COMMAND, (int)num16, (int)num17, 30, 30, 851971, TouchOption.Create(4).Margin(0, 0, 0, 0));

                    }
				}
				else if (state_ == STATE_DESTRUCT)
				{
					float num18 = (float)((int)apdat_.save_.ints[4] + num) * (float)scale_ / 100f;
					float num19 = (float)((int)apdat_.save_.ints[5] + num2) * (float)scale_ / 100f + 30f;
					int num20 = curCellLocation[0];
					int num21 = curCellLocation[1];
					ChipModel chipModel4 = null;
					if (mapChip != null)
					{
						chipModel4 = mapChip.GetModel();
						if (chipModel4 == null || !chipModel4.Check(16))
						{
							chipModel4 = mapChip.GetUnderStackTopModel();
							if (chipModel4 != null && !chipModel4.Check(16))
							{
								chipModel4 = null;
							}
						}
					}
					if (map.CheckLot(curCellLocation[0], curCellLocation[1]))
					{
						num18 -= 35f;
					}
					else
					{
						num18 -= 17f;
					}
					apdat_.resInterface_.seb[10].DrawFrame(g, num18, num19, apdat_.resInterface_.img, 0, -1);
                    GameView.AddTouch(g, MyFormEditor.Key.STATE.MENU_COMMAND, (int)num18, (int)num19, 30, 30, 851971, TouchOption.Create(4).Margin(0, 0, 0, 0));

                    if (chipModel4 != null && map.CheckLot(curCellLocation[0], curCellLocation[1]))
					{
						num18 += 35f;
						apdat_.resInterface_.seb[10].DrawFrame(g, num18, num19, apdat_.resInterface_.img, 1, -1);
                        GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, (int)num18, (int)num19, 30, 30, 20, TouchOption.Create(4).Margin(0, 0, 0, 0));
                    }
				}
			}
			int num22 = DrawBottomInfo(g, curCellLocation[0], curCellLocation[1], flag2, flag3);
			// Money and stock panel. While effMoneyFrame_ counts down from 10, the shown money is
			// eased from effMoneyBefore_ to effMoneyAfter_ with t = 10 - frame, and the "+" value
			// sits 1 pixel higher while the frame is above 8.
			if (state_ == STATE_MAIN && flag3 && apdat_.IsTopForm(this))
			{
				short[] boundingRect = apdat_.resInterface_.seb[124].GetBoundingRect(0);
				int num23 = 1;
				int num24 = VIEW_H - 22 - (int)boundingRect[3] - 1;
				g.SetRenderMode(1, 192, 63);
				apdat_.resInterface_.seb[124].DrawFrame(g, (float)num23, (float)num24, apdat_.resInterface_.img, 0, -1);
                g.SetRenderMode(0, 255, 0);
                int num25 = 0;
				long num26 = apdat_.save_.lngs[2].Get();
				if (apdat_.effMoneyFrame_ > 0)
				{
					num26 = Graph.Easing(apdat_.effMoneyBefore_, apdat_.effMoneyAfter_, 10L, (long)(10 - apdat_.effMoneyFrame_), 0);
					if (apdat_.effMoneyFrame_ > 8)
					{
						num25 = -1;
					}
				}
				apdat_.resCom_.seb[232].DrawFrame(g, (float)(num23 + 6), (float)(num24 + 3), apdat_.resCom_.img, 0, -1);
				apdat_.DrawNumConnmaImage(g, 20, string.Empty, num26, string.Empty, num23 + 26 + 13, num24 + 3 + 2, 0, 2);
				AppData.DrawFillGaugeBar(g, num23 + 13 + 8, num24 + 16, 39, 1, (int)ZissekiRankData.GetSoukoMoney(), ZissekiRankData.GetSoukoMoneyLimit(), Graphics.GetColorOfRGB(255, 240, 18), AppData.COLOR_BLACK);
				if (apdat_.effMoneyFrame_ > 0)
				{
					apdat_.DrawNumConnmaImage(g, 20, AppData.NUM_PLUS, apdat_.effMoneyAddValue_, string.Empty, num23 + (int)boundingRect[2], num24 + 4 + num25, 0, 1);
                }
                num25 = 0;
				long num27 = apdat_.itemSouko_.Size();
				if (apdat_.effItemFrame_ > 0)
				{
					num27 = Graph.Easing(apdat_.effItemBefore_, apdat_.effItemAfter_, 10L, (long)(10 - apdat_.effItemFrame_), 0);
					if (apdat_.effItemFrame_ > 8)
					{
						num25 = -1;
					}
				}
				apdat_.DrawSebScale2(g, (float)(num23 + 5), (float)(num24 + 19), apdat_.resCom_.seb[211], 0, 100, null, null, null);
                if (Language.Japanese())
				{
					apdat_.DrawNumImage(g, 20, string.Empty, num27, AppData.NUM_KO, num23 + 26 + 13, num24 + 19, 0, 2);
				}
				else
				{
					apdat_.DrawNumImage(g, 20, AppData.NUM_MUL, num27, string.Empty, num23 + 26 + 13, num24 + 19, 0, 2);
				}

				AppData.DrawFillGaugeBar(g, num23 + 13 + 8, num24 + 30, 39, 1, ZissekiRankData.GetSoukoItemCount(), ZissekiRankData.GetSoukoItemLimit(), Graphics.GetColorOfRGB(255, 240, 18), AppData.COLOR_BLACK);
				if (apdat_.effItemFrame_ > 0)
				{
					apdat_.DrawNumConnmaImage(g, 20, AppData.NUM_PLUS, apdat_.effItemAddValue_, AppData.NUM_KO, num23 + (int)boundingRect[2], num24 + 19 + num25, 0, 1);
				}
				// The pickup arrow and its touch area are shown only when the displayed money or
				// item count is above 0.
				if (num26 > (long)0 || num27 > (long)0)
				{
					apdat_.resCom_.seb[100].DrawFrame(g, (float)(num23 + (int)boundingRect[2] / 2 + 8 + 7), (float)(num24 + 2 + (int)(update_ / 10 % 2)), apdat_.resCom_.img, 0, -1);
                    GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, num23, num24, (int)boundingRect[2], (int)boundingRect[3], 134072, TouchOption.Create(4).Margin(0, 0, 0, 0));
                }

			}
			if (state_ == STATE_MAIN)
			{
				if (apdat_.IsTopForm(this))
				{
					// The last slot stays MAX, an empty entry, unless there are friend requests or
					// new friend registrations, in which case it becomes MAIL. SCRIPT_TEST passes
					// the largest int as the menu frame.
					MyFormEditor.SoftLabel.SOFT[] array =
					{
						MyFormEditor.SoftLabel.SOFT.MENU,
						MyFormEditor.SoftLabel.SOFT.QUEST,
						MyFormEditor.SoftLabel.SOFT.HIROBA,
						MyFormEditor.SoftLabel.SOFT.BUILD,
						MyFormEditor.SoftLabel.SOFT.MAX
					};
					if (MyFriend.GetInstance().GetFrienShinseiSaremashitaNum() > 0 || MyFriend.GetInstance().shinseisaremashita_ || MyFriend.GetInstance().tourokusaremashita_)
					{
						array[array.Length - 1] = MyFormEditor.SoftLabel.SOFT.MAIL;
					}
					int num28 = (int)menuFrame_;
					if (cfg.MyConfig.SCRIPT_TEST)
					{
						num28 = 2147483647;
					}
					apdat_.DrawMainMenu(g, array, !view_.CheckFirstTouch(56), num28);
					MyFormEditor.SoftLabel.SOFT[] array2 =
					{
						MyFormEditor.SoftLabel.SOFT.ITEM,
						MyFormEditor.SoftLabel.SOFT.TAPJOY,
						MyFormEditor.SoftLabel.SOFT.MAX
					};
					apdat_.DrawMainMenu(g, array2, 0, VIEW_Y + VIEW_H - 92, !view_.CheckFirstTouch(56), num28);
				}
			}
			else
			{
				apdat_.DrawSoftMenuMain(g, canvas_.GetSoftLabelL(), canvas_.GetSoftLabelR());
			}
			errFunc_ = -1;
			errLine_ = -1;
		}


		/// <summary>
		/// Calls the base first, then writes the state's status line with font 10. Text starts at
		/// (gameWidth - 240)/2 + 14, which is 54 for a width of 320. Money is right-aligned near
		/// num2 + 228.
		/// </summary>
		protected override int DrawBottomInfo(Graphics g, int xi, int yi, bool outrange, bool noScene)
		{
			int height = VIEW_Y + VIEW_H;
			int gameWidth = view_.GetGameWidth();
			int num = 0;
			int num2 = (gameWidth - 240) / 2 + 4 + 4 + 6;
			int num3 = 228;
			int num4 = height - GameFormBase.BTM_BAR_HEIGHT;
			int num5 = height - 14;
			int result = base.DrawBottomInfo(g, xi, yi, outrange, noScene);

			g.PushFont(10);

			if (state_ == STATE_BUILD)
			{
				ChipModel chipModel = apdat_.chipModels_[buildNo_];
				string text = chipModel.name_;
				int price = chipModel.GetPrice();
				// While the build effect runs, the line reports the build in progress instead of
				// the placement check.
				if (buildEffectWait_ > 0)
				{

					string text2 = StringUtil.Replace(LT("<0>を建築中です"), text);
					g.SetColor(AppData.COLOR_BLUE);
					g.DrawString(LF("10,,"), text2, (float)num2, (float)num5);
				}
				else
				{
					int num6 = xi;
					int num7 = yi;
					num6 = GetBuildXi(xi, yi, chipModel);
					// The permission check uses the GetBuildXi-shifted x, but the address text
					// shows the raw cursor xi and yi.
					bool flag2 = num7 < 0 || buildPermissions_.Length <= num7 || num6 < 0 || buildPermissions_[0].Length <= num6;


					if (!flag2 && buildPermissions_[num7][num6])
					{
						g.SetColor(AppData.COLOR_BLUE);
						string text3 = LT("<0>  住所(") + xi + "," + yi + ")";
						text3 = StringUtil.Replace(text3, text);
						g.DrawString(LF("10,,"), text3, (float)num2, (float)num5);
						if (price > 0)
						{
							int num8 = 20;
							if (apdat_.GetMoney() < price)
							{
								num8 = 22;
							}
							int num9 = apdat_.DrawNumMoneyImage(g, num8, string.Empty, price, string.Empty, num2 + num3 - 5, height - 14, 0, 4);

						}
					}
					else
					{
						g.SetColor(AppData.COLOR_RED);
						g.DrawString(text, (float)num2, (float)num5);
						g.DrawString(LT("そこには設置できません"), (float)(num2 + num3 - 5), (float)num5, 4);
					}
				}
			}
			else if (state_ == STATE_BUILD_ROAD)
			{
				string text4 = apdat_.chipModels_[buildNo_].name_;
				if (buildRoadStartX_ == -1)
				{
					g.SetColor(AppData.COLOR_BLUE);
					string text5 = StringUtil.Replace(LT("どこから <0> を敷きますか？"), text4);
					g.DrawString(LF("10,,"), text5, (float)num2, (float)num5);
				}
				else
				{
					g.SetColor(AppData.COLOR_BLUE);
					g.DrawString(LF("10,,"), LT("どこまで敷きますか？"), (float)num2, (float)num5);
					int buildRoadPrice = GetBuildRoadPrice(buildNo_, false);
					if (buildRoadPrice != -1)
					{
						int num10 = 20;
						if (apdat_.GetMoney() < buildRoadPrice)
						{
							num10 = 22;
						}
						int num11 = apdat_.DrawNumMoneyImage(g, num10, string.Empty, buildRoadPrice, string.Empty, num2 + num3 - 8, height - 14, 0, 4);
                    }
				}
			}
			else if (state_ == STATE_DESTRUCT)
			{
				if (buildRoadStartX_ == -1)
				{
					MapChip mapChip = null;
					if (!outrange)
					{
						mapChip = map_.mapchips_[yi][xi];
					}
					if (mapChip != null)
					{
						ChipModel chipModel2 = mapChip.GetModel();
						if (chipModel2 != null)
						{
							// removal_ is read from the chip's own model before it is replaced by
							// a struct building's or under-stack model for the name. The red
							// colour compares that cost with the money.
							int num12 = chipModel2.removal_;
							if (mapChip.GetStructBuilding() != null)
							{
								chipModel2 = mapChip.GetStructBuilding().GetModel(true);
							}
							if (chipModel2 == null)
							{
								chipModel2 = mapChip.GetUnderStackTopModel();
							}
							if (mapChip != null && chipModel2 != null && buildPermissions_[yi][xi])
							{
								g.SetColor(AppData.COLOR_BLUE);
								string text6 = StringUtil.Replace(LT("『<0>』を撤去"), chipModel2.name_);
								if (num12 > apdat_.GetMoney())
								{
									g.SetColor(AppData.COLOR_RED);
								}
								else
								{
									g.SetColor(AppData.COLOR_BLUE);
								}
								g.DrawString(LF("10,,"), text6, (float)num2, (float)num5);
							}
							else
							{
								g.SetColor(AppData.COLOR_RED);
								g.DrawString(LF("10,,"), LT("撤去できません"), (float)num2, (float)num5, 1);
							}
						}
					}
				}
				else
				{
					MapChip mapChip2 = map_.mapchips_[buildRoadStartY_][buildRoadStartX_];
					Building building = mapChip2.GetBuilding();
					int removalPrice = GetDestructRoadPrice(destructRoadModel_);
					g.SetColor(AppData.COLOR_BLUE);
					g.DrawString(LF("10,,"), LT("どこまで撤去しますか？"), (float)num2, (float)num5);
				}
			}
			else if (state_ == STATE_CHANGE_CHIP)
			{
				// The move state shows the removal_ cost for an allowed target, or a red refusal.
				// Before a chip is picked, it shows the picking prompt and the hovered building's
				// cost.
				string text7 = LT("移動先を選択してください");
				g.SetColor(AppData.COLOR_BLUE);
				if (changeChip_ != null)
				{
					Building building2 = changeChip_.GetBuilding();
					if (building2 != null)
					{
						ChipModel model = building2.GetModel();
						if (!outrange && model != null)
						{
							int num13 = xi;
							int num14 = yi;
							num13 = GetBuildXi(xi, yi, model);
							bool flag3 = num14 < 0 || buildPermissions_.Length <= num14 || num13 < 0 || buildPermissions_[0].Length <= num13;
							if (!flag3 && buildPermissions_[num14][num13])
							{
								int removal = model.removal_;
								if (removal > 0)
								{
									int num15 = 20;
									if (apdat_.GetMoney() < removal)
									{
										num15 = 22;
									}
									int num16 = apdat_.DrawNumMoneyImage(g, num15, string.Empty, removal, string.Empty, num2 + num3 - 8, height - 14, 0, 4);
									g.DrawString(LT("費用"), (float)(num16 - 1), (float)num5, 4);
									g.DrawString(text7, (float)num2, (float)num5);
								}
							}
							else
							{
								g.SetColor(AppData.COLOR_RED);
								text7 = LT("そこには設置できません");
								g.DrawString(text7, (float)num2, (float)num5);
							}
						}
						else
						{
							g.DrawString(LF("10,,"), text7, (float)num2, (float)num5);
						}
					}
				}
				else
				{
					g.DrawString(LT("どの施設を移動しますか"), (float)num2, (float)num5);
					MapChip mapChip3 = null;
					if (!outrange)
					{
						mapChip3 = map_.mapchips_[yi][xi];
					}
					if (mapChip3 != null && buildPermissions_[yi][xi])
					{
						ChipModel model2 = mapChip3.GetModel();
						if (model2 != null)
						{
							int removal2 = model2.removal_;
							if (removal2 > 0)
							{
								if (removal2 > apdat_.GetMoney())
								{
									g.SetColor(AppData.COLOR_RED);
								}
								else
								{
									g.SetColor(AppData.COLOR_BLACK);
								}
								int num17 = 20;
								if (apdat_.GetMoney() < removal2)
								{
									num17 = 22;
								}
								int num18 = apdat_.DrawNumMoneyImage(g, num17, string.Empty, removal2, string.Empty, num2 + num3 - 8, height - 14, 0, 4);
								g.DrawString(LT("費用"), (float)(num18 - 1), (float)num5, 4);
							}
						}
					}
				}
			}
			g.PopFont();
			return result;
		}

		public override bool Resume()
		{
			base.Resume();
			return true;
		}

		public override bool Finish()
		{
			base.Finish();
			return true;
		}

		/// <summary>
		/// The type is masked to its upper 16 bits, so 851971 and 851981 both become 851968 and
		/// give menuCommand_. 138082 and 134072 both become 131072 and give select_. 1179648 gives
		/// mode_, and anything else goes to the base.
		/// </summary>
		public override int GetTouchValue(int type, int index)
		{
			type &= (int)(-65536);
			switch (type)
			{
			case 851968:
				return (int) menuCommand_;
			case 131072:
				return select_;
			case 1179648:
				return mode_;
			default:
				return base.GetTouchValue(type, index);
			}
		}

		/// <summary>
		/// Uses the same masking as GetTouchValue. menuCommand_ is then checked for HIROBA in
		/// _update, select_ is used on the next key pulse in STATE_MAIN, and mode_ chooses the
		/// camera or pad touch area in _draw.
		/// </summary>
		public override void SetTouchValue(int type, int value)
		{
			type &= (int)(-65536);
			switch (type)
			{
			case 851968:
				menuCommand_ = (MyFormEditor.SoftLabel.SOFT)value;
				break;
			case 131072:
				select_ = value;
				return;
			case 1179648:
				mode_ = value;
				return;
			default:
				base.SetTouchValue(type, value);
				break;
			}
		}

		/// <summary>
		/// Sends id 18 to camera handling and id 56 to pad handling. Id 39 with event type 5 picks
		/// a human by the low 16 bits of the value: a new human is focused and caught, and tapping
		/// the focused one again simulates a key click with select_ 0.
		/// </summary>
		public override bool OnTouchEvent(TouchEvent e)
		{
			base.OnTouchEvent(e);
			errFunc_ = 10;
			errLine_ = 0;
			if (e.component.id == 18)
			{
				OnTouchCamera(e.type, e.component.value, e);
				return false;
			}

			if (e.component.id == 56)
			{
				OnTouchPad(e.type, e.component.value, e);
				return false;
			}
			if (e.component.id == 39)
			{
				errLine_ = 12;
				if (e.type == 5)
				{
					int num = e.component.value & 65535;
					if (num < apdat_.humans_.Size())
					{
						Human human = (Human)apdat_.humans_.ElementAt(num);
						if (human != focus_)
						{
							focus_ = human;
							focusWait_ = 6;
							trackingFocus_ = false;
							TouchEffect touchEffect = view_.AddEffect(2, 0, 0, -1, null);
							touchEffect.arg_ = focus_;
							apdat_.save_.ints[4] = (SecureInt)(camX_ + GetGameWidth() / 2);
							apdat_.save_.ints[5] = (SecureInt)(camY_ + GetGameHeight() / 2);
							StartCatch(focus_, false);
						}
						else
						{
							select_ = 0;
							canvas_.KeyClick(1048576);
						}
					}
					return false;
				}
			}
			errFunc_ = -1;
			errLine_ = -1;
			return true;
		}


		/// <summary>
		/// Turns the touch into map coordinates as camX_ + x*100/scale_ with integer division. At
		/// scale 200, e.x of 100 and camX_ of 50, num is 100. The deltas are scaled the same way.
		/// </summary>
		public override void OnTouchCamera(int type, int v, TouchEvent e)
		{
			errFunc_ = 0xb;
			errLine_ = 0;
			TouchComponent component = e.component;
			int[] array = null;
			int num = camX_ + e.x * 100 / scale_;
			int num2 = camY_ + (e.y - VIEW_Y) * 100 / scale_;
			float num3 = e.dx * 100 / scale_;
			float num4 = e.dy * 100 / scale_;
			switch (type)
			{
			// On touch down, drag and fling state are reset, the build lock starts and the old
			// cursor is stored. In main or catch the cursor jumps to the touch point, and in main
			// a building under it starts a 100-update cursor display.
			case 0:
				errLine_ = 10;
				touchCameraPoint_.RemoveAllElements();
				touchCameraSpeed_.Set(0f, 0f, 0f);
				touchDragCamera_ = true;
				touchBuildDrag_ = false;
				cursorHideWait_ = 0;
				buildDownX_ = e.x;
				buildDownY_ = e.y;
				isBuildTrack_ = false;
				buildLock_ = true;
				touchBuildDragFrame_ = 0;
				preTouchX_ = (int)apdat_.save_.ints[4];
				preTouchY_ = (int)apdat_.save_.ints[5];
				if (state_ == STATE_MAIN || state_ == STATE_CATCH)
				{
					apdat_.save_.ints[4] = (SecureInt)num;
					apdat_.save_.ints[5] = (SecureInt)num2;
					touchCursorRevision_ = true;
				}
				if (state_ == STATE_MAIN)
				{
					Map map = map_;
					int[] array2 = map.GetCellLocation(num, num2);
					int xi = array2[0];
					int yi = array2[1];
					if (map.CheckLot(xi, yi))
					{
						if (map.mapchips_[yi][xi].GetBuilding() != null)
						{
							cursorHideWait_ = 100;
						}
					}
				}
				break;
			case 8:
                // Multi-touch moves are ignored here. Until the finger moves 4 or more pixels on
                // some axis, the build lock keeps small jitter from counting as a drag.
                if (UnityEngine.Input.touchCount >= 2)
				{
					break;
				}
				errLine_ = 20;
				if (buildLock_ && Math.Abs(buildDownX_ - e.x) < 4 && Math.Abs(buildDownY_ - e.y) < 4)
				{
					break;
				}
				buildLock_ = false;
				if (touchDragCamera_)
				{
					if (touchCursorRevision_)
					{
						SetCursor(camX_ + GetGameWidth() / 2, camY_ + GetGameHeight() / 2);
						touchCursorRevision_ = false;
					}
					// A move above 25 pixels (625 squared) sets touchSkip_.
					if (num3 * num3 + num4 * num4 > 625f)
					{
						touchSkip_ = true;
					}
					cursorHideWait_ = 0;
					SetCameraPosition(camX_ - (int)num3, camY_ - (int)num4);
				}
				if (touchBuildDrag_)
				{
					apdat_.save_.ints[4] = (SecureInt)num;
					apdat_.save_.ints[5] = (SecureInt)num2;
					touchCursorRevision_ = true;
				}
				array = null;
				// Keeps the last 5 move deltas, newest at index 0. Once 5 are stored, the oldest
				// array is reused instead of a new one being made.
				if (touchCameraPoint_.Size() < 5)
				{
					array = new int[]
					{
						(int)num3,
						(int)num4
					};
				}
				else
				{
					array = (int[])touchCameraPoint_.LastElement();
					array[0] = (int)num3;
					array[1] = (int)num4;
					touchCameraPoint_.RemoveElementAt(touchCameraPoint_.Size() - 1);
				}
				touchCameraPoint_.InsertElementAt(array, 0);
				touchChip_ = null;
				break;
			case 5:
				errLine_ = 30;
				break;
			case 1:
			{
				errLine_ = 40;
				// On release after a drag, the fling speed is this event's delta minus the newest
				// stored delta, and it is zeroed when its squared length is 9 or less.
				if (touchCameraPoint_.Size() > 0 && touchDragCamera_)
				{
					int[] array2 = (int[])touchCameraPoint_.FirstElement();
					int num5 = (int)num3 - array2[0];
					int num6 = (int)num4 - array2[1];
					int num7 = num5 * num5 + num6 * num6;
					if (num7 <= 9)
					{
						touchCameraSpeed_.Set(0f, 0f, 0f);
					}
					else
					{
						touchCameraSpeed_.Set(num5, 0f, num6);
					}
					touchCameraDecimal_.Set(0f, 0f, 0f);
				}
				touchDragCamera_ = false;
				int[] curCellLocation = GetCurCellLocation();
				Map map2 = map_;
				if (map2.CheckLot(curCellLocation[0], curCellLocation[1]))
				{
					global::game.Human human = GetHuman(num, num2, -1);
					MapChip mapChip = map2.mapchips_[curCellLocation[1]][curCellLocation[0]];
					if (mapChip.GetParentXi() != -1)
					{
						mapChip = map2.mapchips_[mapChip.GetParentYi()][mapChip.GetParentXi()];
					}
					Building building = mapChip.GetBuilding();
					if (human != null && BitUtil.Check(human.flag_, 32))
					{
						human = null;
					}

					// A tap counts only when touchCameraPoint_ is still empty, meaning no move
					// passed the dead zone. An empty spot clears the focus, a new human is focused
					// and caught, and the method ends there.
					if ((state_ == STATE_MAIN || state_ == STATE_CATCH) && touchCameraPoint_.Size() == 0)
					{
						if (human == null)
						{
							focus_ = null;
							focusWait_ = 0;
						}
						else if (focus_ != human)
						{
							focus_ = human;
							focusWait_ = 6;
							trackingFocus_ = false;
							TouchEffect touchEffect = view_.AddEffect(2, 0, 0, -1, null);
							touchEffect.arg_ = focus_;
							apdat_.save_.ints[4] = (SecureInt)(camX_ + GetGameWidth() / 2);
							apdat_.save_.ints[5] = (SecureInt)(camY_ + GetGameHeight() / 2);
							StartCatch(focus_, false);
							break;
						}
					}


					ChipModel chipModel = mapChip.GetModel();
					if (chipModel == null)
					{
						touchChip_ = null;
					}
					else if (state_ == STATE_MAIN)
					{
						if (chipModel != null)
						{
							// In main, the first tap on a chip only remembers it. A second tap on
							// the same chip sends key 1048576, which _update treats as a press on
							// that cell.
							if (mapChip == touchChip_)
							{
								canvas_.KeyClick(1048576);
							}
							else
							{
								touchChip_ = mapChip;
							}
						}
						else
						{
							touchChip_ = null;
						}
					}
					else if (catchMapChip_ == null && mapChip != touchChip_)
					{
						touchChip_ = mapChip;
					}
				}
				else if (state_ != STATE_MAIN)
				{
					touchChip_ = null;
				}
				break;
			}
			case 12:
			{
				errLine_ = 50;
				touchBuildDrag_ = false;
				// The pinch value may go 40 above GetScaleMax. Values over 100 lose 40 but never
				// drop below 100, which makes a dead band: 100–140 all give scale 100, and 150
				// gives 110.
				pinchScaleValue_ = AppData.Clamp(pinchScaleValue_ + e.pinch, GetScaleMin(), GetScaleMax() + 40);
				int value = pinchScaleValue_;
				if (value > 100)
				{
					value = AppData.ClampMin(value - 40, 100);
				}
				SetScale(value);
				touchDragCamera_ = false;
				touchChip_ = null;
				break;
			}
			}
			errFunc_ = -1;
			errLine_ = -1;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		/// <summary>
		/// Draws the placement ghost at a cell when it is inside the map data. Roads use the
		/// model's default frame instead of buildRotate_. The range is drawn in style 6 when
		/// allowed and 7 when refused, and the model itself only during the visible half of the
		/// blink.
		/// </summary>
		private void DrawBuildModel(Graphics g, int xi, int yi, int offX, int offY, MapChip selChip)
		{
			if (!map_.CheckDataRange(xi, yi))
			{
				return;
			}
			ChipModel chipModel = apdat_.chipModels_[buildNo_];
			int num = buildRotate_;
			if (state_ == STATE_BUILD_ROAD)
			{
				num = chipModel.frame_;
			}
			bool flag = false;
			if (map_.CheckLot(xi, yi))
			{
				flag = buildPermissions_[yi][xi];
			}
			int num2 = map_.mapchips_[yi][xi].GetDrawX() + offX;
			int num3 = map_.mapchips_[yi][xi].GetDrawY() + offY - ((selChip != null) ? selChip.GetHeight() : 0);
			apdat_.DrawChipRange(g, chipModel, num2, num3, num, (flag ? 6 : 7));
			if (constructBlinkWait_ < 10)
			{
				if (state_ == STATE_CHANGE_CHIP && changeChip_ != null && changeChip_.GetBuilding() != null)
				{
					// Moving a building onto its own model draws it through the building's model
					// with the 100 argument. A different model is drawn with the model's height_.
					if (chipModel == changeChip_.GetBuilding().GetModel())
					{
						apdat_.DrawChipModel(g, changeChip_.GetBuilding().GetModel(), num2, num3, num, 100, true);
					}
					else
					{
						apdat_.DrawChipModel(g, chipModel, num2, num3, false, num, -1, chipModel.height_, true);
					}
				}
				else
				{
					apdat_.DrawChipModel(g, chipModel, num2, num3, false, num, -1, chipModel.height_, true);
				}
			}
		}

		/// <summary>
		/// Sums the cost over the cells in the road path, skipping cells outside the map, cells
		/// with no under-stack model and cells that already have this road. Only cells that pass
		/// IsBuildPossible add price, or removal_ when removal is true. This matches the cells that
		/// _update builds on the second press.
		/// </summary>
		public int GetBuildRoadPrice(int buildNo, bool removal = false)
		{
			Vector<int[]> buildRoadList = GetBuildRoadList(buildNo);
			Map map = map_;
			int num = 0;
			for (int i = 0; i < buildRoadList.Size(); i++)
			{
				int[] array = (int[])buildRoadList.ElementAt(i);
				if (!map.CheckDataRange(array[0], array[1]))
				{
					continue;
				}
				MapChip mapChip = map.mapchips_[array[1]][array[0]];
				ChipModel underStackTopModel = mapChip.GetUnderStackTopModel();
				if (underStackTopModel == null)
				{
					continue;
				}
				if (underStackTopModel.id_ == buildNo)
				{
					continue;
				}
				if (apdat_.IsBuildPossible(map, apdat_.chipModels_[buildNo].id_, mapChip.xi_, mapChip.yi_, -1, null))
				{
					if (removal)
					{
						num += apdat_.chipModels_[buildNo].removal_;
					}
					else
					{
						num += apdat_.chipModels_[buildNo].GetPrice();
					}
				}
			}
			return num;
		}

		/// <summary>
		/// Adds removal_ for each path cell whose under-stack top is the given model and whose top
		/// object has no parent, so a multi-cell piece is counted once, at its anchor.
		/// </summary>
		public int GetDestructRoadPrice(int modelNo)
		{
			Vector<int[]> buildRoadList = GetBuildRoadList(modelNo);
			Map map = map_;
			int num = 0;
			for (int i = 0; i < buildRoadList.Size(); i++)
			{
				int[] array = (int[])buildRoadList.ElementAt(i);
				if (!map.CheckDataRange(array[0], array[1]))
				{
					continue;
				}
				MapChip mapChip = map.mapchips_[array[1]][array[0]];
				ChipModel underStackTopModel = mapChip.GetUnderStackTopModel();
				ModelObject underStackTop = mapChip.GetUnderStackTop();
				if (underStackTopModel != null && underStackTopModel.id_ == modelNo && underStackTop.parentXi_ == -1)
				{
					num += underStackTopModel.removal_;
				}
			}
			return num;
		}
		/// <summary>
		/// Builds the straight path from the anchor to the cursor, or to buildRoadEndX_ when set.
		/// The longer axis wins and a tie goes vertical. Anchor (3,5) and cursor (8,6) on a 1×1
		/// model give row y=5, x 3–8, six cells, each tagged with direction 4.
		/// </summary>
		public Vector<int[]> GetBuildRoadList(int modelId)
		{
			ChipModel chipModel = apdat_.chipModels_[modelId];
			int[] curCellLocation = GetCurCellLocation();
			if (chipModel.Check(256))
			{
				curCellLocation[0] = curCellLocation[0] + (chipModel.GetWidthNum() - 1) - curCellLocation[0] % chipModel.GetWidthNum();
				curCellLocation[1] = curCellLocation[1] + (chipModel.GetHeightNum() - 1) - curCellLocation[1] % chipModel.GetHeightNum();
			}
			if (buildRoadEndX_ != -1)
			{
				curCellLocation[0] = buildRoadEndX_;
				curCellLocation[1] = buildRoadEndY_;
			}
			Vector<int[]> vector = new Vector<int[]>();
			Map map = map_;
			if (buildRoadStartX_ != -1)
			{
				int num = AppData.Min(buildRoadStartX_, curCellLocation[0]);
				int num2 = AppData.Min(buildRoadStartY_, curCellLocation[1]);
				int num3 = AppData.Max(buildRoadStartX_, curCellLocation[0]);
				int num4 = AppData.Max(buildRoadStartY_, curCellLocation[1]);
				int num5 = 0;
				if (num3 - num > num4 - num2)
				{
					num4 = (num2 = buildRoadStartY_);
					num5 = 4;
				}
				else
				{
					num3 = (num = buildRoadStartX_);
					num5 = 0;
				}
				for (int i = num2; i <= num4; i += chipModel.GetHeightNum())
				{
					for (int j = num; j <= num3; j += chipModel.GetWidthNum())
					{
						// Cells outside the map or outside the search lot are skipped, along with
						// cells with no under-stack model and cells that hold a building.
						if (0 <= j && j < map.GetWidthNum() && 0 <= i && i < map.GetHeightNum())
						{
							MapChip mapChip = map.mapchips_[i][j];
							if (!map.CheckSearchLot(j, i))
							{
								continue;
							}
							ChipModel underStackTopModel = mapChip.GetUnderStackTopModel();
							if (underStackTopModel == null)
							{
								continue;
							}
							if (mapChip.GetBuilding() != null)
							{
								continue;
							}
							vector.AddElement(new int[]
							{
								mapChip.xi_,
								mapChip.yi_,
								num5
							});
						}
					}
				}
			}
			return vector;
		}

		public void BuildBefore()
		{
		}


		/// <summary>
		/// Runs after every build, move or removal. Outside removal it clears the new_ flag of the
		/// model just used, then refreshes the map's route data and UpdateMichiganai.
		/// </summary>
		public void BuildAfter()
		{
			if (state_ != STATE_DESTRUCT)
			{
				if (buildNo_ != -1)
				{
					if (apdat_.chipModels_[buildNo_].new_)
					{
						apdat_.chipModels_[buildNo_].new_ = false;
					}
				}
			}
			Map map = map_;
			map.RefreshRouteMapDFS();
			map.UpdateMichiganai();
		}

		/// <summary>
		/// Enters placement for a model. It clears all road and removal anchors, chooses road
		/// laying when the model has flags 256 and 2048, checks the rotation and builds the
		/// permission grids. buildNo_ has to be set before SetupBuildPermission, because the
		/// per-cell test reads buildNo_.
		/// </summary>
		public bool BuildMode(int buildId)
		{
			ChipModel chipModel = apdat_.chipModels_[buildId];
			buildNo_ = buildId;
			destructRoadModel_ = -1;
			buildRoadStartX_ = -1;
			buildRoadStartY_ = -1;
			buildRoadEndX_ = -1;
			buildRoadEndY_ = -1;
			if (chipModel.Check(256) && chipModel.Check(2048))
			{
				ChangeState(STATE_BUILD_ROAD);
			}
			else
			{
				ChangeState(STATE_BUILD);
			}
			if (!BitUtil.Check(chipModel.rotateFlag_, 1 << buildRotate_))
			{
				buildRotate_ = chipModel.frame_;
			}
			SetupBuildPermission(chipModel.id_,null);
			constructBlinkWait_ = 0;
			focus_ = null;
			trackingFocus_ = false;
			catchHuman_ = null;
			buildTouchFrame_ = 0;
			isBuildTrack_ = false;
			return true;
		}

		/// <summary>
		/// Fills buildPermissions_ from IsBuildPossible for every anchor cell.
		/// buildPermissionsDraw_ then also marks each cell covered by an allowed anchor's
		/// footprint, up and to the left. An allowed 2×2 anchor at (5,7) marks (4,6), (5,6), (4,7)
		/// and (5,7).
		/// </summary>
		private void SetupBuildPermission(int buildId, global::game.Building exclude = null)
		{
			java.util.Vector<global::game.Human> residentList = apdat_.GetResidentList();
			Map map = map_;
			ChipModel model = apdat_.chipModels_[buildId];
			buildPermissions_ = java.util.JTool.MakeArray<bool[][]>(new int[]
			{
				map.GetHeightNum(),
				map.GetWidthNum()
			});
			buildPermissionsDraw_ = java.util.JTool.MakeArray<bool[][]>(new int[]
			{
				map.GetHeightNum(),
				map.GetWidthNum()
			});
			for (int i = 0; i < buildPermissions_.Length; i++)
			{
				for (int j = 0; j < buildPermissions_[i].Length; j++)
				{
					buildPermissions_[i][j] = apdat_.IsBuildPossible(map, buildNo_, j, i, -1, exclude);
					buildPermissionsDraw_[i][j] = buildPermissions_[i][j];
				}
			}
			if (model.GetWidthNum() > 1 || model.GetHeightNum() > 1)
			{
				for (int k = 0; k < buildPermissions_.Length; k++)
				{
					for (int l = 0; l < buildPermissions_[k].Length; l++)
					{
						if (!buildPermissions_[k][l])
						{
							continue;
						}
						for (int m = model.GetHeightNum() - 1; m >= 0; m--)
						{
							for (int n = model.GetWidthNum() - 1; n >= 0; n--)
							{
								int num = l - n;
								int num2 = k - m;
								if (!map.CheckSearchLot(num, num2))
								{
									continue;
								}
								buildPermissionsDraw_[num2][num] = true;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Enters removal. A cell is removable only inside the search lot, when its model has flag
		/// 16 and, if the model has a removal term script, that script passes. A struct building's
		/// model is checked before the chip's own model and the under-stack model.
		/// </summary>
		public bool DestructMode()
		{
			ChangeState(STATE_DESTRUCT);
			destructRoadModel_ = -1;
			buildRoadStartX_ = -1;
			buildRoadStartY_ = -1;
			buildRoadEndX_ = -1;
			buildRoadEndY_ = -1;
			Map map = map_;
			buildPermissions_ = java.util.JTool.MakeArray<bool[][]>(new int[]
			{
				map.GetHeightNum(),
				map.GetWidthNum()
			});
			for (int i = 0; i < buildPermissions_.Length; i++)
			{
				for (int j = 0; j < buildPermissions_[i].Length; j++)
				{
					MapChip mapChip = map.mapchips_[i][j];
					ChipModel chipModel = mapChip.GetModel();
					if (mapChip.GetStructBuilding() != null)
					{
						chipModel = mapChip.GetStructBuilding().GetModel();
					}
					if (chipModel == null)
					{
						chipModel = mapChip.GetUnderStackTopModel();
					}
					buildPermissions_[i][j] = false;
					if (!map.CheckSearchLot(j, i))
					{
						continue;
					}
					if (chipModel != null)
					{
						buildPermissions_[i][j] = chipModel.Check(16);
						if (buildPermissions_[i][j] && chipModel.removalTermScript_.Length > 0)
						{
							buildPermissions_[i][j] = apdat_.CheckTermScript(chipModel.removalTermScript_, null);
						}
					}
				}
			}
			focus_ = null;
			trackingFocus_ = false;
			catchHuman_ = null;
			// buildNo_ is -1 in removal, and BuildAfter does not touch new_ in this state.
			buildNo_ = -1;
			buildTouchFrame_ = 0;
			isBuildTrack_ = false;
			touchChip_ = null;
			return true;
		}

		/// <summary>
		/// Goes back to picking a building to move. Only lot cells whose top model carries both
		/// flag 131072 and flag 32 can be picked.
		/// </summary>
		public bool ChangeChipMode()
		{
			ChangeState(STATE_CHANGE_CHIP);
			buildRoadStartX_ = -1;
			buildRoadStartY_ = -1;
			changeChip_ = null;
			UpdateChangeChipPermission();
			focus_ = null;
			trackingFocus_ = false;
			catchHuman_ = null;
			buildNo_ = -1;
			buildTouchFrame_ = 0;
			isBuildTrack_ = false;
			touchChip_ = null;
			return true;
		}

		/// <summary>
		/// Enters moving with a chip and model already chosen. The picking grid is computed first
		/// and then replaced by SetupBuildPermission for the model, and the rotation comes from the
		/// chip's frame.
		/// </summary>
		public bool ChangeChipMode(MapChip mc, int buildNo)
		{
			ChangeState(STATE_CHANGE_CHIP);
			buildRoadStartX_ = -1;
			buildRoadStartY_ = -1;
			changeChip_ = mc;
			UpdateChangeChipPermission();
			focus_ = null;
			trackingFocus_ = false;
			catchHuman_ = null;
			buildNo_ = buildNo;
			buildRotate_ = changeChip_.GetFrame();
			SetupBuildPermission(buildNo_,null);
			buildTouchFrame_ = 0;
			isBuildTrack_ = false;
			return true;
		}


		private void UpdateChangeChipPermission()
		{
			Map map = map_;
			buildPermissions_ = java.util.JTool.MakeArray<bool[][]>(new int[]
			{
				map.GetHeightNum(),
				map.GetWidthNum()
			});
			for (int i = 0; i < buildPermissions_.Length; i++)
			{
				for (int j = 0; j < buildPermissions_[i].Length; j++)
				{
					MapChip mapChip = map.mapchips_[i][j];
					buildPermissions_[i][j] = false;
					if (!map.CheckLot(j, i))
					{
						continue;
					}
					ChipModel chipModel = mapChip.GetModel();

					if (chipModel != null && chipModel.Check(131072) && chipModel.Check(32))
					{
						buildPermissions_[i][j] = true;
					}
				}
			}
		}

		/// <summary>
		/// Picks the building under the cell for moving. With no building, it returns true and
		/// nothing changes. It sets the model and rotation, starts a 40-frame popup, and builds
		/// placement permissions with the building passed as the exclude argument.
		/// </summary>
		public bool StartChangeChip(int xi, int yi)
		{
			Map map = map_;
			MapChip mapChip = map.mapchips_[yi][xi];
			Building building = mapChip.GetBuilding();
			if (building == null)
			{
				return true;
			}

			changeChip_ = building.GetMapChip();
			buildNo_ = changeChip_.GetModelId();
			// A chip without its own model id takes the id of its struct building when there is
			// one. Either way the rotation comes from the chip's frame.
			if (buildNo_ == -1)
			{
				if (changeChip_.GetStructBuilding() != null)
				{
					buildNo_ = changeChip_.GetStructBuilding().GetModelId();
					buildRotate_ = changeChip_.GetFrame();
				}
				buildRotate_ = changeChip_.GetFrame();
			}
			else
			{
				building = changeChip_.GetBuilding();
				if (building != null)
				{
					changeChip_ = map.mapchips_[building.yi_][building.xi_];
					buildRotate_ = changeChip_.GetFrame();
				}
			}
			apdat_.buildPopupFrame_ = 40;
			apdat_.buildPopupText_ = LT("どこに移動しますか");
			SetupBuildPermission(buildNo_,building);
			ChangeState(STATE_CHANGE_CHIP);
			return true;
		}

		/// <summary>
		/// In main, a pad click on a building starts the 100-update cursor display first. In every
		/// state it then sends key 1048576, which _update handles as a press.
		/// </summary>
		protected override void OnPadClick()
		{
			if (state_ == STATE_MAIN)
			{
				Map map = map_;
				int[] curCellLocation = GetCurCellLocation();
				int num = curCellLocation[0];
				int num2 = curCellLocation[1];
				if (map.CheckLot(num, num2))
				{
					if (map.mapchips_[num2][num].GetBuilding() != null)
					{
						cursorHideWait_ = 100;
					}
				}
			}
			canvas_.KeyClick(1048576);
		}

		/// <summary>
		/// Offset from the cursor cell to the cell used for a model's placement anchor: 0 for
		/// widths up to 2, otherwise half the width. Width 3 gives xi+1 and width 4 gives xi+2.
		/// </summary>
		public int GetBuildXi(int xi, int yi, ChipModel model)
		{
			return ((model.GetWidthNum() <= 2) ? 0 : (model.GetWidthNum() / 2)) + xi;
		}


	}
}
