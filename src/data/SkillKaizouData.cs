/*
 * Holds one row of table data that Load parses from tab-separated columns into type, weapon-kind,
 * attribute and reference-skill fields. The first Load caches the AppData singleton in the static
 * apdat_, which all instances share.
 */
using System;
using bririlin.unity.util;
using java.lang;

namespace data {
	public class SkillKaizouData:BaseData {
		public static main.AppData apdat_;

		public int type_;

		public int bukiType_;
		public int zokusei_;
		public int[][] refSkill_;

		public SkillKaizouData (){
		}
		public SkillKaizouData(string src){
			Load(src);
		}
		public void NewGame(){}
		public void Load(string src){
			if(apdat_==null)
				apdat_=main.AppData.GetInstance();
			int i=0;
			string [] data=StringUtil.Split(src,"\t");
			id_=JInteger.ParseInt(data[i++]);
			type_ = JInteger.ParseInt(data[i++]);
			bukiType_ = JInteger.ParseInt(data[i++]);
			zokusei_ = JInteger.ParseInt(data[i++]);
			// The fifth column is a nested int list, which AppData.GetInt2Array turns into the
			// jagged refSkill_ array.
			refSkill_ = main.AppData.GetInt2Array(data[i++]);
			flag_=JInteger.ParseInt(data[i++]);
		}
	}
}
