/*
 * Holds one row of tab-separated data that Load parses into a group number and an int array in
 * equip_. The first Load caches the AppData singleton in the static apdat_, which all instances
 * share.
 */
using System;
using bririlin.unity.util;
using java.lang;
using java.io;

namespace data {
public class TakarabakoEquipData:BaseData {
		//アプリデータ
		public static main.AppData apdat_;
		//グループ
		public int group_;
		//ステータス
		public int[] equip_;
		//フラグ
		public const int FLAG_INIT_FIND=0x01;

		public TakarabakoEquipData(){
		}
		/// <summary>
		/// The id argument is stored first, but Load then replaces id_ with the value in the first
		/// column of src.
		/// </summary>
		public TakarabakoEquipData(int id, string src){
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
			group_=JInteger.ParseInt(data[i++]);
			equip_=main.AppData.GetIntArray(data[i++]);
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
}
}
