/*
 * A shortcut slot that points at a skill or an item: type_ picks the AppData table and dataId_
 * indexes it, along with an enable_ flag. These are saved and loaded as int, int, boolean in that
 * order. Every constructor fills the shared static AppData reference if it is still null. Draw
 * renders a skill from its SkillData, or an item through the item's own Draw, and adds numbers and
 * marks.
 */
using bririlin.unity.util;
using bririlin.unity.ui;
using bririlin.unity;
using bririlin;
using main;
using java.io;
using java.util;
using game;
using data;

namespace game {
	public class ShortcutCommand {
		public const int TYPE_SKILL = 0;
		public const int TYPE_ITEM = 1;
		static AppData apdat_;

		public int type_;
		public int dataId_;

		// 発動可能状態か
		public bool enable_;

		public const int NUM = 5;
		public const int ICON_W = 36;
		public const int ICON_H = 36;
		public const int PAGE_MAX = 2;

		/// <summary>
		/// Leaves type_ at 0, which is TYPE_SKILL, and dataId_ at 0 until Deserialize sets them.
		/// </summary>
		public ShortcutCommand() {
			if(apdat_ == null) {
				apdat_ = AppData.GetInstance();
			}
		}

		public ShortcutCommand(SkillData skill) {
			if(apdat_ == null) {
				apdat_ = AppData.GetInstance();
			}

			this.type_ = TYPE_SKILL;
			this.dataId_ = skill.id_;
		}

		public ShortcutCommand(ItemData item) {
			if(apdat_ == null) {
				apdat_ = AppData.GetInstance();
			}

			this.type_ = TYPE_ITEM;
			this.dataId_ = item.id_;

			// Only type 3 items start with enable_ true.
			if(item.type_ == 3) {
				this.enable_ = true;
			}
		}

		public void Serialize(OutputStream os) {
			StreamUtil.WriteInt(os, type_);
			StreamUtil.WriteInt(os, dataId_);
			StreamUtil.WriteBoolean(os, enable_);
		}

		public void Deserialize(InputStream stream) {
			type_ = StreamUtil.ReadInt(stream);
			dataId_ = StreamUtil.ReadInt(stream);
			enable_ = StreamUtil.ReadBoolean(stream);
		}

		/// <summary>
		/// kazarimozi_hyouzi is true only when no pet is passed, and kaizou is always true.
		/// </summary>
		public void Draw(Graphics g, int x, int y, Human pet = null) {
			Draw(g, x, y, pet == null, true);
		}

		public void Draw(Graphics g, int x, int y, bool kaizou) {
			Draw(g, x, y, true, kaizou);
		}

		public void Draw(Graphics g, int x, int y, bool kazarimozi_hyouzi, bool kaizou) {
			Human human = apdat_.GetMyHuman();
			if(type_ == TYPE_SKILL) {
				SkillData skilldata = GetSkillData();
				
				// アイコン
				apdat_.resBattle_.seb[7].DrawFrame(g, (float)(x - 5), (float)(y - 5), apdat_.resBattle_.img, skilldata.icon_);
				// アイコンの枠
				apdat_.resBattle_.seb[4].DrawFrame(g, x, y, apdat_.resBattle_.img, 0, 2);

				// SP
				apdat_.DrawNumImage(g, 29, string.Empty, skilldata.GetSp(human, kaizou), string.Empty, x + 9, y + 2, 0, 17);

				// 属性
				if(skilldata.GetZokusei(human, true) != -1) {
					// Drawn at y + 25, that is ICON_H - 11, with the GetZokusei value as the
					// frame; it is skipped when that value is -1.
					apdat_.resCom_.seb[236].DrawFrame(g, x + 1, y + ICON_H - 10 - 1, apdat_.resCom_.img, skilldata.GetZokusei(human, true));
				}
			} else if(type_ == TYPE_ITEM) {
				ItemData itemdata = GetItemData();
				
				itemdata.Draw(g, x, y, false, kazarimozi_hyouzi);

				// Type 0 items show their stock at x + 36, y + 36, the icon size. Type 3 items
				// show frame 0 of the mark when enabled and frame 1 when not, plus the stock only
				// for the GetMiagawariItemData item.
				if(itemdata.type_ == 0) {
					apdat_.DrawNumImage(g, 20, AppData.NUM_MUL, (long)itemdata.GetStock(), string.Empty, x + 36, y + 36, 0, 68);
				} else if(itemdata.type_ == 3) {
					if(enable_) {
						apdat_.resCom_.seb[29].DrawFrame(g, x + 18, y - 2, apdat_.resCom_.img, 0);
					} else {
						apdat_.resCom_.seb[29].DrawFrame(g, x + 18, y - 2, apdat_.resCom_.img, 1);
					}

					if(itemdata == ItemData.GetMiagawariItemData()) {
						apdat_.DrawNumImage(g, 20, AppData.NUM_MUL, (long)itemdata.GetStock(), string.Empty, x + 36, y + 36, 0, 68);
					}
				}
			}
		}

		public SkillData GetSkillData() {
			if(type_ == TYPE_SKILL) {
				return apdat_.skillData_[dataId_];
			}

			return null;
		}

		public ItemData GetItemData() {
			if(type_ == TYPE_ITEM) {
				return apdat_.itemData_[dataId_];
			}

			return null;
		}
	}
}
