/*
 * Holds one entry of a random draw pool, with its parts, price and flags, and a per-save state
 * that moves between unfound, found and got. Load parses a tab-separated row and splits its
 * condition column on "#" into alternative scripts. Randomize records every entry's oldState_,
 * filters the eligible entries, and then fills the shared result_ list. Serialize stores only
 * state_.
 */
using System;
using main;
using bririlin.unity.util;
using java.lang;
using java.util;

namespace data {
	public class GatyaData : BaseData {
		public static AppData apdat_;

		
		public int sort_;
		public int chip_;
		public int body_;
		public int head_;
		public int hair_;
		public int boushi_;
		public int shippo_;
		public int item_;
		/// <summary>
		/// One parsed script per "#"-separated alternative. An entry is eligible if any one
		/// alternative passes CheckTermScript.
		/// </summary>
		public int[][][] termScript_;
		public int price_;
		
		public const int FLAG_INIT_FIND = 1;
		public const int FLAG_IKKAIKIRI = 2;
		public const int FLAG_SHOP = 4;
		
		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;
		public const int STATE_GETTED = 2;
		public int state_;
		
		/// <summary>
		/// Shared results of the latest Randomize call, replaced on each call.
		/// </summary>
		public static Vector<GatyaData> result_;
		public static int resultIndex_;
		
		public const int COST_1 = 300;
		public const int COST_11 = 3000;
		
		/// <summary>
		/// Index 0 is the single-draw cost, 300, and index 1 is COST_11, 3000.
		/// </summary>
		public static readonly int[] COST = { COST_1, COST_11 };
		
		/// <summary>
		/// Snapshot of state_ taken by Randomize before drawing, so callers can compare it against
		/// the state after drawing.
		/// </summary>
		public int oldState_;
		
		
		public GatyaData() {
		}
		
		public GatyaData(int no, String src) {
			sort_ = no;
			Load(src);
		}
		
		/**
		 * 新規ゲーム開始
		 */
		public void NewGame() {
			
			state_ = STATE_UNFINDED;
			
			if (Check(FLAG_INIT_FIND)) {
				state_ = STATE_FINDED;
			}
			
		}
		
		public void Load(String src) {
			
			if (apdat_ == null) {
				apdat_ = AppData.GetInstance();
			}
			
			int i = 0;
			// Expects at least eleven tab-separated columns, ending with price and flag.
			String[] s = StringUtil.Split(src, "\t");
			
			id_ = JInteger.ParseInt(s[i++]);
			chip_ = JInteger.ParseInt(s[i++]);
			body_ = JInteger.ParseInt(s[i++]);
			head_ = JInteger.ParseInt(s[i++]);
			hair_ = JInteger.ParseInt(s[i++]);
			boushi_ = JInteger.ParseInt(s[i++]);
			shippo_ = JInteger.ParseInt(s[i++]);
			item_ = JInteger.ParseInt(s[i++]);
			
			string[] script = StringUtil.Split(s[i++], "#");
			termScript_ = new int[script.Length][][];
			for (int j = 0; j < script.Length; j++) {
				termScript_[j] = EventData.ReadScript(script[j]);
			}
			
			price_ = JInteger.ParseInt(s[i++]);
			
			flag_ = JInteger.ParseInt(s[i++]);
		
		}
		
		/**
		 * 状態を変更する
		 * @param state
		 */
		public void ChangeState(int state) {
			
			state_ = state;
			
		}
		
		public void Serialize(java.io.OutputStream os) {
			// Stored as one signed byte, which is enough for the three state values 0 to 2.
			StreamUtil.WriteByte(os, (sbyte) state_);
		}
		
		public void Deserialize(java.io.InputStream stream) {
			state_ = StreamUtil.ReadByte(stream);
		}

		
		/**
		 * 指定した回数分Randomして結果を作る
		 * @param num
		 */
		public static void Randomize(int num) {

			resultIndex_ = 0;
			
			result_ = new Vector<GatyaData>();
			Vector<GatyaData> list = new Vector<GatyaData>();
			for (int i = 0; i < apdat_.gatyaData_.Length; i++) {
				if (apdat_.gatyaData_[i] == null) {
					continue;
				}
				
				// The snapshot is taken for every non-null entry, including those filtered out
				// below.
				apdat_.gatyaData_[i].oldState_ = apdat_.gatyaData_[i].state_;
				
				if (apdat_.gatyaData_[i].state_ != STATE_FINDED) {
					continue;
				}
				if (apdat_.gatyaData_[i].Check(FLAG_SHOP)) {
					continue;
				}
				
				bool check = false;
				// An entry with no alternatives never sets check, so it is never eligible.
				for (int j = 0; j < apdat_.gatyaData_[i].termScript_.Length; j++) {
					if (!apdat_.CheckTermScript(apdat_.gatyaData_[i].termScript_[j])) {
						continue;
					}
					check = true;
					break;
				}
				if (!check) {
					continue;
				}
				
				list.AddElement(apdat_.gatyaData_[i]);
			}
			// Draws with replacement except for one-time entries, which are removed after being
			// hit. If list is empty, or runs out through removals, drawing stops early.
			for (int i = 0; i < num; i++) {
				if (list.Size() == 0) {
					break;
				}
				GatyaData gatya = list.ElementAt(AppData.Random(list.Size()));
				result_.AddElement(gatya);
				if (gatya.Check(FLAG_IKKAIKIRI)) {
					list.RemoveElement(gatya);
				}
			}
			
		}
		
	}
}
