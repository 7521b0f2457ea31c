/*
 * Holds one small-map tile definition read from a tab-separated row, and gives static helpers for
 * a grid of such tiles indexed [y][x]. GetKomapList narrows the AppData tile table to the tiles
 * that may sit at one cell, judging by the grid edges and the neighbours already placed.
 * GetRouteMapDFS spreads step costs outward from a start cell, but only through sides that both
 * cells open. Its ring queue is static and shared by every call.
 */
using System;
using java.io;
using java.util;
using java.lang;
using main;
using bririlin.unity.util;

namespace data
{
	/**
	 * 小マップ
	 */
	public class KoMapData : BaseData
	{
		public static AppData apdat_;
		
		// データ
		/** 敵エンカウント確率 */
		public int enemyKakuritsu_;
		/** 宝箱ゲット確率 */
		public int takarabakoKakuritsu_;
		/** 移動方向 */
		public int shinkouhoukouFlag_;
		/** 開始処理スクリプト */
		public int mapStart_;
		/** 次のマップ表示処理スクリプト */
		public int mapNext_;
		/** その他処理スクリプト */
		public int[] mapSonota_;
		
		/** 上 
		 *  移動 可:0　不可:1
		 */
		public const int SHINKOUHOUKOU_UP = 0x01;
		
		/** 右 
		 *  移動 可:0　不可:1
		 */
		public const int SHINKOUHOUKOU_RIGHT = 0x02;
		
		/** 下 
		 *  移動 可:0　不可:1
		 */
		public const int SHINKOUHOUKOU_DOWN = 0x04;
		
		/** 左 
		 *  移動 可:0　不可:1
		 */
		public const int SHINKOUHOUKOU_LEFT = 0x08;

		/// <summary>
		/// Read position and entry count of routeQueue_. Both are reset at the start of each
		/// GetRouteMapDFS, so one search must finish before another begins.
		/// </summary>
		private static int routeQueueIndex_;
		private static int routeQueueSize_;

		public KoMapData ()
		{
		}
		
		/// <summary>
		/// Load parses the first column into id_ and overwrites the id given here.
		/// </summary>
		public KoMapData (int id, string src)
		{
			id_ = id;
			Load (src);
		}
		
		public void NewGame ()
		{
		}
		
		/// <summary>
		/// Reads eight columns in order: id, enemy rate, chest rate, direction bits, start script,
		/// next script, a list parsed by AppData.GetIntArray, and flags. Being declared new, it
		/// hides BaseData.Load, so a call made through a BaseData reference does not reach it.
		/// </summary>
		public new void  Load (string src)
		{			
			if (apdat_ == null) {
				apdat_ = AppData.GetInstance ();
			}
			int i = 0;
			string[] array = StringUtil.Split (src, "\t");
			id_ = JInteger.ParseInt (array [i++]);
			enemyKakuritsu_ = JInteger.ParseInt (array [i++]);
			takarabakoKakuritsu_ = JInteger.ParseInt (array [i++]);
			shinkouhoukouFlag_ = JInteger.ParseInt (array [i++]);
			mapStart_ = JInteger.ParseInt (array [i++]);
			mapNext_ = JInteger.ParseInt (array [i++]);
			mapSonota_ = AppData.GetIntArray (array [i++]);
			flag_ = JInteger.ParseInt (array [i++]);
		}
		
		public new void  Serialize (OutputStream os)
		{
		}
		
		public new void  Deserialize (InputStream stream)
		{
		}

		/** 指定位置において配置が有効な小マップのリストを取得 */
		public static Vector<KoMapData> GetKomapList (int xi, int yi, KoMapData[][] map, bool force = false)
		{
			AppData ap = AppData.GetInstance ();
			Vector<KoMapData> list = new Vector<KoMapData> ();
			// A tile is kept only if it passes all four side checks below.
			for (int mapi=0; mapi<ap.komapData_.Length; mapi++) {
				KoMapData data = ap.komapData_ [mapi];
				if (data.Check (FLAG_NG)) {
					continue;
				}
				
				// At a grid edge, a tile is dropped when Check reports the outward direction bit.
				// Inside the grid, a placed neighbour must allow movement toward this cell.
				// Setting force skips the neighbour tests but keeps the edge tests.
				if (xi == 0) {
					// 一番左
					if (data.Check (SHINKOUHOUKOU_LEFT)) {
						continue;
					}
				} else {
					// 右に接続可能なマップが無い場合は置けない
					if (map [yi] [xi - 1] != null && !force && !map [yi] [xi - 1].IsMoveDir (DIR_RIGHT)) {
						continue;
					}
				}
				if (xi == map [0].Length - 1) {
					// 一番右
					if (data.Check (SHINKOUHOUKOU_RIGHT)) {
						continue;
					}
				} else {
					// 左に接続可能なマップが無い場合は置けない
					if (map [yi] [xi + 1] != null && !force && !map [yi] [xi + 1].IsMoveDir (DIR_LEFT)) {
						continue;
					}
				}
				if (yi == 0) {
					// 一番上
					if (data.Check (SHINKOUHOUKOU_UP)) {
						continue;
					}
				} else {
					// 下に接続可能なマップが無い場合は置けない
					if (map [yi - 1] [xi] != null && !force && !map [yi - 1] [xi].IsMoveDir (DIR_DOWN)) {
						continue;
					}
				}
				if (yi == map.Length - 1) {
					// 一番下
					if (data.Check (SHINKOUHOUKOU_DOWN)) {
						continue;
					}
				} else {
					// 上に接続可能なマップが無い場合は置けない
					if (map [yi + 1] [xi] != null && !force && !map [yi + 1] [xi].IsMoveDir (DIR_UP)) {
						continue;
					}
				}
				
				list.AddElement (data);
			}
			return list;
		}
		
		public const int FLAG_NG_UP = 0x01;
		public const int FLAG_NG_RIGHT = 0x02;
		public const int FLAG_NG_DOWN = 0x04;
		public const int FLAG_NG_LEFT = 0x08;
		public const int FLAG_NG_GOAL = 0x10;
		public const int FLAG_NG = 0x20;
		
		public const int DIR_UP = 0;
		public const int DIR_RIGHT = 1;
		public const int DIR_DOWN = 2;
		public const int DIR_LEFT = 3;

		/** 移動可能な方向かどうか */
		public bool IsMoveDir (int dir)
		{
			// Tests bit (1 << dir) of id_. For example, DIR_DOWN (2) tests 0x04.
			return BitUtil.Check (id_, (int)(1 << dir));
		}
		
		/** 指定位置からの到達コストのマップを作成 */
		public static int[][][] GetRouteMapDFS (int xi, int yi, KoMapData[][] mapchips, int[][][] nodeMap)
		{
			// Each node is an int[8]. [0] holds the cost (int.MaxValue while unreached), [2] and
			// [3] its x and y, [4] and [5] the x and y it was reached from (-1 if none), and [6]
			// is 1 once queued. A reused nodeMap must match mapchips in size.
			if (nodeMap == null) {
				nodeMap = JTool.MakeArray<int[][][]> (mapchips.Length, mapchips [0].Length, 8);
			}
			for (int n = 0; n < mapchips.Length; n++) {
				for (int m = 0; m < mapchips [n].Length; m++) {
					int[] node = nodeMap [n] [m]; 
					node [0] = int.MaxValue;
					node [2] = m;
					node [3] = n;
					node [4] = -1;
					node [5] = -1;
					node [6] = 0;
				}
			}
			nodeMap [yi] [xi] [0] = 0;
			nodeMap [yi] [xi] [6] = 1;
			int cost = 1;
			routeQueueIndex_ = 0;
			routeQueue_ [routeQueueIndex_] = nodeMap [yi] [xi];
			routeQueueSize_ = 1;
			while (routeQueueSize_ > 0) {
				// Each outer pass drains exactly the entries queued at its start, one ring of
				// equal distance. So the start's neighbours get cost 1, their neighbours 2, and so
				// on.
				for (int loop = routeQueueSize_, i = 0; i < loop; i++) {
					int[] curNode = routeQueue_ [routeQueueIndex_];
					routeQueueIndex_ = (routeQueueIndex_ + 1) % routeQueue_.Length;
					routeQueueSize_--;
					for (int d = 0; d < AppData.DIRECT1.Length; d++) {
						int tx = curNode [2] + AppData.DIRECT1 [d] [0];
						int ty = curNode [3] + AppData.DIRECT1 [d] [1];
						if (tx < 0 || nodeMap [0].Length <= tx || ty < 0 || nodeMap.Length <= ty) {
							continue;
						}
						int[] nextNode = nodeMap [ty] [tx];
						if (nextNode [6] == 1) {
							continue;
						}
						KoMapData mapData2 = mapchips [ty] [tx]; 
						bool check = true;
						int dir = AppData.DIRECT1_DIR [d];
						// A step counts only when both sides agree. Going right from (0,0) to
						// (1,0) needs (0,0) to allow RIGHT and (1,0) to allow LEFT.
						if (dir == KoMapData.DIR_UP) {
							if (!mapData2.IsMoveDir (DIR_DOWN) || !mapchips [curNode [3]] [curNode [2]].IsMoveDir (DIR_UP)) {
								check = false;
							}
						}
						if (dir == KoMapData.DIR_RIGHT) {
							if (!mapData2.IsMoveDir (DIR_LEFT) || !mapchips [curNode [3]] [curNode [2]].IsMoveDir (DIR_RIGHT)) {
								check = false;
							}
						}
						if (dir == KoMapData.DIR_DOWN) {
							if (!mapData2.IsMoveDir (DIR_UP) || !mapchips [curNode [3]] [curNode [2]].IsMoveDir (DIR_DOWN)) {
								check = false;
							}
						}
						if (dir == KoMapData.DIR_LEFT) {
							if (!mapData2.IsMoveDir (DIR_RIGHT) || !mapchips [curNode [3]] [curNode [2]].IsMoveDir (DIR_LEFT)) {
								check = false;
							}
						}
						if (check) {
							// ルートコスト加算
							nextNode [4] = curNode [2];
							nextNode [5] = curNode [3];
							nextNode [0] = cost;
							// Marking the node when it is queued keeps each cell in the queue at
							// most once and fixes its first, smallest cost.
							nextNode [6] = 1;
							routeQueue_ [(routeQueueIndex_ + routeQueueSize_) % routeQueue_.Length] = nextNode;
							routeQueueSize_++;
						}
					}
				}
				cost++;
			}
			return nodeMap;
		}
		
		public static void PrintRouteNode (int[][][] nodes)
		{
			string text = string.Empty;
			for (int n = 0; n < nodes.Length; n++) {
				for (int j = 0; j < nodes[n].Length; j++) {
					// Unreached cells print as -1, one text line per grid row, and the log entry
					// ends with the current time in milliseconds.
					if (nodes [n] [j] [0] == int.MaxValue) {
						text += "-1,";
					} else {
						text = text + nodes [n] [j] [0] + ",";
					}
				}
				text += "\n";
			}
			Log.Info (text + " " + JSystem.CurrentTimeMillis (), null);
		}

		private static int[][] routeQueue_ = new int[256][];
	}
}
