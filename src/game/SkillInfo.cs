/*
 * Holds the state of one skill: its SkillData, an active flag, a level, and custmized* values set
 * by Kaizou. Kaizou stores the given values and rebuilds custmizedTypeFlag_ from the kaizouType_
 * of the given skills. KaizouReset and both constructors set custmizedJyoutaiIjyou_ to -1 and the
 * other custom fields to 0. Serialize writes the skill id, flags, level and custom values in a
 * fixed order, and Deserialize reads them back and finds the SkillData again by id.
 */
using java.io;
using java.util;
using bririlin.unity.util;
using main;

namespace game {
	public class SkillInfo {
		static AppData apdat_;

		// スキルのデータ
		public data.SkillData skillData_;
		// 発動状態かどうか
		public bool enable_;
		// 現在のレベル
		public SecureInt level_;

		// 改造状況
		// 改造したかどうか
		public bool custmized_;

		// 改造によって変更されたSkillDataの値
		public int custmizedTypeFlag_;
		public int custmizedIryoku_;
		public int custmizedKougekiKaisuu_;
		public int custmizedKougekiTaisyou_;
		public int custmizedJyoutaiIjyou_;
		public int custmizedJyoutaiIjyouKakuritsu_;
		public int custmizedZokusei_;
		public int custmizedSp_;
		public int custmizedCriticalKakuritsuBonus_;

		public SkillInfo() {
			if(apdat_ == null) {
				apdat_ = AppData.GetInstance();
			}

			this.level_ = 0;
			this.enable_ = false;

			// 改造状況
			this.custmized_ = false;
			this.custmizedTypeFlag_ = 0;
			this.custmizedIryoku_ = 0;
			this.custmizedKougekiKaisuu_ = 0;
			this.custmizedKougekiTaisyou_ = 0;
			this.custmizedJyoutaiIjyou_ = -1;
			this.custmizedJyoutaiIjyouKakuritsu_ = 0;
			this.custmizedZokusei_ = 0;
			this.custmizedSp_ = 0;
			this.custmizedCriticalKakuritsuBonus_ = 0;
		}

		public SkillInfo(data.SkillData skill) {
			if(apdat_ == null) {
				apdat_ = AppData.GetInstance();
			}
			
			// skill must not be null, since Check is called on it next.
			this.skillData_ = skill;

			this.level_ = 0;
			this.enable_ = false;
			// A skill that passes Check(2) starts active at level 1 through Enable; otherwise it
			// stays inactive at level 0.
			if(skill.Check(2) == true) {
				Enable();
			}

			// 改造状況
			this.custmized_ = false;
			this.custmizedTypeFlag_ = 0;
			this.custmizedIryoku_ = 0;
			this.custmizedKougekiKaisuu_ = 0;
			this.custmizedKougekiTaisyou_ = 0;
			this.custmizedJyoutaiIjyou_ = -1;
			this.custmizedJyoutaiIjyouKakuritsu_ = 0;
			this.custmizedZokusei_ = 0;
			this.custmizedSp_ = 0;
			this.custmizedCriticalKakuritsuBonus_ = 0;
		}

		public void Serialize(OutputStream os) {
			// Only the id is saved, and skillData_ must already be set; the parameterless
			// constructor leaves it null until Deserialize runs.
			int id = this.skillData_.id_;

			StreamUtil.WriteInt(os, id);
			StreamUtil.WriteBoolean(os, enable_);
			// level_ is written as one signed byte, so only levels from -128 to 127 fit.
			StreamUtil.WriteByte(os, (sbyte)level_);

			// 改造状況
			StreamUtil.WriteBoolean(os, custmized_);
			StreamUtil.WriteInt(os, custmizedTypeFlag_);
			StreamUtil.WriteInt(os, custmizedIryoku_);
			StreamUtil.WriteInt(os, custmizedKougekiKaisuu_);
			StreamUtil.WriteInt(os, custmizedKougekiTaisyou_);
			StreamUtil.WriteInt(os, custmizedJyoutaiIjyou_);
			StreamUtil.WriteInt(os, custmizedJyoutaiIjyouKakuritsu_);
			StreamUtil.WriteInt(os, custmizedZokusei_);
			StreamUtil.WriteInt(os, custmizedSp_);
			StreamUtil.WriteInt(os, custmizedCriticalKakuritsuBonus_);
		}

		public void Deserialize(InputStream stream) {
			int id = StreamUtil.ReadInt(stream);
			// The id indexes AppData's skill table directly, so it must still be valid when
			// loading.
			skillData_ = apdat_.skillData_[id];

			enable_ = StreamUtil.ReadBoolean(stream);
			level_ = StreamUtil.ReadByte(stream);

			// 改造状況
			custmized_ = StreamUtil.ReadBoolean(stream);
			custmizedTypeFlag_ = StreamUtil.ReadInt(stream);
			custmizedIryoku_ = StreamUtil.ReadInt(stream);
			custmizedKougekiKaisuu_ = StreamUtil.ReadInt(stream);
			custmizedKougekiTaisyou_ = StreamUtil.ReadInt(stream);
			custmizedJyoutaiIjyou_ = StreamUtil.ReadInt(stream);
			custmizedJyoutaiIjyouKakuritsu_ = StreamUtil.ReadInt(stream);
			custmizedZokusei_ = StreamUtil.ReadInt(stream);
			custmizedSp_ = StreamUtil.ReadInt(stream);
			custmizedCriticalKakuritsuBonus_ = StreamUtil.ReadInt(stream);
		}

		public void Kaizou(int iryoku, int sp, int kougeki_kaiosuu, int kougeki_taisyou, int jyoutai_ijyou, int jyoutai_ijyou_kakuritsu, int zokusei, int ciritical_kakuritsu, Vector skills) {
			this.custmized_ = true;
			this.custmizedIryoku_ = iryoku;
			this.custmizedSp_ = sp;
			this.custmizedKougekiKaisuu_ = kougeki_kaiosuu;
			this.custmizedKougekiTaisyou_ = kougeki_taisyou;
			this.custmizedJyoutaiIjyou_ = jyoutai_ijyou;
			this.custmizedJyoutaiIjyouKakuritsu_ = jyoutai_ijyou_kakuritsu;
			this.custmizedZokusei_ = zokusei;
			this.custmizedCriticalKakuritsuBonus_ = ciritical_kakuritsu;

			// Cleared first so that bits from an earlier Kaizou call don't remain.
			custmizedTypeFlag_ = 0;
			for(int i = 0; i < skills.Size(); i++) {
				data.SkillData skill_data = (data.SkillData)skills.ElementAt(i);
				if(skill_data.kaizouType_ == -1) {
					continue;
				}

				// Each kaizouType_ becomes the mask 1 << kaizouType_ passed to BitUtil.On, so 3
				// gives 8. C# masks the shift count to five bits, so types must stay from 0 to 31.
				custmizedTypeFlag_ = BitUtil.On(custmizedTypeFlag_, (1 << skill_data.kaizouType_));
			}
		}

		/// <summary>
		/// Puts every custom field back to the constructor values, while enable_, level_ and
		/// skillData_ are kept.
		/// </summary>
		public void KaizouReset() {
			this.custmized_ = false;
			this.custmizedTypeFlag_ = 0;
			this.custmizedIryoku_ = 0;
			this.custmizedKougekiKaisuu_ = 0;
			this.custmizedKougekiTaisyou_ = 0;
			this.custmizedJyoutaiIjyou_ = -1;
			this.custmizedJyoutaiIjyouKakuritsu_ = 0;
			this.custmizedZokusei_ = 0;
			this.custmizedSp_ = 0;
			this.custmizedCriticalKakuritsuBonus_ = 0;
		}

		/// <summary>
		/// Sets the level to 1 even when it was higher.
		/// </summary>
		public void Enable() {
			this.enable_ = true;
			this.level_ = 1;
		}
	}
}
