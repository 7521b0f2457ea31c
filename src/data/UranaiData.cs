/*
 * Holds one table row with several texts and, for each of three ranks, an effect array and a ratio
 * array, all parsed from tab-separated columns by Load. The rank and result constants choose one
 * of those arrays and a slot within it, which is how GetKoukaValue finds its value. TEXT_RANK,
 * TEXT_KEKKA and RANK_COST each have one entry per rank or result, in the same order as the
 * constants.
 */
using System;
using bririlin.unity.util;
using java.lang;
using java.io;

namespace data {
	public class UranaiData:BaseData {
		//アプリデータ
		public static main.AppData apdat_;
		//名前
		public string name_;
		//タイプ
		public int type_;
		//テキスト１
		public string text1_;
		//テキスト２
		public string text2_;
		//微妙の時のテキスト
		public string textBimyou_;
		//普通の時のテキスト
		public string textHutsuu_;
		//大成功の時のテキスト
		public string textDaiseikou_;
		//ブロンズ
		public int[] koukaBronze_;
		//シルバー
		public int[] koukaSilver_;
		//ゴールド
		public int[] koukaGold_;
		//ブロンズ比率
		public int[] ratioBronze_;
		//シルバー比率
		public int[] ratioSilver_;
		//ゴールド比率
		public int[] ratioGold_;

		//テキスト配列
		public static readonly string[] TEXT={Language.LT("ウフフ\n占ってほしいのかしら"),Language.LT("どのランクで\n占いたいのかしら"),Language.LT("アブラミカタブラ\nペペロンチーノ\nモンジャヤキ"),"",Language.LT("もう一度占い直す？\n今回の結果はなくなるわよ")};
		//ランクテキスト配列
		public static readonly string[] TEXT_RANK={Language.LT("ブロンズ"),Language.LT("シルバー"),Language.LT("ゴールド")};
		//結果テキスト配列
		public static readonly string[] TEXT_KEKKA={Language.LT("微妙"),Language.LT("普通"),Language.LT("大成功")};
		//占いランク配列
		public static readonly int[] RANK_COST={10,50,250};

		//タイプ
		public const int TYPE_0=0;
		public const int TYPE_1=1;
		public const int TYPE_2=2;
		public const int TYPE_3=3;
		public const int TYPE_4=4;
		//フラグ
		public const int FLAG_INIT_FIND=0x01;
		//ランク
		public const int URANAI_BRONZE=0;
		public const int URANAI_SILVER=1;
		public const int URANAI_GOLD=2;
		//結果
		public const int URANAI_BIMYOU=0;
		public const int URANAI_HUTSUU=1;
		public const int URANAI_DAISEIKOU=2;

		public UranaiData(){
		}
		public UranaiData(int id,string src){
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
			text1_=data[i++];
			text2_=data[i++];
			textBimyou_=data[i++];
			textHutsuu_=data[i++];
			textDaiseikou_=data[i++];
			// Columns nine to eleven are the bronze, silver and gold effect arrays, and the three
			// ratio arrays follow in the same order.
			koukaBronze_=main.AppData.GetIntArray(data[i++]);
			koukaSilver_=main.AppData.GetIntArray(data[i++]);
			koukaGold_=main.AppData.GetIntArray(data[i++]);
			ratioBronze_=main.AppData.GetIntArray(data[i++]);
			ratioSilver_=main.AppData.GetIntArray(data[i++]);
			ratioGold_=main.AppData.GetIntArray(data[i++]);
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

		/**
		 * 効果値配列の取得
		 * @param	rank	ランク
		 * @param	kekka	結果
		 */
		public int GetKoukaValue(int rank,int kekka){
			// rank must be URANAI_BRONZE, URANAI_SILVER or URANAI_GOLD, because any other value
			// leaves k null and the indexing below throws. kekka picks the slot, so each array
			// needs three entries for the result constants 0 to 2. For example, rank 1 with kekka
			// 2 returns koukaSilver_[2].
			int[] k=null;
			if(rank==URANAI_BRONZE)
				k=koukaBronze_;
			else if(rank==URANAI_SILVER)
				k=koukaSilver_;
			else if(rank==URANAI_GOLD)
				k=koukaGold_;
			return k[kekka];
		}
	}
}
