/*
 * Holds one row of data with an explanation and two condition scripts parsed by
 * EventData.ReadScript. It also keeps a state that NewGame resets to STATE_UNFINDED and that
 * Serialize and Deserialize persist as a single short.
 */
using System;
using bririlin.unity.util;
using java.lang;
using java.io;
using java.util;

namespace data {
	public class YuudouTextData:BaseData {
		public const int ID_00=0;public const int ID_01=1;public const int ID_02=2;public const int ID_03=3;
		public const int ID_04=4;public const int ID_05=5;public const int ID_06=6;public const int ID_07=7;
		public const int ID_10=10;public const int ID_11=11;public const int ID_12=12;public const int ID_13=13;
		public const int ID_14=14;public const int ID_15=15;//15

		public const int FLAG_INIT=0x01;
		public const int FLAG_KURIKAESU=0x02;

		/// <summary>
		/// STATE_FINISHED is a third state after found, and ChangeState stores any value without
		/// checking it.
		/// </summary>
		public const int STATE_UNFINDED=0;
		public const int STATE_FINDED=1;
		public const int STATE_FINISHED=2;
		//--------------------------------
		// 誘導テキストデータ
		//--------------------------------
		public static main.AppData apdat_;
		//説明
		public string explain_;
		public int state_;
		public int[][] findTermScript_;
		public int[][] finishTermScript_;

		public YuudouTextData (){
		}
		/// <summary>
		/// There is no id argument, so id_ comes only from the first column of src.
		/// </summary>
		public YuudouTextData(string src){
			Load(src);
		}
		public void NewGame(){
			ChangeState(STATE_UNFINDED);
		}
		public void Load(string src){
			if(apdat_==null)
				apdat_=main.AppData.GetInstance();
			int i=0;
			string[] data=StringUtil.Split(src,"\t");
			id_=JInteger.ParseInt(data[i++]);
			explain_=data[i++];
			findTermScript_ = EventData.ReadScript(data[i++]);
			finishTermScript_ = EventData.ReadScript(data[i++]);
			flag_=JInteger.ParseInt(data[i++]);
		}
		public void ChangeState(int state){
			state_ = state;
		}
		public void Serialize(OutputStream os){
			// Writes state_ as a 16-bit value. Deserialize reads it back with ReadShort, so both
			// sides must keep the same width and position.
			StreamUtil.WriteShort(os, (short)state_);
		}
		public void Deserialize(InputStream stream){
			state_ = StreamUtil.ReadShort(stream);
		}
	}
}
