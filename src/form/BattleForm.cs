/*
 * Runs the battle screen as a state machine keyed on state_. Init enters the ready intro or the
 * network waiting state, and _update moves between states when frame_ passes fixed thresholds. In
 * the main state, _update drives battle_.Update, reward pickup, SP/HP regeneration, tutorial
 * events and the commands encoded in select_. Drawing is split three ways: RenderGameScreen paints
 * weather and a low-HP vignette into the offscreen, MakeZSortMain inserts the kikan marker, and
 * _draw with DrawHpGauge and DrawShortcut handles the HUD, transitions and the continue prompt.
 * Touches registered in _draw use type 131072 with a select_ code in the low bits, which
 * GetTouchValue/SetTouchValue route to select_. Leaving a battle here goes through ToLobbyMap or
 * ToTownMap and then _to_map_finish, which sets apdat_.battle_ to null.
 */
using System;
using game;
using data;
using java.lang;
using java.util;
using bririlin.unity.form;
using bririlin.unity.graph;
using bririlin.unity.math;
using bririlin.unity.ui;
using bririlin.unity.util;
using bririlin.unity.graphics;
using MyFormEditor;
using main;
using surface;
using bririlin.unity.surface;

namespace form
{
	/// <summary>
	/// errFunc_ and errLine_ are set on entry to several methods and back to -1 on normal exit, so
	/// ToString shows where an update or draw was when it stopped early or threw.
	/// </summary>
	public class BattleForm : GameFormBase
	{
		/// <summary>
		/// The update and draw code compare state_ against these names and also against their bare
		/// numbers (7, 3, 4, 5, 6, 8, 9, 11). Renumbering a constant means changing those literals
		/// too.
		/// </summary>
		public const int STATE_MAIN = 0;
		public const int STATE_CATCH = 1;
		public const int STATE_CAPTURE_EXE = 2;
		public const int STATE_FEED_IN = 3;
		public const int STATE_FEED_OUT = 4;
		public const int STATE_CLEAR = 5;
		public const int STATE_FEED_IN_BOSS = 6;
		public const int STATE_READY = 7;
		public const int STATE_FINISH_FEED_OUT = 8;
		public const int STATE_FINISH = 9;
		public const int STATE_WAITING = 11;
		/// <summary>
		/// State 7 waits for frame_ &gt;= 68, written there as a literal, so that wait matches this
		/// value only while both stay the same.
		/// </summary>
		public const int FEED_IN_OUT_FRAME = 68;
		/// <summary>
		/// Counts main-state updates. IsEventCheckOK refuses event checks until it reaches 30, and
		/// under AUTO_RUN the value 30 also triggers shortcut slot 3.
		/// </summary>
		private int frameStartEffect_;
		/// <summary>
		/// Starts counting once clear_ is set. At 5 the players are turned and put in state 8, and
		/// any nonzero value holds the main update in the clear-effect wait.
		/// </summary>
		private int frameClearEffect_;
		/// <summary>
		/// Set the first time battle_.IsClearBattle() is seen in the main state. _to_map_finish
		/// reads it to decide whether clear rewards and rank are applied.
		/// </summary>
		private bool clear_;
		/// <summary>
		/// Becomes true when the clear wait has run its course. From then on kikanFrame_ ticks,
		/// MakeZSortMain inserts the kikan object and _draw may show the kikan balloon.
		/// </summary>
		private bool finishClearEffect_;
		/// <summary>
		/// Frames since finishClearEffect_ was set. Values below 10 play the intro frames of the
		/// kikan animation, and later values loop through frames 10 to 29.
		/// </summary>
		private int kikanFrame_;
		/// <summary>
		/// Drawn and updated every frame while state_ is 7. Init fills it from the first enemy's
		/// image and the quest title.
		/// </summary>
		private SubFormKuesutogo_kouhanSub questKaishiForm_;
		/// <summary>
		/// True while the down/continue prompt is shown. While it is set, battle logic pauses
		/// except for quest group type 2, and the prompt timeline in _update runs off frame_ and
		/// page_.
		/// </summary>
		public bool continueState_;
		/// <summary>
		/// Set when a continue item is used. The next main update that finds the player's human
		/// above 0 HP charges 200 medals and clears it.
		/// </summary>
		public bool continueShimashita_;

		public override string ToString()
		{
			return "BattleForm:" + state_ + "," + errFunc_ + "," + errLine_;
		}

		/// <summary>
		/// Passes 2 to the base form and caches the three singletons that every other method reads
		/// through apdat_, canvas_ and formMan_.
		/// </summary>
		public BattleForm() : base(2)
		{
			apdat_ = AppData.GetInstance();
			canvas_ = bririlin.unity.ui.Canvas.GetInstance();
			formMan_ = FormManager.GetInstance();
		}

		/// <summary>
		/// Prepares a fresh battle view. It sets the soft labels, chooses the starting state, fixes
		/// the zoom at 150, builds the intro sub-form and resets all clear/continue counters. It
		/// requires apdat_.battle_ with loaded data and a non-empty enemy list.
		/// </summary>
		public override bool Init()
		{
			base.Init();
			mode_ = 1;
			// Twelve rows of two soft-label slots. Only the first row carries a label, BATTLE_MENU
			// in its second slot; quest group type 2 replaces the table with all rows empty.
			softLabels_ = new SoftLabel.SOFT[][]{ new SoftLabel.SOFT[] { SoftLabel.SOFT.NONE, SoftLabel.SOFT.BATTLE_MENU }, new SoftLabel.SOFT[2], new SoftLabel.SOFT[2], new SoftLabel.SOFT[2], new SoftLabel.SOFT[2], new SoftLabel.SOFT[2], new SoftLabel.SOFT[2], new SoftLabel.SOFT[2], new SoftLabel.SOFT[2], new SoftLabel.SOFT[2], new SoftLabel.SOFT[2], new SoftLabel.SOFT[2] };
			if (apdat_.battle_.data_.GetQuestGroupData().type_ == 2) {
				softLabels_ = new SoftLabel.SOFT[][]{ new SoftLabel.SOFT[2], new SoftLabel.SOFT[2], new SoftLabel.SOFT[2], new SoftLabel.SOFT[2], new SoftLabel.SOFT[2], new SoftLabel.SOFT[2], new SoftLabel.SOFT[2], new SoftLabel.SOFT[2], new SoftLabel.SOFT[2], new SoftLabel.SOFT[2], new SoftLabel.SOFT[2], new SoftLabel.SOFT[2] };
			}
			// The ready intro (7) is the default. If online matching has completed but the quest
			// has not reached QuestState 2, the waiting state 11 replaces it so players can be
			// placed first.
			ChangeState(7);
			if (network.NetController.GetInstance().IsMatchingComplete() && network.NetController.GetInstance().QuestState != 2) {
				ChangeState(STATE_WAITING);
			}
			// Equal min and max scale lock the zoom at 150 for the whole battle; _to_map_finish
			// sets it back to 100.
			VIEW_Y = 0;
			scaleMax_ = 150;
			scaleMin_ = 150;
			SetScale(150);
			SetCursor((int)apdat_.GetMyHuman().x_, (int)apdat_.GetMyHuman().y_);
			// Element 0 of the enemy list supplies the intro image, so the list must hold at least
			// one enemy.
			data.Character character = apdat_.battle_.data_.GetEnemyList().ElementAt(0);
			// The default title is the quest group name, a space, then the battle name. Quest
			// group types 1 and 2 both replace it with the same fixed localized line.
			string text = apdat_.battle_.data_.GetQuestGroupData().GetName() + " " + apdat_.battle_.data_.name_;
			if (apdat_.battle_.data_.GetQuestGroupData().type_ == 1) {
				text = LT("すべての敵を倒せ！！");
			}
			if (apdat_.battle_.data_.GetQuestGroupData().type_ == 2) {
				text = LT("すべての敵を倒せ！！");
			}
			// Update is called once here so the sub-form already has its layout when _draw shows
			// it on the first ready frame; _draw keeps updating it while state_ is 7.
			questKaishiForm_ = new SubFormKuesutogo_kouhanSub();
			questKaishiForm_.Init();
			questKaishiForm_.SetCharaImgId(character.enemyImgId_);
			questKaishiForm_.SetTitle(text);
			questKaishiForm_.Update();
			// These counter resets duplicate InitBattle, so a fresh Init starts with no clear or
			// continue state left over.
			frameStartEffect_ = 0;
			frameClearEffect_ = 0;
			clear_ = false;
			finishClearEffect_ = false;
			kikanFrame_ = 0;
			continueState_ = false;
			base.SetFrameRate(20, 20, true);
			return true;
		}

		/// <summary>
		/// Paints the backdrop layers into the game offscreen. It returns false without drawing
		/// when this form is not on top, the offscreen already has content, and neither a reset nor
		/// a capture is pending. Otherwise it returns true even if drawing throws.
		/// </summary>
		public override bool RenderGameScreen(Graphics g, Offscreen offscreen)
		{
			base.RenderGameScreen(g, offscreen);
			if (!apdat_.IsTopForm(this) && !offscreen.IsEmpty && !resetOffscreen_ && !formMan_.IsCapturing()) {
				return false;
			}
			errFunc_ = 4;
			errLine_ = 0;
			// save_.ints[10] switches the weather layer on, and save_.ints[44] picks the variant
			// drawn below: 0, 1, 2 or 3.
			bool weatherOn = (int)apdat_.save_.ints[10] != 0;
			bool notSceneMode = !sceneMode_;
			// VIEW_W/VIEW_H are swapped for the game size during drawing and restored in finally,
			// so the rest of the form still sees its own view size after an exception.
			int savedViewW = VIEW_W;
			int savedViewH = VIEW_H;
			// Offsets from camera to view origin. They are negated for DrawEffect so effects are
			// placed relative to the camera.
			int offsetX = VIEW_X - camX_;
			int offsetY = VIEW_Y - camY_;
			try {
				VIEW_W = GetGameWidth();
				VIEW_H = GetGameHeight();
				if (weatherOn) {
					// Variant 0 uses the plain backdrop helper and variant 3 stretches seb 78 to
					// VIEW_W by 266. Variants 1 and 2 stretch seb 76 or 77, and every value other
					// than 0 and 3 also gets the animated tile grid below.
					if ((int)apdat_.save_.ints[44] == 0) {
						DrawTenkiHutsuuBack(g, camX_, camY_, scale_);
					} else if ((int)apdat_.save_.ints[44] == 3) {
						apdat_.DrawSebScale(g, (float)camX_, (float)camY_, apdat_.resGame_.seb[78], 0, VIEW_W, 266);
					} else {
						if ((int)apdat_.save_.ints[44] == 2) {
							apdat_.DrawSebScale(g, (float)camX_, (float)camY_, apdat_.resGame_.seb[77], 0, VIEW_W, -1);
						} else if ((int)apdat_.save_.ints[44] == 1) {
							apdat_.DrawSebScale(g, (float)camX_, (float)camY_, apdat_.resGame_.seb[76], 0, VIEW_W, -1);
						}
						// The tile pitch is 75 px, plus one row and column to cover partial tiles.
						// Example: VIEW_W 480 gives 480/75 + 1 = 7 columns.
						int rows = VIEW_H / 75 + 1;
						int cols = VIEW_W / 75 + 1;
						for (int i = 0; i < rows; i++) {
							for (int j = 0; j < cols; j++) {
								// Variant 2 animates seb 75 and every other grid variant uses seb
								// 74.
								int sebIndex = 74;
								if ((int)apdat_.save_.ints[44] == 2) {
									sebIndex = 75;
								}
								// The grid starts 25 px above and left of the camera, and odd rows
								// and columns are pushed a further 25 px to stagger the tiles.
								// Example: i = 1 gives camY_ - 25 + 75 + 25 = camY_ + 75.
								int drawY = camY_ - 25 + 75 * i + i % 2 * 25;
								int drawX = camX_ - 25 + 75 * j + j % 2 * 25;
								// The index mixes the tile position with the battle, map data and
								// map index ids, so the pattern stays stable on one map but
								// changes between maps. The modulo keeps it inside RANDOM_ADD.
								int randomIndex = (j + i * cols + apdat_.battle_.data_.id_ + apdat_.battle_.currentMapData_.id_ + apdat_.battle_.mapIndex_) % main.AppData.RANDOM_ADD.Length;
								int randomIndex2 = (randomIndex + 15) % main.AppData.RANDOM_ADD.Length;
								// One cycle is four passes of the sprite's frames, and layer is
								// which pass is current. Pass 3 is skipped, so each tile is blank
								// a quarter of the time. Example: with 8 frames the cycle is 32;
								// animFrame 13 draws layer 1 frame 5, and animFrame 27 is layer 3
								// and draws nothing.
								int cycle = apdat_.resGame_.seb[sebIndex].GetMaxFrame() * 4;
								int animFrame = (update_ + main.AppData.RANDOM_ADD[randomIndex2] + main.AppData.RANDOM_ADD[randomIndex2] * 7) % cycle;
								int layer = animFrame / apdat_.resGame_.seb[sebIndex].GetMaxFrame();
								if (layer >= 3) {
									continue;
								}
								apdat_.resGame_.seb[sebIndex].DrawFrame(g, (float)drawX, (float)drawY, apdat_.resGame_.img, animFrame % apdat_.resGame_.seb[sebIndex].GetMaxFrame(), layer);
							}
						}
					}
				}
				// Effects are skipped in scene mode and in state 1. They are drawn in two passes
				// with masks built from the same bit value 4194688, one from all ones and one from
				// zero, so the second pass lands on top of the first.
				if (notSceneMode && state_ != 1) {
					apdat_.DrawEffect(g, 0, 0, map_.effect_, -offsetX, -offsetY, VIEW_W, VIEW_H, BitUtil.Off(2147483647, 4194688));
					apdat_.DrawEffect(g, 0, 0, map_.effect_, -offsetX, -offsetY, VIEW_W, VIEW_H, BitUtil.On(0, 4194688));
				}
				// The low-HP vignette only shows in the main state. The blink is faster below 30%
				// HP: period 16 with a 6-frame flash, otherwise period 32 with a 12-frame flash up
				// to 50%.
				if (state_ == 0) {
					int hpPercent = apdat_.GetMyHuman().GetHpPercent();
					if (hpPercent <= 50) {
						int period = 16;
						int blinkLength = 6;
						if (hpPercent >= 30) {
							period = 32;
							blinkLength = 12;
						}
						// The first half of the flash eases alpha up to 255 and the second half
						// eases it back. Example at 40% HP: phase 0–5 rises, 6–11 falls, and 12–31
						// leaves alpha 0, so nothing is drawn.
						int phase = update_ % period;
						int alpha = 0;
						if (phase < blinkLength / 2) {
							alpha = Graph.Easing(0, 255, blinkLength / 2, phase, 0);
						} else if (phase < blinkLength) {
							alpha = Graph.Easing(255, 0, blinkLength / 2, phase - blinkLength / 2, 0);
						}
						if (alpha != 0) {
							// Blend mode with alpha against 255 - alpha. Mode 0 with 255, 0
							// afterwards restores normal drawing for the layers that follow.
							g.SetRenderMode(1, alpha, 255 - alpha);
							int x = camX_;
							int y = camY_;
							int right = camX_ + VIEW_W;
							// The frame stops 28 px above the bottom of the view. Corners use
							// frames 0, 2, 5 and 7, and edge frames 1, 3, 4 and 6 are stretched
							// across the span left after 50 px at each end, hence the - 100.
							int bottom = camY_ + VIEW_H - 28;
							int w = right - x - 100;
							int h = bottom - y - 100;
							apdat_.resBattle_.seb[146].DrawFrame(g, (float)x, (float)y, apdat_.resBattle_.img, 0, -1);
							apdat_.resBattle_.seb[146].DrawFrame(g, (float)right, (float)y, apdat_.resBattle_.img, 2, -1);
							apdat_.resBattle_.seb[146].DrawFrame(g, (float)x, (float)bottom, apdat_.resBattle_.img, 5, -1);
							apdat_.resBattle_.seb[146].DrawFrame(g, (float)right, (float)bottom, apdat_.resBattle_.img, 7, -1);
							apdat_.DrawSebScale(g, (float)(x + 50), (float)y, apdat_.resBattle_.seb[146], 1, w, -1);
							apdat_.DrawSebScale(g, (float)x, (float)(y + 50), apdat_.resBattle_.seb[146], 3, -1, h);
							apdat_.DrawSebScale(g, (float)right, (float)(y + 50), apdat_.resBattle_.seb[146], 4, -1, h);
							apdat_.DrawSebScale(g, (float)(x + 50), (float)bottom, apdat_.resBattle_.seb[146], 6, w, -1);
							g.SetRenderMode(0, 255, 0);
						}
					}
				}
				// Marks that the try body ran to its end; after a caught exception errLine_ still
				// holds 0.
				errLine_ = 400;
			}
			catch (System.Exception ex) {
				// Exceptions are only logged. The method still reports success and the restore in
				// finally still runs.
				Log.Info(ex);
			}
			finally {
				VIEW_W = savedViewW;
				VIEW_H = savedViewH;
			}
			errFunc_ = -1;
			errLine_ = -1;
			return true;
		}

		/// <summary>
		/// Resets only the start and clear counters. state_, continueState_ and the intro sub-form
		/// are left as they are.
		/// </summary>
		public void InitBattle()
		{
			frameStartEffect_ = 0;
			frameClearEffect_ = 0;
			clear_ = false;
			finishClearEffect_ = false;
			kikanFrame_ = 0;
		}

		/// <summary>
		/// Ends the battle by returning to the lobby form and map. Every human in my list loses
		/// skills, battle bonuses and battle params. Those still on a map flagged 8 are sent home
		/// with their pets, and then _to_map_finish tears the battle down.
		/// </summary>
		private void ToLobbyMap()
		{
			// The lobby map is read before ChangeCurrentForm, so the human is placed on the lobby
			// form's map as it was when the battle ended.
			game.Map map = apdat_.frmLobby_.map_;
			formMan_.ChangeCurrentForm(apdat_.frmLobby_, false);
			java.util.Vector<game.Human> myHumanList = apdat_.GetMyHumanList();
			for (int i = 0; i < myHumanList.Size(); i++) {
				game.Human human = myHumanList.ElementAt(i);
				human.skill_.RemoveAllElements();
				human.battleParamBonus_.RemoveAllElements();
				human.battleParams_.RemoveAllElements();
				// Map flag 8 is the same check that decides quest start positions and which humans
				// regenerate in _update; humans on other maps keep their map.
				if (human.map_.data_.Check(8)) {
					human.SetMap(human.mapHome_, false);
					for (int j = 0; j < human.pets_.Size(); j++) {
						game.Human pet = human.pets_.ElementAt(j);
						pet.SetMap(pet.mapHome_, false);
						pet.battleParamBonus_.RemoveAllElements();
						pet.battleParams_.RemoveAllElements();
					}
				}
			}
			game.Human myHuman = apdat_.GetMyHuman();
			myHuman.SetMap(map, false);
			// Online, the position saved in the static lastX_/lastY_ is restored. Offline, the
			// position left after SetMap is kept and saved.
			if (network.NetController.GetInstance().IsConnectionActive()) {
				myHuman.x_ = game.Human.lastX_;
				myHuman.y_ = game.Human.lastY_;
			}
			// Slots 4 and 5 keep the human's position in the save; OnTouchEvent writes the camera
			// centre to the same slots.
			apdat_.save_.ints[4] = (SecureInt)(int)myHuman.x_;
			apdat_.save_.ints[5] = (SecureInt)(int)myHuman.y_;
			_to_map_finish();
		}

		/// <summary>
		/// Same clean-up as ToLobbyMap, but it switches to frmGame_, sends the player's human to
		/// its own mapHome_ and never restores lastX_/lastY_.
		/// </summary>
		private void ToTownMap()
		{
			formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
			java.util.Vector<game.Human> myHumanList = apdat_.GetMyHumanList();
			for (int i = 0; i < myHumanList.Size(); i++) {
				game.Human human = myHumanList.ElementAt(i);
				human.skill_.RemoveAllElements();
				human.battleParamBonus_.RemoveAllElements();
				human.battleParams_.RemoveAllElements();
				if (human.map_.data_.Check(8)) {
					human.SetMap(human.mapHome_, false);
					for (int j = 0; j < human.pets_.Size(); j++) {
						game.Human pet = human.pets_.ElementAt(j);
						pet.SetMap(pet.mapHome_, false);
						pet.battleParamBonus_.RemoveAllElements();
						pet.battleParams_.RemoveAllElements();
					}
				}
			}
			game.Human myHuman = apdat_.GetMyHuman();
			myHuman.SetMap(myHuman.mapHome_, false);
			apdat_.save_.ints[4] = (SecureInt)(int)myHuman.x_;
			apdat_.save_.ints[5] = (SecureInt)(int)myHuman.y_;
			_to_map_finish();
		}

		/// <summary>
		/// Shared ending for both exits. It closes or records the matching, applies clear rewards
		/// when clear_ is set, removes the battle map, nulls map_ and apdat_.battle_, resets
		/// per-human quest links, autosaves and decides the ad flag. Callers must not use map_ or
		/// battle_ after it returns.
		/// </summary>
		private void _to_map_finish()
		{
			// A completed online matching is closed. Offline, each player that has a friend_ gets
			// flag 2 on it instead.
			if (network.NetController.GetInstance().IsMatchingComplete()) {
				network.NetController.GetInstance().ConnectMatchingFinish();
			} else {
				java.util.Vector<game.Human> playerList = apdat_.battle_.GetPlayerList(true);
				for (int i = 0; i < playerList.Size(); i++) {
					game.Human player = playerList.ElementAt(i);
					if (player.friend_ == null) {
						continue;
					}
					player.friend_.FlagOn(2);
				}
			}
			apdat_.omise_tachiyotta_ = false;
			// The stored rank is replaced when the new rank is higher or none has been stored yet
			// (0 or below). Example: stored 3 with new 5 becomes 5; stored 0 takes any new rank.
			if (clear_) {
				apdat_.battle_.data_.clear_ = true;
				if (apdat_.battle_.GetRank() > apdat_.battle_.data_.clearRank_ || apdat_.battle_.data_.clearRank_ <= 0) {
					apdat_.battle_.data_.clearRank_ = apdat_.battle_.GetRank();
				}
				// Clear counter in save slot 45; the modulo sends it back to 0 instead of letting
				// it reach int.MaxValue.
				apdat_.save_.ints[45] = (SecureInt)(((int)apdat_.save_.ints[45] + 1) % 2147483647);
				int count = 0;
				// The list holds only the player's human, and IsMyChara filters it again. Count is
				// reset per character so each one gets its own reward sub-form.
				java.util.Vector<game.Human> charas = new java.util.Vector<game.Human>();
				charas.AddElement(apdat_.GetMyHuman());
				for (int j = 0; j < charas.Size(); j++) {
					game.Human chara = charas.ElementAt(j);
					if (!chara.IsMyChara()) {
						continue;
					}
					count = 0;
					// Each of the five slots (body_, head_, hair_, boushi_, shippo_) that is
					// present, passes IsKikonashiOK and is below 5 gains one point, capped at 5.
					// Only slots that reach 5 on this clear are counted, because slots already at
					// 5 fail the < 5 test.
					if (chara.body_ != null && chara.body_.IsKikonashiOK() && chara.body_.kikonashi_ < 5) {
						chara.body_.kikonashi_ = main.AppData.ClampMax(chara.body_.kikonashi_ + 1, 5);
						if (chara.body_.kikonashi_ >= 5) {
							count++;
						}
					}
					if (chara.head_ != null && chara.head_.IsKikonashiOK() && chara.head_.kikonashi_ < 5) {
						chara.head_.kikonashi_ = main.AppData.ClampMax(chara.head_.kikonashi_ + 1, 5);
						if (chara.head_.kikonashi_ >= 5) {
							count++;
						}
					}
					if (chara.hair_ != null && chara.hair_.IsKikonashiOK() && chara.hair_.kikonashi_ < 5) {
						chara.hair_.kikonashi_ = main.AppData.ClampMax(chara.hair_.kikonashi_ + 1, 5);
						if (chara.hair_.kikonashi_ >= 5) {
							count++;
						}
					}
					if (chara.boushi_ != null && chara.boushi_.IsKikonashiOK() && chara.boushi_.kikonashi_ < 5) {
						chara.boushi_.kikonashi_ = main.AppData.ClampMax(chara.boushi_.kikonashi_ + 1, 5);
						if (chara.boushi_.kikonashi_ >= 5) {
							count++;
						}
					}
					if (chara.shippo_ != null && chara.shippo_.IsKikonashiOK() && chara.shippo_.kikonashi_ < 5) {
						chara.shippo_.kikonashi_ = main.AppData.ClampMax(chara.shippo_.kikonashi_ + 1, 5);
						if (chara.shippo_.kikonashi_ >= 5) {
							count++;
						}
					}
					// Each slot that reached 5 is worth 10 research points. Example: head 4→5 and
					// body 2→3 give count 1, so 10 points and one pushed sub-form.
					if (count > 0) {
						SubForm subForm = new SubForm(SubForm.TYPE.GET_RESEARCH_POINT);
						subForm.value0_ = count * 10;
						// <0> in the localized text is replaced with the point total.
						subForm.text_ = StringUtil.Replace(LT("服装を着こなして\nハートを<co=25,85,255><0></co>個GET!!"), JString.ValueOf(subForm.value0_));
						subForm.human_ = chara;
						base.Push(subForm);
						apdat_.AddResearchPoint(count * 10);
					}
				}
				// Buildings on enabled town maps count down kikonashiNokori_ once per clear, never
				// below 0, and each one that hits 0 now is worth 10 points. Example: remaining 1,
				// 1 and 4 give count 2, so 20 points.
				count = 0;
				for (int k = 0; k < apdat_.scene_.GetTownMapList().Size(); k++) {
					game.Map map = apdat_.scene_.GetTownMapList().ElementAt(k);
					if (!map.enable_) {
						continue;
					}
					for (int l = 0; l < map.buildings_.Size(); l++) {
						game.Building building = map.buildings_.ElementAt(l);
						if (building.kikonashiNokori_ > 0) {
							building.kikonashiNokori_ = main.AppData.ClampMin(building.kikonashiNokori_ - 1, 0);
							if (building.kikonashiNokori_ == 0) {
								count++;
							}
						}
					}
				}
				if (count > 0) {
					SubForm subForm2 = new SubForm(SubForm.TYPE.GET_RESEARCH_POINT);
					subForm2.value0_ = count * 10;
					subForm2.text_ = StringUtil.Replace(LT("施設の親しみが最大で\nハートを<co=25,85,255><0></co>個GET!!"), JString.ValueOf(subForm2.value0_));
					base.Push(subForm2);
					apdat_.AddResearchPoint(count * 10);
				}
				// Rank 7 increments save slot 64, capped at int.MaxValue.
				if (apdat_.battle_.GetRank() == 7) {
					apdat_.save_.ints[64] = (SecureInt)main.AppData.ClampMax((int)apdat_.save_.ints[64] + 1, 2147483647);
				}
			}
			// FinishBattle runs before the map is removed from the scene. After these lines map_
			// and apdat_.battle_ are null, so the callers in _update return right after
			// ToLobbyMap/ToTownMap.
			map_.FinishBattle(true);
			apdat_.scene_.RemoveMap(map_);
			map_ = null;
			apdat_.battle_ = null;
			// Save slots 41–43 are set to -1 together whenever a battle ends here.
			apdat_.save_.ints[41] = (SecureInt)(-1);
			apdat_.save_.ints[42] = (SecureInt)(-1);
			apdat_.save_.ints[43] = (SecureInt)(-1);
			// Undoes the fixed 150 zoom from Init, and ResetOffscreen forces RenderGameScreen to
			// redraw.
			SetScale(100);
			ResetOffscreen();
			// When online, one unreliable state command announces the player's human now that it
			// has left the battle.
			if (network.NetController.GetInstance().IsConnectionActive()) {
				network.NetController netController = network.NetController.GetInstance();
				game.Human myHuman = apdat_.GetMyHuman();
				netController.SendUnReliableCommand(new network.socket.Command[]{ myHuman.GetMyStateCommand(true, -1) });
			}
			// Clears each human's quest link, forced state bytes and attack target, so no
			// reference to a battle human survives.
			for (int m = 0; m < apdat_.humans_.Size(); m++) {
				game.Human human = apdat_.humans_.ElementAt(m);
				human.questHumanId_ = -1;
				human.forceQuestHumanStateCommandBytes_ = false;
				human.kougeki_target_ = null;
			}
			// Saves after teardown, so the autosave holds no battle.
			apdat_.AutoSave();
			// Outside AUTO_RUN, showAd_ is true only when there is no subscription bonus and thAd_
			// is null. An exception leaves it false and is logged only when PRINT is on.
			if (!cfg.MyConfig.AUTO_RUN) {
				bool showAd = false;
				try {
					if (!apdat_.IsSubscriptionBonus() && main.AppData.thAd_ == null) {
						showAd = true;
					}
				}
				catch (System.Exception ex) {
					if (bririlin.common.cfg.Config.PRINT) {
						Log.Info(ex);
					}
				}
				main.AppData.showAd_ = showAd;
			}
		}

		/// <summary>
		/// Handles a returned dialog first, then runs the base update, then advances the current
		/// state. Branches that leave the battle or push a form return at once; the others fall
		/// through to reset errFunc_/errLine_ and return true.
		/// </summary>
		protected override bool _update(int frameCount, bool skip)
		{
			// This block acts on whatever dialog_ holds when the update runs. QUEST_CLEAR and
			// GAMEOVER leave the battle: to the lobby when online, to town once event 29 is done,
			// otherwise to the lobby. BATTLE_MENU with result 0 becomes a GAMEOVER dialog, and any
			// other result just closes it.
			if (dialog_ != null) {
				if (dialog_.type_ == SubForm.TYPE.QUEST_CLEAR) {
					if (network.NetController.GetInstance().IsConnectionActive()) {
						ToLobbyMap();
					} else if (apdat_.CheckAlreadyEvent(29)) {
						ToTownMap();
					} else {
						ToLobbyMap();
					}
					dialog_ = null;
					return true;
				} else if (dialog_.type_ == SubForm.TYPE.GAMEOVER) {
					dialog_ = null;
					if (network.NetController.GetInstance().IsConnectionActive()) {
						ToLobbyMap();
					} else if (apdat_.CheckAlreadyEvent(29)) {
						ToTownMap();
					} else {
						ToLobbyMap();
					}
					return true;
				} else if (dialog_.type_ == SubForm.TYPE.BATTLE_MENU) {
					if (dialog_.result_ == 0) {
						dialog_ = new SubForm(SubForm.TYPE.GAMEOVER);
						return base.Push(dialog_);
					} else {
						dialog_ = null;
						return true;
					}
				}
			}

			// The base update runs every frame. While isBuildTrack_ is set, none of the battle
			// states below advance.
			base._update(frameCount, skip);
			if (isBuildTrack_) {
				return true;
			}
			// Waiting for an online quest. Frame 1 places the player's human and reports it, frame
			// 10 asks to start and places every player, and from frame 400 the matching is
			// cancelled. Between those frames QuestState 2 moves to the main state, and without
			// matching it moves there at once.
			if (state_ == STATE_WAITING) {
				network.NetController netController = network.NetController.GetInstance();
				if (netController.IsMatchingComplete()) {
					if (frame_ == 1) {
						// Placement is skipped if the quest already reached state 2.
						if (netController.QuestState != 2) {
							java.util.Vector<game.MapChip> startPos = map_.GetStartPos();
							game.MapChip startChip = startPos.FirstElement();
							// On flag-8 maps the player's start chip is chosen by GetQuestMyIndex;
							// a negative or too-large index keeps the first chip.
							if (map_.data_.Check(8)) {
								int questMyIndex = network.NetController.GetInstance().GetQuestMyIndex();
								if (questMyIndex >= 0 && questMyIndex < startPos.Size()) {
									startChip = startPos.ElementAt(questMyIndex);
								}
							}
							game.Human myHuman = apdat_.GetMyHuman();
							// Positions are 12 px in from the chip's draw corner. The same offset
							// is used for every start placement in this class.
							myHuman.x_ = startChip.drawX_ + 12;
							myHuman.y_ = startChip.drawY_ + 12;
							myHuman.RecordState(-1);
							apdat_.save_.ints[4] = (SecureInt)(int)myHuman.x_;
							apdat_.save_.ints[5] = (SecureInt)(int)myHuman.y_;
							SetCursor((int)myHuman.x_, (int)myHuman.y_);
							// Reliable command with argument 5 so the other side learns the start
							// position.
							network.NetController.GetInstance().SendReliableCommand(new network.socket.Command[]{ myHuman.GetQuestHumanStateCommand(5) });
						}
					} else if (frame_ == 10) {
						network.NetController.GetInstance().ConnectQuestStartRequest();
						java.util.Vector<game.Human> playerList = apdat_.battle_.GetPlayerList(false);
						for (int j = 0; j < playerList.Size(); j++) {
							game.Human human = playerList.ElementAt(j);
							int startIndex = 0;
							// Type 0 humans use their own resident index and humans with an owner_
							// use the owner's. Humans without an owner use index 0, and an index
							// past the end falls back to the first chip.
							if (human.type_ == 0) {
								startIndex = network.NetController.GetInstance().GetQuestResidentIndex(human);
							} else if (human.owner_ == null) {
								startIndex = 0;
							} else {
								startIndex = network.NetController.GetInstance().GetQuestResidentIndex(human.owner_);
							}
							java.util.Vector<game.MapChip> startPos = map_.GetStartPos();
							game.MapChip startChip = startPos.FirstElement();
							if (startIndex < startPos.Size()) {
								startChip = startPos.ElementAt(startIndex);
							}
							human.ClearScript();
							// Only type 0 humans are forced to state 0. Every placed human has its
							// script cleared and its state recorded.
							if (human.type_ == 0) {
								human.ChangeState(0, false);
							}
							human.x_ = startChip.drawX_ + 12;
							human.y_ = startChip.drawY_ + 12;
							human.RecordState(-1);
						}
					} else if (frame_ >= 400) {
						netController.ConnectMatchingCancel();
					} else if (netController.QuestState == 2) {
						ChangeState(0);
					}
				} else {
					ChangeState(0);
				}
			} else if (state_ == 0) {
				frameStartEffect_++;
				// AUTO_RUN presses shortcut slot 3 at frame 30: select_ 4003 is read by the
				// key-pulse branch below as index 4003 - 4000 = 3.
				if (cfg.MyConfig.AUTO_RUN && frameStartEffect_ == 30) {
					select_ = 4003;
					canvas_.KeyClick(1048576);
				}
				// Battle logic pauses while the continue prompt is up, except for quest group type
				// 2, which keeps running.
				if (apdat_.battle_.data_.GetQuestGroupData().type_ == 2 || !continueState_) {
					if (clear_) {
						frameClearEffect_++;
					}
					// Five updates after the clear, each player of type other than 2 (and type 2
					// only if visible) faces direction 2, enters state 8, drops its target and
					// restarts its attack wait.
					if (frameClearEffect_ == 5) {
						java.util.Vector<game.Human> players = apdat_.battle_.GetPlayerList(true);
						for (int k = 0; k < players.Size(); k++) {
							game.Human player = players.ElementAt(k);
							if (player.type_ != 2 || player.Visible()) {
								player.dir_ = 2;
								player.ChangeState(8, false);
								player.kougeki_target_ = null;
								player.kougekiWait_ = player.GetKougekiSpeedFrame();
							}
						}
					}
					apdat_.battle_.Update();
					if (!clear_) {
						map_.UpdateHumanAttackInfo();
					}
					// The clear wait holds here until frame_, reset to 0 at the clear, reaches
					// three passes of resBody_ seb 34 plus 5. Example: 10 frames gives 35. Then
					// the kikan point is set at the player's human and state 5 starts.
					if (frameClearEffect_ > 0 && !finishClearEffect_) {
						if (frame_ >= apdat_.resBody_.seb[34].GetMaxFrame() * 3 + 5) {
							apdat_.battle_.SetKikanPoint((int)apdat_.GetMyHuman().x_, (int)apdat_.GetMyHuman().y_);
							finishClearEffect_ = true;
							ChangeState(STATE_CLEAR);
						}
						return true;
					}
					// After the clear effect kikanFrame_ ticks every update. Under AUTO_RUN the
					// battle is left immediately, using the same exit choice as the dialogs.
					if (finishClearEffect_) {
						kikanFrame_++;
						if (cfg.MyConfig.AUTO_RUN) {
							if (network.NetController.GetInstance().IsConnectionActive()) {
								ToLobbyMap();
							} else if (apdat_.CheckAlreadyEvent(29)) {
								ToTownMap();
							} else {
								ToLobbyMap();
							}
							return true;
						}
					}
					// First time the battle counts as cleared: a shown continue prompt is closed
					// with the player's human revived at +1 HP. Status ailments are cleared and
					// quest group type 1 saves the game. frame_ restarts here for the clear wait
					// above.
					if (!clear_ && apdat_.battle_.IsClearBattle()) {
						if (continueState_) {
							continueState_ = false;
							apdat_.GetMyHuman().ChangeState(0, false);
							apdat_.GetMyHuman().AddHp(1);
						}
						clear_ = true;
						frame_ = 0;
						java.util.Vector<game.Human> players = apdat_.battle_.GetPlayerList(true);
						for (int l = 0; l < players.Size(); l++) {
							game.Human player = players.ElementAt(l);
							player.ClearJyoutaiIjyou();
						}
						if (apdat_.battle_.data_.GetQuestGroupData().type_ == 1) {
							apdat_.SaveGame();
						}
						return true;
					}
					// The continue prompt opens once the player's human has been in state 23 for
					// 10 frames. frame_ 1 and page_ 0 start the prompt timeline: jingle at 1,
					// events at 12, input after 12.
					if (!continueState_ && !clear_) {
						if (apdat_.GetMyHuman().state_ == 23 && apdat_.GetMyHuman().frame_ >= 10) {
							select_ = 0;
							frame_ = 1;
							continueState_ = true;
							page_ = 0;
							return true;
						}
						// The medal cost of a continue is taken only once HP is positive again,
						// and only once per continue.
						if (continueShimashita_ && apdat_.GetMyHuman().GetHp() > 0) {
							apdat_.SubMedal(200);
							continueShimashita_ = false;
						}
					}
					// Regeneration for living, visible humans on flag-8 maps. During an online
					// quest only the leader runs it.
					for (int m = 0; m < apdat_.humans_.Size(); m++) {
						game.Human human = apdat_.humans_.ElementAt(m);
						if (human.map_ == null || !human.map_.data_.Check(8)) {
							continue;
						}
						if (human.GetHp() <= 0) {
							continue;
						}
						if (!human.Visible()) {
							continue;
						}
						if (network.NetController.GetInstance().IsOnlineQuestPlaying() && !network.NetController.GetInstance().IsQuestLeader()) {
							continue;
						}
						// Trait 10 shortens the SP interval by its percentage of 20. Example: 25
						// gives 20 - 5 = 15 and 50 gives 10.
						int speedBonus = human.GetTokutyouKoukaValue(10);
						int regenBonus = human.GetTokutyouKoukaValue(20);
						int interval = 20;
						if (speedBonus > 0) {
							interval -= 20 * speedBonus / 100;
						}
						// SP ticks only in states 0, 5 and 20. With bonus 29, HP is moved into SP,
						// at most 5 and always leaving 1 HP (HP 4 moves 3), and only while SP is
						// below max. At 1 HP or without the bonus, SP simply gains 1.
						if (update_ % interval == 0 && (human.state_ == 0 || human.state_ == 5 || human.state_ == 20)) {
							if (human.CheckBattleParamBonus(29)) {
								if (human.GetHp() > 1) {
									int transfer = 5;
									if (human.GetHp() <= 5) {
										transfer = human.GetHp() - 1;
									}
									if (human.GetSp() < human.GetSpMax()) {
										human.SubHp(transfer);
										human.AddSp(transfer);
									}
								} else {
									human.AddSp(1);
								}
							} else {
								human.AddSp(1);
							}
						}
						// Trait 20 heals once every 200 updates, at phase 100. The heal is max HP
						// times the percentage, plus 1, plus Random(3). Example: max 200 at 5%
						// gives 10 + 1 + Random(3).
						if (regenBonus > 0 && update_ % 200 == 100) {
							int heal = human.GetHpMax() * regenBonus / 100 + 1 + main.AppData.Random(3);
							human.AddHp(heal);
						}
					}
					// Tutorial events, each fired only once and never for quest group type 2.
					// Event 5 fires when any player is at 50% HP or below, and event 60 when a
					// reward in state 1 with a takarabakoFrame_ is on screen.
					if (apdat_.battle_.data_.GetQuestGroupData().type_ != 2) {
						if (!apdat_.CheckAlreadyEvent(5)) {
							java.util.Vector<game.Human> players = apdat_.battle_.GetPlayerList(true);
							for (int n = 0; n < players.Size(); n++) {
								game.Human player = players.ElementAt(n);
								if (player.GetHpPercent() <= 50) {
									apdat_.ExecEvent(5, null, null);
									break;
								}
							}
						}
						if (!apdat_.CheckAlreadyEvent(60)) {
							for (int i = 0; i < map_.rewards_.Size(); i++) {
								game.Reward reward = map_.rewards_.ElementAt(i);
								if (reward.takarabakoFrame_ == -1 || reward.state_ != 1) {
									continue;
								}
								game.MapChip chip = map_.GetMapChip(reward.GetDrawX(), reward.GetDrawY());
								if (chip == null) {
									continue;
								}
								if (BririlinMath.CheckHitPointRect(chip.GetDrawX() + 12, chip.GetDrawY() - 12, camX_, camY_, GetGameWidth(), GetGameHeight())) {
									apdat_.ExecEvent(60, null, null);
									break;
								}
							}
						}
						if (!apdat_.CheckAlreadyEvent(61)) {
							// The visible cell range uses x from the top-left and bottom-right
							// corners and y from the top-right and bottom-left corners, clamped to
							// the map's lot bounds.
							int left = main.AppData.ClampMin(map_.GetCellLocation(camX_, camY_)[0], map_.lotLeft_);
							int right = main.AppData.ClampMax(map_.GetCellLocation(VIEW_W + camX_, VIEW_H + camY_)[0], map_.lotRight_);
							int top = main.AppData.ClampMin(map_.GetCellLocation(VIEW_W + camX_, camY_)[1], map_.lotTop_);
							int bottom = main.AppData.ClampMax(map_.GetCellLocation(camX_, VIEW_H + camY_)[1], map_.lotBottom_);
							for (int cellY = top; cellY <= bottom; cellY++) {
								for (int cellX = left; cellX <= right; cellX++) {
									if (cellX < left || cellX > right || cellY < top || cellY > bottom) {
										continue;
									}
									// Event 61 fires when a type 14 chip is visible. The break
									// leaves only the column loop.
									game.MapChip chip = map_.mapchips_[cellY][cellX];
									data.ChipModel model = chip.GetModel();
									if (model == null || model.type_ != 14) {
										continue;
									}
									if (BririlinMath.CheckHitPointRect(chip.GetDrawX() + 12, chip.GetDrawY() - 12, camX_, camY_, GetGameWidth(), GetGameHeight())) {
										apdat_.ExecEvent(61, null, null);
										break;
									}
								}
							}
						}

						// Events 71 and 70 follow the weather variant in save slot 44 (values 3
						// and 1).
						if (!apdat_.CheckAlreadyEvent(71) && (int)apdat_.save_.ints[44] == 3) {
							apdat_.ExecEvent(71, null, null);
						}
						if (!apdat_.CheckAlreadyEvent(70) && (int)apdat_.save_.ints[44] == 1) {
							apdat_.ExecEvent(70, null, null);
						}
					}
					// The cursor only moves inside the gated block, so it stays still while the
					// prompt pauses the battle.
					UpdateCursor();
				}
				// Continue prompt timeline, driven by frame_ and page_.
				if (continueState_) {
					if (frame_ == 1) {
						apdat_.PlayJingle(53);
					}
					// At frame 12, outside quest group type 2, event 8 runs the first time. After
					// that event 9 runs when exactly 2 continues remain.
					if (frame_ == 12) {
						if (apdat_.battle_.data_.GetQuestGroupData().type_ != 2) {
							if (!apdat_.CheckAlreadyEvent(8)) {
								apdat_.ExecEvent(8, null, null);
							} else if (apdat_.battle_.continueNum_ == 2) {
								apdat_.ExecEvent(9, null, null);
							}
						}
					} else if (frame_ > 12) {
						// Quest group type 2 has no continue count. The game is over when no type
						// 0 player remains, and the prompt is dropped back to the main state once
						// the player's human has HP again.
						if (apdat_.battle_.data_.GetQuestGroupData().type_ == 2) {
							java.util.Vector<game.Human> players = apdat_.battle_.GetPlayerList(true);
							bool hasResident = false;
							for (int i = 0; i < players.Size(); i++) {
								game.Human player = players.ElementAt(i);
								if (player.type_ != 0) {
									continue;
								}
								hasResident = true;
								break;
							}
							if (!hasResident) {
								dialog_ = new SubForm(SubForm.TYPE.GAMEOVER);
								return base.Push(dialog_);
							}
							if (apdat_.GetMyHuman().GetHp() > 0) {
								ChangeState(0);
								apdat_.GetMyHuman().ChangeState(0, false);
							}
						}
						// Page 0 waits for the key pulse. It ends the game when no continues
						// remain (not type 2) or when type 2 is played offline; otherwise it shows
						// page 1.
						if (page_ == 0) {
							if (canvas_.CheckKeyPulse(1048576)) {
								if (apdat_.battle_.data_.GetQuestGroupData().type_ != 2 && apdat_.battle_.continueNum_ <= 0) {
									dialog_ = new SubForm(SubForm.TYPE.GAMEOVER);
									return base.Push(dialog_);
								}
								if (apdat_.battle_.data_.GetQuestGroupData().type_ == 2 && !network.NetController.GetInstance().IsOnlineQuestPlaying()) {
									dialog_ = new SubForm(SubForm.TYPE.GAMEOVER);
									return base.Push(dialog_);
								}
								page_ = 1;
							}
						} else if (page_ == 1 && canvas_.CheckKeyPulse(1048576)) {
							if (select_ == 100) {
								// Without 200 medals, "yes" opens the billing form. Otherwise the
								// continue item is used on the player's human, the medals are
								// charged later by the continueShimashita_ check, type other than
								// 2 loses one continue, and the game is saved.
								if (apdat_.GetMedal() < 200) {
									return base.Push(new system.form.BillingForm(2));
								}
								game.Human myHuman = apdat_.GetMyHuman();
								data.ItemData continueItemData = data.ItemData.GetContinueItemData();
								apdat_.battle_.UseItem(myHuman, continueItemData);
								continueShimashita_ = true;
								continueState_ = false;
								if (apdat_.battle_.data_.GetQuestGroupData().type_ != 2) {
									apdat_.battle_.continueNum_--;
								}
								apdat_.SaveGame();
							} else if (select_ == 101) {
								// "No" after the battle already counts as cleared goes on to the
								// next map instead of ending.
								if (apdat_.battle_.IsClearBattle()) {
									ChangeState(STATE_FEED_OUT);
									return true;
								}
								// When matched, each player with a friend_ is recorded in the
								// history. New entries add a record and bump save slots 58 and 72,
								// capped at int.MaxValue. Existing entries get a new timestamp and
								// move to the front. Then the matching is closed.
								if (network.NetController.GetInstance().IsMatchingComplete()) {
									java.util.Vector<game.Human> players = apdat_.battle_.GetPlayerList(false);
									for (int i = 0; i < players.Size(); i++) {
										game.Human player = players.ElementAt(i);
										if (player.friend_ == null) {
											continue;
										}
										game.FriendHistory friendHistory = game.FriendHistory.CheckSurechigai(player, 1);
										if (friendHistory == null) {
											game.FriendHistory.AddHistory(player, 1);
											apdat_.save_.ints[58] = (SecureInt)main.AppData.ClampMax((int)apdat_.save_.ints[58] + 1, 2147483647);
											apdat_.save_.ints[72] = (SecureInt)main.AppData.ClampMax((int)apdat_.save_.ints[72] + 1, 2147483647);
										} else {
											friendHistory.millisecond_ = main.AppData.GetTimeMillis();
											apdat_.friendHistory_.RemoveElement(friendHistory);
											apdat_.friendHistory_.InsertElementAt(friendHistory, 0);
										}
									}
									network.NetController.GetInstance().ConnectMatchingFinish();
								}
								dialog_ = new SubForm(SubForm.TYPE.GAMEOVER);
								return base.Push(dialog_);
							} else if (select_ == 200) {
								return base.Push(new system.form.BillingForm(2));
							}
						}
					}
				} else if (frameCount == 0) {
					focusWait_--;
					game.Human myHuman = apdat_.GetMyHuman();
					game.MapChip chip = myHuman.GetMapChip();
					// Standing on a chip whose model is type 14 goes to the next map through state
					// 4. Type 14 is also what event 61 and the map annotation look for.
					if (chip != null && chip.GetModel() != null && chip.GetModel().type_ == 14) {
						ChangeState(STATE_FEED_OUT);
						return true;
					}
					// Rewards in state 0 or 1 whose ex_/ey_ fall in the 36×36 box centred on the
					// player's human switch to state 2. Each is added to the battle list only
					// once.
					bool picked = false;
					for (int i = 0; i < map_.rewards_.Size(); i++) {
						game.Reward reward = map_.rewards_.ElementAt(i);
						if (reward.state_ != 1 && reward.state_ != 0) {
							continue;
						}
						if (BririlinMath.CheckHitPointRect(reward.ex_, reward.ey_, myHuman.x_ - 18f, myHuman.y_ - 18f, 36f, 36f)) {
							reward.ChangeState(2);
							picked = true;
							if (!apdat_.battle_.rewards_.Contains(reward)) {
								apdat_.battle_.rewards_.AddElement(reward);
								// Only type 1 rewards add a history line. Equipment uses history
								// type 1 when equipData_.type_ is 0 and 2 otherwise; characters
								// use 3 and items 0. Japanese text has no space before GET.
								if (reward.type_ == 1) {
									string text = null;
									int historyType = 0;
									if (reward.valueEquip_ != null) {
										historyType = ((reward.valueEquip_.equipData_.type_ != 0) ? 2 : 1);
										if (Language.Japanese()) {
											text = StringUtil.Replace(LT("<0>GET!!"), reward.valueEquip_.equipData_.name_);
										} else {
											text = StringUtil.Replace(LT("<0> GET!!"), reward.valueEquip_.equipData_.name_);
										}
									} else if (reward.valueChara_ != null) {
										if (Language.Japanese()) {
											text = StringUtil.Replace(LT("<0>GET!!"), reward.valueChara_.name_);
										} else {
											text = StringUtil.Replace(LT("<0> GET!!"), reward.valueChara_.name_);
										}
										historyType = 3;
									} else if (reward.valueItem_ != null) {
										if (Language.Japanese()) {
											text = StringUtil.Replace(LT("<0>GET!!"), reward.valueItem_.name_);
										} else {
											text = StringUtil.Replace(LT("<0> GET!!"), reward.valueItem_.name_);
										}
										historyType = 0;
									}
									if (text != null) {
										apdat_.scene_.AddTextHistory(map_, text, null, -1, 0, historyType, false, 0);
									}
								}
							}
						}
					}
					// One pickup sound per update, however many rewards were collected.
					if (picked) {
						apdat_.PlaySe(64);
					}
					// The key pulse 1048576 acts on select_ or focus_. A set focus_ wins over
					// select_, and select_ codes are 2000+ action, 3000+ balloon, 4000+ shortcut,
					// 5000/5100/5200 damage, 6000 toggle and 7000 finish.
					if (canvas_.CheckKeyPulse(1048576)) {
						if (select_ != 0) {
							ClearTouchPad();
							cursorHideWait_ = 0;
							padHideWait_ = 0;
						}
						int[] actionStates = new int[]{ 4, 6, 7, 9 };
						int[] fukidashiIds = new int[]{ 6, 16, 8, 5 };
						// The focused human becomes the attack target. In state 0 or 5 the
						// player's human walks to the attack position, index 2 of which is kept as
						// kougeki_pos_index_.
						if (focus_ != null) {
							myHuman.kougeki_target_ = focus_;
							if (myHuman.state_ == 0 || myHuman.state_ == 5) {
								int[] kougekiPosition = myHuman.GetKougekiPosition(myHuman.kougeki_target_, myHuman.GetKougekiDistance());
								myHuman.kougeki_pos_index_ = kougekiPosition[2];
								myHuman.ClearScript();
								myHuman.MoveStart(kougekiPosition[0], kougekiPosition[1], 0, false, 0);
							}
							focus_ = null;
						} else if (select_ >= 2000 && select_ < 2000 + actionStates.Length) {
							myHuman.ChangeState(actionStates[select_ - 2000], false);
							select_ = 0;
						} else if (select_ >= 3000 && select_ < 3000 + fukidashiIds.Length) {
							myHuman.SetFukidashi(fukidashiIds[select_ - 3000], 30);
							select_ = 0;
						} else if (select_ == 6000) {
							apdat_.save_.ints[31] = (SecureInt)(((int)apdat_.save_.ints[31] + 1) % 2);
							select_ = 0;
						} else if (select_ >= 4000 && select_ < 5000) {
							// The shortcut index is checked against the array and for null. Skills
							// use UseSkill and, once event 3 is done, fire event 68 once. Type 0
							// items lose one stock before use, and item id 0 increments
							// itemUseNum_ and fires event 79 once after event 5.
							ShortcutCommand[] shortcuts = myHuman.GetShortutCommand();
							int index = select_ - 4000;
							if (index >= 0 && index < shortcuts.Length && shortcuts[index] != null) {
								ShortcutCommand shortcutCommand = shortcuts[index];
								if (shortcutCommand.type_ == 0) {
									myHuman.UseSkill(shortcutCommand.GetSkillData());
									if (apdat_.CheckAlreadyEvent(3) && !apdat_.CheckAlreadyEvent(68)) {
										apdat_.ExecEvent(68, null, null);
									}
								} else {
									data.ItemData itemData = shortcutCommand.GetItemData();
									if (itemData.type_ == 0) {
										itemData.SubStock(1, false);
									}
									apdat_.battle_.UseItem(myHuman, itemData);
									if (itemData.id_ == 0) {
										apdat_.battle_.itemUseNum_++;
										if (apdat_.CheckAlreadyEvent(5) && !apdat_.CheckAlreadyEvent(79)) {
											apdat_.ExecEvent(79, null, null);
										}
									}
								}
							}
							select_ = 0;
						} else if (select_ == 5000) {
							java.util.Vector<game.Human> players = apdat_.battle_.GetPlayerList(true);
							for (int j = 0; j < players.Size(); j++) {
								game.Human player = players.ElementAt(j);
								game.Human.trace2_ = 200;
								apdat_.battle_.AddCommandDamage(0, -1, player.id_, 30000, false, false, -1, -1, -1, false);
							}
						} else if (select_ == 7000) {
							ChangeState(8);
							if (network.NetController.GetInstance().IsMatchingComplete()) {
								network.NetController.GetInstance().ConnectMatchingFinish();
							}
						} else if (select_ == 5100) {
							java.util.Vector<game.Human> enemyList = apdat_.battle_.GetEnemyList(true);
							for (int j = 0; j < enemyList.Size(); j++) {
								game.Human enemy = enemyList.ElementAt(j);
								game.Human.trace2_ = 201;
								apdat_.battle_.AddCommandDamage(0, myHuman.id_, enemy.id_, 30000, false, false, -1, -1, -1, false);
							}
						} else if (select_ == 5200) {
							game.Human.trace2_ = 202;
							apdat_.battle_.AddCommandDamage(0, myHuman.id_, myHuman.id_, 300000, false, false, -1, -1, -1, false);
						}
					}
				}
			} else if (state_ == 7) {
				if (frame_ >= 68) {
					ChangeState(STATE_MAIN);
					if (!apdat_.CheckAlreadyEvent(100)) {
						apdat_.ExecEvent(100, null, null);
					}
				}
			} else if (state_ == 3) {
				if (frame_ >= 16) {
					ChangeState(STATE_MAIN);
				}
			} else if (state_ == 8) {
				if (frame_ >= 16) {
					select_ = 0;
					ChangeState(STATE_FINISH);
					if (network.NetController.GetInstance().IsMatchingComplete()) {
						network.NetController.GetInstance().ConnectMatchingFinish();
					}
					dialog_ = new SubForm(SubForm.TYPE.QUEST_CLEAR);
					return base.Push(dialog_);
				}
			} else if (state_ == 4) {
				if (frame_ == 1 && !apdat_.battle_.IsBossMapData(map_.data_)) {
					apdat_.PlaySe(67);
				}
				// At frame 16 the maps are swapped. The old map is finished and removed, save slot
				// 36 counts the new map (wrapping before int.MaxValue) and is passed to AddMap,
				// and the battle starts on the new map.
				if (frame_ >= 16) {
					game.Human myHuman = apdat_.GetMyHuman();
					map_.FinishBattle(false);
					apdat_.scene_.RemoveMap(map_);
					apdat_.save_.ints[36] = (SecureInt)(((int)apdat_.save_.ints[36] + 1) % 2147483647);
					game.Map nextMap = apdat_.scene_.AddMap(apdat_.battle_.GetNextMapData(), apdat_.battle_.data_, (int)apdat_.save_.ints[36]);
					apdat_.battle_.StartBattle(nextMap, false, null, false);
					map_ = nextMap;
					apdat_.scene_.RefreshChipResource(map_);
					// All battle residents move to the new map, but only living ones are reset and
					// stopped. Pets move only when alive and not in state 1.
					java.util.Vector<game.Human> battleResidentList = apdat_.GetBattleResidentList();
					for (int i = 0; i < battleResidentList.Size(); i++) {
						game.Human resident = battleResidentList.ElementAt(i);
						resident.SetMap(nextMap, false);
						if (resident.GetHp() > 0) {
							resident.ClearScript();
							resident.ChangeState(0, true);
							resident.vx_ = 0f;
							resident.vy_ = 0f;
						}
					}
					for (int i = 0; i < myHuman.pets_.Size(); i++) {
						game.Human pet = myHuman.pets_.ElementAt(i);
						if (pet.GetHp() > 0 && pet.state_ != 1) {
							pet.SetMap(nextMap, false);
							pet.ClearScript();
							pet.ChangeState(0, true);
							pet.vx_ = 0f;
							pet.vy_ = 0f;
						}
					}
					SetCursor((int)myHuman.x_, (int)myHuman.y_);
					ClearTouchPad();
					cursorHideWait_ = 0;
					padHideWait_ = 0;
					ResetOffscreen();
					// Boss maps get the boss intro (6); other maps get the plain fade-in (3).
					if (apdat_.battle_.IsBossMapData(map_.data_)) {
						ChangeState(6);
					} else {
						ChangeState(3);
					}
				}
			} else if (state_ == 6) {
				if (frame_ == 1) {
					apdat_.resSound_.sound[68].SetLoop(0);
					apdat_.save_.ints[9] = (SecureInt)68;
					apdat_.PlayBgm((int)apdat_.save_.ints[9]);
				}
				if (frame_ >= 64) {
					ChangeState(STATE_MAIN);
					if (apdat_.battle_.data_.preBossScript_.Length > 0 && !apdat_.battle_.data_.clear_) {
						game.Human bossHuman = apdat_.battle_.GetBossHuman();
						apdat_.ExecuteScript(apdat_.battle_.data_.preBossScript_, false, null, new int[]{ bossHuman.id_ }, 0);
					}
				}
			} else if (state_ == 5) {
				if (frame_ == 1) {
					apdat_.resSound_.sound[30].SetLoop(0);
					apdat_.save_.ints[9] = (SecureInt)30;
					apdat_.PlayBgm((int)apdat_.save_.ints[9]);
				}
				if (frame_ >= 64) {
					java.util.Vector<game.Human> players = apdat_.battle_.GetPlayerList(true);
					for (int i = 0; i < players.Size(); i++) {
						game.Human player = players.ElementAt(i);
						if (player.type_ != 2 || player.Visible()) {
							player.ChangeState(0, false);
						}
					}
					ChangeState(STATE_MAIN);
					if (!apdat_.battle_.data_.clear_ && apdat_.battle_.data_.clearScript_.Length > 0) {
						apdat_.ExecuteScript(apdat_.battle_.data_.clearScript_, false, null, null, 0);
					}
				}
			}
			errFunc_ = -1;
			errLine_ = -1;
			return true;
		}

		/// <summary>
		/// Wraps the base offscreen update so errFunc_ 3 shows in ToString if it fails.
		/// </summary>
		public override void UpdateOffscreen()
		{
			errFunc_ = 3;
			errLine_ = 0;
			base.UpdateOffscreen();
			errFunc_ = -1;
			errLine_ = -1;
		}

		/// <summary>
		/// Adds the kikan object to the z-sort after the clear effect, except during the clear
		/// banner.
		/// </summary>
		public override void MakeZSortMain()
		{
			errFunc_ = 5;
			errLine_ = 0;
			base.MakeZSortMain();
			if (finishClearEffect_ && state_ != 5) {
				int[] kikanPoint = apdat_.battle_.GetKikanPoint();
				int animFrame = 0;
				// Example: kikanFrame_ 35 gives 10 + 25 % 20 = 15, so frames 10–29 loop after the
				// intro.
				if (kikanFrame_ < 10) {
					animFrame = kikanFrame_;
				} else {
					animFrame = 10 + (kikanFrame_ - 10) % 20;
				}
				// Layer 0 is inserted with kikanPoint y − 48. From frame 10 the other layers of
				// seb 42 are inserted with y + 24 in the same argument position.
				apdat_.InsertGameObject(0, 12, 0, kikanPoint[1] - 48, 42, animFrame, kikanPoint[0], kikanPoint[1], 0, 0);
				if (kikanFrame_ >= 10) {
					for (int i = 1; i < apdat_.resBattle_.seb[42].GetLayersNum(); i++) {
						apdat_.InsertGameObject(0, 12, 0, kikanPoint[1] + 24, 42, animFrame, kikanPoint[0], kikanPoint[1], 0, i);
					}
				}
			}
			errFunc_ = -1;
			errLine_ = -1;
		}

		public override void Draw(Graphics g)
		{
			base.Draw(g);
		}

		/// <summary>
		/// Draws HUD and overlays in a fixed order: gauges, state overlays, touch areas, shortcut
		/// bar, menus, then the transition drawing for the current state or the continue prompt.
		/// </summary>
		public override void _draw(Graphics g)
		{
			base._draw(g);
			errFunc_ = 2;
			errLine_ = 0;
			bool weatherOn = (int)apdat_.save_.ints[10] != 0;
			bool notSceneMode = !sceneMode_;
			int offsetX = VIEW_X - camX_;
			int offsetY = VIEW_Y - camY_;
			DrawHpGauge(g);
			// Waiting screen: black fill with red text that moves down 1 px every other 10 draws.
			if (state_ == 11) {
				g.SetColor(main.AppData.COLOR_BLACK);
				g.FillRect((float)VIEW_X, (float)VIEW_Y, (float)VIEW_W, (float)VIEW_H);
				g.SetColor(main.AppData.COLOR_RED);
				g.DrawString(LT("waiting..."), (float)(VIEW_X + VIEW_W / 2), (float)(VIEW_Y + VIEW_H / 2 + draw_ / 10 % 2), 34);
			}
			// In the main state a full-view touch drives the camera (mode_ 0) or the pad (mode_ 1,
			// set by Init). While that component holds the first touch, the area grows to
			// −1000..2000 so a drag can leave the view.
			if (state_ == 0) {
				if (mode_ == 0) {
					if (view_.CheckFirstTouch(18)) {
						GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, -1000, -1000, 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(40));
					} else {
						GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, VIEW_X, VIEW_Y, VIEW_W, VIEW_H, 0, TouchOption.Drag(1, 1));
					}
				} else if (view_.CheckFirstTouch(56)) {
					GameView.AddTouch(g, MyFormEditor.Key.STATE.PAD, -1000, -1000, 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(40));
				} else {
					GameView.AddTouch(g, MyFormEditor.Key.STATE.PAD, VIEW_X, VIEW_Y, VIEW_W, VIEW_H, 0, TouchOption.Drag(1, 1));
				}
			}
			// The kikan balloon appears when the player's human stands in the 100×100 box centred
			// on the kikan point. Its touch 138072 reaches _update as select_ 7000.
			if (finishClearEffect_ && state_ == 0 && kikanFrame_ >= 10) {
				int[] kikanPoint = apdat_.battle_.GetKikanPoint();
				game.Human myHuman = apdat_.GetMyHuman();
				if (BririlinMath.CheckHitPointRect(myHuman.x_, myHuman.y_, (float)(kikanPoint[0] - 50), (float)(kikanPoint[1] - 50), 100f, 100f)) {
					// World to screen: (x + offset) × scale / 100. Example: x 100, offset −40 and
					// scale 150 give 90.
					float screenX = (myHuman.x_ + (float)offsetX) * (float)scale_ / 100f;
					float screenY = (myHuman.y_ - 48f + (float)offsetY) * (float)scale_ / 100f;
					int[] sprite = apdat_.resInterface_.seb[38].GetSprite(0, 0);
					int balloonX = (int)screenX;
					int balloonY = (int)screenY - sprite[5];
					apdat_.resInterface_.seb[38].DrawFrame(g, (float)balloonX, (float)balloonY, apdat_.resInterface_.img, 0, -1);
					g.PushFont(10);
					g.SetColor(main.AppData.COLOR_BLACK);
					g.DrawString(LT("帰還する"), (float)balloonX, (float)(balloonY + 12), 34);
					g.PopFont();
					apdat_.resCom_.seb[100].DrawFrame(g, (float)balloonX, (float)(balloonY + update_ / 10 % 2), apdat_.resCom_.img, 0, -1);
					int touchX = (int)screenX + sprite[6];
					int touchY = balloonY;
					int width = sprite[4];
					int height = sprite[5];
					GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, touchX, touchY, width, height, 138072, TouchOption.Create(4).Margin(10, 10, 10, 10));
				}
			}
			// The focus marker shows only on the top form, outside scene mode, while
			// cursorHideWait_ is positive, in states 0 or 1, and when focus_ is not in state 3.
			if (apdat_.IsTopForm(this) && notSceneMode && cursorHideWait_ > 0 && (state_ == 0 || state_ == 1) && focus_ != null && focus_.state_ != 3) {
				float markerX = (focus_.x_ + (float)offsetX) * (float)scale_ / 100f;
				float markerY = (focus_.y_ + (float)offsetY + 6f) * (float)scale_ / 100f;
				if (trackingFocus_ && (focus_.type_ != 0 || !BitUtil.Check(focus_.flag_, 40)) && (focus_.type_ != 2 || !BitUtil.Check(focus_.flag_, 40)) && focus_.type_ != 1 && focus_.fukidashiNo_ == -1) {
					markerY += (float)focus_.headOffY_ * (float)scale_ / 100f - 30f;
					apdat_.resInterface_.seb[10].DrawFrame(g, markerX - 15f, markerY, apdat_.resInterface_.img, 7, -1);
					GameView.AddTouch(g, MyFormEditor.Key.STATE.MENU_COMMAND, (int)markerX - 15, (int)markerY, 30, 30, 20, TouchOption.Create(4).Margin(0, 0, 0, 0));
				}
			}
			// A nonzero weather variant picks the matching frame of the corner icon.
			if ((int)apdat_.save_.ints[44] != 0) {
				apdat_.resGame_.seb[79].DrawFrame(g, (float)(VIEW_W - 30), (float)(VIEW_H - 95), apdat_.resGame_.img, (int)apdat_.save_.ints[44], -1);
			}
			DrawShortcut(g);
			// The battle menu and its button are drawn only in the main state, on the top form and
			// for quest group type other than 2. The button blends while touch 58 is held with
			// weather on, and the render mode is reset whenever touch 58 is held.
			if (state_ == 0) {
				if (apdat_.IsTopForm(this) && apdat_.battle_.data_.GetQuestGroupData().type_ != 2) {
					SoftLabel.SOFT[] menuCommands = new SoftLabel.SOFT[]{ SoftLabel.SOFT.BATTLE_MENU };
					apdat_.DrawMainMenu(g, menuCommands, !view_.CheckFirstTouch(56), int.MaxValue);
					if (weatherOn && GameView.GetInstance().CheckTouch(58)) {
						g.SetRenderMode(1, 255, 255);
					}
					apdat_.resInterface_.seb[179].DrawFrame(g, 187f, (float)(VIEW_H - 80 + 11), apdat_.resInterface_.img, 0, -1);
					if (GameView.GetInstance().CheckTouch(58)) {
						g.SetRenderMode(0, 255, 0);
					}
					int[] buttonSprite = apdat_.resInterface_.seb[179].GetSprite(0, 0);
					// The button's touch is registered only when neither the camera (18) nor the
					// pad (56) holds the first touch.
					if (!view_.CheckFirstTouch(18) && !view_.CheckFirstTouch(56)) {
						GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX_PRESS2, 207 + buttonSprite[6] - 20, VIEW_H - 80 + 11 + buttonSprite[7], buttonSprite[4], buttonSprite[5], 18, TouchOption.Create(8).Margin(0, 0, 0, 0));
					}
				}
			} else {
				apdat_.DrawSoftMenuMain(g, canvas_.GetSoftLabelL(), canvas_.GetSoftLabelR());
			}
			// When compus_ is set, the annotation is drawn at the first building with a type 14
			// model only.
			if (apdat_.battle_.compus_) {
				for (int i = 0; i < map_.buildings_.Size(); i++) {
					game.Building building = map_.buildings_.ElementAt(i);
					data.ChipModel model = building.GetModel();
					if (model == null || model.type_ != 14) {
						continue;
					}
					DrawAnnotation(g, building.GetMapChip().drawX_ + 12, building.GetMapChip().drawY_ + 12, offsetX, offsetY);
					break;
				}
			}
			if (state_ == 9) {
				int fadeH = VIEW_H + 2;
				g.SetColor(main.AppData.COLOR_BLACK);
				g.FillRect((float)VIEW_X, (float)VIEW_Y, (float)VIEW_W, (float)fadeH);
			} else if (state_ == 7) {
				questKaishiForm_.Update();
				questKaishiForm_.Draw(g);
			} else if (state_ == 4 || state_ == 3 || state_ == 8) {
				// Iris: the zoom eases 100→5 for fade-out/finish and 5→100 for fade-in over 15
				// frames, and the clear hole is 300 × zoom / 100. Example: zoom 50 gives 150 px.
				// From frame 15 fade-out and finish cover the screen in black.
				int zoom = Graph.Easing(100, 5, 15, frame_, 0);
				if (state_ == 3) {
					zoom = Graph.Easing(5, 100, 15, frame_, 0);
				}
				int holeSize = 300 * zoom / 100;
				int fadeH = VIEW_H + 2;
				if (frame_ >= 15) {
					if (state_ != 3) {
						g.SetColor(0, 0, 0);
						g.FillRect((float)VIEW_X, (float)VIEW_Y, (float)VIEW_W, (float)fadeH);
					}
				} else {
					apdat_.resBattle_.seb[13].DrawFrame(g, (float)(VIEW_X + VIEW_W / 2), (float)(VIEW_Y + fadeH / 2), apdat_.resBattle_.img, 0, -1);
					apdat_.DrawSebScale2(g, (float)(VIEW_X + VIEW_W / 2), (float)(VIEW_Y + fadeH / 2), apdat_.resBattle_.seb[13], 0, zoom, null, null, null);
					int holeLeft = VIEW_X + VIEW_W / 2 - holeSize / 2;
					int holeRight = VIEW_X + VIEW_W / 2 + holeSize / 2;
					int holeTop = VIEW_Y + fadeH / 2 - holeSize / 2;
					int holeBottom = VIEW_Y + fadeH / 2 + holeSize / 2;
					g.SetColor(0, 0, 0);
					if (holeTop > 0) {
						g.FillRect((float)VIEW_X, (float)VIEW_Y, (float)VIEW_W, (float)holeTop);
					}
					if (holeBottom < fadeH) {
						g.FillRect((float)VIEW_X, (float)holeBottom, (float)VIEW_W, (float)(fadeH - holeBottom));
					}
					if (holeLeft > 0) {
						g.FillRect((float)VIEW_X, (float)holeTop, (float)holeLeft, (float)holeBottom);
					}
					if (holeRight < VIEW_W) {
						g.FillRect((float)holeRight, (float)holeTop, (float)(VIEW_W - holeRight), (float)holeBottom);
					}
				}
			} else if (state_ == 5) {
				// Clear banner: the white veil rises to 128 over 16 frames, holds, then falls from
				// frame 48 to 64, which is when _update leaves state 5.
				int whiteAlpha = 0;
				if (frame_ < 16) {
					whiteAlpha = Graph.Easing(0, 128, 16, frame_, 0);
				} else {
					whiteAlpha = 128;
				}
				if (frame_ >= 48) {
					whiteAlpha = Graph.Easing(128, 0, 16, frame_ - 48, 0);
				}
				int fadeH = VIEW_H + 2;
				if (whiteAlpha > 0) {
					if (whiteAlpha != 255) {
						g.SetRenderMode(1, whiteAlpha, 255 - whiteAlpha);
					}
					g.SetColor(main.AppData.COLOR_WHITE);
					g.FillRect((float)VIEW_X, (float)VIEW_Y, (float)VIEW_W, (float)fadeH);
					if (whiteAlpha != 255) {
						g.SetRenderMode(0, 255, 0);
					}
				}
				int centerX = VIEW_X + VIEW_W / 2;
				int centerY = VIEW_Y + fadeH / 2;
				// The banner drops in from 100 px above over 16 frames, then bobs by (frame − 16)
				// / 4 % 12. Example: frame 40 gives 6, so +6 px; frame 60 gives 11, so +1 px.
				if (frame_ < 16) {
					centerY = Graph.Easing(VIEW_Y - 100, centerY, 16, frame_, 80);
				} else {
					int bounce = (frame_ - 16) / 4 % 12;
					if (bounce < 6) {
						centerY += bounce;
					} else {
						centerY += 6 - (bounce - 6);
					}
				}
				int alpha = 255;
				if (frame_ >= 48) {
					alpha = Graph.Easing(255, 0, 16, frame_ - 48, 0);
				}
				if (alpha != 255) {
					g.SetRenderMode(1, alpha, 255 - alpha);
				}
				apdat_.resBattle_.seb[28].DrawFrame(g, (float)centerX, (float)centerY, apdat_.resBattle_.img, 0, -1);
				main.AppData.DrawStringBold(g, LT("CLEAR!"), (float)centerX, (float)centerY, main.AppData.COLOR_WHITE, Graphics.GetColorOfRGB(255, 156, 0), 34, 36);
				// Two spark animations start at frames 16 and 28 and stop after one pass of seb
				// 29.
				if (frame_ >= 16) {
					int sparkFrame = frame_ - 16;
					if (sparkFrame < apdat_.resBattle_.seb[29].GetMaxFrame()) {
						apdat_.resBattle_.seb[29].DrawFrame(g, (float)(centerX + 120 - 28), (float)(VIEW_Y + fadeH / 2 - 50), apdat_.resBattle_.img, sparkFrame, -1);
					}
				}
				if (frame_ >= 28) {
					int sparkFrame2 = frame_ - 16 - 12;
					if (sparkFrame2 < apdat_.resBattle_.seb[29].GetMaxFrame()) {
						apdat_.resBattle_.seb[29].DrawFrame(g, (float)(centerX - 120 + 28), (float)(VIEW_Y + fadeH / 2 + 50), apdat_.resBattle_.img, sparkFrame2, -1);
					}
				}
				if (alpha != 255) {
					g.SetRenderMode(0, 255, 0);
				}
			} else if (state_ == 6) {
				// Boss intro with t = frame − 20. Before t 0 the banner fades to 128 at zoom 200
				// over full black. For t 0–11 it shrinks to 100 and becomes opaque, for t 12–27
				// the black fades out, and from t 28 the banner fades, ending with state 6 at
				// frame 64.
				int blackAlpha = 255;
				int zoom = 200;
				int alpha = 128;
				int t = frame_ - 20;
				if (t < 0) {
					alpha = Graph.Easing(0, 128, 20, frame_, 0);
				} else if (t < 12) {
					zoom = Graph.Easing(200, 100, 12, t, 0);
					alpha = Graph.Easing(128, 255, 12, t, 0);
				} else if (t < 28) {
					int fadeFrame = t - 12;
					blackAlpha = Graph.Easing(255, 0, 16, fadeFrame, 0);
					zoom = 100;
					alpha = 255;
				} else {
					int fadeFrame = t - 12 - 16;
					blackAlpha = 0;
					zoom = 100;
					alpha = Graph.Easing(255, 0, 16, fadeFrame, 0);
				}
				int fadeH = VIEW_H + 2;
				if (blackAlpha > 0) {
					if (blackAlpha != 255) {
						g.SetRenderMode(1, blackAlpha, 255 - blackAlpha);
					}
					g.SetColor(0, 0, 0);
					g.FillRect((float)VIEW_X, (float)VIEW_Y, (float)VIEW_W, (float)fadeH);
					if (blackAlpha != 255) {
						g.SetRenderMode(0, 255, 0);
					}
				}
				if (alpha > 0) {
					if (alpha != 255) {
						g.SetRenderMode(1, alpha, 255 - alpha);
					}
					apdat_.DrawSebScale2(g, (float)(VIEW_X + VIEW_W / 2), (float)(VIEW_Y + fadeH / 2), apdat_.resBattle_.seb[15], 0, zoom, null, null, null);
					main.AppData.DrawStringBold(g, LT("Boss!"), (float)(VIEW_X + VIEW_W / 2), (float)(VIEW_Y + fadeH / 2), main.AppData.COLOR_WHITE, Graphics.GetColorOfRGB(206, 0, 0), 34, 36 * zoom / 100);
					if (alpha != 255) {
						g.SetRenderMode(0, 255, 0);
					}
				}
			} else if (continueState_) {
				int alpha = Graph.Easing(0, 76, 12, frame_, 0);
				g.SetRenderMode(1, alpha, 255 - alpha);
				g.SetColor(main.AppData.COLOR_BLACK);
				g.FillRect((float)VIEW_X, (float)VIEW_Y, (float)VIEW_W, (float)VIEW_H);
				g.SetRenderMode(0, 255, 0);
				int boxH = 100;
				int boxW = VIEW_W;
				int boxY = (VIEW_H - boxH) / 2;
				int shownFrame = frame_;
				if (page_ != 0) {
					shownFrame = 12;
				}
				alpha = Graph.Easing(5, 153, 12, frame_, 0);
				g.SetRenderMode(1, alpha, 255 - alpha);
				g.SetColor(main.AppData.COLOR_BLACK);
				g.FillRect((float)VIEW_X, (float)boxY, (float)boxW, (float)boxH);
				g.SetRenderMode(0, 255, 0);
				// Page 0 fades in the message and slides it down 10 px. From frame 12 the advance
				// arrow and the dialog touch appear.
				if (page_ == 0) {
					int textAlpha = Graph.Easing(5, 255, 12, frame_, 0);
					int textY = boxY + boxH / 2 + Graph.Easing(-10, 0, 12, frame_, 0);
					if (textAlpha != 255) {
						g.SetRenderMode(1, textAlpha, 255 - textAlpha);
					}
					g.SetColor(main.AppData.COLOR_WHITE);
					g.DrawString(LT("力尽きた・・・"), (float)(VIEW_W / 2), (float)textY, 34);
					if (textAlpha != 255) {
						g.SetRenderMode(0, 255, 0);
					}
					if (shownFrame >= 12) {
						apdat_.resCom_.seb[8].Draw(g, (float)(VIEW_X + boxW - 8), (float)(boxY + boxH - 5), apdat_.resCom_.img, -1);
						GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD);
					}
				} else if (page_ == 1) {
					// Page 1 shows the remaining-continue count only for types other than 2. The
					// price of 200 is drawn next to the medal count, which switches to number set
					// 22 when medals are below 200.
					g.SetColor(main.AppData.COLOR_WHITE);
					if (apdat_.battle_.data_.GetQuestGroupData().type_ == 2) {
						g.DrawString(LT("チケットを使って復活しますか？"), (float)(VIEW_W / 2), (float)(boxY + 11), 2);
					} else {
						g.DrawString(LT("チケットを使って復活しますか？"), (float)(VIEW_W / 2), (float)(boxY + 3), 2);
						g.SetColor(main.AppData.COLOR_RED);
						g.DrawString(StringUtil.Replace(LT("あと<0>回可能です"), JString.ValueOf(apdat_.battle_.continueNum_)), (float)(VIEW_W / 2), (float)(boxY + 17), 2);
					}
					int[] box = apdat_.DrawBox2UVWH(g, VIEW_X + (boxW - 155) / 2, boxY + 31, 155, 30, 0);
					int numSeb = 21;
					apdat_.resNum_.seb[numSeb].DrawFrame(g, (float)(box[0] + 74), (float)(box[1] + 11), apdat_.resNum_.img, 20, -1);
					apdat_.DrawNumConnmaImage(g, numSeb, string.Empty, 200L, string.Empty, box[0] + 83, box[1] + 11, 0, 17);
					if (apdat_.GetMedal() < 200) {
						numSeb = 22;
					}
					apdat_.DrawNumTicketImage(g, numSeb, string.Empty, apdat_.GetMedal(), string.Empty, box[0] + 72, box[1] + 11, 0, 20);
					short[] boundingRect = apdat_.resInterface_.seb[14].GetBoundingRect(1);
					int buttonX = VIEW_X + (VIEW_W - 240) / 2 + 15;
					int buttonY = boxY + 69;
					// For type 2 with too few medals, "yes" is dimmed and gets no touch. Other
					// types keep it touchable, and _update sends a short player to billing.
					if (apdat_.battle_.data_.GetQuestGroupData().type_ == 2 && apdat_.GetMedal() < 200) {
						g.SetRenderMode(0, 128, 127);
					}
					apdat_.resInterface_.seb[14].DrawFrame(g, (float)buttonX, (float)buttonY, apdat_.resInterface_.img, 1, -1);
					TextLayout.Draw(g, LT("はい"), (float)buttonX, (float)buttonY, (float)boundingRect[2], (float)boundingRect[3], main.AppData.COLOR_WHITE, 1, 34);
					if (apdat_.battle_.data_.GetQuestGroupData().type_ == 2 && apdat_.GetMedal() < 200) {
						g.SetRenderMode(0, 255, 0);
					} else {
						GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, buttonX, buttonY, (int)boundingRect[2], (int)boundingRect[3], 131172, TouchOption.Create().Margin(0, 0, 0, 0));
					}
					buttonX = VIEW_X + (VIEW_W - 240) / 2 + 145;
					apdat_.resInterface_.seb[14].DrawFrame(g, (float)buttonX, (float)buttonY, apdat_.resInterface_.img, 1, -1);
					TextLayout.Draw(g, LT("いいえ"), (float)buttonX, (float)buttonY, (float)boundingRect[2], (float)boundingRect[3], main.AppData.COLOR_WHITE, 1, 34);
					GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, buttonX, buttonY, (int)boundingRect[2], (int)boundingRect[3], 131173, TouchOption.Create().Margin(0, 0, 0, 0));
					// The shop button is dimmed and untouchable for quest group type 2.
					if (apdat_.battle_.data_.GetQuestGroupData().type_ == 2) {
						g.SetRenderMode(0, 128, 127);
					}
					boundingRect = apdat_.resInterface_.seb[14].GetBoundingRect(0);
					buttonX = VIEW_X + (VIEW_W - (int)boundingRect[2]) / 2;
					buttonY = boxY + boxH + 8;
					apdat_.resInterface_.seb[14].DrawFrame(g, (float)buttonX, (float)buttonY, apdat_.resInterface_.img, 0, -1);
					TextLayout.Draw(g, LT("ﾁｹｯﾄﾁｮｯﾌﾟへ買いに行く"), (float)buttonX, (float)buttonY, (float)boundingRect[2], (float)boundingRect[3], main.AppData.COLOR_WHITE, 1, 34);
					if (apdat_.battle_.data_.GetQuestGroupData().type_ == 2) {
						g.SetRenderMode(0, 255, 0);
					} else {
						GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, buttonX, buttonY, (int)boundingRect[2], (int)boundingRect[3], 131272, TouchOption.Create().Margin(0, 0, 0, 0));
					}
				}
			}
			errFunc_ = -1;
			errLine_ = -1;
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
		/// Clears the low 16 bits so any value in a family maps to one field. Example: 131172 &amp;
		/// −65536 = 131072, which reads select_. Unlisted families go to the base.
		/// </summary>
		public override int GetTouchValue(int type, int index)
		{
			type &= -65536;
			switch (type) {
			case 1179648:
				return mode_;
			case 131072:
				return select_;
			case 851968:
				return (int)menuCommand_;
			default:
				return base.GetTouchValue(type, index);
			}
		}

		/// <summary>
		/// Same type mapping as GetTouchValue. Writing family 1179648 switches between camera (0)
		/// and pad input in _draw.
		/// </summary>
		public override void SetTouchValue(int type, int value)
		{
			type &= -65536;
			switch (type) {
			case 1179648:
				mode_ = value;
				break;
			case 131072:
				select_ = value;
				break;
			case 851968:
				menuCommand_ = (SoftLabel.SOFT)value;
				break;
			default:
				base.SetTouchValue(type, value);
				break;
			}
		}

		/// <summary>
		/// Camera (18) and pad (56) touches are passed on and consumed. A tap (type 5) on component
		/// 39 selects the human whose index is in the low 16 bits. Consumed events return false and
		/// leave errFunc_ at 10.
		/// </summary>
		public override bool OnTouchEvent(bririlin.unity.surface.TouchEvent e)
		{
			base.OnTouchEvent(e);
			errFunc_ = 10;
			errLine_ = 0;
			if (e.component.id == 18) {
				OnTouchCamera(e.type, e.component.value, e);
				return false;
			}
			if (e.component.id == 56) {
				OnTouchPad(e.type, e.component.value, e);
				return false;
			}
			if (e.component.id == 39) {
				errLine_ = 12;
				if (e.type == 5) {
					int humanIndex = e.component.value & 65535;
					if (humanIndex < apdat_.humans_.Size()) {
						game.Human human = apdat_.humans_.ElementAt(humanIndex);
						// A new human becomes focus_: the touch effect follows it, the camera
						// centre is saved in slots 4/5, and StartCatch begins. Tapping the current
						// focus again sends a key click, which _update turns into an attack order
						// because focus_ is set.
						if (human != focus_) {
							focus_ = human;
							focusWait_ = 6;
							trackingFocus_ = false;
							surface.TouchEffect touchEffect = view_.AddEffect(2, 0, 0, -1, null);
							touchEffect.arg_ = focus_;
							apdat_.save_.ints[4] = (SecureInt)(camX_ + GetGameWidth() / 2);
							apdat_.save_.ints[5] = (SecureInt)(camY_ + GetGameHeight() / 2);
							StartCatch(focus_, false);
						} else {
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
		/// A tap within 3 of a human focuses it with no wait and clicks immediately, so _update
		/// orders the attack on the next key pulse.
		/// </summary>
		protected override bool TouchGameObject(int touchX, int touchY)
		{
			game.Human human = GetHuman(touchX, touchY, 3);
			if (human != null) {
				focus_ = human;
				focusWait_ = 0;
				canvas_.KeyClick(1048576);
				return true;
			}
			return false;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Draws the player's portrait, HP/SP gauges with numbers, elements, status, effect icons,
		/// the reward count, party rows and the target window. All positions are relative to baseY
		/// = VIEW_H − 42.
		/// </summary>
		public void DrawHpGauge(Graphics g)
		{
			int baseY = VIEW_H - 42;
			apdat_.resBattle_.seb[19].DrawFrame(g, 0f, (float)VIEW_H, apdat_.resBattle_.img, 0, -1);
			game.Human myHuman = apdat_.GetMyHuman();
			apdat_.resBattle_.seb[48].DrawFrame(g, 0f, (float)baseY, apdat_.resBattle_.img, 0, -1);
			g.ClipRect((float)VIEW_X, (float)VIEW_Y, (float)VIEW_W, (float)(baseY - 13), true);
			myHuman.DrawHuman(g, 24f, (float)(baseY + 5), 14, 0, 200, true, null);
			g.PopClip();
			int[] sprite = apdat_.resBattle_.seb[2].GetSprite(0, 1);
			int value = myHuman.GetDrawHp();
			int maxValue = myHuman.GetHpMax();
			// The fill width is the sprite width times current over max. Example: width 80 at
			// 30/120 HP gives 20 px.
			int gaugeW = sprite[4] * value / maxValue;
			int gaugeX = 57;
			int gaugeY = baseY - 33;
			apdat_.resBattle_.seb[2].DrawFrame(g, (float)gaugeX, (float)gaugeY, apdat_.resBattle_.img, 0, 0);
			int hpPercent = apdat_.GetMyHuman().GetHpPercent();
			// The same blink timing as the screen vignette, drawn as a yellow flash behind the HP
			// fill while HP is positive.
			if (hpPercent <= 50 && apdat_.GetMyHuman().GetHp() > 0) {
				int period = 16;
				int blinkLength = 6;
				if (hpPercent >= 30) {
					period = 32;
					blinkLength = 12;
				}
				int phase = update_ % period;
				int alpha = 0;
				if (phase < blinkLength / 2) {
					alpha = Graph.Easing(0, 255, blinkLength / 2, phase, 0);
				} else if (phase < blinkLength) {
					alpha = Graph.Easing(255, 0, blinkLength / 2, phase - blinkLength / 2, 0);
				}
				if (alpha != 0) {
					g.SetRenderMode(1, alpha, 255 - alpha);
					g.SetColor(main.AppData.COLOR_LIGHT_YELLOW);
					g.FillRect((float)(gaugeX + sprite[6]), (float)(gaugeY + sprite[7]), (float)sprite[4], (float)sprite[5]);
					g.SetRenderMode(0, 255, 0);
				}
			}
			// Frame 0 of the gauge is drawn whole, frame 1 only inside a clip the width of the
			// fill, and frame 2 on top.
			g.ClipRect((float)(gaugeX + sprite[6]), (float)(gaugeY + sprite[7]), (float)gaugeW, (float)sprite[5], true);
			apdat_.resBattle_.seb[2].DrawFrame(g, (float)gaugeX, (float)gaugeY, apdat_.resBattle_.img, 0, 1);
			g.PopClip();
			apdat_.resBattle_.seb[2].DrawFrame(g, (float)gaugeX, (float)gaugeY, apdat_.resBattle_.img, 0, 2);
			int numX = 0;
			// Numbers are chained from x 122: the max value, a separator (frame 20) at the
			// returned x − 6, then the current value placed from the separator's position.
			numX = apdat_.DrawNumImage(g, 36, string.Empty, maxValue, string.Empty, 122, gaugeY + 6, 0, 4);
			apdat_.resNum_.seb[36].DrawFrame(g, (float)(numX - 6), (float)(gaugeY + 6), apdat_.resNum_.img, 20, -1);
			numX = apdat_.DrawNumImage(g, 36, string.Empty, value, string.Empty, numX - 6, gaugeY + 6, 0, 4);
			sprite = apdat_.resBattle_.seb[4].GetSprite(0, 1);
			value = myHuman.GetDrawSp();
			maxValue = myHuman.GetSpMax();
			gaugeW = sprite[4] * value / maxValue;
			gaugeX = 57;
			gaugeY = baseY - 17;
			apdat_.resBattle_.seb[4].DrawFrame(g, (float)gaugeX, (float)gaugeY, apdat_.resBattle_.img, 0, 0);
			g.ClipRect((float)(gaugeX + sprite[6]), (float)(gaugeY + sprite[7]), (float)gaugeW, (float)sprite[5], true);
			apdat_.resBattle_.seb[4].DrawFrame(g, (float)gaugeX, (float)gaugeY, apdat_.resBattle_.img, 0, 1);
			g.PopClip();
			apdat_.resBattle_.seb[4].DrawFrame(g, (float)gaugeX, (float)gaugeY, apdat_.resBattle_.img, 0, 2);
			numX = apdat_.DrawNumImage(g, 36, string.Empty, maxValue, string.Empty, 122, gaugeY + 6, 0, 4);
			apdat_.resNum_.seb[36].DrawFrame(g, (float)(numX - 6), (float)(gaugeY + 6), apdat_.resNum_.img, 20, -1);
			numX = apdat_.DrawNumImage(g, 36, string.Empty, value, string.Empty, numX - 6, gaugeY + 6, 0, 4);
			apdat_.resBattle_.seb[50].DrawFrame(g, 2f, (float)(baseY - 11), apdat_.resBattle_.img, 0, -1);
			apdat_.resBattle_.seb[50].DrawFrame(g, 27f, (float)(baseY - 11), apdat_.resBattle_.img, 1, -1);
			apdat_.resCom_.seb[236].DrawFrame(g, 12f, (float)(baseY - 11), apdat_.resCom_.img, myHuman.GetKougekiZokusei(), -1);
			apdat_.resCom_.seb[236].DrawFrame(g, 37f, (float)(baseY - 11), apdat_.resCom_.img, myHuman.GetBougyoZokusei(), -1);
			myHuman.DrawJyoutaiIjyou(g, 50, baseY - 50, 200);
			// Icons show whether any active battle bonus has effect types 31 and/or 32. The shared
			// base icon plus one or both markers are drawn.
			bool hasKouka31 = false;
			bool hasKouka32 = false;
			for (int i = 0; i < myHuman.battleParamBonus_.Size(); i++) {
				int[] bonus = myHuman.battleParamBonus_.ElementAt(i);
				data.SkillData skillData = apdat_.skillData_[(int)bonus[0]];
				if (skillData.CheckKoukaType(myHuman, 31)) {
					hasKouka31 = true;
				}
				if (skillData.CheckKoukaType(myHuman, 32)) {
					hasKouka32 = true;
				}
			}
			if (hasKouka31 || hasKouka32) {
				if (hasKouka31 && hasKouka32) {
					apdat_.resCom_.seb[123].DrawFrame(g, 94f, (float)(baseY - 54), apdat_.resCom_.img, 0, -1);
					apdat_.resBattle_.seb[50].DrawFrame(g, 107f, (float)(baseY - 54 + 4), apdat_.resBattle_.img, 0, -1);
					apdat_.resBattle_.seb[50].DrawFrame(g, 118f, (float)(baseY - 54 + 4), apdat_.resBattle_.img, 1, -1);
				} else if (hasKouka31) {
					apdat_.resCom_.seb[123].DrawFrame(g, 94f, (float)(baseY - 54), apdat_.resCom_.img, 0, -1);
					apdat_.resBattle_.seb[50].DrawFrame(g, 107f, (float)(baseY - 54 + 4), apdat_.resBattle_.img, 0, -1);
				} else if (hasKouka32) {
					apdat_.resCom_.seb[123].DrawFrame(g, 94f, (float)(baseY - 54), apdat_.resCom_.img, 0, -1);
					apdat_.resBattle_.seb[50].DrawFrame(g, 107f, (float)(baseY - 54 + 4), apdat_.resBattle_.img, 1, -1);
				}
			}
			// Counts only type 1 rewards collected in this battle.
			int rewardCount = 0;
			for (int j = 0; j < apdat_.battle_.rewards_.Size(); j++) {
				game.Reward reward = apdat_.battle_.rewards_.ElementAt(j);
				if (reward.type_ == 1) {
					rewardCount++;
				}
			}
			apdat_.resCom_.seb[208].DrawFrame(g, 150f, (float)(baseY - 1), apdat_.resCom_.img, 0, -1);
			apdat_.DrawNumImage(g, 20, main.AppData.NUM_MUL, (long)rewardCount, main.AppData.NUM_KO, 158, baseY - 2, 0, 65);
			// Party rows stack upward 27 px at a time from baseY − 85. Residents from index 1 come
			// first, then the player's visible pets, then those residents' visible pets.
			int rowY = baseY - 85;
			int rowH = 27;
			java.util.Vector<game.Human> members = new java.util.Vector<game.Human>();
			java.util.Vector<game.Human> battleResidentList = apdat_.GetBattleResidentList();
			for (int k = 1; k < battleResidentList.Size(); k++) {
				game.Human resident = battleResidentList.ElementAt(k);
				members.AddElement(resident);
			}
			for (int l = 0; l < myHuman.pets_.Size(); l++) {
				game.Human pet = myHuman.pets_.ElementAt(l);
				if (!pet.Visible()) {
					continue;
				}
				members.AddElement(pet);
			}
			for (int m = 1; m < battleResidentList.Size(); m++) {
				game.Human resident = battleResidentList.ElementAt(m);
				for (int n = 0; n < resident.pets_.Size(); n++) {
					game.Human pet = resident.pets_.ElementAt(n);
					if (!pet.Visible()) {
						continue;
					}
					members.AddElement(pet);
				}
			}
			for (int index = 0; index < members.Size(); index++) {
				game.Human member = members.ElementAt(index);
				// Members at 0 HP are drawn dimmed in a different pose, and their status is
				// skipped. The render mode is restored after their SP gauge.
				if (member.GetHp() <= 0) {
					g.SetRenderMode(0, 128, 127);
				}
				int iconX = 2;
				apdat_.resBattle_.seb[1].DrawFrame(g, (float)iconX, (float)rowY, apdat_.resBattle_.img, 0, -1);
				g.ClipRect(0f, 0f, (float)VIEW_W, (float)(rowY + 17), true);
				int ty = 10;
				if (member.GetHp() <= 0) {
					ty = 22;
				}
				member.Draw(g, iconX + 8, rowY + 17 + member.GetCharacter().hpBarOffY_, ty, 0, null);
				g.PopClip();
				sprite = apdat_.resBattle_.seb[3].GetSprite(0, 1);
				value = member.GetDrawHp();
				maxValue = member.GetHpMax();
				gaugeW = sprite[4] * value / maxValue;
				gaugeX = iconX + 14;
				gaugeY = rowY + 3;
				apdat_.resBattle_.seb[3].DrawFrame(g, (float)gaugeX, (float)gaugeY, apdat_.resBattle_.img, 0, 0);
				hpPercent = member.GetHpPercent();
				if (hpPercent <= 50 && member.GetHp() > 0) {
					int period = 16;
					int blinkLength = 6;
					if (hpPercent >= 30) {
						period = 32;
						blinkLength = 12;
					}
					int phase = update_ % period;
					int alpha = 0;
					if (phase < blinkLength / 2) {
						alpha = Graph.Easing(0, 255, blinkLength / 2, phase, 0);
					} else if (phase < blinkLength) {
						alpha = Graph.Easing(255, 0, blinkLength / 2, phase - blinkLength / 2, 0);
					}
					if (alpha != 0) {
						g.SetRenderMode(1, alpha, 255 - alpha);
						g.SetColor(main.AppData.COLOR_LIGHT_YELLOW);
						g.FillRect((float)(gaugeX + sprite[6]), (float)(gaugeY + sprite[7]), (float)sprite[4], (float)sprite[5]);
						g.SetRenderMode(0, 255, 0);
					}
				}
				g.ClipRect((float)(gaugeX + sprite[6]), (float)(gaugeY + sprite[7]), (float)gaugeW, (float)sprite[5], true);
				apdat_.resBattle_.seb[3].DrawFrame(g, (float)gaugeX, (float)gaugeY, apdat_.resBattle_.img, 0, 1);
				g.PopClip();
				sprite = apdat_.resBattle_.seb[5].GetSprite(0, 1);
				value = member.GetDrawSp();
				maxValue = member.GetSpMax();
				gaugeW = sprite[4] * value / maxValue;
				gaugeX = iconX + 14;
				gaugeY = rowY + 10;
				apdat_.resBattle_.seb[5].DrawFrame(g, (float)gaugeX, (float)gaugeY, apdat_.resBattle_.img, 0, 0);
				g.PushImageClip((float)(gaugeX + sprite[6]), (float)(gaugeY + sprite[7]), (float)gaugeW, (float)sprite[5]);
				apdat_.resBattle_.seb[5].DrawFrame(g, (float)gaugeX, (float)gaugeY, apdat_.resBattle_.img, 0, 1);
				g.PopImageClip();
				if (member.GetHp() <= 0) {
					g.SetRenderMode(0, 255, 0);
				}
				if (member.GetHp() > 0) {
					member.DrawJyoutaiIjyou(g, 55, rowY + 2, 100);
				}
				rowY -= rowH;
			}
			// The target window shows the target's portrait, attack and weak elements, and either
			// the boss mark or its level.
			if (myHuman.kougeki_target_ != null) {
				apdat_.resBattle_.seb[49].DrawFrame(g, (float)VIEW_W, 0f, apdat_.resBattle_.img, 0, -1);
				g.ClipRect(0f, 0f, (float)VIEW_W, 37f, true);
				myHuman.kougeki_target_.GetCharacter().Draw(g, VIEW_W - 24, 28 + myHuman.kougeki_target_.GetCharacter().targetWindowOffY_, 10, 0, myHuman.kougeki_target_.GetCharacter().GetScale(), false);
				g.PopClip();
				apdat_.resCom_.seb[236].DrawFrame(g, (float)(VIEW_W - 41), 42f, apdat_.resCom_.img, myHuman.kougeki_target_.GetKougekiZokusei(), -1);
				apdat_.resCom_.seb[236].DrawFrame(g, (float)(VIEW_W - 16), 42f, apdat_.resCom_.img, myHuman.kougeki_target_.GetJakutenZokusei(), -1);
				if (myHuman.kougeki_target_ == apdat_.battle_.GetBossHuman()) {
					apdat_.resCom_.seb[198].DrawFrame(g, (float)(VIEW_W - 24), 28f, apdat_.resCom_.img, 0, -1);
				} else {
					apdat_.DrawLevelMini(g, myHuman.kougeki_target_.GetPetLevel(), -1, VIEW_W - 24, 28, 2, update_);
				}
				myHuman.kougeki_target_.DrawJyoutaiIjyou(g, VIEW_W - 40, 2, 100);
				// The debug text needs debug button mode 1, a visible pad, DEBUG without PTW, and
				// no pause.
				if (surface.GamePad.debugButtonMode_ == 1 && !surface.GamePad.GetInstance().hide_ && cfg.MyConfig.DEBUG && !cfg.MyConfig.PTW && !formMan_.IsPause()) {
					g.PushFont(6);
					g.SetColor(main.AppData.COLOR_RED);
					g.DrawString((long)myHuman.kougeki_target_.state_, (float)(VIEW_W - 100), 28f);
					for (int param = 0; param < 6; param++) {
						g.DrawString(data.Character.PARAM_NAME[param] + ":" + myHuman.kougeki_target_.GetParam(param, true), (float)(VIEW_W - 100), (float)(34 + param * 6));
					}
					g.DrawString(myHuman.kougeki_target_.GetTsuyoiSeikaku().name_, (float)(VIEW_W - 100), 70f);
					g.DrawString(data.TokutyouData.NERAUTEKI_NAME[myHuman.kougeki_target_.GetTsuyoiSeikaku().nerauteki_], (float)(VIEW_W - 100), 76f);
					g.DrawString(string.Concat(new object[]{ myHuman.kougeki_target_.seikakuX_, ",", myHuman.kougeki_target_.seikakuY_ }), (float)(VIEW_W - 100), 82f);
					g.DrawString(string.Concat(new object[]{ myHuman.kougeki_target_.GetHp(), ",", myHuman.kougeki_target_.GetHpMax() }), (float)(VIEW_W - 100), 88f);
					g.PopFont();
				}
			}
			g.SetColor(main.AppData.COLOR_RED);
			if (apdat_.battle_.escape_) {
				g.DrawString(LT("逃走中"), (float)(VIEW_W / 2), (float)(VIEW_H / 2), 2);
			}
		}

		/// <summary>
		/// Draws five shortcut cells 36 px apart from x 31, which assumes at least five entries in
		/// the command array. The left button touch 137072 becomes select_ 6000 and flips the frame
		/// chosen by save slot 31.
		/// </summary>
		public void DrawShortcut(Graphics g)
		{
			game.Human myHuman = apdat_.GetMyHuman();
			int baseY = VIEW_H - 42;
			apdat_.resBattle_.seb[19].DrawFrame(g, 0f, (float)VIEW_H, apdat_.resBattle_.img, 0, -1);
			if ((int)apdat_.save_.ints[31] == 0) {
				apdat_.resInterface_.seb[9].DrawFrame(g, 16f, (float)(baseY + 21), apdat_.resInterface_.img, 0, -1);
			} else {
				apdat_.resInterface_.seb[9].DrawFrame(g, 16f, (float)(baseY + 21), apdat_.resInterface_.img, 1, -1);
			}
			GameView.AddTouch(g, MyFormEditor.Key.STATE.DLGCMD, 0, baseY, 31, 42, 137072, TouchOption.Create(4).Margin(0, 0, 0, 0));
			ShortcutCommand[] shortcuts = myHuman.GetShortutCommand();
			int cellW = 36;
			int cellH = 36;
			for (int i = 0; i < 5; i++) {
				int cellX = 31 + i * cellW;
				int cellY = baseY + 3;
				if (shortcuts[i] != null) {
					ShortcutCommand command = shortcuts[i];
					bool enabled = true;
					bool touchable = true;
					game.Human pet = null;
					bool petAway = false;
					bool guide = false;
					int[] activeBonus = null;
					// A skill is disabled when it cannot be equipped, costs more SP than shown, or
					// bonus 12 is active. While its own bonus is running it shows as enabled but
					// cannot be touched.
					if (command.type_ == 0) {
						if (!myHuman.IsEquipSkillOK(command.GetSkillData())) {
							enabled = false;
						}
						if (myHuman.GetDrawSp() < command.GetSkillData().GetSp(myHuman, true)) {
							enabled = false;
						}
						if (myHuman.GetBattleParamBonus(12) != null) {
							enabled = false;
						}
						if (apdat_.yuudouTextData_[10].state_ == 1) {
							guide = true;
						}
						if (!enabled) {
							touchable = false;
						}
						for (int j = 0; j < myHuman.battleParamBonus_.Size(); j++) {
							int[] bonus = myHuman.battleParamBonus_.ElementAt(j);
							data.SkillData skillData = apdat_.skillData_[(int)bonus[0]];
							if (skillData == command.GetSkillData()) {
								activeBonus = bonus;
								break;
							}
						}
						if (activeBonus != null) {
							enabled = true;
							touchable = false;
						}
					} else {
						// Items 14 and 15 are tied to the first and second pet and are disabled
						// when that pet is missing. Pets in state 28/29 block touching, and a
						// visible pet at 0 HP disables the cell.
						if (command.GetItemData().id_ == 14 || command.GetItemData().id_ == 15) {
							if (command.GetItemData().id_ == 14 && myHuman.pets_.Size() <= 0) {
								enabled = false;
							}
							if (command.GetItemData().id_ == 15 && myHuman.pets_.Size() <= 1) {
								enabled = false;
							}
							if (command.GetItemData().id_ == 14 && myHuman.pets_.Size() > 0 || command.GetItemData().id_ == 15 && myHuman.pets_.Size() > 1) {
								game.Human petHuman;
								if (command.GetItemData().id_ == 14) {
									petHuman = myHuman.pets_.ElementAt(0);
								} else {
									petHuman = myHuman.pets_.ElementAt(1);
								}
								if (petHuman.state_ == 28 || petHuman.state_ == 29) {
									pet = petHuman;
									if (pet.GetHp() <= 0) {
										enabled = false;
									}
									touchable = false;
								} else if (petHuman.Visible()) {
									pet = petHuman;
									if (pet.GetHp() <= 0) {
										enabled = false;
										touchable = false;
									}
								} else if (petHuman.GetHp() > 0) {
									petAway = true;
								} else {
									petAway = false;
									enabled = false;
									touchable = false;
								}
							}
						} else if (command.GetItemData().type_ == 0 && command.GetItemData().GetStock() <= 0) {
							enabled = false;
						}
						if (apdat_.yuudouTextData_[11].state_ == 1 && command.GetItemData().id_ == 0) {
							guide = true;
						}
						if (!enabled) {
							touchable = false;
						}
						for (int k = 0; k < myHuman.battleParamBonus_.Size(); k++) {
							int[] bonus = myHuman.battleParamBonus_.ElementAt(k);
							data.SkillData skillData = apdat_.skillData_[(int)bonus[0]];
							if (skillData == command.GetItemData().GetSkillData()) {
								activeBonus = bonus;
								break;
							}
						}
						if (activeBonus != null) {
							enabled = true;
							touchable = false;
						}
					}
					if (!enabled) {
						g.SetRenderMode(0, 128, 127);
					}
					apdat_.resInterface_.seb[105].DrawFrame(g, (float)cellX, (float)cellY, apdat_.resInterface_.img, 0, -1);
					command.Draw(g, cellX, cellY, petAway, true);
					if (pet != null && pet.Visible() && pet.GetHp() > 0) {
						view_.DrawMarkerEffect(g, cellX + 8, cellY + 8, cellW - 16, cellH - 16, update_);
					}
					if (activeBonus != null) {
						command.Draw(g, cellX, cellY, petAway, true);
						data.SkillData activeSkill = apdat_.skillData_[(int)activeBonus[0]];
						int koukaFrame = activeSkill.GetKoukaFrame(myHuman, true);
						if (koukaFrame > 0) {
							int elapsed = (int)activeBonus[1];
							apdat_.DrawGaugeLevel(g, cellX + 3, cellY + 25, elapsed, koukaFrame);
							view_.DrawMarkerEffect(g, cellX + 8, cellY + 8, cellW - 16, cellH - 16, update_);
						}
					}
					if (!enabled) {
						g.SetRenderMode(0, 255, 0);
					}
					if (guide) {
						apdat_.resCom_.seb[41].Draw(g, (float)(cellX + cellW / 2), (float)cellY, apdat_.resCom_.img, -1);
					}
					// Cells are touchable only when usable, in the main state, and while the
					// player's human is not in the down state 23. The touch sends 131072 | (4000 +
					// i), read as select_ 4000 + i.
					if (enabled && touchable && state_ == 0 && myHuman.state_ != 23) {
						GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, cellX, cellY, cellW, cellH, 131072 | 4000 + i, TouchOption.Create(4).Margin(0, 0, 0, 0));
					}
				} else {
					g.SetRenderMode(0, 128, 127);
					apdat_.resInterface_.seb[105].DrawFrame(g, (float)cellX, (float)cellY, apdat_.resInterface_.img, 1, -1);
					g.SetRenderMode(0, 255, 0);
				}
			}
		}

		/// <summary>
		/// A pad click over a lot with a building in the main state keeps the cursor visible for
		/// 100. The click is always forwarded as the 1048576 key pulse.
		/// </summary>
		protected override void OnPadClick()
		{
			if (state_ == 0) {
				game.Map map = map_;
				int[] curCellLocation = GetCurCellLocation();
				int cellX = curCellLocation[0];
				int cellY = curCellLocation[1];
				if (map.CheckLot(cellX, cellY) && map.mapchips_[cellY][cellX].GetBuilding() != null) {
					cursorHideWait_ = 100;
				}
			}
			canvas_.KeyClick(1048576);
		}

		/// <summary>
		/// Blocks event checks during the first 30 main-state updates so the opening effect
		/// finishes first.
		/// </summary>
		protected override bool IsEventCheckOK()
		{
			if (state_ == 0 && frameStartEffect_ < 30) {
				return false;
			}
			return true;
		}
	}
}
