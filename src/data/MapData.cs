/*
 * Holds one map definition parsed from a tab-separated row: name, fixed or random type, file name,
 * random split counts, maximum size, display counts, search counts, and bit flags. The constants
 * name the flag bits, the bridge values, the type codes and the map kind codes.
 */
using System;
using java.io;
using java.lang;
using main;
using bririlin.unity.util;

namespace data
{
	/**
	 * マップのデータ
	 */
	public class MapData : BaseData
	{
		public static AppData apdat_;
		
		// データ
		/** 名称 */
		public string name_;
		/** 種別 */
		public int type_;
		/** ファイル名 */
		public string filename_;
		/** マップの横ランダム分割数 */
		public int randomXnum_;
		/** マップの縦ランダム分割数 */
		public int randomYnum_;
		/** マップの横サイズ 特殊マップ等は最大値 */
		public int xnum_;
		/** マップの縦サイズ 特殊マップ等は最大値 */
		public int ynum_;
		/** 表示横個数 */
		public int xlot_;
		/** 表示縦個数 */
		public int ylot_;
		/** 巡回横個数  */
		public int xSearchLot_;
		/** 巡回縦個数 */
		public int ySearchLot_;

		/** 初めから行けるマップ */
		public const int FLAG_INIT_FIND = 0x01;
		/** 拠点マップ */
		public const int FLAG_LOBBY = 0x02;
		/** 街マップ */
		public const int FLAG_TOWN = 0x04;
		/** 戦闘マップ */
		public const int FLAG_BATTLE = 0x08;
		/** ネット対戦でつかい いろんな人がくる */
		public const int FLAG_LOBBY_ONLINE = 0x10;
		/** ボス戦のマップ */
		public const int FLAG_BOSS = 0x20;
		
		/** 横にある橋 */
		public const int BRIDGE_H = 80;
		/** 縦にある橋 */
		public const int BRIDGE_V = 81;
		
		/** 種別 固定 */
		public const int TYPE_KOTEI = 0;
		/** 種別 ランダム 使用ｖして */
		public const int TYPE_RANDOM = 1;

		/** マップ種別 森 */
		public const int MAPTYPE_D_MORI = 4;

		/** マップ種別 海 */
		public const int MAPTYPE_E_UMI = 5;
		/** マップ種別 火山 */
		public const int MAPTYPE_F_KAZAN = 6;
		/** マップ種別 岩山 */
		public const int MAPTYPE_G_IWAYAMA = 7;
		/** マップ種別 砂漠 */
		public const int MAPTYPE_H_SABAKU = 8;
		/** マップ種別 雪 */
		public const int MAPTYPE_I_YUKI = 9;
		/** マップ種別 神殿 */
		public const int MAPTYPE_J_SHINDEN = 10;
		/** マップ種別 魔界 */
		public const int MAPTYPE_K_MAKAI = 11;
		
		/** モンスターが対応する属性 */
		public static readonly int[] EQUIP_ZOKUSEI = new int[]{
			0,1,2,
			3,3,1,
			2,0,3,
			1,5,4,
		};
		
		
		public MapData ()
		{
		}
		
		/// <summary>
		/// Load parses the first column into id_, replacing the id given here.
		/// </summary>
		public MapData (int id, string src)
		{
			id_ = id;
			Load (src);
		}
		
		public void NewGame ()
		{
		}
		
		/// <summary>
		/// Reads thirteen columns in order: id, name, type, file name, random splits x and y, size
		/// x and y, display counts x and y, search counts x and y, and flags. A row with fewer
		/// columns throws on the array index. Being declared new, this hides BaseData.Load for
		/// calls made through a BaseData reference.
		/// </summary>
		public new void  Load (string src)
		{			
			// The shared AppData instance is fetched once, on the first Load of any MapData.
			if (MapData.apdat_ == null) {
				MapData.apdat_ = AppData.GetInstance ();
			}
			int i = 0;
			string[] array = StringUtil.Split (src, "\t");
			id_ = JInteger.ParseInt (array [i++]);
			name_ = array [i++];
			type_ = JInteger.ParseInt (array [i++]);
			filename_ = array [i++];
			randomXnum_ = JInteger.ParseInt (array [i++]);
			randomYnum_ = JInteger.ParseInt (array [i++]);
			xnum_ = JInteger.ParseInt (array [i++]);
			ynum_ = JInteger.ParseInt (array [i++]);
			xlot_ = JInteger.ParseInt (array [i++]);
			ylot_ = JInteger.ParseInt (array [i++]);
			xSearchLot_ = JInteger.ParseInt (array [i++]);
			ySearchLot_ = JInteger.ParseInt (array [i++]);
			flag_ = JInteger.ParseInt (array [i++]);
		}
		
		public new void  Serialize (OutputStream os)
		{
		}
		
		public new void  Deserialize (InputStream stream)
		{
		}
		
	}	
}
