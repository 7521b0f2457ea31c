/*
 * Holds one town-feature definition parsed from a tab-separated row: icon, texts, an unlock
 * condition script, and four-slot merit and demerit arrays. Unlock checks read static counts
 * cached by RefreshCacheNum, which must run first for the results to match the current scene.
 * GetGenzaiText reads live scene values instead. Serialize and Deserialize store the discovery
 * state and four flags in the same order.
 */
using System;
using cfg;
using game;
using java.io;
using java.lang;
using main;
using system.friend;
using bririlin.unity.util;

namespace data
{
	/**
	 * 町の特徴のデータ
	 */
	public class MachiTokutyouData : BaseData
	{
		public static AppData apdat_;
		
		// データ
		/** アイコン番号*/
		public int icon_;
		/** 名称 */
		public string name_;
		/** 発生条件 */
		public string explainTerm_;
		/** 発生条件データ */
		public int[][] findTermScript_;
		/** 利点 */
		public int[] merit_;
		/** 欠点 */
		public int[] demerit_;

		/** 初期状態で発見済 */
		public const int FLAG_INIT = 0x01;
		/** 廃止 */
		public const int FLAG_HAISHI = 0x02;
		
		/** 状態 : 発生条件未発見 */
		public const int STATE_UNFINDED = 0;
		/** 状態 : 発生条件発見 */
		public const int STATE_FINDED = 1;
		/** 状態 */
		public int state_;
		/** 新規発見のフラグ */
		public bool new_;
		/** 有効 */
		public bool enable_;
		/** 判定OK */
		public bool term_ok_;
		/** 初めて判定OKかどうか */
		public bool first_term_ok_;
		
		/** 効果1 */
		public const int VALUE0 = 0;
		/** 効果2 */
		public const int VALUE1 = 1;
		/** 効果3 */
		public const int VALUE2 = 2;
		/** 効果4 */
		public const int VALUE3 = 3;
		
		/// <summary>
		/// Snapshot counts used by CheckTermScript. They keep their last values until
		/// RefreshCacheNum runs again.
		/// </summary>
		private static int _tmp_param2;
		private static int _tmp_param3;
		private static int _tmp_friend_num;
		private static int _tmp_pet_num;
		/// <summary>
		/// One count per element index 0..5, read by condition id 37.
		/// </summary>
		private static int[] _tmp_pet_num_zokusei = new int[6];
		private static int _tmp_building_num;

		public MachiTokutyouData ()
		{
		}

		public MachiTokutyouData (int id, string src)
		{
			id_ = id;
			Load (src);
		}
		
		/// <summary>
		/// new_ is cleared first and is set again, through the ChangeState transition, only for
		/// features flagged FLAG_INIT. first_term_ok_ is not reset here.
		/// </summary>
		public void NewGame ()
		{
			new_ = false;
			state_ = STATE_UNFINDED;
			if (Check (FLAG_INIT)) {
				ChangeState (STATE_FINDED);
			}
			enable_ = false;
			term_ok_ = false;
		}
		
		/** 状態を変更 */
		public void ChangeState (int state)
		{
			if (state_ != STATE_FINDED && state == STATE_FINDED) {
				new_ = true;
			}
			state_ = state;
		}
		
		public new void Load (string src)
		{			
			if (apdat_ == null) {
				apdat_ = AppData.GetInstance ();
			}
			int i = 0;
			string[] array = StringUtil.Split (src, "\t");
			id_ = JInteger.ParseInt (array [i++]);
			icon_ = JInteger.ParseInt (array [i++]);
			name_ = array [i++];
			explainTerm_ = array [i++];
			// EventData.ReadScript turns the condition column into one int array per condition.
			findTermScript_ = EventData.ReadScript (array [i++]);
			merit_ = AppData.GetIntArray (array [i++]);
			demerit_ = AppData.GetIntArray (array [i++]);
			flag_ = JInteger.ParseInt (array [i++]);
		}

		/// <summary>
		/// Writes one byte, then four booleans. Deserialize reads them back in this same order.
		/// </summary>
		public new void Serialize (OutputStream os)
		{
			StreamUtil.WriteByte (os, (sbyte)state_);
			StreamUtil.WriteBoolean (os, new_);
			StreamUtil.WriteBoolean (os, enable_);
			StreamUtil.WriteBoolean (os, term_ok_);
			StreamUtil.WriteBoolean (os, first_term_ok_);
		}
		
		public new void Deserialize (InputStream stream)
		{
			
			state_ = StreamUtil.ReadByte (stream);
			new_ = StreamUtil.ReadBoolean (stream);
			enable_ = StreamUtil.ReadBoolean (stream);
			term_ok_ = StreamUtil.ReadBoolean (stream);
			first_term_ok_ = StreamUtil.ReadBoolean (stream);
		}

		/** 開放条件スクリプトをチェック */
		public bool CheckTermScript (int[] argi)
		{
			bool b = true;
			// Every condition must pass. The loop stops at the first failure, and an empty script
			// returns true.
			for (int i = 0; i < findTermScript_.Length; i++) {
				b = CheckTermScript (findTermScript_ [i], argi);
				if (!b) {
					break;
				}
			}
			return b;
		}

		/// <summary>
		/// apdat_ is assigned only in Load, so at least one instance must be loaded before this
		/// runs.
		/// </summary>
		public static void RefreshCacheNum ()
		{
			_tmp_param2 = apdat_.scene_.GetBuildParamAll (2);
			_tmp_param3 = apdat_.scene_.GetBuildParamAll (3);
			_tmp_friend_num = MyFriend.GetInstance ().GetFriendNum ();
			_tmp_pet_num = apdat_.scene_.GetPetNum ();
			for (int i = 0; i < _tmp_pet_num_zokusei.Length; i++) {
				_tmp_pet_num_zokusei [i] = apdat_.scene_.GetPetNum (i);
			}
			_tmp_building_num = apdat_.scene_.GetBuildingNum ();
		}

		/** 開放条件スクリプトをチェック */
		public bool CheckTermScript (int[] terms, int[] argi)
		{
			long value = 0;
			// Condition layout: [0] = 1 inverts the result and [1] selects the counted value. For
			// id 37 an element index follows. Then come a minimum and an optional maximum, both
			// inclusive.
			int id = terms [1];
			value = 0;
			try {
				// 各種条件チェック
				int i = 2;
				bool isCheck2 = true;
				switch (id) {
				case 42:
					value = _tmp_param2;
					break;
				case 43:
					value = _tmp_param3;
					break;
				case 44:
					value = _tmp_friend_num;
					break;
				case 29:
					value = _tmp_pet_num;
					break;
				case 37:
					{
						value = _tmp_pet_num_zokusei [terms [i++]];
					}
					break;
				case 41:
					value = _tmp_building_num;
					break;
				default:
					// An unrecognised id fails, so when [0] = 1 it passes instead.
					isCheck2 = false;
					break;
				}
				
				// Examples: {0,42,100} passes when the cached population sum is at least 100.
				// {0,37,2,3,5} passes when element 2 has 3 to 5 monsters. A known id with no
				// minimum passes.
				if (isCheck2 && i < (int)terms.Length) {
					isCheck2 = terms [i] <= value && (terms.Length <= i + 1 || value <= terms [i + 1]);
				}
				
				if (terms [0] == 1) {
					isCheck2 = !isCheck2;
				}
				
				if (!isCheck2) {
					return false;
				}
			} catch (System.Exception exception) {
				if (MyConfig.PRINT) {
					Log.Info ("termId:" + id, null);
				}
				Log.Info (exception);
			}
			return true;
		}
		
		/** 開放条件の参照文字列取得 */
		public string GetTermText ()
		{
			string result = null;
			// Only the first condition is described, so the script must hold at least one entry.
			// An id not listed below returns null.
			int[] array = this.findTermScript_ [0];
			switch (array [1]) {
			case 42:
				result = StringUtil.Replace (Language.LT ("人口の合計が<co=25,85,255><0></co>以上", string.Empty), JString.ValueOf (array [2]));
				break;
			case 43:
				result = StringUtil.Replace (Language.LT ("自然の合計が<co=25,85,255><0></co>以上", string.Empty), JString.ValueOf (array [2]));
				break;
			case 44:
				result = StringUtil.Replace (Language.LT ("フレンド数が<co=25,85,255><0>人</co>以上", string.Empty), JString.ValueOf (array [2]));
				break;
			case 29:
				result = StringUtil.Replace (Language.LT ("モンスターが<co=25,85,255><0>匹</co>以上", string.Empty), JString.ValueOf (array [2]));
				break;
			case 37:
				// The element name and the count go in as one tab-joined string, while the
				// template holds the placeholders <0> and <1>.
				result = StringUtil.Replace (Language.LT ("<co=25,85,255><0>属性</co>モンスターが<co=25,85,255><1>匹</co>以上", string.Empty), Battle.ZOKUSEI_TEXT [array [2]] + "\t" + array [3]);
				break;
			case 41:
				result = StringUtil.Replace (Language.LT ("建築数が<co=25,85,255><0>ｺ</co>以上", string.Empty), JString.ValueOf (array [2]));
				break;
			}
			return result;
		}
		
		/** 開放条件の現在のデータ文字列取得 */
		public string GetGenzaiText ()
		{
			string result = null;
			// Reads current values from apdat_.scene_ rather than the cached counts, so the result
			// can differ from what CheckTermScript last saw.
			int[] array = this.findTermScript_ [0];
			switch (array [1]) {
			case 42:
				result = StringUtil.Replace ("<0>", JString.ValueOf (apdat_.scene_.GetBuildParamAll (2)));
				break;
			case 43:
				result = StringUtil.Replace ("<0>", JString.ValueOf (apdat_.scene_.GetBuildParamAll (3)));
				break;
			case 44:
				result = StringUtil.Replace (Language.LT ("<0>人", string.Empty), JString.ValueOf (apdat_.scene_.GetFriendNum ()));
				break;
			case 29:
				result = StringUtil.Replace (Language.LT ("<0>匹", string.Empty), JString.ValueOf (apdat_.scene_.GetPetNum ()));
				break;
			case 37:
				result = StringUtil.Replace (Language.LT ("<0>匹", string.Empty), JString.ValueOf (apdat_.scene_.GetPetNum (array [2])));
				break;
			case 41:
				result = "" + StringUtil.Replace (Language.LT ("<0>ｺ", string.Empty), JString.ValueOf (apdat_.scene_.GetBuildingNum ()));
				break;
			}
			return result;
		}

		/** 良い記述を取得 */
		public string GetMeritText ()
		{
			string result = null;
			
			// Each non-zero slot overwrites result, so only the last non-zero slot's text is
			// returned. For example, merit {0,10,0,5} yields the production text with 5. All zeros
			// give null, and slots past 3 are ignored.
			for (int i = 0; i < this.merit_.Length; i++) {
				if (this.merit_ [i] == 0) {
					continue;
				} else {
					switch (i) {
						
					case VALUE0:
						result = StringUtil.Replace (Language.LT ("町の人が施設を使う頻度が<co=25,85,255><0>%</co>アップします", string.Empty), JString.ValueOf (this.merit_ [i]));
						break;
					case VALUE1:
						result = StringUtil.Replace (Language.LT ("モンスターが施設を利用する頻度が<co=25,85,255><0>%</co>アップします", string.Empty), JString.ValueOf (this.merit_ [i]));
						break;
					case VALUE2:
						result = StringUtil.Replace (Language.LT ("施設の利用料金が<co=25,85,255><0></co>アップします", string.Empty), JString.ValueOf (this.merit_ [i]));
						break;
					case VALUE3:
						result = StringUtil.Replace (Language.LT ("アイテムの生産効率が<co=25,85,255><0>%</co>アップします", string.Empty), JString.ValueOf (this.merit_ [i]));
						break;
					}
				}
			}
			
			return result;
		}
		
		/** 悪い記述を取得 */
		public string GetDemeritText ()
		{
			string result = null;
			
			// Same overwrite rule as GetMeritText, but it prints absolute values: demerit
			// {-20,0,0,0} yields the usage text with 20. A non-zero slot past 3 yields the
			// localized "none" text.
			for (int i = 0; i < this.demerit_.Length; i++) {
				if (this.demerit_ [i] == 0) {
					continue;
				} else {
					switch (i) {
					case VALUE0:
						result = StringUtil.Replace (Language.LT ("町の人が施設を使う頻度が<co=25,85,255><0>%</co>ダウンします", string.Empty), JString.ValueOf (JMath.Abs (this.demerit_ [i])));
						break;
					case VALUE1:
						result = StringUtil.Replace (Language.LT ("町のモンスターのやる気がダウンして施設を利用する頻度が<co=25,85,255><0>%</co>ダウンします", string.Empty), JString.ValueOf (JMath.Abs (this.demerit_ [i])));
						break;
					case VALUE2:
						result = StringUtil.Replace (Language.LT ("町の人のお財布のひもがきつくなって施設の利用料金が<co=25,85,255><0>%</co>ダウンします", string.Empty), JString.ValueOf (JMath.Abs (this.demerit_ [i])));
						break;
					case VALUE3:
						result = StringUtil.Replace (Language.LT ("アイテムの生産効率が<co=25,85,255><0>%</co>ダウンします", string.Empty), JString.ValueOf (JMath.Abs (this.demerit_ [i])));
						break;
					default:
						result = Language.LT ("なし", string.Empty);
						break;
					}
				}
			}
			
			return result;
		}

		/** 良い値取得 */
		public int GetMeritValue (int type)
		{
			// type is a slot index from VALUE0 to VALUE3.
			return this.merit_ [type];
		}
		
		/** 悪い値取得 */
		public int GetDemeritValue (int type)
		{
			return this.demerit_ [type];
		}

		/** 新規発生中かどうか */
		public static bool IsNew ()
		{
			// Null entries are skipped, and the first entry with new_ set returns true.
			for (int i = 0; i < apdat_.machiTokutyouData_.Length; i++) {
				if (apdat_.machiTokutyouData_ [i] == null) {
					continue;
				}
				if (apdat_.machiTokutyouData_ [i].new_) {
					return true;
				}
			}
			return false;
		}

	}
}
