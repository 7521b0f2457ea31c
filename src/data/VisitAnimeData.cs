/*
 * Holds one row of data for an animation entry, read from tab-separated columns by Load: three
 * sound numbers, an icon layer, a balloon-layer array, and a next type and id. Separately it keeps
 * a found state, which NewGame resets and ChangeState sets. The first Load caches the AppData
 * singleton in the static apdat_, which all instances share.
 */
using System;
using bririlin.unity.util;
using java.lang;
using java.io;

namespace data {
	public class VisitAnimeData:BaseData {
		//アプリデータ
		public static main.AppData apdat_;
		//背景音
		public int sebBack_;
		//物音
		public int sebObject_;
		//人音
		public int sebHuman_;
		//アイコンレイヤー
		public int icon_;
		//吹き出しレイヤー
		public int[] fukidashi_;
		//次のタイプ
		public int nextType_;
		//次のID
		public int nextId_;
		//状態
		public int state_;

		//状態
		public const int STATE_UNFINDED=0;
		public const int STATE_FINDED=1;

		//フラグ
		public const int FLAG_INIT_FIND=0x01;
		/// <summary>
		/// Each flag value is a single bit, so several flags can be set in one flag_ word and
		/// tested independently.
		/// </summary>
		public const int FLAG_USED=0x02;
		public const int FLAG_NARABERU=0x04;
		public const int FLAG_CONTINUE=0x08;

		//ID
		public const int ID_SLEEP=1;
		public const int ID_SUWARU=2;
		public const int ID_KYOROKYORO=3;
		public const int ID_STAND=4;
		public const int ID_SIT=5;
		public const int ID_ODOROKU=6;
		public const int ID_YOROKOBU=7;
		public const int ID_BUKI=8;
		public const int ID_MAHOU=9;
		public const int ID_HATAKE=10;
		public const int ID_TEWOHURU=13;

		//PARAMTYPE
		public const int PARAMTYPE_NASHI=-1;
		public const int PARAMTYPE_MODEL=0;
		public const int PARAMTYPE_GROUP=1;

		public VisitAnimeData(){
		}
		/// <summary>
		/// The id argument is stored first, but Load replaces id_ with the value in the first
		/// column.
		/// </summary>
		public VisitAnimeData(int id,string src){
			id_=id;
			Load(src);
		}
		//以下、RMSは共通
		public void NewGame(){
			ChangeState(STATE_UNFINDED);
			if(Check(FLAG_INIT_FIND)){
				ChangeState(STATE_FINDED);
			}
		}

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
			sebBack_=JInteger.ParseInt(data[i++]);
			sebObject_=JInteger.ParseInt(data[i++]);
			sebHuman_=JInteger.ParseInt(data[i++]);
			icon_=JInteger.ParseInt(data[i++]);
			// The sixth column is an int list for the balloon layers, and the next type and next
			// id follow it.
			fukidashi_=main.AppData.GetIntArray(data[i++]);
			nextType_=JInteger.ParseInt(data[i++]);
			nextId_=JInteger.ParseInt(data[i++]);
			flag_=JInteger.ParseInt(data[i++]);
		}

		/**
		 * 状態変更
		 * @param	state	ステイト
		 */
		public void ChangeState(int state){
			//--------------------------------
			// 状態変更
			//--------------------------------
			state_=state;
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
		public void Deserialize(InputStream stream){
		}
		/**
		 * チップモデルの移動可能チェック
		 * @param	model	ターゲットモデル
		 * @return	true 移動可能
		 */
		public bool CheckNextChipModel(ChipModel model){
			return false;
		}
	}
}
