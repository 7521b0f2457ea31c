/*
 * Holds AppData members for build-placement checks, HUD drawing, a table-driven pseudo-random
 * generator, billing and save flag queries, and lookups over owned humans, equips and items. Every
 * drawing method draws frames from the sprite banks in resCom_ and resNum_ at pixel offsets built
 * into the code. The random methods all share the static AppData._seed cursor, so the order of
 * calls decides each result. The human lookups and GetMyHumanList stop scanning humans_ at the
 * first entry whose IsMyChara is false.
 */
using System;
using java.util;
using bririlin.unity.form;
using bririlin.unity.ui;
using bririlin.unity.util;
using cfg;
using system;
using system.friend.ui;

namespace main
{
	public partial class AppData : SaveRecorder
	{
		/// <summary>
		/// Tests every cell of the model's structure_ grid, whose bottom-right cell sits on (xi,
		/// yi), and returns false at the first failing cell. For a 2x2 grid at (5, 7), the cells
		/// checked are (4,6), (5,6), (4,7) and (5,7).
		/// </summary>
		public bool IsBuildPossible(game.Map map, int id, int xi, int yi, int frame, game.Building exclude = null)
		{
			if (!map.CheckSearchLot(xi, yi))
			{
				return false;
			}
			game.MapChip[][] array = map.mapchips_;
			data.ChipModel chipModel = this.chipModels_[id];
			if (chipModel == null)
			{
				return false;
			}
			for (int i = 0; i < chipModel.structure_.Length; i++)
			{
				for (int j = 0; j < chipModel.structure_[i].Length; j++)
				{
					data.ChipModel chipModel2 = null;
					// A -1 entry means that cell uses the placed model itself and not a separate
					// chip model.
					if (chipModel.structure_[i][j] == -1)
					{
						chipModel2 = chipModel;
					}
					else
					{
						chipModel2 = this.chipModels_[chipModel.structure_[i][j]];
					}
					int xi2 = xi - (chipModel.structure_[i].Length - 1) + j;
					int yi2 = yi - (chipModel.structure_.Length - 1) + i;
					if (!map.CheckSearchLot(xi2, yi2))
					{
						return false;
					}
					game.MapChip mapChip = array[yi2][xi2];
					// A chip that has a model but no building rejects placement even when it is
					// owned by exclude.
					if (mapChip.GetModel() != null && mapChip.GetBuilding() == null)
					{
						return false;
					}
					// Cells occupied by exclude skip every rule below, so that building's current
					// footprint counts as free.
					if (exclude == null || exclude != mapChip.GetBuilding())
					{
						// The base model starts as the chip's own model, is replaced by the struct
						// building's model, and falls back to the under-stack top when it is null
						// or when the placed model has flag 2048.
						data.ChipModel chipModel3 = mapChip.GetModel();
						if (mapChip.GetStructBuilding() != null)
						{
							chipModel3 = mapChip.GetStructBuilding().GetModel();
						}
						if (chipModel3 == null || chipModel.Check(2048))
						{
							chipModel3 = mapChip.GetUnderStackTopModel();
						}
						// A model with flag 256 cannot go on a base that also has 256, nor on a
						// chip that already holds a building.
						if (chipModel.Check(256))
						{
							if (chipModel3 != null && chipModel3.Check(256))
							{
								return false;
							}
							if (mapChip.GetBuilding() != null)
							{
								return false;
							}
						}
						if (chipModel3 == null)
						{
							return false;
						}
						// Cells of type 10 need a base of type 3, and all other cells reject type
						// 3 bases.
						if (chipModel2.type_ == 10)
						{
							if (chipModel3.type_ != 3)
							{
								return false;
							}
						}
						else
						{
							if (chipModel3.type_ == 3)
							{
								return false;
							}
							if (chipModel3.Check(262144))
							{
								return false;
							}
							if (chipModel.Check(256))
							{
								if (!chipModel3.Check(2048))
								{
									return false;
								}
								// A flag-256 model may sit on a flag-256 base only if it is at
								// least as wide as that base.
								if (chipModel3.Check(256) && chipModel.GetWidthNum() < chipModel3.GetWidthNum())
								{
									return false;
								}
							}
							if (chipModel.Check(1024) && chipModel3.Check(1024))
							{
								return false;
							}
						}
					}
				}
			}
			return true;
		}

		public void DrawGaugeEXP(Graphics g, int x, int y, int w, int val, int max, bool str_exp = true)
		{
			// When str_exp is set, 13 px are kept on the left for label frame 0, and the bar is
			// drawn after them.
			int num = 13;
			if (!str_exp)
			{
				num = 0;
			}
			if (str_exp)
			{
				this.resCom_.seb[237].DrawFrame(g, (float)x, (float)y, this.resCom_.img, 0, -1);
			}
			this.resCom_.seb[237].DrawFrame(g, (float)(x + num + 1), (float)y, this.resCom_.img, 1, -1);
			this.DrawSebRepeat(g, x + num + 1 + 1, y, this.resCom_.seb[237], 2, w - 2, -1);
			// Fill length scales val into the w-2 inner pixels with integer division. For example,
			// val=101, max=100, w=52 gives 50, and the line below cuts that to 49, so a full bar
			// appears only when val equals max.
			int num2 = val * (w - 2) / max;
			if (val != max && num2 == w - 2)
			{
				num2 = w - 2 - 1;
			}
			this.DrawSebRepeat(g, x + num + 1 + 1, y + 1, this.resCom_.seb[237], 4, num2, -1);
			this.resCom_.seb[237].DrawFrame(g, (float)(x + num + w - 1), (float)y, this.resCom_.img, 3, -1);
		}

		public void DrawGaugeLevel(Graphics g, float x, float y, int val, int max)
		{
			this.resCom_.seb[87].DrawFrame(g, x, y, this.resCom_.img, 0, 0);
			// Entries 4 to 7 of this sprite give the fill width, the fill height and the x/y
			// offset of the clip rectangle below.
			int[] sprite = this.resCom_.seb[87].GetSprite(0, 1);
			int num = sprite[4];
			int num2 = val * num / max;
			if (val != max && num2 == num)
			{
				num2 = num - 1;
			}
			// Clipping frame 1 to num2 pixels shows only part of the fill, and the PopClip that
			// follows must pair with this clip.
			g.ClipRect(x + (float)sprite[6], y + (float)sprite[7], (float)num2, (float)sprite[5], true);
			this.resCom_.seb[87].DrawFrame(g, x, y, this.resCom_.img, 0, 1);
			g.PopClip();
		}

		public int DrawLevelMini(Graphics g, int level, int max, int x, int y, int anchor, int frame = -1)
		{
			// Anchor bits 32 and 64 lift the drawing 4 or 9 px, and bits 4, 1 and 2 choose right,
			// left or centered alignment.
			if (BitUtil.Check(anchor, 32))
			{
				y -= 4;
			}
			else if (BitUtil.Check(anchor, 64))
			{
				y -= 9;
			}
			int num = x;
			if (BitUtil.Check(anchor, 4))
			{
				// For right alignment the number ends at x and the level icon goes to its left,
				// and the returned value is the icon's left edge.
				num = this.DrawNumImage(g, 31, string.Empty, (long)level, string.Empty, x, y, 0, 4);
				this.resCom_.seb[70].DrawFrame(g, (float)(num - 1), (float)(y + 2), this.resCom_.img, 2, -1);
				num -= 1 + this.resCom_.seb[70].GetBoundingRect(2)[2];
			}
			else if (BitUtil.Check(anchor, 1))
			{
				this.resCom_.seb[70].DrawFrame(g, (float)x, (float)(y + 2), this.resCom_.img, 0, -1);
				this.DrawNumImage(g, 31, string.Empty, (long)level, string.Empty, x + 10, y, 0, 1);
			}
			else if (BitUtil.Check(anchor, 2))
			{
				// Centered width is the 10 px icon plus 7 px for each GetFig(level) unit. If
				// GetFig returns 2, the width is 24 and x shifts left by 12.
				int num2 = 10 + GetFig(level) * 7;
				x -= num2 / 2;
				this.resCom_.seb[70].DrawFrame(g, (float)x, (float)(y + 2), this.resCom_.img, 0, -1);
				num = this.DrawNumImage(g, 31, string.Empty, (long)level, string.Empty, x + 10, y, 0, 1);
				num = x;
			}
			// At max level, a marker blinks over the label: with frame counting up, it shows for
			// 10 frames and hides for 10.
			if (level == max && frame != -1 && frame / 10 % 2 == 0)
			{
				int num3 = GetFig(level) * this.resNum_.seb[31].GetBoundingRect(2)[2];
				this.resCom_.seb[121].DrawFrame(g, (float)(num + (this.resCom_.seb[70].GetBoundingRect(2)[2] + num3 + 1) / 2), (float)(y + 1), this.resCom_.img, 1, -1);
			}
			return num;
		}

		public void DrawLevelAto(Graphics g, int level, int levelMax, int nokori, int x, int y, int frame, game.Equip equip = null)
		{
			// The level label is left-aligned at x, the remaining-count block starts 29 px to its
			// right, and the count is right-aligned at x+94.
			this.DrawLevelMini(g, level, levelMax, x, y, 1, frame);
			this.resCom_.seb[237].DrawFrame(g, (float)(x + 29), (float)(y + 2), this.resCom_.img, 0, -1);
			this.resCom_.seb[62].DrawFrame(g, (float)(x + 29 + 14 + 1), (float)y, this.resCom_.img, 0, -1);
			// Frame 13 replaces the remaining count once the equip reaches its
			// GetJyougenKaihouLevel while jyougenkihou_ is unset, or reaches GetLevelMax.
			if (equip != null && equip.GetLevel() >= equip.GetJyougenKaihouLevel() && !equip.jyougenkihou_)
			{
				this.resNum_.seb[20].DrawFrame(g, (float)(x + 94 - 10), (float)y, this.resNum_.img, 13, -1);
			}
			else if (equip != null && equip.GetLevel() >= equip.GetLevelMax())
			{
				this.resNum_.seb[20].DrawFrame(g, (float)(x + 94 - 10), (float)y, this.resNum_.img, 13, -1);
			}
			else
			{
				this.DrawNumImage(g, 26, string.Empty, (long)nokori, string.Empty, x + 94, y + 2, 0, 4);
			}
		}

		/// <summary>
		/// Same layout without the level label, so the count is right-aligned at x+65.
		/// </summary>
		public void DrawLevelAto(Graphics g, int nokori, int x, int y, game.Equip equip = null)
		{
			this.resCom_.seb[237].DrawFrame(g, (float)x, (float)(y + 2), this.resCom_.img, 0, -1);
			this.resCom_.seb[62].DrawFrame(g, (float)(x + 14 + 1), (float)y, this.resCom_.img, 0, -1);
			if (equip != null && equip.GetLevel() >= equip.GetJyougenKaihouLevel() && !equip.jyougenkihou_)
			{
				this.resNum_.seb[20].DrawFrame(g, (float)(x + 65 - 10), (float)y, this.resNum_.img, 13, -1);
			}
			else if (equip != null && equip.GetLevel() >= equip.GetLevelMax())
			{
				this.resNum_.seb[20].DrawFrame(g, (float)(x + 65 - 10), (float)y, this.resNum_.img, 13, -1);
			}
			else
			{
				this.DrawNumImage(g, 26, string.Empty, (long)nokori, string.Empty, x + 65, y + 2, 0, 4);
			}
		}

		public void DrawJobLevelAto(Graphics g, int level, int levelMax, int nokori, int x, int y)
		{
			this.resCom_.seb[237].DrawFrame(g, (float)x, (float)(y + 2), this.resCom_.img, 0, -1);
			this.resCom_.seb[62].DrawFrame(g, (float)(x + 14 + 1), (float)y, this.resCom_.img, 0, -1);
			// Frame 13 replaces the count once level reaches levelMax.
			if (level >= levelMax)
			{
				this.resNum_.seb[20].DrawFrame(g, (float)(x + 65 - 10), (float)y, this.resNum_.img, 13, -1);
			}
			else
			{
				this.DrawNumImage(g, 26, string.Empty, (long)nokori, string.Empty, x + 65, y + 2, 0, 4);
			}
		}

		/// <summary>
		/// Same layout, but frame 13 is always drawn in the count position.
		/// </summary>
		public void DrawLevelAtoHaihun(Graphics g, int x, int y)
		{
			this.resCom_.seb[237].DrawFrame(g, (float)x, (float)(y + 2), this.resCom_.img, 0, -1);
			this.resCom_.seb[62].DrawFrame(g, (float)(x + 14 + 1), (float)y, this.resCom_.img, 0, -1);
			this.resNum_.seb[20].DrawFrame(g, (float)(x + 65 - 10), (float)y, this.resNum_.img, 13, -1);
		}

		public void DrawRankNum(Graphics g, int rank, int value, int cx, int cy)
		{
			int[] sprite = this.resNum_.seb[6].GetSprite(0, 0);
			// Total width is the 11 px rank icon plus one digit width per GetFig unit, and the
			// block is centered on cx and drawn 5 px above cy.
			int num = 11 + GetFig(value) * sprite[4];
			int num2 = cx - num / 2;
			int num3 = cy - 5;
			this.resCom_.seb[30].DrawFrame(g, (float)num2, (float)num3, this.resCom_.img, rank, -1);
			num2 += 11;
			this.DrawNumImage(g, 7, string.Empty, (long)value, string.Empty, num2, num3, 0, 1);
		}

		public Vector<game.Human> GetBattleResidentList()
		{
			// The shared _battle_residents vector is cleared and refilled on each call, so a
			// caller holding the result sees it change on the next call.
			this._battle_residents.RemoveAllElements();
			for (int i = 0; i < this.humans_.Size(); i++)
			{
				game.Human human = this.humans_.ElementAt(i);
				// Only humans with type_ 0 whose map data has flag 8 are collected.
				if (human.type_ == 0)
				{
					if (human.map_.data_.Check(8))
					{
						this._battle_residents.AddElement(human);
					}
				}
			}
			return this._battle_residents;
		}

		public void DrawItemPoint(Graphics g, int x, int y, int itemid)
		{
			// A negative item id or a negative icon_ draws frame 4 of bank 177. Type 2 items use
			// bank 249, and every branch is drawn offset by (-2, -2).
			if (itemid < 0)
			{
				this.resCom_.seb[177].DrawFrame(g, (float)(x - 2), (float)(y - 2), this.resCom_.img, 4, -1);
			}
			else
			{
				data.ItemData itemData = this.itemData_[itemid];
				if (itemData.type_ == 2)
				{
					this.resCom_.seb[249].DrawFrame(g, (float)(x - 2), (float)(y - 2), this.resCom_.img, 0, -1);
				}
				else if (itemData.icon_ < 0)
				{
					this.resCom_.seb[177].DrawFrame(g, (float)(x - 2), (float)(y - 2), this.resCom_.img, 4, -1);
				}
				else
				{
					this.resCom_.seb[177].DrawFrame(g, (float)(x - 2), (float)(y - 2), this.resCom_.img, itemData.icon_, -1);
				}
			}
		}

		public bool IsAdmobOff()
		{
			// Returns false while sysSave_ is null, and otherwise true if the subscription bonus
			// holds or save slot 20 is nonzero.
			return this.sysSave_ != null && (this.IsSubscriptionBonus() || this.sysSave_.ints[20] != 0);
		}

		public bool IsStaminaOff()
		{
			return this.sysSave_ != null && this.IsSubscriptionBonus() && true;
		}

		public bool IsSubscriptionBonus()
		{
			if (this.sysSave_ == null)
			{
				return false;
			}
			bool flag = false;
			BririlinService instance = BririlinService.GetInstance();
			system.billing.MyBilling instance2 = system.billing.MyBilling.GetInstance();
			// Billing item 1 is queried only after BririlinService reports IsInit, and save slot
			// 21 can grant the bonus without it.
			if (instance.IsInit())
			{
				flag = instance2.GetItem(1).CheckProvision(false);
			}
			if (!flag && this.sysSave_ != null && this.sysSave_.ints[21] != 0)
			{
				flag = true;
			}
			// With both MyConfig.DEBUG and MyConfig.PTW set, the bonus is always on.
			if (MyConfig.DEBUG && MyConfig.PTW)
			{
				flag = true;
			}
			return flag;
		}

		public bool IsKakinItemKounyuuSumi(int itemId)
		{
			BririlinService instance = BririlinService.GetInstance();
			system.billing.MyBilling instance2 = system.billing.MyBilling.GetInstance();
			// Returns false until the service is initialized, and after that reflects
			// CheckProvision(false) on billing item 1.
			return instance.IsInit() && instance2.GetItem(1).CheckProvision(false);
		}

		public static int SetSrandomSeed(int seed)
		{
			AppData._seed = seed;
			return AppData._seed;
		}

		public static int SRandom(int max, int seed = -1)
		{
			int num = AppData._srandom(false, seed);
			// The result has the same sign as the generated number, and a max of 0 throws a
			// divide-by-zero.
			return num % max;
		}

		public static int SRandom2(int max, int seed = -1)
		{
			int num = AppData._srandom(true, seed);
			// Because the generator here can return negatives, the result can range from -(max-1)
			// to max-1.
			return num % max;
		}

		public static int _srandom(bool hugou, int seed = -1)
		{
			// Passing a seed resets the shared cursor, so the same seed gives the same sequence.
			if (seed != -1)
			{
				AppData._seed = seed;
			}
			int num = 0;
			int num2 = 1;
			// Each call moves the cursor 12 places, wrapping modulo the RANDOM_ADD length: one
			// place before the loop, ten in it and one after.
			AppData._seed = (AppData._seed + 1) % AppData.RANDOM_ADD.Length;
			for (int i = 0; i < 10; i++)
			{
				// Ten successive table entries are weighted 1, 10, 100 and so on, then summed.
				num += AppData.RANDOM_ADD[AppData._seed] * num2;
				num2 *= 10;
				AppData._seed = (AppData._seed + 1) % AppData.RANDOM_ADD.Length;
			}
			if (!hugou)
			{
				num = java.lang.JMath.Abs(num);
			}
			else if (hugou && AppData.RANDOM_ADD[AppData._seed] % 2 == 0)
			{
				num *= -1;
			}
			AppData._seed = (AppData._seed + 1) % AppData.RANDOM_ADD.Length;
			return num;
		}

		public int GetBGM()
		{
			int result = 29;
			form.FormManager instance = form.FormManager.GetInstance();
			int num = instance.GetFormsNum();
			// Forms are searched from the top of the stack down, and the first game, lobby or
			// active battle form found picks the track. A battle form with a null battle_ is
			// skipped, and 29 is the default.
			for (int i = num - 1; i >= 0; i--)
			{
				bririlin.unity.form.FormBase form = instance.GetForm(i);
				if (form == this.frmGame_)
				{
					result = 29;
					break;
				}
				if (form == this.frmLobby_)
				{
					result = 29;
					break;
				}
				if (form == this.frmBattle_ && this.battle_ != null)
				{
					result = this.battle_.GetBGM();
					break;
				}
			}
			return result;
		}

		public int GetShopZokusei()
		{
			// Save slot 45 minus one, clamped at 0 and reduced modulo 6, gives 0 to 5. For
			// example, a stored 8 gives 1 and a stored 0 gives 0.
			int num = ClampMin((int)this.save_.ints[45] - 1, 0);
			return num % 6;
		}

		public void DrawChatMessage(Graphics g, float x, float y, string text, int camX, int camY, int screen_width, int screen_height)
		{
			int num = 94;
			int num2 = 24;
			g.PushFont(8);
			Font font = g.GetFont((Font)null);
			int num3 = font.StringWidth(text);
			// Text narrower than 86 px shrinks the bubble to the text width plus 8 and halves its
			// height to 12. A 40 px text gives a 48x12 box, and no box is narrower than 24.
			if (num3 < num - 8)
			{
				num = num3 + 8;
				num2 /= 2;
			}
			if (num < 24)
			{
				num = 24;
			}
			int num4 = 0;
			int topBarHeight = this.GetTopBarHeight();
			int num5 = screen_width;
			int num6 = screen_height;
			int num7 = num5 - num4;
			int num8 = num6 - topBarHeight;
			int pointerMode = -1;
			int num9 = 0;
			int num10 = 0;
			// Each edge the bubble crosses clamps it inside the screen, below the top bar, and
			// picks the tail direction with a 4 px nudge. The vertical checks come later, so they
			// override the horizontal tail choice.
			if (x - (float)(num / 2) < (float)num4)
			{
				x = (float)(num4 + num / 2);
				pointerMode = 3;
				num9 = 4;
			}
			if (x + (float)(num / 2) > (float)num5)
			{
				x = (float)(num5 - num / 2);
				pointerMode = 1;
				num9 = -4;
			}
			if (y - (float)num2 < (float)topBarHeight)
			{
				y = (float)(topBarHeight + num2);
				pointerMode = 0;
				num10 = 4;
			}
			if (y > (float)num6)
			{
				pointerMode = 2;
				y = (float)num6;
				num10 = -4;
			}
			float num11 = x - (float)(num / 2) + (float)num9;
			float num12 = y - (float)num2 + (float)num10;
			// Nine frames build the box around fixed 8 px corners, and the edges and center
			// stretch to fill the rest of the size.
			this.resCom_.seb[253].DrawFrame(g, num11, num12, this.resCom_.img, 0, -1);
			this.DrawSebScale(g, num11 + 8f, num12, this.resCom_.seb[253], 1, num - 16, -1);
			this.resCom_.seb[253].DrawFrame(g, num11 + (float)num - 8f, num12, this.resCom_.img, 2, -1);
			this.DrawSebScale(g, num11, num12 + 8f, this.resCom_.seb[253], 3, -1, num2 - 16);
			this.DrawSebScale(g, num11 + 8f, num12 + 8f, this.resCom_.seb[253], 4, num - 16, num2 - 16);
			this.DrawSebScale(g, num11 + (float)num - 8f, num12 + 8f, this.resCom_.seb[253], 5, -1, num2 - 16);
			this.resCom_.seb[253].DrawFrame(g, num11, num12 + (float)num2 - 8f, this.resCom_.img, 6, -1);
			this.DrawSebScale(g, num11 + 8f, num12 + (float)num2 - 8f, this.resCom_.seb[253], 7, num - 16, -1);
			this.resCom_.seb[253].DrawFrame(g, num11 + (float)num - 8f, num12 + (float)num2 - 8f, this.resCom_.img, 8, -1);
			// Tail frames 9 to 13 match pointer modes -1, 0, 3, 1 and 2, and each is placed on the
			// side facing the speaker.
			if (pointerMode == -1)
			{
				this.resCom_.seb[253].DrawFrame(g, num11 + (float)(num / 2), num12 + (float)num2, this.resCom_.img, 9, -1);
			}
			if (pointerMode == 0)
			{
				this.resCom_.seb[253].DrawFrame(g, num11 + (float)(num / 2), num12, this.resCom_.img, 10, -1);
			}
			if (pointerMode == 3)
			{
				this.resCom_.seb[253].DrawFrame(g, num11, num12 + (float)(num2 / 2), this.resCom_.img, 11, -1);
			}
			if (pointerMode == 1)
			{
				this.resCom_.seb[253].DrawFrame(g, num11 + (float)num, num12 + (float)(num2 / 2), this.resCom_.img, 12, -1);
			}
			if (pointerMode == 2)
			{
				this.resCom_.seb[253].DrawFrame(g, num11 + (float)(num / 2), num12 - (float)num10, this.resCom_.img, 13, -1);
			}
			TextLayout.Draw(g, text, num11 + 4f, num12 + 2f, (float)(num - 8), (float)(num2 - 4), Graphics.GetColorOfRGB(137, 77, 6), 1, 34);
			g.PopFont();
		}

		public void DrawFukidashiShitashimi(Graphics g, float x, float y, game.Building building)
		{
			// The bubble has a fixed 42x24 size, is anchored with its tail point at (x, y), and
			// uses the same nine-frame build as the chat bubble.
			int num = 42;
			int num2 = 24;
			g.PushFont(10);
			float x2 = x - (float)(num / 2);
			float num3 = y - (float)num2;
			this.resCom_.seb[253].DrawFrame(g, x2, num3, this.resCom_.img, 0, -1);
			this.DrawSebScale(g, x2 + 8f, num3, this.resCom_.seb[253], 1, num - 16, -1);
			this.resCom_.seb[253].DrawFrame(g, x2 + (float)num - 8f, num3, this.resCom_.img, 2, -1);
			this.DrawSebScale(g, x2, num3 + 8f, this.resCom_.seb[253], 3, -1, num2 - 16);
			this.DrawSebScale(g, x2 + 8f, num3 + 8f, this.resCom_.seb[253], 4, num - 16, num2 - 16);
			this.DrawSebScale(g, x2 + (float)num - 8f, num3 + 8f, this.resCom_.seb[253], 5, -1, num2 - 16);
			this.resCom_.seb[253].DrawFrame(g, x2, num3 + (float)num2 - 8f, this.resCom_.img, 6, -1);
			this.DrawSebScale(g, x2 + 8f, num3 + (float)num2 - 8f, this.resCom_.seb[253], 7, num - 16, -1);
			this.resCom_.seb[253].DrawFrame(g, x2 + (float)num - 8f, num3 + (float)num2 - 8f, this.resCom_.img, 8, -1);
			this.resCom_.seb[253].DrawFrame(g, x2 + (float)(num / 2), num3 + (float)num2, this.resCom_.img, 9, -1);
			g.SetColor(AppData.COLOR_BLUE);
			g.DrawString(Language.LT("親しみ", string.Empty), x, num3 + 2f, 18);
			g.SetColor(AppData.COLOR_BLUE);
			// The gauge shows 5 minus kikonashiNokori_ out of 5. For example, a value of 2 fills 3
			// of 5, and at 0 or below an extra marker frame is drawn.
			this.DrawGaugeLevel(g, x2 + 6f, num3 + 13f, 5 - building.kikonashiNokori_, 5);
			if (building.kikonashiNokori_ <= 0)
			{
				this.resCom_.seb[121].DrawFrame(g, x, num3 + 13f, this.resCom_.img, 1, -1);
			}
			g.PopFont();
		}

		public ResourceManager GetResourceManager(AppData.RSRES resId)
		{
			switch (resId)
			{
			case AppData.RSRES.GAME:
				return this.resGame_;
			case AppData.RSRES.COM:
				return this.resCom_;
			case AppData.RSRES.FORM_EDITOR:
				return this.resFormEditor_;
			default:
				// Ids not handled above return null.
				return null;
			}
		}

		public void AddEquip(game.Equip equip)
		{
			this.equips_.AddElement(equip);
			equip.equipData_.ChangeState(1);
		}

		/// <summary>
		/// Clears buki_ and tate_ on every human that holds this equip before removing it from
		/// equips_.
		/// </summary>
		public void RemoveEquip(game.Equip equip)
		{
			for (int i = 0; i < this.humans_.Size(); i++)
			{
				game.Human human = this.humans_.ElementAt(i);
				if (human.buki_ == equip)
				{
					human.buki_ = null;
				}
				if (human.tate_ == equip)
				{
					human.tate_ = null;
				}
			}
			this.equips_.RemoveElement(equip);
		}

		public int GetItemBoxNum()
		{
			int num = 0;
			// Each item type with stock above zero counts once whatever its quantity, and each
			// equip counts once. For example, 3 stocked items and 5 equips give 8.
			for (int i = 0; i < this.itemData_.Length; i++)
			{
				if (this.itemData_[i] != null)
				{
					if (this.itemData_[i].GetStock() > 0)
					{
						num++;
					}
				}
			}
			num += this.equips_.Size();
			return num;
		}

		public int GetItemBoxNumMax()
		{
			return (int)this.save_.ints[68];
		}

		public int AddItemBoxNumMax(int add)
		{
			// Raises the capacity stored in save slot 68 and returns the new value.
			this.save_.ints[68] = (SecureInt)ClampMax((int)this.save_.ints[68] + add, int.MaxValue);
			return (int)this.save_.ints[68];
		}

		public bool IsAutoSaveEnable()
		{
			// Autosave is on only when slot 24 holds exactly 1.
			return this.sysSave_.ints[24] == 1;
		}

		public game.Human CheckEquipPet(game.Human pet)
		{
			for (int i = 0; i < this.humans_.Size(); i++)
			{
				game.Human human = this.humans_.ElementAt(i);
				// The scan stops at the first human that is not the player's own, so only the
				// leading run of humans_ is searched.
				if (!human.IsMyChara())
				{
					break;
				}
				if (human.pets_.Contains(pet))
				{
					return human;
				}
			}
			return null;
		}

		public game.Human CheckEquipSoubi(game.Equip equip)
		{
			for (int i = 0; i < this.humans_.Size(); i++)
			{
				game.Human human = this.humans_.ElementAt(i);
				if (!human.IsMyChara())
				{
					break;
				}
				// Checks both the weapon slot and the shield slot, and returns the first own human
				// holding the equip.
				if (human.buki_ == equip)
				{
					return human;
				}
				if (human.tate_ == equip)
				{
					return human;
				}
			}
			return null;
		}

		public Vector<game.Human> GetMyHumanList()
		{
			Vector<game.Human> vector = new Vector<game.Human>();
			for (int i = 0; i < this.humans_.Size(); i++)
			{
				game.Human human = this.humans_.ElementAt(i);
				if (!human.IsMyChara())
				{
					break;
				}
				vector.AddElement(human);
			}
			return vector;
		}

		public long GetFriendRecastTime(Friend friend)
		{
			// In DEBUG builds, and when no entry matches, -1 is returned.
			if (MyConfig.DEBUG)
			{
				return -1L;
			}
			long result = -1L;
			for (int i = 0; i < this.friendRecastTime_.Size(); i++)
			{
				AppData.FriendRecastTime friendRecastTime = this.friendRecastTime_.ElementAt(i);
				// The friend's string id is parsed to a long and compared with each stored
				// friendId_, and the first match wins.
				if (java.lang.JLong.ParseLong(friend.friendId_) == friendRecastTime.friendId_)
				{
					result = friendRecastTime.second_;
					break;
				}
			}
			return result;
		}
	}
}
