/*
 * Describes one item type: catalogue fields parsed from a tab-separated row, plus per-save state
 * for discovery, shop listing, purchase count and stock. Stock changes go through AddStock and
 * SubStock. SubStock can defer a decrement in _sub_temp until CommitStock applies it or
 * RollbackStock discards it. Buy runs the item's script when flagged, adds stock and raises the
 * buy count. Draw renders the icon or the linked equipment, pet portraits for the two call items,
 * and the auto-effect numbers, while static finders scan AppData.itemData_ by flag, type or fixed
 * index.
 */
namespace data
{
	using System;
	using java.lang;
	using java.util;

	using java.io;

	using bririlin.unity.util;
	using bririlin.unity.ui;

	using form;
	using main;
	using game;

	public class ItemData : BaseData
	{
		public static AppData apdat_;

		public int sort_;
		public string name_;
		public int type_;
		public int icon_;
		public int level_;
		public int have_;
		public int haveMax_;
		public int price_;
		public int priceKaitori_;
		public int priceTicket_;
		public int priceResearchPoint_;
		public int kounyuuKosuu_;
		public int[][] itemScript_;
		public int[][] findTermScript_;
		public int chip_;
		public string explain_;
		public int month_;
		public int skill_;
		public int equip_;
		public int[] autoKouka_;
		public int[] wakareItemLv_;

		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;

		/// <summary>
		/// These are bit values passed to Check; FLAG_ARRIVAL (2) is also the bit that NewGame
		/// tests for initial purchase.
		/// </summary>
		public const int FLAG_INIT = 0x01;
		public const int FLAG_ARRIVAL = 0x02;
		public const int FLAG_AUTO_ARRIVAL = 0x04;
		public const int FLAG_EXEC = 0x08;
		public const int FLAG_CHARACTER_USE = 0x10;
		public const int FLAG_SOUBI_NG = 0x20;
		public const int FLAG_KAITORI_NG = 0x40;
		public const int FLAG_STAMINA_KAIHUKU = 0x80;
		public const int FLAG_COMPUS = 0x100;
		public const int FLAG_ITEM_BOX = 0x200;

		public const int TYPE_SYOUHI = 0;
		public const int TYPE_SONOTA = 1;
		public const int TYPE_RESEARCH_POINT = 2;
		public const int TYPE_AUTO = 3;
		public const int TYPE_END = 4;

		public int state_;

		public const int TRADEEFF_SATISFACTION = -1;
		public const int TRADEEFF_MONEY = -2;

		public const int ARRIVAL_INTERVAL = 0;
		public const int ARRIVAL_NUM = 1;
		public const int ARRIVAL_MAX_NUM = 2;

		public int buyNum_;
		public int useNum_;

		public bool new_;
		public bool purchaseNew_;
		public bool purchase_;

		/// <summary>
		/// Current holdings; AddStock caps them at haveMax_ and SubStock floors them at 0.
		/// </summary>
		public int stock_;

		public const int MAX_RANK = 7;
	
		public const int ITEM_HP_KAIHUKU = 0;
		public const int ITEM_SP_KAIHUKU = 5;
		public const int ITEM_YOBU1 = 14;
		public const int ITEM_YOBU2 = 15;
		public const int ITEM_NIKU = 17;
		public const int ITEM_YASAI = 18;
		public const int ITEM_SAKANA = 19;
		public const int ITEM_CONTINUE = 97;
		public const int ITEM_MIGAWARI = 9;
		public const int ITEM_OMAMORI = 20;

		public const int ICON_W = 36;
		public const int ICON_H = 36;

		public const int RANGE = 2;

		public const int MAX_BUY_NUM = 100;

		public const int PRICE_HATAKE_TYPE = 0;
		public const int PRICE_MIN = 1;
		public const int PRICE_MAX = 2;
	
		public const int AUTO_HP_KAHUKU = 0;
		public const int AUTO_SP_KAHUKU = 1;
		/// <summary>
		///the Constant AUTO_JYOUTAIIJYOU_KAiHUKU. </summary>
		public const int AUTO_JYOUTAIIJYOU_KAiHUKU = 2;
		/// <summary>
		///the Constant AUTO_TIKARA_UP.【力 Up】ある確率で、自分に付けた 課題の【力(=BP+Lv)】が増える、ピリピリナー効果。
		/// </summary>
		public const int AUTO_TIKARA_UP = 3;
	
		/// <summary>
		///the Constant AUTO_MAMORI_UP.【守り Up】ある確率で、自分に付けた 課題の【守り(=管理能力1+Lv)】が増える、ピリピリナー効果
		/// </summary>
		public const int AUTO_MAMORI_UP = 4;
	
		/// <summary>
		///the Constant AUTO_MAHOU_UP.【魔力 Up】ある確率で、自分に付けた 課題の【魔力(=管理能力2+Lv)】が増える、ピリピリナー効果
		/// </summary>
		public const int AUTO_MAHOU_UP = 5;
	
		/// <summary>
		///the Constant AUTO_HAYASA_UP.【速さ Up】ある確率で、自分に付けた 課題の【速さ(=コミュ力+Lv)】が増える、ピリピリナー効果
		/// </summary>
		public const int AUTO_HAYASA_UP = 6;

		public const int SPECIAL_SHOP_RESEARCH_POINT_ADD = 1;

		public int tmpCount_;

		/// <summary>
		/// Pending decrement that CommitStock later applies.
		/// </summary>
		internal int _sub_temp;

		/// <summary>
		/// Cache for GetExplainText, filled on the first call.
		/// </summary>
		private string _explain_text;

		public ItemData()
		{
		}

		public ItemData(int no, string src)
		{
			this.sort_ = no;
			this.Load(src);
		}

		public void Load(string src)
		{
			if (apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			int num = 0;
			string[] data = StringUtil.Split(src, "\t");
			this.id_ = JInteger.ParseInt(data[num++]);
			this.name_ = data[num++];
			this.type_ = JInteger.ParseInt(data[num++]);
			this.icon_ = JInteger.ParseInt(data[num++]);
			this.level_ = JInteger.ParseInt(data[num++]);
			this.have_ = JInteger.ParseInt(data[num++]);
			this.haveMax_ = JInteger.ParseInt(data[num++]);
			this.price_ = JInteger.ParseInt(data[num++]);
			this.priceKaitori_ = JInteger.ParseInt(data[num++]);
			this.priceTicket_ = JInteger.ParseInt(data[num++]);
			this.priceResearchPoint_ = JInteger.ParseInt(data[num++]);
			this.kounyuuKosuu_ = JInteger.ParseInt(data[num++]);
			this.itemScript_ = EventData.ReadScript(data[num++]);
			this.findTermScript_ = EventData.ReadScript(data[num++]);
			this.chip_ = JInteger.ParseInt(data[num++]);
			this.explain_ = data[num++];
			this.month_ = JInteger.ParseInt(data[num++]);
			this.skill_ = JInteger.ParseInt(data[num++]);
			this.equip_ = JInteger.ParseInt(data[num++]);
			this.autoKouka_ = AppData.GetIntArray(data[num++]);
			this.wakareItemLv_ = AppData.GetIntArray(data[num++]);
			// Flags are the last column; the row must supply all 22 columns in this order.
			this.flag_ = JInteger.ParseInt(data[num++]);

			// Load sets display state too, so a fresh item is found only when Check passes
			// FLAG_INIT; NewGame and Deserialize later overwrite these values.
			this.new_ = false;
			this.purchaseNew_ = false;
			this.state_ = STATE_UNFINDED;
			// 初期表示
			if (this.Check(FLAG_INIT))
			{
				this.state_ = STATE_FINDED;
			}
		}

		public void NewGame()
		{
			this.buyNum_ = 0;
			this.useNum_ = 0;
			this.state_ = STATE_UNFINDED;
			this.new_ = true;
			this.purchaseNew_ = true;
			this.purchase_ = false;
			// 初期表示
			if (this.Check(FLAG_INIT))
			{
				this.state_ = STATE_FINDED;
				this.new_ = false;
				// 初期購入[初期表示の機能を流用]
				if (this.Check(2))
				{
					this.purchase_ = true;
				}
			}

			// Starting stock comes from the have_ column.
			this.stock_ = this.have_;
		}

		/// <summary>
		/// Field order must match Serialize exactly: two ints, a byte, three booleans, then an int.
		/// </summary>
		public void Deserialize(InputStream stream)
		{
			this.buyNum_ = StreamUtil.ReadInt(stream);
			this.useNum_ = StreamUtil.ReadInt(stream);
			this.state_ = StreamUtil.ReadByte(stream);
			this.new_ = StreamUtil.ReadBoolean(stream);
			this.purchaseNew_ = StreamUtil.ReadBoolean(stream);
			this.purchase_ = StreamUtil.ReadBoolean(stream);
			this.stock_ = StreamUtil.ReadInt(stream);
		}

		public void Serialize(OutputStream os)
		{
			StreamUtil.WriteInt(os, this.buyNum_);
			StreamUtil.WriteInt(os, this.useNum_);
			StreamUtil.WriteByte(os, (sbyte)this.state_);
			StreamUtil.WriteBoolean(os, this.new_);
			StreamUtil.WriteBoolean(os, this.purchaseNew_);
			StreamUtil.WriteBoolean(os, this.purchase_);
			StreamUtil.WriteInt(os, this.stock_);
		}

		public void ChangeState(int state)
		{
			// new_ is raised only on the move from unfound to found.
			if (this.state_ == STATE_UNFINDED && state == STATE_FINDED)
			{
				this.new_ = true;
			}
			// Arrival items are put on sale on every state change, not only the first, and this
			// marks them new in the shop list again.
			if (this.Check(FLAG_ARRIVAL))
			{
				this.purchase_ = true;
				this.purchaseNew_ = true;
			}
			this.state_ = state;
		}

		public SubForm Buy()
		{
			return Buy(1);
		}

		public SubForm Buy(int num)
		{

			// 購入時のスクリプト
			// 商店で売っていない時は購入時のスクリプトはない
			SubForm sub = null;
			// The item script runs only for FLAG_EXEC items; its SubForm, or null, is returned to
			// the caller.
			if (this.Check(FLAG_EXEC))
			{
				sub = apdat_.ExecuteScript(this.itemScript_, false, null, null, 0);
			}

			this.AddStock(num);
			// The purchase count stops at MAX_BUY_NUM; for example, 98 bought plus 5 gives 100.
			this.buyNum_ = AppData.ClampMax(this.buyNum_ + num, MAX_BUY_NUM);

			// 商品リストから「New!!」消去
			this.purchaseNew_ = false;

			return sub;
		}

		/// <summary>
		/// 所持数を一時減らす分を確定させる.
		/// </summary>
		public void CommitStock()
		{
			if (this._sub_temp == 0)
			{
				return;
			}
			// Applies the pending amount as a real decrement, then clears it so a second commit
			// does nothing.
			this.SubStock(this._sub_temp);
			this._sub_temp = 0;
		}

		/// <summary>
		/// 所持数を一時減らす分をクリア.
		/// </summary>
		public void RollbackStock()
		{
			this._sub_temp = 0;
		}

		public int AddStock(int num)
		{
			// Gaining stock always marks the item found. Example: with stock 8 and haveMax_ 10,
			// adding 5 leaves 10.
			this.ChangeState(STATE_FINDED);
			this.stock_ += num;
			if (this.stock_ > this.haveMax_)
			{
				this.stock_ = this.haveMax_;
			}
			return this.stock_;
		}

		public int SubStock(int num, bool temp = false)
		{
			// Temporary calls add up without touching stock_ or GetStock: two calls of 2 leave
			// _sub_temp at 4, which CommitStock applies as one SubStock(4).
			if (temp)
			{
				this._sub_temp += num;
				return this.GetStock();
			}
			this.stock_ -= num;
			if (this.stock_ <= 0)
			{
				this.stock_ = 0;
			}
			return this.stock_;
		}

		public int GetStock()
		{
			return this.stock_;
		}

		public void Draw(Graphics g, int x, int y, bool item_list = false, bool kazarimozi_hyouzi = true)
		{
			// アイテム画像
			if (this.equip_ != -1)
			{
				if ((apdat_.equipData_[this.equip_]).type_ == 0)
				{
					(apdat_.equipData_[this.equip_]).Draw(g, x + 7, y + 8);
				}
				else
				{
					(apdat_.equipData_[this.equip_]).Draw(g, x + 9, y + 9);
				}
			}
			else
			{
				// アイコン
				(apdat_.resCom_.seb[238]).DrawFrame(g, x, y, apdat_.resCom_.img, this.icon_, -1);
			}

			Human pet = null;
			// Outside item lists, the first or second pet's portrait is drawn only when that many
			// pets exist, clipped to the 34 by 34 inside of the icon.
			if (!item_list)
			{
				if (this.id_ == ItemData.ITEM_YOBU1 || this.id_ == ItemData.ITEM_YOBU2)
				{
					Character ch = null;
					// 右スポット
					if (this.id_ == ItemData.ITEM_YOBU1)
					{
						if (apdat_.GetMyHuman().pets_.Size() >= 1)
						{
							pet = apdat_.GetMyHuman().pets_.ElementAt(0);
							ch = pet.GetCharacter();
						}
					}
					// 左スポット
					if (this.id_ == ItemData.ITEM_YOBU2)
					{
						if (apdat_.GetMyHuman().pets_.Size() >= 2)
						{
							pet = apdat_.GetMyHuman().pets_.ElementAt(1);
							ch = apdat_.GetMyHuman().pets_.ElementAt(1).GetCharacter();
						}
					}
					if (ch != null)
					{
						g.ClipRect(x + 1, y + 1, 34, 34);
						ch.Draw(g, x + 18, y + 36 - 1 + ch.windowOffY_, 10, 0);
						g.PopClip();
					}
				}
			}

			// キャラクターははみ出て表示したいので
			if (this.id_ == ItemData.ITEM_YOBU1 || this.id_ == ItemData.ITEM_YOBU2)
			{
				// 飾り枠
				if (kazarimozi_hyouzi)
				{
					(apdat_.resCom_.seb[239]).DrawFrame(g, x, y, apdat_.resCom_.img, 0, -1);
				}
			}

			// autoKouka_[0] is drawn with the percent suffix and autoKouka_[1] as a plain number,
			// each only when positive; both reads need at least two entries.
			if ((this.autoKouka_[0]) > 0)
			{
				apdat_.DrawNumImage(g, 21, "", (long)(this.autoKouka_[0]), AppData.NUM_PERCENT, x + 18 - 1, y + 36 - 6, 0, 66);
			}

			if ((this.autoKouka_[1]) > 0)
			{
				apdat_.DrawNumImage(g, 21, "", (long)(this.autoKouka_[1]), "", x + 18, y + 36 - 6, 0, 66);
			}
		}

		public int GetMonthFrame()
		{
			return AppData.GetMonthFrame(this.month_);
		}

		/// <summary>
		/// Returns the first loaded item for which Check passes the given flag, or null.
		/// </summary>
		public static ItemData GetItemData(int flag)
		{
			AppData appData = AppData.GetInstance();
			for (int i = 0; i < appData.itemData_.Length; i++)
			{
				if ((appData.itemData_)[i] != null)
				{
					if ((appData.itemData_)[i].Check(flag))
					{
						return (appData.itemData_)[i];
					}
				}
			}
			return null;
		}

		public ChipModel GetChipModel()
		{
			if (this.chip_ == -1)
			{
				return null;
			}
			return apdat_.chipModels_[this.chip_];
		}

		public int GetPrice()
		{
			return this.price_;
		}

		public int GetKaitoriKakaku()
		{
			return this.priceKaitori_;
		}

		public int GetPriceTicket()
		{
			// Item-box items report MAX_BUY_NUM instead of their ticket price column.
			if (this.Check(ItemData.FLAG_ITEM_BOX))
			{
				return ItemData.MAX_BUY_NUM;
			}
	
			return this.priceTicket_;
		}

		public int GetPriceResearchPoint()
		{
			return this.priceResearchPoint_;
		}

		public  string GetExplainText()
		{
			// Built once from explain_ through StringUtil.Replace with the month number, then
			// cached, so later changes to month_ do not show.
			if (this._explain_text != null)
			{
				return this._explain_text;
			}
			this._explain_text = StringUtil.Replace(this.explain_, JString.ValueOf(this.month_));
			return this._explain_text;
		}

		public SkillData GetSkillData()
		{
			if (this.skill_ == -1)
			{
				return null;
			}
			return apdat_.skillData_[this.skill_];
		}

		/// <summary>
		/// First item whose type is TYPE_RESEARCH_POINT, or null.
		/// </summary>
		public static ItemData GetResearchPointItemData()
		{
			AppData appData = apdat_;
			for (int i = 0; i < appData.itemData_.Length; i++)
			{
				if ((appData.itemData_)[i] != null)
				{
					if ((appData.itemData_)[i].type_ == ItemData.TYPE_RESEARCH_POINT)
					{
						return (appData.itemData_)[i];
					}
				}
			}
			return null;
		}

		public static ItemData GetStaminaKaihukuItemData()
		{
			AppData appData = apdat_;
			for (int i = 0; i < appData.itemData_.Length; i++)
			{
				if ((appData.itemData_)[i] != null)
				{
					if ((appData.itemData_)[i].Check(ItemData.FLAG_STAMINA_KAIHUKU))
					{
						return (appData.itemData_)[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// This and the next two getters index itemData_ directly by a fixed id and return whatever
		/// is in that slot, which may be null.
		/// </summary>
		public static ItemData GetOmamoriItemData()
		{
			return (apdat_.itemData_)[ItemData.ITEM_OMAMORI];
		}

		public static ItemData GetMiagawariItemData()
		{
			return (apdat_.itemData_)[ItemData.ITEM_MIGAWARI];
		}

		public static ItemData GetContinueItemData()
		{
			return (apdat_.itemData_)[ItemData.ITEM_CONTINUE];
		}

		/// <summary>
		/// Collects items whose wakareItemLv_ entry for zokusei is non-negative and at most lv.
		/// Example: an entry of 3 is included for lv 5 but not for lv 2, and a negative entry is
		/// never included.
		/// </summary>
		public static Vector<ItemData> GetOwakaraItemList(int zokusei, int lv)
		{
			Vector<ItemData> v = new Vector<ItemData>();
	
			AppData appData = apdat_;
			for (int i = 0; i < appData.itemData_.Length; i++)
			{
				if ((appData.itemData_)[i] != null)
				{
					if ((appData.itemData_)[i].wakareItemLv_[zokusei] >= 0)
					{
						if (lv >= (appData.itemData_)[i].wakareItemLv_[zokusei])
						{
							v.AddElement((appData.itemData_)[i]);
						}
					}
				}
			}
	
			return v;
		}
	}
}
