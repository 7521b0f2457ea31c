/*
 * Holds one skill's master data, parsed from a tab-separated row, and works out the values that
 * actually apply when a given Human uses the skill. Most getters follow the same path: look up the
 * Human's SkillInfo, return the base field if there is none, return the customized value if the
 * skill is customized and kaizou is true, and otherwise add a level bonus. The text helpers build
 * display strings on top of those getters. State, found-state and the new_ marker are the only
 * per-save data; everything else comes from Load. The static apdat_ is filled lazily on the first
 * Load.
 */
using System;
using java.lang;
using java.io;
using java.util;
using bririlin;
using bririlin.unity.util;
using game;
using UnityEngine;

namespace data
{
	public class SkillData : BaseData
	{
		/// <summary>
		/// Shared by every instance; set on the first Load and used later by GetRefSkill and
		/// GetLevelUpExplain, so those need at least one Load to have run.
		/// </summary>
		public static main.AppData apdat_;
		public int sort_;
		public String name_;
		public int icon_;
		public int job_;
		private String explain_;
		public int type_;
		public int zokusei_;
		public int bukiType_;
		public int sp_;
		public int skillPoint_;
		public int kougekiTaisyou_;
		public int iryoku_;
		public int seb_;
		/// <summary>
		/// One entry per weapon type, read by GetRefSkill with the equipped weapon type as the
		/// index; -1 means no replacement for that weapon.
		/// </summary>
		public int[] refSkill_;
		public int kougekiKaisuu_;
		public int hitFrame_;
		public int interval_;
		public int koukaFrame_;
		public int kakuritsu_;
		public int sebEffect_;
		public int sebEffectPre_;
		public int tamaSebEffect_;
		public int alphaOp_;
		public int alphaSrc_;
		public int alphaDst_;
		/// <summary>
		/// List of effect type codes (KOUKATYPE_*); CheckKoukaType scans it in order, so an empty
		/// list matches nothing from the base data.
		/// </summary>
		public int[] koukaType_;
		public int bonusType_;
		public int bonusValue_;
		public int bonusLevelMax_;

		/// <summary>
		/// Customization ranges, read as min/max pairs in the order Load parses them; the
		/// *Hyouziyou getters below expose only the Min values.
		/// </summary>
		public int kaizouType_;
		public int kaizouIryokuMin_;
		public int kaizouKougekiKaisuuMin_;
		public int kaizouKougekiTaisyouMin_;
		public int kaizouJyoutaiIjyouMin_;
		public int kaizouKakuritsuMin_;
		public int kaizouZokuseiMin_;
		public int kaizouSpMin_;
		public int kaizouIryokuMax_;
		public int kaizouKougekiKaisuuMax_;
		public int kaizouKougekiTaisyouMax_;
		public int kaizouJyoutaiIjyouMax_;
		public int kaizouKakuritsuMax_;
		public int kaizouZokuseiMax_;
		public int kaizouSpMax_;

		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;

		/// <summary>
		/// Bit values, each a distinct power of two, so several can be combined in flag_ and tested
		/// one at a time.
		/// </summary>
		public const int FLAG_INIT_FIND = 1;
		public const int FLAG_INIT_ENABLE = 2;
		public const int FLAG_EFFECT_MUKI_KOUGEKIGAWA = 4;
		public const int FLAG_EFFECT_TAMA_IDOU_SHINAI = 8;
		public const int FLAG_AURA = 16;
		public const int FLAG_POPUP = 32;
		public const int FLAG_KAIZOU = 64;
		public const int FLAG_AUTO_RIYOU_SHINAI = 128;
		public const int FLAG_VISIBLE = 256;

		public const int TYPE_MAHOU = 0;
		public const int TYPE_WAZA = 1;
		public const int TYPE_PASSIVE = 2;

		public const int TAISYOU_1TAI = 0;
		public const int TAISYOU_ZENPOU = 1;
		public const int TAISYOU_SYUUI = 2;
		public const int TAISYOU_TEKI_ZENIN = 3;
		public const int TAISYOU_ZIBUN = 4;
		public const int TAISYOU_MIKATA_ZENIN = 5;
		public const int TAISYOU_MIKATA_SYUUI = 6;
		public const int TAISYOU_ZIBUN_PET = 7;
		public const int TAISYOU_ZIBUN_PET_FRINED = 87;

		public const int SYUUI_DISTANCE_DEFAULT = 48;

		public const int KOUKATYPE_KOUGEKI = 0;
		public const int KOUKATYPE_HP_KAIHUKU = 1;
		public const int KOUKATYPE_SP_KAIHUKU = 2;
		public const int KOUKATYPE_JYOUTAI_CHIRYOU = 3;
		public const int KOUKATYPE_HUKKATSU = 4;
		public const int KOUKATYPE_YOBU = 5;
		public const int KOUKATYPE_TIKARAUP = 6;
		public const int KOUKATYPE_MAMORIUP = 7;
		public const int KOUKATYPE_MAHOUUP = 8;
		public const int KOUKATYPE_HAYASAUP = 9;
		public const int KOUKATYPE_OBIERU = 10;
		public const int KOUKATYPE_YARUKI_DOWN = 11;
		public const int KOUKATYPE_SYOUTEN = 12;
		public const int KOUKATYPE_TOUKETSU = 13;
		public const int KOUKATYPE_MAHI = 14;
		public const int KOUKATYPE_DOKU = 15;
		public const int KOUKATYPE_KURAYAMI = 16;
		public const int KOUKATYPE_IKARI = 17;
		public const int KOUKATYPE_YAKEDO = 18;
		public const int KOUKATYPE_CRITICAL_UP = 19;
		public const int KOUKATYPE_HP_KYUUSYUU = 20;
		public const int KOUKATYPE_HATE_UP = 21;
		public const int KOUKATYPE_HATE_DOWN = 22;
		public const int KOUKATYPE_KAIHI_UP = 23;
		public const int KOUKATYPE_ZIBAKU = 24;
		public const int KOUKATYPE_IKENIE = 25;
		public const int KOUKATYPE_MONSTER_GENKI = 28;
		public const int KOUKATYPE_HP_SP = 29;
		public const int KOUKATYPE_SOGEKI = 30;
		public const int KOUKATYPE_END = 31;
		public const int KOUKATYPE_HYOUZIYOU_TIKARAUP = 31;
		public const int KOUKATYPE_HYOUZIYOU_MAMORIUP = 32;

		public const int SKILL_SYOKIKA_HIYOU = 50;

		public const int EFFGOUSEI_INDEX = 0;
		public const int EFFGOUSEI_KEKKA = 1;
		public const int EFFGOUSEI_FRAME = 2;
		public const int EFFGOUSEI_WAIT = 3;

		public const int BONUS_TYPE_PARA0 = 0;
		public const int BONUS_TYPE_PARA1 = 1;
		public const int BONUS_TYPE_PARA2 = 2;
		public const int BONUS_TYPE_PARA3 = 3;
		public const int BONUS_TYPE_PARA4 = 4;
		public const int BONUS_TYPE_PARA5 = 5;
		public const int BONUS_TYPE_IRYOKU = 6;
		public const int BONUS_TYPE_FRAME = 7;
		public const int BONUS_TYPE_KAKURITSU = 8;

		public const int KAIZOU_TYPE_RENZOKU = 0;
		public const int KAIZOU_TYPE_CHARGE = 1;
		public const int KAIZOU_TYPE_SYUUI = 2;
		public const int KAIZOU_TYPE_JYOUTAI_IJYOU = 3;
		public const int KAIZOU_TYPE_SOGEKI = 4;
		public const int KAIZOU_TYPE_MAHOU = 5;
		public const int KAIZOU_TYPE_END = 6;

		public const int ID_ZIBAKU = 106;
		public const int ID_IKENIE = 107;
		public const int ID_MIGAWARI = 192;

		/// <summary>
		/// Entries 0 to 7 line up with TAISYOU_1TAI through TAISYOU_ZIBUN_PET; the text is passed
		/// through Language.LT once, when the class is initialised.
		/// </summary>
		public static readonly String[] TAISYOU_NAME = {
			Language.LT("1体"),
			Language.LT("前方"),
			Language.LT("周囲"),
			Language.LT("全員"),
			Language.LT("自分"),
			Language.LT("味方全員"),
			Language.LT("味方周囲"),
			Language.LT("自分と自分のペット"),
			Language.LT("自分と自分のペットとフレンド"),
		};
	
		public static java.util.Vector<int[]> sEffGousei = new java.util.Vector<int[]>();

		public static readonly int[] KAIZOU_COST = {
			5000,
			10000,
			100000,
		};
		/// <summary>
		/// Nine entries, indexed by BONUS_TYPE_PARA0 through BONUS_TYPE_KAKURITSU (0 to 8) in the
		/// same order.
		/// </summary>
		public static readonly String[] BONUS_TYPE_NAME = {
			Language.LT("HP"),
			Language.LT("SP"),
			Language.LT("ちから"),
			Language.LT("まもり"),
			Language.LT("はやさ"),
			Language.LT("まほう"),
			Language.LT("威力"),
			Language.LT("秒数ｱｯﾌﾟ"),
			Language.LT("発生率ｱｯﾌﾟ"),
		};
		/// <summary>
		/// Six rows, each pairing two ailment KOUKATYPE values.
		/// </summary>
		public static readonly int[][] ZOKUSEI_TAISEI_JYOUTAI_IJYOU = {
			new int[]{KOUKATYPE_MAHI, KOUKATYPE_KURAYAMI},
			new int[]{KOUKATYPE_TOUKETSU, KOUKATYPE_OBIERU},
			new int[]{KOUKATYPE_YAKEDO, KOUKATYPE_IKARI},
			new int[]{KOUKATYPE_YARUKI_DOWN, KOUKATYPE_IKARI},
			new int[]{KOUKATYPE_DOKU, KOUKATYPE_KURAYAMI},
			new int[]{KOUKATYPE_SYOUTEN, KOUKATYPE_OBIERU},
		};

		/// <summary>
		/// Scratch buffer shared by all instances; GetRefSkill clears and refills it on every call
		/// before reading it, and its six slots match bits 0 to 5 of a customization type flag.
		/// </summary>
		private static int[] _check_kaizou_flag = new int[6];

		public int state_;
		/// <summary>
		/// Set only when the skill moves into STATE_FINDED; nothing in this class clears it again.
		/// </summary>
		public bool new_;

		public SkillData()
		{
		}

		/// <summary>
		/// Builds a skill from one data row; sort_ keeps the caller's index while id_ comes from
		/// the row itself.
		/// </summary>
		public SkillData(int id, String src)
		{
			sort_ = id;
			Load(src);
		}

		/// <summary>
		/// Forcing STATE_UNFINDED first means a skill flagged FLAG_INIT_FIND always makes a fresh
		/// transition to STATE_FINDED, so new_ is raised for it even if it was already found.
		/// </summary>
		public void NewGame()
		{
			ChangeState(STATE_UNFINDED);
			if (Check(FLAG_INIT_FIND))
			{
				ChangeState(STATE_FINDED);
			}
		}
		
		/// <summary>
		/// Expects 45 tab-separated columns in exactly this order; a shorter row fails with an
		/// index error and a non-numeric column fails in ParseInt, leaving the fields read so far
		/// already changed.
		/// </summary>
		public void Load(String src)
		{
			// Lazy fetch of the app singleton so later lookups of other skills and the player's
			// Human work without a separate setup call.
			if (apdat_ == null)
			{
				apdat_ = main.AppData.GetInstance();
			}
			int i = 0;

			String[] sp = StringUtil.Split(src, "\t");

			id_ = JInteger.ParseInt(sp[i++]);
			name_ = sp[i++];
			icon_ = JInteger.ParseInt(sp[i++]);
			job_ = JInteger.ParseInt(sp[i++]);
			explain_ = sp[i++];
			type_ = JInteger.ParseInt(sp[i++]);
			zokusei_ = JInteger.ParseInt(sp[i++]);
			bukiType_ = JInteger.ParseInt(sp[i++]);
			sp_ = JInteger.ParseInt(sp[i++]);
			skillPoint_ = JInteger.ParseInt(sp[i++]);
			kougekiTaisyou_ = JInteger.ParseInt(sp[i++]);
			iryoku_ = JInteger.ParseInt(sp[i++]);
			seb_ = JInteger.ParseInt(sp[i++]);
			// Array-valued columns go through AppData.GetIntArray rather than ParseInt.
			refSkill_ = main.AppData.GetIntArray(sp[i++]);
			kougekiKaisuu_ = JInteger.ParseInt(sp[i++]);
			hitFrame_ = JInteger.ParseInt(sp[i++]);
			interval_ = JInteger.ParseInt(sp[i++]);
			koukaFrame_ = JInteger.ParseInt(sp[i++]);
			kakuritsu_ = JInteger.ParseInt(sp[i++]);
			sebEffect_ = JInteger.ParseInt(sp[i++]);
			sebEffectPre_ = JInteger.ParseInt(sp[i++]);
			tamaSebEffect_ = JInteger.ParseInt(sp[i++]);
			alphaOp_ = JInteger.ParseInt(sp[i++]);
			alphaSrc_ = JInteger.ParseInt(sp[i++]);
			alphaDst_ = JInteger.ParseInt(sp[i++]);
			koukaType_ = main.AppData.GetIntArray(sp[i++]);
			bonusType_ = JInteger.ParseInt(sp[i++]);
			bonusValue_ = JInteger.ParseInt(sp[i++]);
			bonusLevelMax_ = JInteger.ParseInt(sp[i++]);

			kaizouType_ = JInteger.ParseInt(sp[i++]);
			kaizouIryokuMin_ = JInteger.ParseInt(sp[i++]);
			kaizouKougekiKaisuuMin_ = JInteger.ParseInt(sp[i++]);
			kaizouKougekiTaisyouMin_ = JInteger.ParseInt(sp[i++]);
			kaizouJyoutaiIjyouMin_ = JInteger.ParseInt(sp[i++]);
			kaizouKakuritsuMin_ = JInteger.ParseInt(sp[i++]);
			kaizouZokuseiMin_ = JInteger.ParseInt(sp[i++]);
			kaizouSpMin_ = JInteger.ParseInt(sp[i++]);

			kaizouIryokuMax_ = JInteger.ParseInt(sp[i++]);
			kaizouKougekiKaisuuMax_ = JInteger.ParseInt(sp[i++]);
			kaizouKougekiTaisyouMax_ = JInteger.ParseInt(sp[i++]);
			kaizouJyoutaiIjyouMax_ = JInteger.ParseInt(sp[i++]);
			kaizouKakuritsuMax_ = JInteger.ParseInt(sp[i++]);
			kaizouZokuseiMax_ = JInteger.ParseInt(sp[i++]);
			kaizouSpMax_ = JInteger.ParseInt(sp[i++]);

			// The last column is the flag_ bit set tested against the FLAG_* values.
			flag_ = JInteger.ParseInt(sp[i++]);
		}

		/// <summary>
		/// Raises new_ only on the edge from any other state into STATE_FINDED; setting
		/// STATE_FINDED again while already found leaves new_ untouched.
		/// </summary>
		public void ChangeState(int state)
		{
			if (state_ != STATE_FINDED && state == STATE_FINDED)
			{
				new_ = true;
			}
			state_ = state;
		}

		#region Serializable
		/// <summary>
		/// Writes state_ as one signed byte, then new_; Deserialize must read them back in the same
		/// order, and state_ must fit in a signed byte.
		/// </summary>
		public void Serialize(OutputStream os)
		{
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteBoolean(os, new_);
		}

		public void Deserialize(InputStream stream)
		{
			state_ = StreamUtil.ReadByte(stream);
			new_ = StreamUtil.ReadBoolean(stream);
		}
		#endregion

		/// <summary>
		/// Power with the level bonus. Example with bonusValue_ 3 and bonusLevelMax_ 5: the
		/// per-level step is 15 / 4, which is 3 after integer division, so level 3 adds 3 × 2 = 6,
		/// level 1 adds 0, and level 5 (the max) adds 3 × 5 = 15. Level 0 adds nothing.
		/// </summary>
		public int GetIryoku(Human human, bool kaizou = true)
		{
			SkillInfo info = null;
			if (human != null)
			{
				info = human.GetSkillInfo(this);
			}

			if (info == null)
			{
				return iryoku_;
			}
			// A customized skill returns its stored power outright, skipping the level bonus;
			// passing kaizou false reads the uncustomized value instead.
			if (info.custmized_ && kaizou)
			{
				return info.custmizedIryoku_;
			}

			int iryoku = iryoku_;
			if (bonusType_ == (int)BONUS_TYPE_IRYOKU)
			{
				if (info.level_ == bonusLevelMax_)
				{
					iryoku += bonusValue_ * info.level_;
				}
				else if (info.level_ > 0)
				{
					// The division is done in int before the float is assigned, so the fraction is
					// lost here; when bonusLevelMax_ is 1, only the max-level branch avoids
					// dividing by zero.
					float bonusValueMax = (bonusValue_ * bonusLevelMax_) / (bonusLevelMax_ - 1);
					iryoku += (int)bonusValueMax * (info.level_ - 1);
				}
			}
			return iryoku;
		}

		/// <summary>
		/// SP cost has no level bonus: it is either the customized value (when kaizou is true and
		/// the skill is customized) or sp_.
		/// </summary>
		public int GetSp(Human human, bool kaizou = true)
		{
			SkillInfo info = null;
			if (human != null)
			{
				info = human.GetSkillInfo(this);
			}

			if (info == null)
			{
				return sp_;
			}
			if (info.custmized_ && kaizou)
			{
				return info.custmizedSp_;
			}

			return sp_;
		}

		/// <summary>
		/// Target range follows the same rule as GetSp: customized value when allowed, otherwise
		/// kougekiTaisyou_.
		/// </summary>
		public int GetKougekiTaisyou(Human human, bool kaizou = true)
		{
			SkillInfo info = null;
			if (human != null)
			{
				info = human.GetSkillInfo(this);
			}

			if (info == null)
			{
				return kougekiTaisyou_;
			}
			if (info.custmized_ && kaizou)
			{
				return info.custmizedKougekiTaisyou_;
			}

			return kougekiTaisyou_;
		}

		/// <summary>
		/// Hit count follows the same rule as GetSp; GetExplain uses it to decide whether to print
		/// a count.
		/// </summary>
		public int GetKougekiKaisuu(Human human, bool kaizou = true)
		{
			SkillInfo info = null;
			if (human != null)
			{
				info = human.GetSkillInfo(this);
			}

			if (info == null)
			{
				return kougekiKaisuu_;
			}

			if (info.custmized_ && kaizou)
			{
				return info.custmizedKougekiKaisuu_;
			}

			return kougekiKaisuu_;
		}

		public int GetZokusei(Human human, bool kaizou = true)
		{
			SkillInfo info = null;
			if (human != null)
			{
				info = human.GetSkillInfo(this);
			}

			if (info == null)
			{
				return zokusei_;
			}
			if (info.custmized_ && kaizou)
			{
				return info.custmizedZokusei_;
			}

			return zokusei_;
		}

		/// <summary>
		/// Returns 0 unless the base data has an ailment effect; IsJyoutaiIjyou(null, false) looks
		/// at koukaType_ only, so a customized ailment does not count here.
		/// </summary>
		public int GetJyoutaiIjyouKakuritsu(game.Human human, bool kaizou = true)
		{
			SkillInfo info = null;
			if (human != null)
			{
				info = human.GetSkillInfo(this);
			}

			if (info == null)
			{
				if (IsJyoutaiIjyou(null, false))
				{
					return kakuritsu_;
				}
				return 0;
			}
			if (info.custmized_ && kaizou)
			{
				return info.custmizedJyoutaiIjyouKakuritsu_;
			}
			int jyoutai_ijyou_kakuritsu = 0;

			if (IsJyoutaiIjyou(null, false))
			{
				jyoutai_ijyou_kakuritsu = kakuritsu_;
				// No bonusType_ check here, so the level bonus is added whatever the bonus type
				// is; the else branch has no level > 0 guard, so level 0 gives a factor of -1.
				if (info.level_ == bonusLevelMax_)
				{
					jyoutai_ijyou_kakuritsu += bonusValue_ * info.level_;
				}
				else
				{
					float bonusValueMax = (bonusValue_ * bonusLevelMax_) / (bonusLevelMax_ - 1);
					jyoutai_ijyou_kakuritsu += (int)bonusValueMax * (info.level_ - 1);
				}
			}
			return jyoutai_ijyou_kakuritsu;
		}

		/// <summary>
		/// Critical bonus only for skills whose base effects include KOUKATYPE_SOGEKI; the level
		/// bonus is built the same way as in GetJyoutaiIjyouKakuritsu.
		/// </summary>
		public int GetCriticalKakuritsuBonus(game.Human human, bool kaizou = true)
		{
			SkillInfo info = null;
			if (human != null)
			{
				info = human.GetSkillInfo(this);
			}

			if (info == null)
			{
				if (CheckKoukaType(null, KOUKATYPE_SOGEKI))
				{
					return kakuritsu_;
				}
				return 0;
			}
			if (info.custmized_ && kaizou)
			{
				return info.custmizedCriticalKakuritsuBonus_;
			}

			int critical_kakuritsu_bonus = 0;

			if (CheckKoukaType(null, KOUKATYPE_SOGEKI))
			{
				critical_kakuritsu_bonus = kakuritsu_;
				if (info.level_ == bonusLevelMax_)
				{
					critical_kakuritsu_bonus += bonusValue_ * info.level_;
				}
				else
				{
					float bonusValueMax = (bonusValue_ * bonusLevelMax_) / (bonusLevelMax_ - 1);
					critical_kakuritsu_bonus += (int)bonusValueMax * (info.level_ - 1);
				}
			}
			return critical_kakuritsu_bonus;
		}

		/// <summary>
		/// Effect duration; the bonus applies only for BONUS_TYPE_FRAME and from level 2 upward.
		/// This method has no customized override.
		/// </summary>
		public int GetKoukaFrame(Human human, bool kaizou = true)
		{
			SkillInfo info = null;
			if (human != null)
			{
				info = human.GetSkillInfo(this);
			}

			if (info == null)
			{
				return koukaFrame_;
			}
			int frame = koukaFrame_;
			if (bonusType_ == (int)BONUS_TYPE_FRAME)
			{
				if (info.level_ > 1)
				{
					if (info.level_ == bonusLevelMax_)
					{
						frame += bonusValue_ * info.level_;
					}
					else
					{
						float bonusValueMax = (bonusValue_ * bonusLevelMax_) / (bonusLevelMax_ - 1);
						frame += (int)bonusValueMax * (info.level_ - 1);
					}
				}
			}
			return frame;
		}

		/// <summary>
		/// The base list is checked first and is enough on its own; only when it fails does a
		/// customized skill's added ailment count. Passing null for human limits the test to base
		/// data.
		/// </summary>
		public bool CheckKoukaType(game.Human human, int kouka_type)
		{
			for (int i = 0; i < koukaType_.Length; i++)
			{
				if (koukaType_[i] == kouka_type)
				{
					return true;
				}
			}

			SkillInfo info = null;
			if (human != null)
			{
				info = human.GetSkillInfo(this);
			}
			if (info == null)
			{
				return false;
			}

			if (info.custmized_)
			{
				if (info.custmizedJyoutaiIjyou_ == kouka_type)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Gives a flat stat bonus of bonusValue_ × level only when p is the same PARA type as
		/// bonusType_; for example, bonusValue_ 4, type PARA2, p 2 and level 3 give 12, while any
		/// other p gives 0.
		/// </summary>
		public int GetParam(int p, int level)
		{
			if (BONUS_TYPE_PARA0 == p && bonusType_ == BONUS_TYPE_PARA0)
			{
				return bonusValue_ * level;
			}
			else if (BONUS_TYPE_PARA1 == p && bonusType_ == BONUS_TYPE_PARA1)
			{
				return bonusValue_ * level;
			}
			else if (BONUS_TYPE_PARA2 == p && bonusType_ == BONUS_TYPE_PARA2)
			{
				return bonusValue_ * level;
			}
			else if (BONUS_TYPE_PARA3 == p && bonusType_ == BONUS_TYPE_PARA3)
			{
				return bonusValue_ * level;
			}
			else if (BONUS_TYPE_PARA4 == p && bonusType_ == BONUS_TYPE_PARA4)
			{
				return bonusValue_ * level;
			}
			else if (BONUS_TYPE_PARA5 == p && bonusType_ == BONUS_TYPE_PARA5)
			{
				return bonusValue_ * level;
			}
			return 0;
		}

		/// <summary>
		/// Success rate for combining: starts at 80, minus 10 when num is 2 or minus 20 when num is
		/// above 2, then adds KOUKATYPE_OBIERU (10) for each bonus met. oya must hold two Humans at
		/// positions 0 and 1.
		/// </summary>
		public int GetGouseiSeikouritsu(java.util.Vector oya, int num = 0)
		{
			int kakuritsu = 0;
			if (num == 2)
			{
				kakuritsu = -10;
			}
			else if (num > 2)
			{
				kakuritsu = -20;
			}

			int seikouritsu = kakuritsu + 80;

			Human my = (Human)oya.ElementAt(0);
			Human en = (Human)oya.ElementAt(1);
			// Example: num 2 gives 70; the same character on both sides gives 80; the skill
			// enabled on both gives 90.
			if (my.GetCharacter() == en.GetCharacter())
			{
				seikouritsu += SkillData.KOUKATYPE_OBIERU;
			}

			bool enable = false;
			if (my.skill_.Contains(this))
			{
				if (my.IsEnableSkill(my.skill_.IndexOf(this)))
				{
					enable = true;
				}
			}

			// The second +10 requires the skill to be enabled on the first Human and on the
			// second; failing either returns the rate as it stands.
			if (!enable)
			{
				return seikouritsu;
			}
			enable = false;

			if (en.skill_.Contains(this))
			{
				if (en.IsEnableSkill(en.skill_.IndexOf(this)))
				{
					enable = true;
				}
			}

			if (!enable)
			{
				return seikouritsu;
			}
			seikouritsu += SkillData.KOUKATYPE_OBIERU;
			return seikouritsu;
		}

		/// <summary>
		/// These four display getters return only the Min end of each customization range.
		/// </summary>
		public int GetKaizouKougekiKaisuuHyouziyou()
		{
			return kaizouKougekiKaisuuMin_;
		}

		public int GetKaizouKougekiTaisyouHyouziyou()
		{
			return kaizouKougekiTaisyouMin_;
		}

		public int GetKaizouJyoutaiIjyouHyouziyou()
		{
			return kaizouJyoutaiIjyouMin_;
		}

		public int GetKaizouZokuseiHyouziyou()
		{
			return kaizouZokuseiMin_;
		}

		/// <summary>
		/// With kaizou true, a customized ailment (not -1) counts at once. The list after it passes
		/// human into CheckKoukaType, which still consults the customized ailment, so callers
		/// wanting base data only pass null.
		/// </summary>
		public bool IsJyoutaiIjyou(game.Human human, bool kaizou = true)
		{
			SkillInfo info = null;
			if (human != null)
			{
				info = human.GetSkillInfo(this);
			}

			if (info != null)
			{
				if (kaizou)
				{
					if (info.custmized_)
					{
						if (info.custmizedJyoutaiIjyou_ != -1)
						{
							return true;
						}
					}
				}
			}

			if (CheckKoukaType(human, KOUKATYPE_OBIERU))
			{
				return true;
			}
			if (CheckKoukaType(human, KOUKATYPE_YARUKI_DOWN))
			{
				return true;
			}
			if (CheckKoukaType(human, KOUKATYPE_SYOUTEN))
			{
				return true;
			}
			if (CheckKoukaType(human, KOUKATYPE_TOUKETSU))
			{
				return true;
			}
			if (CheckKoukaType(human, KOUKATYPE_MAHI))
			{
				return true;
			}
			if (CheckKoukaType(human, KOUKATYPE_DOKU))
			{
				return true;
			}
			if (CheckKoukaType(human, KOUKATYPE_KURAYAMI))
			{
				return true;
			}
			if (CheckKoukaType(human, KOUKATYPE_IKARI))
			{
				return true;
			}
			if (CheckKoukaType(human, KOUKATYPE_YAKEDO))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Maps the nine ailment types to display names; any other code, including -1, gives an
		/// empty string.
		/// </summary>
		public static String GetJyoutaiIjyouName(int kouka_type)
		{
			if (kouka_type == KOUKATYPE_OBIERU)
			{
				return Language.LT("おびえる");
			}
			if (kouka_type == KOUKATYPE_YARUKI_DOWN)
			{
				return Language.LT("やるきダウン");
			}
			if (kouka_type == KOUKATYPE_SYOUTEN)
			{
				return Language.LT("昇天");
			}
			if (kouka_type == KOUKATYPE_TOUKETSU)
			{
				return Language.LT("凍結");
			}
			if (kouka_type == KOUKATYPE_MAHI)
			{
				return Language.LT("麻痺");
			}
			if (kouka_type == KOUKATYPE_DOKU)
			{
				return Language.LT("毒");
			}
			if (kouka_type == KOUKATYPE_KURAYAMI)
			{
				return Language.LT("くらやみ");
			}
			if (kouka_type == KOUKATYPE_IKARI)
			{
				return Language.LT("いかり");
			}
			if (kouka_type == KOUKATYPE_YAKEDO)
			{
				return Language.LT("やけど");
			}
			return String.Empty;
		}

		/// <summary>
		/// Base ailment names are joined with no separator, then one shared rate is appended in the
		/// form (n%). With kaizou, a customized ailment follows after a comma, using its own stored
		/// rate.
		/// </summary>
		public static String GetJyoutaiIjyouText(game.Human human, SkillData skill, bool kaizou = true, bool name_only = false)
		{
			// 表示
			String text = String.Empty;
			if (skill.CheckKoukaType(null, KOUKATYPE_OBIERU))
			{
				text += GetJyoutaiIjyouName(KOUKATYPE_OBIERU);
			}
			if (skill.CheckKoukaType(null, KOUKATYPE_YARUKI_DOWN))
			{
				text += GetJyoutaiIjyouName(KOUKATYPE_YARUKI_DOWN);
			}
			if (skill.CheckKoukaType(null, KOUKATYPE_SYOUTEN))
			{
				text += GetJyoutaiIjyouName(KOUKATYPE_SYOUTEN);
			}
			if (skill.CheckKoukaType(null, KOUKATYPE_TOUKETSU))
			{
				text += GetJyoutaiIjyouName(KOUKATYPE_TOUKETSU);
			}
			if (skill.CheckKoukaType(null, KOUKATYPE_MAHI))
			{
				text += GetJyoutaiIjyouName(KOUKATYPE_MAHI);
			}
			if (skill.CheckKoukaType(null, KOUKATYPE_DOKU))
			{
				text += GetJyoutaiIjyouName(KOUKATYPE_DOKU);
			}
			if (skill.CheckKoukaType(null, KOUKATYPE_KURAYAMI))
			{
				text += GetJyoutaiIjyouName(KOUKATYPE_KURAYAMI);
			}
			if (skill.CheckKoukaType(null, KOUKATYPE_IKARI))
			{
				text += GetJyoutaiIjyouName(KOUKATYPE_IKARI);
			}
			if (skill.CheckKoukaType(null, KOUKATYPE_YAKEDO))
			{
				text += GetJyoutaiIjyouName(KOUKATYPE_YAKEDO);
			}
			// name_only returns before any rate is appended, so the rate lookup never runs on that
			// path.
			if (name_only)
			{
				return text;
			}
			if (text.Length > 0)
			{
				text += StringUtil.Replace("(<0>%)", JString.ValueOf(skill.GetJyoutaiIjyouKakuritsu(human, kaizou)));
			}
			if (kaizou)
			{
				if (human != null)
				{
					SkillInfo info = human.GetSkillInfo(skill);
					if (info != null && info.custmized_)
					{
						if (info.custmizedJyoutaiIjyou_ != -1)
						{
							if (text.Length > 0)
							{
								text += ",";
							}
							text += GetJyoutaiIjyouName(info.custmizedJyoutaiIjyou_);
							text += StringUtil.Replace("(<0>%)", JString.ValueOf(info.custmizedJyoutaiIjyouKakuritsu_));
						}
					}
				}
			}
			return text;
		}

		public static String GetCiriticalKakuritsuBonusName(int kouka_type)
		{
			if (kouka_type == KOUKATYPE_SOGEKI)
			{
				return Language.LT("ｸﾘﾃｨｶﾙ");
			}
			return String.Empty;
		}

		/// <summary>
		/// The customized critical text is added only when the base data lacks KOUKATYPE_SOGEKI, so
		/// the label never shows twice; a stored bonus of 0 or less adds nothing.
		/// </summary>
		public static String GetCiriticalKakuritsuBonusText(game.Human human, SkillData skill, bool kaizou = true, bool name_only = false)
		{
			// 表示
			String text = String.Empty;
			if (skill.CheckKoukaType(null, KOUKATYPE_SOGEKI))
			{
				text += GetCiriticalKakuritsuBonusName(KOUKATYPE_SOGEKI);
			}
			if (name_only)
			{
				return text;
			}
			if (text.Length > 0)
			{
				text += StringUtil.Replace("(<0>%)", JString.ValueOf(skill.GetCriticalKakuritsuBonus(human, kaizou)));
			}
			if (kaizou && human != null)
			{
				if (!skill.CheckKoukaType(null, KOUKATYPE_SOGEKI))
				{
					SkillInfo info = human.GetSkillInfo(skill);
					if (info != null && info.custmized_)
					{
						if (info.custmizedCriticalKakuritsuBonus_ > 0)
						{
							text += StringUtil.Replace(GetCiriticalKakuritsuBonusName(KOUKATYPE_SOGEKI) + "(<0>%)", JString.ValueOf(info.custmizedCriticalKakuritsuBonus_));
						}
					}
				}
			}
			return text;
		}
		
		/// <summary>
		/// Picks the skill that actually runs. human must not be null. Customized replacements are
		/// looked up only for the player's own Human; other Humans skip straight to the weapon-type
		/// table.
		/// </summary>
		public SkillData GetRefSkill(game.Human human)
		{
			SkillInfo info = human.GetSkillInfo(this);
			if (info == null)
			{
				return this;
			}

			if (info.custmized_ && info.custmizedTypeFlag_ != 0)
			{
				if (human == apdat_.GetMyHuman())
				{
					// Unpacks bits 0 to 5 of the customization flag; for example, a flag of 5
					// (binary 101) sets slots 0 and 2.
					for (int i = 0; i < _check_kaizou_flag.Length; i++)
					{
						_check_kaizou_flag[i] = 0;
						if (BitUtil.Check(info.custmizedTypeFlag_, 1 << i))
						{
							_check_kaizou_flag[i] = 1;
						}
					}

					// Techniques use the first WAZA customization entry whose weapon type matches
					// the equipped weapon, or the first WAZA entry at all when no weapon is
					// equipped.
					if (type_ == TYPE_WAZA)
					{
						SkillKaizouData ref_kaizou = null;
						for (int i = 0; i < apdat_.skillKaizouData_.Length; i++)
						{
							if (apdat_.skillKaizouData_[i] == null)
							{
								continue;
							}
							if (apdat_.skillKaizouData_[i].type_ != TYPE_WAZA)
							{
								continue;
							}
							if (human.buki_ == null || human.buki_.equipData_.bukiType_ == apdat_.skillKaizouData_[i].bukiType_)
							{
								ref_kaizou = apdat_.skillKaizouData_[i];
								break;
							}
						}
						if (ref_kaizou != null)
						{
							// Each refSkill_ row is a pair of slot index and skill index; a slot
							// of -1 is skipped, and the first row whose slot is set wins.
							for (int j = 0; j < ref_kaizou.refSkill_.Length; j++)
							{
								if (ref_kaizou.refSkill_[j][0] == -1)
								{
									continue;
								}
								if (_check_kaizou_flag[ref_kaizou.refSkill_[j][0]] != 0)
								{
									return apdat_.skillData_[ref_kaizou.refSkill_[j][1]];
								}
							}
						}
					}
					else if (type_ == TYPE_MAHOU)
					{
						SkillKaizouData ref_kaizou = null;
						for (int i = 0; i < apdat_.skillKaizouData_.Length; i++)
						{
							if (apdat_.skillKaizouData_[i] == null)
							{
								continue;
							}
							if (apdat_.skillKaizouData_[i].type_ != TYPE_MAHOU)
							{
								continue;
							}
							if (zokusei_ == apdat_.skillKaizouData_[i].zokusei_)
							{
								ref_kaizou = apdat_.skillKaizouData_[i];
								break;
							}
						}
						if (ref_kaizou != null)
						{
							for (int j = 0; j < ref_kaizou.refSkill_.Length; j++)
							{
								if (ref_kaizou.refSkill_[j][0] == -1)
								{
									continue;
								}
								if (_check_kaizou_flag[ref_kaizou.refSkill_[j][0]] != 0)
								{
									return apdat_.skillData_[ref_kaizou.refSkill_[j][1]];
								}
							}
						}
					}
				}
			}

			// Fallback: with no weapon, or a -1 entry for the weapon type, the skill is its own
			// replacement.
			if (human.buki_ == null)
			{
				return this;
			}
			if (refSkill_[human.buki_.equipData_.bukiType_] == -1)
			{
				return this;
			}
			return apdat_.skillData_[refSkill_[human.buki_.equipData_.bukiType_]];
		}

		/// <summary>
		/// Fills the description's placeholder from the first matching case only: ailment rate,
		/// then duration, critical bonus, hit count, and finally the two power cases. The first and
		/// third conditions also require the base data to have that effect.
		/// </summary>
		public String GetExplain(game.Human human, bool kaizou)
		{
			String explain = explain_;
			if (IsJyoutaiIjyou(null, false) && IsJyoutaiIjyou(human, kaizou))
			{
				explain = StringUtil.Replace(explain_, JString.ValueOf(GetJyoutaiIjyouKakuritsu(human, kaizou)));
			}
			else if (GetKoukaFrame(human, kaizou) > 0)
			{
				// Duration is shown divided by KOUKATYPE_HP_KYUUSYUU, which is 20; the same
				// divisor is used for duration in GetLevelUpExplain.
				explain = StringUtil.Replace(explain_, JString.ValueOf(GetKoukaFrame(human, kaizou) / KOUKATYPE_HP_KYUUSYUU));
			}
			else if (GetCriticalKakuritsuBonus(null, false) > 0 && GetCriticalKakuritsuBonus(human, kaizou) > 0)
			{
				explain = StringUtil.Replace(explain_, JString.ValueOf(GetCriticalKakuritsuBonus(human, kaizou)));
			}
			else if (GetKougekiKaisuu(human, kaizou) > 1)
			{
				explain = StringUtil.Replace(explain_, JString.ValueOf(GetKougekiKaisuu(human, kaizou)));
			}
			else if (CheckKoukaType(human, KOUKATYPE_ZIBAKU))
			{
				explain = StringUtil.Replace(explain_, JString.ValueOf(GetIryoku(human)));
			}
			else if (CheckKoukaType(human, KOUKATYPE_IKENIE))
			{
				explain = StringUtil.Replace(explain_, JString.ValueOf(GetIryoku(human)));
			}
			return explain;
		}

		/// <summary>
		/// Builds the prompt shown before raising level to level + 1. Level 0 asks whether to learn
		/// the skill; otherwise the text depends on bonusType_, and an unlisted type gives an empty
		/// string.
		/// </summary>
		public String GetLevelUpExplain(int level)
		{
			String text = String.Empty;
			int new_level = level + 1;
			if (level == 0)
			{
				text = StringUtil.Replace(Language.LT("<co=25,85,255><0></co>を\n習得しますか？？"), name_);
			}
			else if (bonusType_ == BONUS_TYPE_PARA0)
			{
				// The name and the old and new bonuses are joined with tabs, one value per
				// placeholder in order.
				text = StringUtil.Replace(Language.LT("<co=25,85,255><0></co>がアップします。\n<co=25,85,255>+<1>　⇒　+<2></co>"), Character.PARAM_NAME[BONUS_TYPE_PARA0] + "\t" + GetParam(BONUS_TYPE_PARA0, level) + "\t" + GetParam(BONUS_TYPE_PARA0, new_level));
			}
			else if (bonusType_ == BONUS_TYPE_PARA1)
			{
				text = StringUtil.Replace(Language.LT("<co=25,85,255><0></co>がアップします。\n<co=25,85,255>+<1>　⇒　+<2></co>"), Character.PARAM_NAME[BONUS_TYPE_PARA1] + "\t" + GetParam(BONUS_TYPE_PARA1, level) + "\t" + GetParam(BONUS_TYPE_PARA1, new_level));
			}
			else if (bonusType_ == BONUS_TYPE_PARA2)
			{
				text = StringUtil.Replace(Language.LT("<co=25,85,255><0></co>がアップします。\n<co=25,85,255>+<1>　⇒　+<2></co>"), Character.PARAM_NAME[BONUS_TYPE_PARA2] + "\t" + GetParam(BONUS_TYPE_PARA2, level) + "\t" + GetParam(BONUS_TYPE_PARA2, new_level));
			}
			else if (bonusType_ == BONUS_TYPE_PARA3)
			{
				text = StringUtil.Replace(Language.LT("<co=25,85,255><0></co>がアップします。\n<co=25,85,255>+<1>　⇒　+<2></co>"), Character.PARAM_NAME[BONUS_TYPE_PARA3] + "\t" + GetParam(BONUS_TYPE_PARA3, level) + "\t" + GetParam(BONUS_TYPE_PARA3, new_level));
			}
			else if (bonusType_ == BONUS_TYPE_PARA4)
			{
				text = StringUtil.Replace(Language.LT("<co=25,85,255><0></co>がアップします。\n<co=25,85,255>+<1>　⇒　+<2></co>"), Character.PARAM_NAME[BONUS_TYPE_PARA4] + "\t" + GetParam(BONUS_TYPE_PARA4, level) + "\t" + GetParam(BONUS_TYPE_PARA4, new_level));
			}
			else if (bonusType_ == BONUS_TYPE_PARA5)
			{
				text = StringUtil.Replace(Language.LT("<co=25,85,255><0></co>がアップします。\n<co=25,85,255>+<1>　⇒　+<2></co>"), Character.PARAM_NAME[BONUS_TYPE_PARA5] + "\t" + GetParam(BONUS_TYPE_PARA5, level) + "\t" + GetParam(BONUS_TYPE_PARA5, new_level));
			}
			else if (bonusType_ == BONUS_TYPE_IRYOKU)
			{
				// Starts from the player's current power, removes the bonus for the current level
				// and adds the one for the next. Example: bonusValue_ 3, max 5, level 4: the step
				// is 3, the old bonus is 9, the new (max) bonus is 15, so the display reads cur ⇒
				// cur + 6.
				int cur = GetIryoku(apdat_.GetMyHuman(), true);
				float bonusValue = 0;
				float bonusValueMax = 0;
				// The old bonus always uses the per-level step, even when level is already the
				// max; level 0 is handled above, so level - 1 is at least 0 here.
				bonusValue = (bonusValue_ * bonusLevelMax_) / (bonusLevelMax_ - 1);
				bonusValue = (int)bonusValue * (level - 1);
				if (new_level == bonusLevelMax_)
				{
					bonusValueMax = bonusValue_ * new_level;
				}
				else
				{
					bonusValueMax = (bonusValue_ * bonusLevelMax_) / (bonusLevelMax_ - 1);
					bonusValueMax = (int)bonusValueMax * (new_level - 1);
				}
				int v = cur - (int)bonusValue + (int)bonusValueMax;
				text = StringUtil.Replace(Language.LT("<co=25,85,255>威力</co>がアップします。\n<co=25,85,255><0>　⇒　<1></co>"), cur + "\t" + v);
			}
			else if (bonusType_ == BONUS_TYPE_FRAME)
			{
				// Same difference method as the power case, applied to effect duration and shown
				// after dividing by 20.
				int cur = GetKoukaFrame(apdat_.GetMyHuman(), true);
				float bonusValue = 0;
				float bonusValueMax = 0;
				bonusValue = (bonusValue_ * bonusLevelMax_) / (bonusLevelMax_ - 1);
				bonusValue = (int)bonusValue * (level - 1);
				if (new_level == bonusLevelMax_)
				{
					bonusValueMax = bonusValue_ * new_level;
				}
				else
				{
					bonusValueMax = (bonusValue_ * bonusLevelMax_) / (bonusLevelMax_ - 1);
					bonusValueMax = (int)bonusValueMax * (new_level - 1);
				}
				int v = cur - (int)bonusValue + (int)bonusValueMax;
				text = StringUtil.Replace(Language.LT("<co=25,85,255>効果時間</co>がアップします。\n<co=25,85,255><0>　⇒　<1></co>"), (cur / KOUKATYPE_HP_KYUUSYUU) + "\t" + (v / KOUKATYPE_HP_KYUUSYUU));
			}
			else if (bonusType_ == BONUS_TYPE_KAKURITSU)
			{
				int cur = 0;
				// The probability shown is the ailment rate for ailment skills and the critical
				// bonus otherwise.
				if (IsJyoutaiIjyou(apdat_.GetMyHuman(), false))
				{
					cur = GetJyoutaiIjyouKakuritsu(apdat_.GetMyHuman(), true);
				}
				else
				{
					cur = GetCriticalKakuritsuBonus(apdat_.GetMyHuman(), true);
				}
				float bonusValue = 0;
				float bonusValueMax = 0;
				bonusValue = (bonusValue_ * bonusLevelMax_) / (bonusLevelMax_ - 1);
				bonusValue = (int)bonusValue * (level - 1);
				if (new_level == bonusLevelMax_)
				{
					bonusValueMax = bonusValue_ * new_level;
				}
				else
				{
					bonusValueMax = (bonusValue_ * bonusLevelMax_) / (bonusLevelMax_ - 1);
					bonusValueMax = (int)bonusValueMax * (new_level - 1);
				}
				int v = cur - (int)bonusValue + (int)bonusValueMax;
				text = StringUtil.Replace(Language.LT("<co=25,85,255>確率</co>がアップします。\n<co=25,85,255><0>　⇒　<1></co>"), cur + "\t" + v);
			}
			return text;
		}

		/// <summary>
		/// Only BONUS_TYPE_IRYOKU gives a result: the total power bonus at this level, matching the
		/// bonus GetIryoku adds. Example: bonusValue_ 3, max 5, level 3 gives 6. Level 0 and every
		/// other type give 0.
		/// </summary>
		public int GetIryokuBonusGoukei(int level)
		{
			if (level == 0)
			{
			}
			else if (bonusType_ == BONUS_TYPE_PARA0)
			{
			}
			else if (bonusType_ == BONUS_TYPE_PARA1)
			{
			}
			else if (bonusType_ == BONUS_TYPE_PARA2)
			{
			}
			else if (bonusType_ == BONUS_TYPE_PARA3)
			{
			}
			else if (bonusType_ == BONUS_TYPE_PARA4)
			{
			}
			else if (bonusType_ == BONUS_TYPE_PARA5)
			{
			}
			else if (bonusType_ == BONUS_TYPE_IRYOKU)
			{
				float bonusValueMax = 0;
				if (level == bonusLevelMax_)
				{
					bonusValueMax = bonusValue_ * level;
				}
				else
				{
					bonusValueMax = (bonusValue_ * bonusLevelMax_) / (bonusLevelMax_ - 1);
					bonusValueMax = (int)bonusValueMax * (level - 1);
				}
				return (int)bonusValueMax;
			}
			else if(bonusType_ == BONUS_TYPE_FRAME)
			{
			}
			else if (bonusType_ == BONUS_TYPE_KAKURITSU)
			{
			}

			return 0;
		}
	}
}
