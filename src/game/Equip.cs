using System.Xml.Serialization;
using UnityEngine;
using java.io;
using java.lang;
using java.util;

using Graphics = bririlin.unity.ui.Graphics;
using Image = bririlin.unity.ui.Image;
using Rectangle = bririlin.unity.util.Rectangle;
using SecureInt = bririlin.unity.util.SecureInt;
using StreamUtil = bririlin.unity.util.StreamUtil;

using SkillData = data.SkillData;
using JobData = data.JobData;
using EquipData = data.EquipData;
using AppData = main.AppData;

#if OUTPUT_LOG
#endif

namespace game
{
	//装備
	public class Equip
	{
		public static readonly int[] KYOUKA_EXP_BASE = { 0, 15, 25, 40, 55, 70, 85, 100 };	//エンチャント素材1個経験値基本値
		public static readonly int[] KYOUKA_EXP_KASAN = { 0, 3, 4, 5, 6, 7, 8, 9 };	//エンチャント素材1個経験値上乗せ値

		private static AppData apdat_;		//AppDataクラス
		//プロパティ以外の変数
		public data.EquipData equipData_;	//装備データ
		public SecureInt zokusei_;			//基本装備属性
		public SecureInt level_;			//現在のレベル
		public SecureInt exp_;				//現在の経験値
		public bool jyougenkihou_;			// レベル上限解放したか
		public java.util.Vector<EquipData> tsuikaSeinou_;	//追加属性

		public Equip ()
		{
			if (apdat_ == null) {
				apdat_ = AppData.GetInstance ();
			}
			
			zokusei_ = 0;
			level_ = 1;
			exp_ = 0;
			jyougenkihou_ = false;
			tsuikaSeinou_ = new java.util.Vector<EquipData> ();
		}

		public Equip (EquipData equip, int zokusei = -1)
		{
			if (apdat_ == null) {
				apdat_ = AppData.GetInstance ();
			}
			
			equipData_ = equip;
			//マスタの属性値をそのまま設定する
			if (zokusei == -1) {
				zokusei_ = (int)equip.zokusei_;
			} else {
				zokusei_ = zokusei;//装備生成時に属性決定出来る様に変更
			}
			level_ = 1;
			exp_ = 0;
			jyougenkihou_ = false;
			tsuikaSeinou_ = new java.util.Vector<EquipData> ();
		}

		//データの保存
		public void Serialize (java.io.OutputStream os)
		{
			int id = equipData_.id_;
			StreamUtil.WriteInt (os, id);
			StreamUtil.WriteInt (os, zokusei_);
			StreamUtil.WriteInt (os, level_);
			StreamUtil.WriteInt (os, exp_);
			StreamUtil.WriteByte (os,(byte)( jyougenkihou_? 1: 0));
			
			StreamUtil.WriteByte (os, (byte)tsuikaSeinou_.Size ());
			
			for (int v=0; v<tsuikaSeinou_.Size (); v++) {
				EquipData equip = tsuikaSeinou_.ElementAt (v);
				StreamUtil.WriteInt (os, equip.id_);
			}
		}

		//バイナリデータの読み込み
		public void Deserialize (java.io.InputStream stream)
		{			
			int id = StreamUtil.ReadInt (stream);
			equipData_ = apdat_.equipData_ [id];
			
			zokusei_ = StreamUtil.ReadInt (stream);
			level_ = StreamUtil.ReadInt (stream);
			exp_ = StreamUtil.ReadInt (stream);
			
			int flag = StreamUtil.ReadByte (stream);
			jyougenkihou_ = (flag == 0) ? false : true;
				
			int seinou = StreamUtil.ReadByte (stream);
			tsuikaSeinou_ = new java.util.Vector<EquipData> ();
			for (int i=0; i<seinou; i++) {
				id = StreamUtil.ReadInt (stream);
				EquipData ed = apdat_.equipData_ [id];
				tsuikaSeinou_.AddElement (ed);
			}
		}
		
		public int GetLevel ()
		{
			return level_;
		}
		
		public const int EFFKYOUKA_INDEX = 0;
		public const int EFFKYOUKA_EXP = 1;
		public const int EFFKYOUKA_FRAME = 2;
		public const int EFFKYOUKA_WAIT = 3;
		
		public static java.util.Vector<int[]> sEffKyouka = new java.util.Vector<int[]> ();
		
		public const int EFFLEVELUP_PARAM = 0;
		public const int EFFLEVELUP_VALUE = 1;
		public const int EFFLEVELUP_OLD = 2;
		public const int EFFLEVELUP_FRAME = 3;
		public const int EFFLEVELUP_WAIT = 4;
		
		public static int sEffLevelupCount = 0;
		public static java.util.Vector<int[]> sEffLevelup = new java.util.Vector<int[]> ();
		
		//次のレベルまで何EXPあるか
		public int GetExpAto ()
		{
			return GetExpAto (level_);
		}
		
		public int GetExpAto (int level)
		{
			return GetNextExp (level) - exp_;
		}
		
		//次のレベルはいくつにキマってるかい（経験値表
		public int GetNextExp ()
		{
			return GetNextExp (level_);
		}
		
		public int GetNextExp (int level)
		{
			int nextLevel = level + 1;
			if (nextLevel > GetLevelMax ()) {
				return -1;
			}
			
			for (int i = 0; i < apdat_.levelUpData_.Length; i++) {
				if (apdat_.levelUpData_ [i] == null) {
					continue;
				}
				
				//group
				if (apdat_.levelUpData_ [i].group_ != equipData_.lvTableIndex_) {
					continue;
				}
				
				//level
				if (apdat_.levelUpData_ [i].level_ == level) {
					return (int)apdat_.levelUpData_ [i].exp_;
				}
			}
			
			return -1;
		}
		
		//経験値で指定した値分、レベルを上げる
		public void AddExp (int exp)
		{
			while (exp > 0 && GetLevel () < GetLevelMax ()) {
				//次のレベルアップに必要な経験値を取得
				int reqExp = GetNextExp (GetLevel ());
				int diff = reqExp - exp_;
				
				if (exp >= diff) {
					//OK
					AddLv (1);
					exp -= diff;
					exp_ = 0;
				} else {
					exp_ += exp;
					exp = 0;
				}
				//上限解放前は上限レベルで止める
				if (jyougenkihou_ == false && GetLevel () == GetJyougenKaihouLevel ()) {
					exp_ = 0;
					break;
				}
			}
		}
		
		public int CalcLv (int exp)
		{
			int lv = GetLevel ();
			int curExp = exp_;
			
			while (exp > 0 && lv < GetLevelMax ()) {
				//次のレベルアップに必要な経験値を取得
				int reqExp = GetNextExp (lv);
				int diff = reqExp - curExp;
				
				if (exp >= diff) {
					//OK
					lv++;
					exp -= diff;
					curExp = 0;
				} else {
					curExp += exp;
					exp = 0;
				}
				//上限解放前は上限レベルで止める
				if (jyougenkihou_ == false && GetLevel () == GetJyougenKaihouLevel ()) {
					curExp = 0;
					break;
				}
			}
			// Level上限制限
			if (GetLevel () < GetJyougenKaihouLevel ()) {
				lv = AppData.ClampMax (lv, GetJyougenKaihouLevel ());
			}
			return lv;
		}
		
		public int CalcExp (int exp)
		{
			int lv = GetLevel ();
			int curExp = exp_;
			while (exp > 0 && lv < GetLevelMax ()) {				
				//次のレベルアップに必要な経験値を取得
				int reqExp = GetNextExp (lv);
				int diff = reqExp - curExp;
				
				if (exp >= diff) {
					//OK
					lv++;
					exp -= diff;
					curExp = 0;
				} else {
					curExp += exp;
					exp = 0;
				}
				//上限解放前は上限レベルで止める
				if (jyougenkihou_ == false && GetLevel () == GetJyougenKaihouLevel ()) {
					curExp = 0;
					break;
				}
			}
			// Level上限制限
			if (GetLevel () < GetJyougenKaihouLevel () && lv >= GetJyougenKaihouLevel ()) {
				curExp = 0;
			}
			return curExp;
		}
		
		///<summary>
		///レベル上限を返す
		///</summary>
		public int GetLevelMax ()
		{
			return equipData_.GetLevelMax ();
		}
		
		public int GetJyougenKaihouLevel ()
		{
			return equipData_.GetJyougenKaihouLevel ();
		}
		
		public int GetSeinouKaihouLv1 ()
		{
			return equipData_.GetSeinouKaihouLv1 ();
		}
		
		public int GetSeinouKaihouLv2 ()
		{
			return equipData_.GetSeinouKaihouLv2 ();
		}
		
		public int AddLv (int add)
		{
			//0から最大数までの範囲に収める
			level_ = AppData.Clamp (GetLevel () + add, 0, GetLevelMax ());
			
			return level_;
		}
		
		//ステータスの取得
		public int GetParam (int p)
		{
			return GetParam (p, level_);
		}
		
		public int GetParam (int p, int level)
		{
			int param = equipData_.GetParam (p, level);
			return param;
		}
		
		//攻撃速度のステータス取得 フレーム時間で返す
		public int GetKougekiSpeedFrame ()
		{
			return equipData_.kougekiSpeed_;
		}

		//装備品の附加性能取得
		public java.util.Vector<EquipData> GetKakuseiEquip ()
		{
			return null;
		}

		public string GetName ()
		{
			return equipData_.name_;
		}
		
		public int GetImgId ()
		{
			return equipData_.imgId_;
		}
		
		public void Draw (Graphics g, float x, float y)
		{
			equipData_.Draw (g, x, y);
		}

		public int GetKyoukaExp ()
		{
			// 合成経験値 = 基本経験値 + 上乗せ値 * 強化前レベル
			return equipData_.kyoukaExpKiso_ + equipData_.kyoukaExpKasan_ * (int)level_;
		}
		
		public int GetKyoukaHiyou (int num)
		{
			if (GetLevel () < GetJyougenKaihouLevel ()) {
				return EquipData.SOUBI__KYOUKA_HIYOU_MONEY [equipData_.rank_] * num;
			} else {
				return EquipData.SOUBI__KYOUKA_HIYOU_MONEY2 [equipData_.rank_] * num;
			}
		}
		
		public int GetKyoukaHiyouItemNum (int num)
		{
			return EquipData.levelUpZairyou_[(int)level_][equipData_.rank_] * num;
		}
		
		public int GetKyoukaHiyouItemNum ()
		{
			return equipData_.kyoukaHiyouItem_;
		}

		public int GetSeinouKyoukaHiyou (int num)
		{
			return EquipData.SOUBI_SEINOU_KYOUKA_HIYOU [equipData_.rank_] * num;
		}
		
		public int GetSeinouKyoukaHiyouItemNum (int num)
		{
			return EquipData.SOUBI_SEINOU_KYOUKA_HIYOU_ITEM [equipData_.rank_] * num;
		}
		
		public int GetSeinouKyoukaHiyouItem ()
		{
			return equipData_.kyoukaHiyouItem_;
		}

		public int GetExp ()
		{
			return exp_;
		}

		public int GetKougekiDistance ()
		{
			return equipData_.GetKougekiDistance ();
		}
		
		// 追加性能の最大数
		public static int GetTuikaSeinouLimit ()
		{
			return 3;
		}
		
		public int GetTokutyouKoukaValue (int koukatype, int level = -1)
		{
			// 基本装備品
			int ret = equipData_.GetTokutyouData ().GetKoukaValue (koukatype);
			if (level != -1) {
				// 加護付き
				for (int i = 0; i < tsuikaSeinou_.Size (); ++i) {
					if (level != -1) {
						// Lvと性能解放状況を確認
						if (i >= 1 && level < equipData_.GetSeinouKaihouLv1 ()) {
							break;
						}
						if (i >= 2 && level < equipData_.GetSeinouKaihouLv2 ()) {
							break;
						}
					}
					EquipData equip = tsuikaSeinou_.ElementAt (i);
					ret += equip.GetTokutyouData ().GetKoukaValue (koukatype);
				}
			} else {
				// 加護あり関係なくすべての装備属性
				for (int i = 0; i < tsuikaSeinou_.Size (); ++i) {
					EquipData equip = tsuikaSeinou_.ElementAt (i);
					ret += equip.GetTokutyouData ().GetKoukaValue (koukatype);
				}
			}

			
			return ret;
		}
		
		// 対象のスキルを取得する。
		// 装備品からスキルが取れない場合はnullを返す
		public SkillData GetTokutyouSkillData (int koukatype)
		{
			SkillData skillData = null;
			// 基本装備品
			if (equipData_.GetTokutyouData ().GetKoukaValue (koukatype) > 0 && equipData_.GetTokutyouData ().skill_ != -1) {
				skillData = apdat_.skillData_ [equipData_.GetTokutyouData ().skill_];
			}
			if (skillData != null) {
				return skillData;
			}
			
			// 加護付き
			for (int i = 0; i < tsuikaSeinou_.Size (); ++i) {
				EquipData equip = tsuikaSeinou_.ElementAt (i);
				if (equip.GetTokutyouData ().GetKoukaValue (koukatype) > 0 && equip.GetTokutyouData ().skill_ != -1) {
					skillData = apdat_.skillData_ [equip.GetTokutyouData ().skill_];
				}
				if (skillData != null) {
					return skillData;
				}
			}
			
			return null;
		}
	}
}
