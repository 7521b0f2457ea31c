/*
 * Holds one row of data with a type, find and clear condition scripts and a fallback text, plus a
 * saved state and a new_ marker that are persisted as one byte and one boolean. NewGame and
 * ChangeState move the state through the STATE_ constants, and entering STATE_CLEAR clears new_.
 * The three text methods all read the first row of clearTermScript_, where element 1 selects the
 * kind of condition. GetExplainText names the kind, GetTermText shows its target, and
 * GetGenzaiText shows current progress taken from saved counters, the scene, the friend list or a
 * job level.
 */
using System;
using bririlin.unity.util;
using java.lang;
using java.io;

namespace data {
	public class ZissekiData:BaseData {
		public static main.AppData apdat_;
		public int sort_;
		public int type_;
		public int[][] findTermScript_;
		public int[][] clearTermScript_;
		public string text_;
		public int ticket_;
		public int state_;
		public bool new_;

		public const int FLAG_INIT_FIND = 0x01;

		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;
		public const int STATE_CLEAR = 2;
		public const int STATE_GETTED = 3;

		public static readonly string[] NAME_TEXT = new string[]{Language.LT("戦い"),Language.LT("町"),Language.LT("フレンド"),Language.LT("その他")};

		public ZissekiData (){
		}
		/// <summary>
		/// The id argument goes into sort_, not id_, and Load then sets id_ from the first column.
		/// </summary>
		public ZissekiData(int id, string src){
			sort_ = id;
			Load(src);
		}
		public void NewGame(){
			ChangeState(STATE_UNFINDED);
			if(Check(FLAG_INIT_FIND))
				ChangeState(STATE_FINDED);
			// new_ is set after the state change because ChangeState touches new_ only on
			// STATE_CLEAR, so a new game always ends with new_ set to true.
			new_ = true;
		}
		public void ChangeState(int state){
			// Only a move to STATE_CLEAR clears new_; STATE_GETTED or any other value leaves it
			// unchanged.
			if(state == STATE_CLEAR)
				new_ = false;
			state_ = state;
		}
		public void Load(string src){
			if(apdat_==null)
				apdat_=main.AppData.GetInstance();
			int i=0;
			string[] data=StringUtil.Split(src,"\t");
			id_=JInteger.ParseInt(data[i++]);
			type_=JInteger.ParseInt(data[i++]);
			findTermScript_ = EventData.ReadScript(data[i++]);
			clearTermScript_ = EventData.ReadScript(data[i++]);
			text_=data[i++];
			// An empty text column becomes null, so the fallback branches that return text_ can
			// return null.
			if(text_.Length==0)
				text_=null;
			flag_=JInteger.ParseInt(data[i++]);
		}
		public void Serialize(OutputStream os){
			// The state is cast to sbyte and stored in one byte. Deserialize reads that byte and
			// then the boolean, the same order in which they are written here.
			StreamUtil.WriteByte(os,(sbyte)state_);
			StreamUtil.WriteBoolean(os, new_);
		}
		public void Deserialize(InputStream stream){
			state_=StreamUtil.ReadByte(stream);
			new_ = StreamUtil.ReadBoolean(stream);
		}
		/// <summary>
		/// Row 0 of clearTermScript_ must exist and have at least two entries, because s[1] chooses
		/// the branch. Kinds 40 to 45 and 50 to 62 get a fixed label, and any other kind falls back
		/// to text_.
		/// </summary>
		public string GetExplainText(){
			string ret=string.Empty;
			int[] s=clearTermScript_[0];
			if(s[1]==40){
				ret=Language.LT("倒した敵の数");
			}else if(s[1]==41){
				ret=Language.LT("施設の合計数");
			}else if(s[1]==42){
				ret=Language.LT("人口の合計");
			}else if(s[1]==43){
				ret=Language.LT("自然の合計");
			}else if(s[1]==44){
				ret=Language.LT("フレンド数");
			}else if(s[1]==45){
				ret=Language.LT("ログイン日数");
			}else if(s[1]==50){
				// For kind 50, s[2] indexes jobData_, and that job's name fills the label.
				ret=StringUtil.Replace(Language.LT("<0>のLv"),apdat_.jobData_[s[2]].name_);
			}else if(s[1]==51){
				ret=Language.LT("ﾓﾝｽﾀｰ図鑑数");
			}else if(s[1]==52){
				ret=Language.LT("装備図鑑数");
			}else if(s[1]==53){
				ret=Language.LT("すれ違い回数");
			}else if(s[1]==54){
				ret=Language.LT("拾った宝箱の数");
			}else if(s[1]==55){
				ret=Language.LT("拾ったお金の合計");
			}else if(s[1]==56){
				ret=Language.LT("装備を強化した回数");
			}else if(s[1]==57){
				ret=Language.LT("装備の性能を追加した回数");
			}else if(s[1]==58){
				ret=Language.LT("スキルを改造した回数");
			}else if(s[1]==59){
				ret=Language.LT("Sﾗﾝｸｸﾘｱ回数");
			}else if(s[1]==60){
				ret=Language.LT("歩数");
			}else if(s[1]==61){
				ret=Language.LT("与えたﾀﾞﾒｰｼﾞの合計");
			}else if(s[1]==62){
				ret=Language.LT("受けたﾀﾞﾒｰｼﾞの合計");
			}else{
				ret=text_;
			}
			return ret;
		}
		public string GetTermText(bool popup=false){
			string ret=string.Empty;
			// For most kinds s[2] holds the target count. For example, a row of {.., 40, 100}
			// gives the kind-40 label with 100 in the <0> slot. Kind 50 shows the level from s[3]
			// instead.
			int[] s=clearTermScript_[0];
			if(s[1]==40){
				ret=StringUtil.Replace(Language.LT("<0>体"),JString.ValueOf(s[2]));
			}else if(s[1]==41){
				ret=StringUtil.Replace(Language.LT("<0>ｺ"),JString.ValueOf(s[2]));
			}else if(s[1]==42){
				ret=StringUtil.Replace("<0>",JString.ValueOf(s[2]));
			}else if(s[1]==43){
				ret=StringUtil.Replace("<0>",JString.ValueOf(s[2]));
			}else if(s[1]==44){
				ret=StringUtil.Replace(Language.LT("<0>人"),JString.ValueOf(s[2]));
			}else if(s[1]==45){
				ret=StringUtil.Replace(Language.LT("<0>日"),JString.ValueOf(s[2]));
			}else if(s[1]==50){
				// A popup gets the bare level number without the Lv. prefix.
				if(!popup)
					ret=StringUtil.Replace("Lv.<0>",JString.ValueOf(s[3]));
				else
					ret=JString.ValueOf(s[3]);
			}else if(s[1]==51){
				ret=StringUtil.Replace(Language.LT("<0>匹"),JString.ValueOf(s[2]));
			}else if(s[1]==52){
				ret=StringUtil.Replace(Language.LT("<0>個"),JString.ValueOf(s[2]));
			}else if(s[1]==2){
				// Kind 2 yields an empty string whether or not popup is set.
				ret=string.Empty;
			}else if(s[1]==53){
				ret=StringUtil.Replace(Language.LT("<0>回"),JString.ValueOf(s[2]));
			}else if(s[1]==54){
				ret=StringUtil.Replace(Language.LT("<0>個"),JString.ValueOf(s[2]));
			}else if(s[1]==55){
				// Kinds 55 and 60 to 62 format the target with AppData.CommaSeparate.
				ret=StringUtil.Replace("<0>",main.AppData.CommaSeparate(s[2]));
			}else if(s[1]==56){
				ret=StringUtil.Replace(Language.LT("<0>回"),JString.ValueOf(s[2]));
			}else if(s[1]==57){
				ret=StringUtil.Replace(Language.LT("<0>回"),JString.ValueOf(s[2]));
			}else if(s[1]==58){
				ret=StringUtil.Replace(Language.LT("<0>回"),JString.ValueOf(s[2]));
			}else if(s[1]==59){
				ret=StringUtil.Replace(Language.LT("<0>回"),JString.ValueOf(s[2]));
			}else if(s[1]==60){
				ret=StringUtil.Replace("<0>",main.AppData.CommaSeparate(s[2]));
			}else if(s[1]==61){
				ret=StringUtil.Replace("<0>",main.AppData.CommaSeparate(s[2]));
			}else if(s[1]==62){
				ret=StringUtil.Replace("<0>",main.AppData.CommaSeparate(s[2]));
			}else if(!popup){
				// For any unlisted kind, only the non-popup form falls back to text_, and a popup
				// gets an empty string.
				ret=text_;
			}
			return ret;
		}
		public string GetGenzaiText(){
			string ret=string.Empty;
			// Current values come from fixed slots of save_.ints and sysSave_.ints, scene queries,
			// the friend count, or the job level for s[2]. They are shown as plain numbers without
			// comma separation.
			int[] s=clearTermScript_[0];
			if(s[1]==40){
				ret=StringUtil.Replace(Language.LT("<0>体"),JString.ValueOf(apdat_.save_.ints[38]));
			}else if(s[1]==41){
				ret=StringUtil.Replace(Language.LT("<0>ｺ"),JString.ValueOf(apdat_.scene_.GetBuildingNum()));
			}else if(s[1]==42){
				ret=StringUtil.Replace("<0>",JString.ValueOf(apdat_.scene_.GetBuildParamAll(2)));
			}else if(s[1]==43){
				ret=StringUtil.Replace("<0>",JString.ValueOf(apdat_.scene_.GetBuildParamAll(3)));
			}else if(s[1]==44){
				ret=StringUtil.Replace(Language.LT("<0>人"),JString.ValueOf(system.friend.MyFriend.GetInstance().GetFriendNum()));
			}else if(s[1]==45){
				ret=StringUtil.Replace(Language.LT("<0>日"),JString.ValueOf(apdat_.sysSave_.ints[22]));
			}else if(s[1]==50){
				ret=StringUtil.Replace("Lv.<0>",JString.ValueOf(apdat_.GetMyHuman().GetJobLevel(s[2])));
			}else if(s[1]==51){
				ret=StringUtil.Replace(Language.LT("<0>匹"),JString.ValueOf(Character.GetZitenNum()));
			}else if(s[1]==52){
				ret=StringUtil.Replace(Language.LT("<0>匹"),JString.ValueOf(EquipData.GetZitenNum()));
			}else if(s[1]==53){
				ret=StringUtil.Replace(Language.LT("<0>回"),JString.ValueOf(apdat_.save_.ints[58]));
			}else if(s[1]==54){
				ret=StringUtil.Replace(Language.LT("<0>回"),JString.ValueOf(apdat_.save_.ints[59]));
			}else if(s[1]==55){
				ret=StringUtil.Replace(Language.LT("<0>回"),JString.ValueOf(apdat_.save_.ints[60]));
			}else if(s[1]==56){
				ret=StringUtil.Replace(Language.LT("<0>回"),JString.ValueOf(apdat_.save_.ints[61]));
			}else if(s[1]==57){
				ret=StringUtil.Replace(Language.LT("<0>回"),JString.ValueOf(apdat_.save_.ints[62]));
			}else if(s[1]==58){
				ret=StringUtil.Replace(Language.LT("<0>回"),JString.ValueOf(apdat_.save_.ints[63]));
			}else if(s[1]==59){
				ret=StringUtil.Replace(Language.LT("<0>回"),JString.ValueOf(apdat_.save_.ints[64]));
			}else if(s[1]==60){
				ret=StringUtil.Replace("<0>",JString.ValueOf(apdat_.save_.ints[65]));
			}else if(s[1]==61){
				ret=StringUtil.Replace("<0>",JString.ValueOf(apdat_.save_.ints[66]));
			}else if(s[1]==62){
				ret=StringUtil.Replace("<0>",JString.ValueOf(apdat_.save_.ints[67]));
			}else if(apdat_.CheckTermScript(clearTermScript_,null)){
				// Kinds without a counter evaluate the whole clearTermScript_ through
				// AppData.CheckTermScript with a null second argument and return one of two fixed
				// texts.
				ret=Language.LT("達成");
			}else{
				ret=Language.LT("未達成");
			}
			return ret;
		}
	}
}
