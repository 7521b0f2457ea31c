/*
 * Holds one hair entry parsed from a tab-separated row of id, name, gender, image and flags, plus
 * per-save state_, new_ and kikonashi_. NewGame resets all three. Serialize and Deserialize store
 * them as a short, a boolean and a short, in that same order. IsNewMark scans every loaded entry
 * through the shared apdat_.
 */
using System;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;
using game;
using data;
using java.io;
using java.lang;

namespace data {
	public class HairData : BaseData {
		public static AppData apdat_;


		public int sort_;
		public String name_;
		public int gender_;
		public int imgId_;


		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;
		public int state_;
		
		public bool new_;
		
		public int kikonashi_;

		public const int FLAG_INIT_FIND = 1;
		public const int FLAG_NEW_GAME = 4;
		
		public HairData() {
		}
		
		public HairData(int no, String src) {
			sort_ = no;
			Load(src);
		}
		
		/**
		 * 新規ゲーム開始
		 */
		public void NewGame() {
			
			// new_ stays true only for entries that do not start out found.
			new_ = true;
			
			ChangeState(STATE_UNFINDED);
			
			if (Check(FLAG_INIT_FIND)) {
				ChangeState(STATE_FINDED);
				new_ = false;
			}
			
			kikonashi_ = 0;

		}
		
		public void Load(String src) {
			
			if (apdat_ == null) {
				apdat_ = AppData.GetInstance();
			}
			
			int i = 0;
			// Expects at least five tab-separated columns. Fewer columns throw
			// IndexOutOfRangeException.
			String[] s = StringUtil.Split(src, "\t");
			
			id_ = JInteger.ParseInt(s[i++]);
			name_ = s[i++];
			gender_ = JInteger.ParseInt(s[i++]);
			imgId_ = JInteger.ParseInt(s[i++]);

			flag_ = JInteger.ParseInt(s[i++]);

		}
		
		/**
		 * 状態を変更する
		 * @param state
		 */
		public void ChangeState(int state) {
			
			state_ = state;
			
		}
		

		public void Serialize(OutputStream os) {
			StreamUtil.WriteShort(os, (short) state_);
			StreamUtil.WriteBoolean(os, new_);
			StreamUtil.WriteShort(os, (short) kikonashi_);
		}
		
		public void Deserialize(InputStream stream) {
			state_ = StreamUtil.ReadShort(stream);
			new_ = StreamUtil.ReadBoolean(stream);
			kikonashi_ = StreamUtil.ReadShort(stream);
		}


		public bool IsKikonashiOK() {
			// An imgId_ of -1 marks an entry that cannot be used for kikonashi.
			return imgId_ != -1;
		}
		
		/**
		 * 新着マークがあるかチェック
		 * @return
		 */
		public static bool IsNewMark() {
			// Returns true as soon as any found entry still has new_ set. Empty slots are skipped.
			for (int i = 0; i < apdat_.hairData_.Length; i++) {
				if (apdat_.hairData_[i] == null) {
					continue;
				}
				if (apdat_.hairData_[i].state_ != STATE_FINDED) {
					continue;
				}
				if (apdat_.hairData_[i].new_) {
					return (true);
				}
			}
			return (false);
		}
		


	}
}
