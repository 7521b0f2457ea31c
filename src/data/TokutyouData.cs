/*
 * Describes one entry of a table read from a tab-separated row: a name, an explanation, one bonus
 * parameter, targeting and timing choices, and an int array of effect values indexed by the KOUKA_
 * constants. Load fills the instance fields in column order and caches the AppData singleton in
 * the static apdat_, which all instances share. GetParam and GetKoukaValue read the loaded values.
 * The static GetMonsterSeikakuList filters AppData's tokutyouData_ table down to TYPE_PET entries,
 * so it relies on apdat_ having been set by an earlier Load.
 */
using System;
using bririlin.unity.util;
using java.lang;
using java.io;
using java.util;

namespace data {
	public class TokutyouData:BaseData {
		//アプリデータ
		public static main.AppData apdat_;
		//名前
		public string name_;
		//種類
		public int type_;
		//説明
		public string explain_;
		public int bonusParam_;
		public int bonusParamValue_;
		//ネラッてる敵の種類
		public int nerauteki_;
		//使うレベル
		public int skillTiming_;
		//効果値
		public int[] koukaValue_;

		public int skill_;
		/// <summary>
		/// Index i of this array lines up with the NERAUTEKI_ constant whose value is i, covering 0
		/// to 5.
		/// </summary>
		public static readonly string[] NERAUTEKI_NAME={Language.LT("近くの敵"),Language.LT("強い敵"),Language.LT("弱い敵"),
			Language.LT("リーダーの敵"),Language.LT("自分を攻撃してくる敵"),Language.LT("弱点を狙える敵")};
		/// <summary>
		/// Index i lines up with the SKILL_TIMING_ constant whose value is i, covering 0 to 3.
		/// </summary>
		public static readonly string[] SKILL_TIMING_NAME={Language.LT("おまかせ"),Language.LT("ガンガン使う"),Language.LT("強敵に使う"),Language.LT("弱い相手に使う")};

		public const int TYPE_PET=0;
		public const int TYPE_SOUBI=1;

		public const int NERAUTEKI_TIKAKU=0;
		public const int MERAUTEKI_TSUYOI=1;
		public const int NERAUTEKI_YOWAI=2;
		public const int NERAUTEKI_LEADER=3;
		public const int NERAUTEKI_KOUGEKISITEKURU_TEKI=4;
		public const int NERAUTEKI_JAKUTENNERAERU_TEKI=5;

		public const int SKILL_TIMING_OMAKASE=0;
		public const int SKILL_TIMING_GANGAN_TSUKAU=1;
		public const int SKILL_TIMING_KYOUTEKI_TSUKAU=2;
		public const int SKILL_TIMING_YOWAI_TSUKAU=3;

		/// <summary>
		/// The KOUKA_ values are positions in koukaValue_ and are read through GetKoukaValue, so
		/// every one is valid only if the loaded array has at least 42 entries.
		/// </summary>
		public const int KOUKA_JYAKUTEN_DAMAGE_UP=0;
		public const int KOUKA_SKILL_DAMAGE_UP=1;
		public const int KOUKA_DAMAGE_UP=2;
		public const int KOUKA_HIDAMAGE_UP=3;
		public const int KOUKA_HP_TAKAI_DAMAGE_UP=4;
		public const int KOUKA_HP_HIKUI_DAMAGE_UP=5;
		public const int KOUKA_LV_HIKUI_TEKI_DAMAGE_UP=6;
		public const int KOUKA_LV_TAKAI_TEKI_DAMAGE_UP=7;
		public const int KOUKA_KOUGEKI_KAIHI_SHIYASUI=8;
		public const int KOUKA_CRITICAL_UP=9;
		public const int KOUKA_SP_ZIDOU_KAIHUKU_SOKUDO_UP=10;
		public const int KOUKA_ZOKUSEI_TAISEI0=11;
		public const int KOUKA_ZOKUSEI_TAISEI1=12;
		public const int KOUKA_ZOKUSEI_TAISEI2=13;
		public const int KOUKA_ZOKUSEI_TAISEI3=14;
		public const int KOUKA_ZOKUSEI_TAISEI4=15;
		public const int KOUKA_ZOKUSEI_TAISEI5=16;
		public const int KOUKA_JYOUTAI_IJYOU_TAISEI=17;
		public const int KOUKA_JYOUTAI_IJYOU_BOOST=18;
		public const int KOUKA_DAMAGE_BURE=19;
		public const int KOUKA_HP_ZIDOU_KAIHUKU=20;
		public const int KOUKA_OTAKARA_HAKKEN_UP=21;
		public const int KOUKA_KEIKENCHI_SYUTOKU_UP=22;
		public const int KOUKA_RARE_BUKI_SYUTOKU_UP=23;
		public const int KOUKA_RARE_MONSTER_SYUTUGEN_UP=24;
		public const int KOUKA_ZOKUSEI_DAMEGE_UP0=25;
		public const int KOUKA_ZOKUSEI_DAMEGE_UP1=26;
		public const int KOUKA_ZOKUSEI_DAMEGE_UP2=27;
		public const int KOUKA_ZOKUSEI_DAMEGE_UP3=28;
		public const int KOUKA_ZOKUSEI_DAMEGE_UP4=29;
		public const int KOUKA_ZOKUSEI_DAMEGE_UP5=30;
		public const int KOUKA_TSUUJYOUKOUGEKI_OBIERU=31;
		public const int KOUKA_TSUUJYOUKOUGEKI_YARUKI_DOWN=32;
		public const int KOUKA_TSUUJYOUKOUGEKI_SYOUTEN=33;
		public const int KOUKA_TSUUJYOUKOUGEKI_TOUKETSU=34;
		public const int KOUKA_TSUUJYOUKOUGEKI_MAHI=35;
		public const int KOUKA_TSUUJYOUKOUGEKI_DOKU=36;
		public const int KOUKA_TSUUJYOUKOUGEKI_KURAYAMI=37;
		public const int KOUKA_TSUUJYOUKOUGEKI_IKARI=38;
		public const int KOUKA_TSUUJYOUKOUGEKI_YAKEDO=39;
		public const int KOUKA_SYUUI_KOUGEKI=40;
		public const int KOUKA_TOBIDOUGU=41;

		//フラグ
		public const int FLAG_INIT_FIND=0x01;

		public const int ID_TOKUTYOU_NASHI=0;

		public TokutyouData(){
		}
		/// <summary>
		/// The id argument is set first, but Load overwrites id_ with the value in the first
		/// column.
		/// </summary>
		public TokutyouData(int id, string src){
			id_=id;
			Load(src);
		}
		//以下、RMSは共通
		public void NewGame(){}

		/**
		 * データ読み込み
		 * @param src	データ文字列
		 */
		public void Load(string src){
			if(apdat_==null)
				apdat_=main.AppData.GetInstance();
			int i=0;
			//--------------------------------
			// 情報読み込み
			//--------------------------------
			string [] data=StringUtil.Split(src,"\t");
			id_=JInteger.ParseInt(data[i++]);
			name_=data[i++];
			type_=JInteger.ParseInt(data[i++]);
			explain_=data[i++];
			bonusParam_=JInteger.ParseInt(data[i++]);
			bonusParamValue_=JInteger.ParseInt(data[i++]);
			nerauteki_=JInteger.ParseInt(data[i++]);
			skillTiming_=JInteger.ParseInt(data[i++]);
			// The ninth column is an int list parsed by AppData.GetIntArray, and its positions are
			// the KOUKA_ indices.
			koukaValue_=main.AppData.GetIntArray(data[i++]);
			skill_=JInteger.ParseInt(data[i++]);
			flag_=JInteger.ParseInt(data[i++]);
		}
		/**
		 * データ書き込み
		 * @param	sdos	バイトデータ出力ストリーム
		 */
		public void Serialize(OutputStream os){
		}
		/**
		 * データ読み出し
		 * @param	dis	バイトデータ入力ストリーム
		 */
		public void Deserialize(InputStream stream){}

		/// <summary>
		/// Returns the bonus scaled by percent only when p equals this entry's bonusParam_, and 0
		/// otherwise. The integer division truncates: a value of 30 at 50 percent gives 15, and a
		/// value of 5 at 50 percent gives 2.
		/// </summary>
		public int GetParam(int p,int percent){
			if(bonusParam_!=p)
				return 0;
			return bonusParamValue_*percent/100;
		}

		public int GetKoukaValue(int koukatype){
			// There is no bounds check, so a koukatype outside koukaValue_ throws
			// IndexOutOfRangeException.
			return koukaValue_[koukatype];
		}

		/// <summary>
		/// Builds a new Vector on each call in table order, skipping null slots and any entry whose
		/// type_ is not TYPE_PET. Only Load sets apdat_, so at least one instance must have loaded
		/// before this is called.
		/// </summary>
		public static Vector<TokutyouData> GetMonsterSeikakuList(){
			Vector<TokutyouData> ret=new Vector<TokutyouData>();
			for(int i=0;i<apdat_.tokutyouData_.Length;i++){
				if(apdat_.tokutyouData_[i]==null)continue;
				if(apdat_.tokutyouData_[i].type_!=TYPE_PET)continue;
				ret.AddElement(apdat_.tokutyouData_[i]);
			}
			return ret;
		}
}
}
