/*
 * Keeps the game's list of maps and a timed message history, and builds map contents. A fixed map
 * is read from an archive held in record 7 of record store 1. A random map is a grid of sub-maps,
 * each 10 by 10 chips: GetRandomizeKoMapList picks pieces and links their openings, SetupRandomMap
 * loads each piece's file at its grid offset, and the two SetupRandomBattle* methods swap chip
 * models according to the quest's map type. AddTextHistory, InsertTextHistory and Update age
 * message entries through their frame_ counters and drop old ones. The remaining methods cache
 * town lookups, add up values over enabled town maps, save and restore the scene, and reload chip
 * image resources. All shared tables come from the AppData singleton.
 */
using java.lang;

using java.io;

using java.util;

using bririlin.unity.io;

using bririlin.unity.ui;

using bririlin.unity.util;

using main;

using network;

using network.socket;

using data;

namespace game
{
	public class Scene
	{
		/// <summary>
		/// AppData singleton, set in Init; every chip, map piece, save value and resource table
		/// used here is read through it.
		/// </summary>
		private AppData apdat_;
		
		public Vector<Map> maps_;
		
		/// <summary>
		/// Filled lazily by GetCurrentTownMap. Serialize writes its index in maps_, and Deserialize
		/// turns that index back into a reference.
		/// </summary>
		public Map currentTownMap_;

		/// <summary>
		/// Message entries, oldest first: AddTextHistory appends at the end, and the trimming in
		/// Add/Insert ages entries from the front. Each entry's frame_ counts up in Update, and the
		/// entry is removed once it reaches 116.
		/// </summary>
		public Vector<TextHistory> history_;
		
		/// <summary>
		/// Town maps gathered by GetTownMapList on its first call; later calls return this same
		/// list.
		/// </summary>
		private Vector<Map> _town_map_list;

		public Scene()
		{
			this.Init();
		}
		
		private void Init()
		{
			this.apdat_ = AppData.GetInstance();
			this.maps_ = new Vector<Map>();
			this.history_ = new Vector<TextHistory>();
		}

		/// <summary>
		/// Creates a Map, lists it in maps_, fills it, then calls Init and Setup. When data.type_
		/// is 0 the layout comes from a single file. Otherwise it is assembled at random from seed;
		/// a seed of -1 means a new one is taken from the save counter.
		/// </summary>
		public Map AddMap(MapData data, QuestData quest = null, int seed = -1)
		{
			Map map = new Map(data, quest);
			maps_.AddElement(map);
			
			if (data.type_ == 0)
			{
			    bririlin.unity.io.RecordStore recordStore = null;
	            bririlin.unity.util.JarInflater jarInflater = null;
	            try
	            {
	                // Opens record store 1 and inflates record 7 as an archive, then reads
	                // data.filename_ from it and loads it at chip offset (0,0).
	                recordStore = bririlin.unity.io.RecordStore.OpenRecordStore(1);
	                jarInflater = new bririlin.unity.util.JarInflater(recordStore.ReadRecord(7));
	                map.LoadMap(java.lang.JString.New(jarInflater.GetData(data.filename_)), 0, 0);
	                // With a quest, every chip goes through both conversions in kotei mode, first
	                // the under-stack top and then the chip's own model.
	                if (quest != null)
	                {
	                    for (int i = 0; i < map.mapchips_.Length; i++)
	                    {
	                        for (int j = 0; j < map.mapchips_[i].Length; j++)
	                        {
	                            MapChip mapChip = map.mapchips_[i][j];
	                            SetupRandomBattleUnderStackModel(mapChip, true);
	                            SetupRandomBattleChipModel(mapChip, true);
	                        }
	                    }
	                }
	            }
	            catch (System.Exception e)
	            {
	               throw e;
	            }
	            finally
	            {
	                // The inflater is closed before its record store, whether the load succeeded
	                // or threw.
	                if (jarInflater != null)
	                {
	                    jarInflater.Close();
	                }
	                jarInflater = null;
	                if (recordStore != null)
	                {
	                    recordStore.CloseRecordStore();
	                }
	                recordStore = null;
	            }
	            // Init and Setup run only after all chips, and any swapped models, are in place.
	            map.Init();
	            map.Setup();
				
			}
			else
			{
				// Each random map without an explicit seed advances save slot 36 and uses the new
				// value as its seed, so the saved counter determines the next layout.
				if (seed == -1)
				{
					// The modulo wraps the counter before it can overflow. For example, 5 becomes
					// 6 and seed 6 is used, while 2147483646 + 1 gives 2147483647 % 2147483647 =
					// 0.
					apdat_.save_.ints[36] = (SecureInt)(((int)apdat_.save_.ints[36] + 1) % 2147483647);
					seed = (int)apdat_.save_.ints[36];
				}
				SetupRandomMap(map, data.randomXnum_, data.randomYnum_, seed);
				
				map.Init();
				map.Setup();
			}

			return map;
		}
		
		/// <summary>
		/// Reloads an existing Map object from the file named in data. SetMap with a null quest
		/// runs first, so data.filename_ is read into a map already pointing at the new data.
		/// Unlike AddMap, no chip conversion is applied.
		/// </summary>
		public void LoadMap(Map map, MapData data)
        {
            bririlin.unity.io.RecordStore recordStore = null;
            bririlin.unity.util.JarInflater jarInflater = null;
		    map.SetMap(data, null);
            try
            {
                recordStore = bririlin.unity.io.RecordStore.OpenRecordStore(1);
                jarInflater = new bririlin.unity.util.JarInflater(recordStore.ReadRecord(7));
                map.LoadMap(java.lang.JString.New(jarInflater.GetData(data.filename_)), 0, 0);
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                if (jarInflater != null)
                {
                    jarInflater.Close();
                }
                jarInflater = null;
                if (recordStore != null)
                {
                    recordStore.CloseRecordStore();
                }
                recordStore = null;
            }
            map.Init();
            map.Setup();
        }

		/// <summary>
		/// Builds a random map of xnum by ynum pieces. The steps are: seed the random source, lay
		/// out linked pieces, find a goal cell reachable from the start, load each piece's file at
		/// its 10-chip offset, convert chip models, then filter the enemy and chest info entries by
		/// each piece's chance values.
		/// </summary>
		public void SetupRandomMap(Map map, int xnum, int ynum, int seed)
		{
			// The seed is set before any SRandom draw below, so layout, file choice and model
			// swaps all follow from it.
			AppData.SetSrandomSeed(seed);
			
			// The start is always in the bottom row, at a random column.
			int pstartY = ynum - 1;
			int pstartX = AppData.SRandom(xnum, -1);
			KoMapData[][] komapList = GetRandomizeKoMapList(xnum, ynum, pstartX, pstartY);
			
			int poffsetX = AppData.SRandom(xnum, -1);
			int poffsetY = 0;
			int[][][] routingMap = null;
			routingMap = KoMapData.GetRouteMapDFS(pstartX, pstartY, komapList, routingMap);
			// int.MinValue marks that no goal has been found yet. Rows are scanned from row 0
			// down, and each row starts at column poffsetX and wraps around. For example, with
			// xnum 3 and poffsetX 2, the columns are tried in the order 2, 0, 1.
			int pgoalX = int.MinValue;
			int pgoalY = int.MinValue;
			for (int i = 0; i < komapList.Length; i++)
			{
				int yi = (poffsetY + i) % komapList.Length;
				
				for (int j = 0; j < komapList[yi].Length; j++)
				{
					int xi = (poffsetX + j) % komapList[yi].Length;
					// A first route value of int.MaxValue means the DFS from the start never
					// reached this cell, so it cannot be the goal.
					if (routingMap[yi][xi][0] == 2147483647)
					{
						continue;
					}
					
					if (pgoalX == int.MinValue)
					{
						pgoalX = xi;
						pgoalY = yi;
						break;
					}
				}
				
				if (pgoalX != int.MinValue)
				{
					break;
				}
			}
			
			// If no cell is reachable the map cannot be built, and an exception carrying the seed
			// is thrown.
			if (pgoalX == int.MinValue)
			{
				throw new System.Exception(bririlin.unity.util.Language.LT("", seed));
			}
			
			
			// Writes the piece ids to the log row by row. Ids are separated by commas and each row
			// ends with "&"; for example, ids 3,5 over 9,6 log as "3,5,&9,6,&&".
			string string1 = string.Empty;
			for (int i = 0; i < komapList.Length; i++)
			{
				for (int j = 0; j < komapList[i].Length; j++)
				{
					string1 = string1 + komapList[i][j].id_ + ",";
				}
				string1 += "&";
			}
			bririlin.unity.util.Log.Info(string1 + "&");
			
			
			// Chooses each cell's map file. The start cell uses mapStart_, the goal uses mapNext_,
			// and every other cell uses a random entry of mapSonota_. The start test comes first,
			// so it wins if a one-row grid puts the goal on the start.
			for (int i = 0; i < komapList.Length; i++)
			{
				for (int j = 0; j < komapList[i].Length; j++)
				{
					KoMapData knode = komapList[i][j];
					MapData mapData = null;
					if (j == pstartX && i == pstartY)
					{
						mapData = apdat_.mapData_[knode.mapStart_];
					}
					else if (j == pgoalX && i == pgoalY)
					{
						mapData = apdat_.mapData_[knode.mapNext_];
					}
					else
					{
						int offsetY = AppData.SRandom(knode.mapSonota_.Length, -1);
						mapData = apdat_.mapData_[knode.mapSonota_[offsetY]];
					}
					bririlin.unity.io.RecordStore recordStore = null;
		            bririlin.unity.util.JarInflater jarInflater = null;
		            try
		            {
		                // Piece (j,i) covers chips j*10..j*10+9 across and i*10..i*10+9 down, so
		                // piece (2,1) is loaded at chip offset (20,10).
		                int num = j * 10;
		                int num2 = i * 10;
		                recordStore = bririlin.unity.io.RecordStore.OpenRecordStore(1);
		                jarInflater = new bririlin.unity.util.JarInflater(recordStore.ReadRecord(7));
		                map.LoadMap(java.lang.JString.New(jarInflater.GetData(mapData.filename_)), num, num2);
		                // The continue moves on to the next piece, but the finally block still
		                // closes the inflater and store first.
		                continue;
		            }
		            catch (System.Exception e)
		            {
		                throw e;
		            }
		            finally
		            {
		                if (jarInflater != null)
		                {
		                    jarInflater.Close();
		                }
		                jarInflater = null;
		                if (recordStore != null)
		                {
		                    recordStore.CloseRecordStore();
		                }
		                recordStore = null;
		            }
				}
			}
			
			// Converts every chip in non-kotei mode. The under-stack top is converted for all
			// chips; the chip's own model only when it exists and the chip has no parent (parent x
			// of -1).
			for (int i = 0; i < komapList.Length; i++)
			{
				for (int j = 0; j < komapList[i].Length; j++)
				{
					KoMapData komapData = komapList[i][j];
					for (int k = i * 10; k < (i + 1) * 10; k++)
					{
						for (int l = j * 10; l < (j + 1) * 10; l++)
						{
							MapChip mapChip = map.mapchips_[k][l];
							SetupRandomBattleUnderStackModel(mapChip, false);
							if (mapChip.GetModel() == null)
							{
								continue;
							}
							if (mapChip.GetParentXi() != -1)
							{
								continue;
							}
							SetupRandomBattleChipModel(mapChip, false);
						}
					}
				}
			}
			
			// Rebuilds infoChipModel_. Each old entry is [model id, chip x, chip y], and its piece
			// is found by dividing the coordinates by 10. Only type 11 and type 12 entries can be
			// kept, so entries of any other type are dropped.
			Vector<int[]> infoChipModelPari = map.infoChipModel_;
			map.infoChipModel_ = new Vector<int[]>();
			for (int i = 0; i < infoChipModelPari.Size(); i++)
			{
				int[] model = infoChipModelPari.ElementAt(i);
				ChipModel chipModel = apdat_.chipModels_[model[0]];
				KoMapData komap = komapList[model[2] / 10][model[1] / 10];
				MapChip chip = map.mapchips_[model[2]][model[1]];
				if (chipModel.type_ == 11)
				{
					bool seisei = false;
					// A chance of 0 always drops the entry. Otherwise the entry is kept when the
					// roll is at most the chance; with enemyKakuritsu_ 30, a roll of 30 keeps it
					// and a roll of 31 drops it.
					if (komap.enemyKakuritsu_ == 0)
					{
						seisei = true;
					}
					else if (AppData.SRandom(100, -1) > komap.enemyKakuritsu_)
					{
						seisei = true;
					}
					if (!seisei)
					{
						map.infoChipModel_.AddElement(new int[]
							{
								chipModel.id_,
								chip.xi_,
								chip.yi_
							});
					}
				}
				else if (chipModel.type_ == 12)
				{
					bool seisei = false;
					// Same rule as above, using the piece's takarabakoKakuritsu_.
					if (komap.takarabakoKakuritsu_ == 0)
					{
						seisei = true;
					}
					else if (AppData.SRandom(100, -1) > komap.takarabakoKakuritsu_)
					{
						seisei = true;
					}
					if (!seisei)
					{
						map.infoChipModel_.AddElement(new int[]
							{
								chipModel.id_,
								chip.xi_,
								chip.yi_
							});
					}
				}
			}
		}

		/// <summary>
		/// Replaces the model of the chip's under-stack top using the chipConvData_ table and the
		/// chip list chosen by the quest's maptype_. It returns early when there is no stack top,
		/// when the top has a parent, or when the top has no model.
		/// </summary>
		public void SetupRandomBattleUnderStackModel(MapChip chip, bool kotei)
		{
			ModelObject stackTop = chip.GetUnderStackTop();
			if (stackTop == null)
			{
				return;
			}
			
			if (stackTop.parentXi_ != -1)
			{
				return;
			}
			
			if (chip.GetUnderStackTopModel() == null)
			{
				return;
			}
			
			// int.MaxValue is the "no replacement chosen" marker that is tested at the end.
			int itop = 2147483647;
			for (int i = 0; i < apdat_.chipConvData_.Length; i++)
			{
				if (apdat_.chipConvData_[i] == null)
				{
					continue;
				}
				
				// In kotei mode the stack top's id is looked up in the maptype's list itself. This
				// branch never assigns itop, so the model is left unchanged, but SRandom is still
				// drawn.
				if (kotei)
				{
					int[] chipIds = null;
					// Maptypes 4 to 11 each select their own list (chipD_ to chipK_). Any other
					// maptype leaves chipIds null, and the search loop below does not run.
					if (chip.map_.quest_.maptype_ == 4)
					{
						chipIds = apdat_.chipConvData_[i].chipD_;
					}
					else if (chip.map_.quest_.maptype_ == 5)
					{
						chipIds = apdat_.chipConvData_[i].chipE_;
					}
					else if (chip.map_.quest_.maptype_ == 6)
					{
						chipIds = apdat_.chipConvData_[i].chipF_;
					}
					else if (chip.map_.quest_.maptype_ == 7)
					{
						chipIds = apdat_.chipConvData_[i].chipG_;
					}
					else if (chip.map_.quest_.maptype_ == 8)
					{
						chipIds = apdat_.chipConvData_[i].chipH_;
					}
					else if (chip.map_.quest_.maptype_ == 9)
					{
						chipIds = apdat_.chipConvData_[i].chipI_;
					}
					else if (chip.map_.quest_.maptype_ == 10)
					{
						chipIds = apdat_.chipConvData_[i].chipJ_;
					}
					else if (chip.map_.quest_.maptype_ == 11)
					{
						chipIds = apdat_.chipConvData_[i].chipK_;
					}
					
					for (int j = 0; chipIds != null && j < chipIds.Length; j++)
					{
						if (stackTop.GetModelId() == chipIds[j])
						{
							int isel = AppData.SRandom(chipIds.Length, -1);
							// On a roll of 90 or more, the search goes on through the rest of the
							// same list; otherwise the method returns at the first match.
							if (AppData.SRandom(100, -1) >= 90)
							{
								continue;
							}
							return;
						}
					}
				}
				else
				{
					// In normal mode the stack top must match the entry's chip_ id. Its
					// replacement is drawn from that entry's maptype list, and the first matching
					// entry ends the scan.
					if (stackTop.GetModelId() == apdat_.chipConvData_[i].chip_)
					{
						int[] chipIds = null;
						if (chip.map_.quest_.maptype_ == 4)
						{
							chipIds = apdat_.chipConvData_[i].chipD_;
						}
						else if (chip.map_.quest_.maptype_ == 5)
						{
							chipIds = apdat_.chipConvData_[i].chipE_;
						}
						else if (chip.map_.quest_.maptype_ == 6)
						{
							chipIds = apdat_.chipConvData_[i].chipF_;
						}
						else if (chip.map_.quest_.maptype_ == 7)
						{
							chipIds = apdat_.chipConvData_[i].chipG_;
						}
						else if (chip.map_.quest_.maptype_ == 8)
						{
							chipIds = apdat_.chipConvData_[i].chipH_;
						}
						else if (chip.map_.quest_.maptype_ == 9)
						{
							chipIds = apdat_.chipConvData_[i].chipI_;
						}
						else if (chip.map_.quest_.maptype_ == 10)
						{
							chipIds = apdat_.chipConvData_[i].chipJ_;
						}
						else if (chip.map_.quest_.maptype_ == 11)
						{
							chipIds = apdat_.chipConvData_[i].chipK_;
						}
						
						int isel = AppData.SRandom(chipIds.Length, -1);
						// For conversion entries 0 and 10 only, an 85-in-100 roll forces the
						// list's first id instead of the random pick.
						if (i == 0 || i == 10)
						{
							if (AppData.SRandom(100, -1) < 85)
							{
								isel = 0;
							}
						}
						
						itop = chipIds[isel];
						break;
					}
				}
			}
			
			// The new model and its starting frame are applied together only when a replacement
			// was picked.
			if (itop != 2147483647)
			{
				stackTop.model_ = apdat_.chipModels_[itop];
				stackTop.frame_ = apdat_.chipModels_[itop].frame_;
			}
		}

		/// <summary>
		/// Replaces the chip's own model the same way, skipping chips with no model or with a
		/// parent. A chosen model of type 19 clears the chip instead of setting it.
		/// </summary>
		public void SetupRandomBattleChipModel(MapChip chip, bool kotei)
		{
			if (chip.GetModel() == null)
			{
				return;
			}
			
			if (chip.GetParentXi() != -1)
			{
				return;
			}
			
			int itop = 2147483647;
			for (int i = 0; i < apdat_.chipConvData_.Length; i++)
			{
				if (apdat_.chipConvData_[i] == null)
				{
					continue;
				}
				
				if (kotei)
				{
					int[] chipIds = null;
					if (chip.map_.quest_.maptype_ == 4)
					{
						chipIds = apdat_.chipConvData_[i].chipD_;
					}
					else if (chip.map_.quest_.maptype_ == 5)
					{
						chipIds = apdat_.chipConvData_[i].chipE_;
					}
					else if (chip.map_.quest_.maptype_ == 6)
					{
						chipIds = apdat_.chipConvData_[i].chipF_;
					}
					else if (chip.map_.quest_.maptype_ == 7)
					{
						chipIds = apdat_.chipConvData_[i].chipG_;
					}
					else if (chip.map_.quest_.maptype_ == 8)
					{
						chipIds = apdat_.chipConvData_[i].chipH_;
					}
					else if (chip.map_.quest_.maptype_ == 9)
					{
						chipIds = apdat_.chipConvData_[i].chipI_;
					}
					else if (chip.map_.quest_.maptype_ == 10)
					{
						chipIds = apdat_.chipConvData_[i].chipJ_;
					}
					else if (chip.map_.quest_.maptype_ == 11)
					{
						chipIds = apdat_.chipConvData_[i].chipK_;
					}
					for (int j = 0; chipIds != null && j < chipIds.Length; j++)
					{
						// In kotei mode a match picks a random id from that same list. The break
						// leaves only the inner loop, so a later conversion entry that also
						// matches overwrites itop, and the last match wins.
						if (chip.GetModelId() == chipIds[j])
						{
							int isel = AppData.SRandom(chipIds.Length, -1);
							itop = chipIds[isel];
							break;
						}
					}
				}
				else
				{
					// In normal mode the first entry whose chip_ equals the model id decides, and
					// the outer scan stops there.
					if (chip.GetModel().id_ == apdat_.chipConvData_[i].chip_)
					{
						int[] chipIds = null;
						if (chip.map_.quest_.maptype_ == 4)
						{
							chipIds = apdat_.chipConvData_[i].chipD_;
						}
						else if (chip.map_.quest_.maptype_ == 5)
						{
							chipIds = apdat_.chipConvData_[i].chipE_;
						}
						else if (chip.map_.quest_.maptype_ == 6)
						{
							chipIds = apdat_.chipConvData_[i].chipF_;
						}
						else if (chip.map_.quest_.maptype_ == 7)
						{
							chipIds = apdat_.chipConvData_[i].chipG_;
						}
						else if (chip.map_.quest_.maptype_ == 8)
						{
							chipIds = apdat_.chipConvData_[i].chipH_;
						}
						else if (chip.map_.quest_.maptype_ == 9)
						{
							chipIds = apdat_.chipConvData_[i].chipI_;
						}
						else if (chip.map_.quest_.maptype_ == 10)
						{
							chipIds = apdat_.chipConvData_[i].chipJ_;
						}
						else if (chip.map_.quest_.maptype_ == 11)
						{
							chipIds = apdat_.chipConvData_[i].chipK_;
						}
						
						int isel = AppData.SRandom(chipIds.Length, -1);
						itop = chipIds[isel];
						break;
					}
				}
			}
			
			if (itop == 2147483647)
			{
				return;
			}
			
			if (apdat_.chipModels_[itop].type_ == 19)
			{
				chip.SetModelId(-1);
			}
			else
			{
				// The chip is cleared before the new id and frame are set, in both branches.
				chip.SetModelId(-1);
				chip.SetModelId(itop, apdat_.chipModels_[itop].frame_);
			}
		}
		
		/// <summary>
		/// Returns a ynum by xnum grid of map pieces (rows first) whose openings are linked. Each
		/// piece's id holds its openings as bits, one bit of value 1 &lt;&lt; dir per direction,
		/// and apdat_.komapData_ is indexed by that id, so adding or subtracting a bit selects the
		/// piece with that opening added or removed.
		/// </summary>
		private KoMapData[][] GetRandomizeKoMapList(int xnum, int ynum, int startXi, int startYi)
		{
			KoMapData[][] komapList = new KoMapData[ynum][];
			for (int i = 0; i < ynum; i++)
			{
				komapList[i] = new KoMapData[xnum];
			}
			
			// Fills every cell in row-major order with a random candidate from
			// KoMapData.GetKomapList for that position.
			for (int i = 0; i < komapList.Length; i++)
			{
				for (int j = 0; j < komapList[i].Length; j++)
				{
					Vector<KoMapData> list = KoMapData.GetKomapList(j, i, komapList, true);
					komapList[i][j] = list.ElementAt(AppData.SRandom(list.Size(), -1));
				}
			}
			
			// The start cell is picked again from its own candidate list once the rest of the grid
			// has been filled.
			Vector<KoMapData> list_ = KoMapData.GetKomapList(startXi, startYi, komapList, true);
			komapList[startYi][startXi] = list_.ElementAt(AppData.SRandom(list_.Size(), -1));
			
			int[][][] routingMap = null;
			// Visited flags for the random walk: 1 means visited, 0 means not visited.
			int[][] checkFlagList = JTool.MakeArray<int[][]>(new int[]
				{
					komapList.Length,
					komapList[0].Length
				});
			

			// This loop body runs exactly once.
			for (int i = 0; i < 1; i++)
			{
				for (int j = 0; j < checkFlagList.Length; j++)
				{
					for (int k = 0; k < checkFlagList[j].Length; k++)
					{
						checkFlagList[j][k] = 0;
					}
				}
				
				int cx = startXi;
				int cy = startYi;
				checkFlagList[startYi][startXi] = 1;
				// Random walk of up to xnum*ynum steps from the start. A step where every
				// direction is blocked or already visited stays on the same cell and tries again
				// on the next iteration.
				for (int j = 0; j < xnum * ynum; j++)
				{
					// Directions are tried from a random offset, wrapping around. For example,
					// with 4 directions and offset 2, the order is 2, 3, 0, 1.
					int poffset = AppData.SRandom(AppData.DIRECT1.Length, -1);
					int cx2 = cx;
					int cy2 = cy;
					
					for (int k = 0; k < AppData.DIRECT1.Length; k++)
					{
						int sel = (k + poffset) % AppData.DIRECT1.Length;
						int dir = AppData.DIRECT1_DIR[sel];
						int nx = cx2 + AppData.DIRECT1[sel][0];
						int ny = cy2 + AppData.DIRECT1[sel][1];
						
						// From the start cell, the walk may only leave through openings the start
						// piece already has.
						if (cx2 == startXi && cy2 == startYi)
						{
							if (!komapList[startYi][startXi].IsMoveDir(dir))
							{
								continue;
							}
						}
						
						
						if (nx < 0 || nx >= komapList[0].Length || ny < 0 || ny >= komapList.Length)
						{
							continue;
						}
						else if (checkFlagList[ny][nx] == 1)
						{
							continue;
						}
						
						
						// The route map is rebuilt before every link, because earlier links change
						// which cells are reachable.
						routingMap = KoMapData.GetRouteMapDFS(startXi, startYi, komapList, routingMap);
						if (routingMap[ny][nx][0] == 2147483647)
						{
							// If the neighbour is not yet reachable, both sides get the missing
							// opening. Opposite directions are two apart, so for dir 1: dirBit =
							// 2, gcdir = 3 and gcdirBit = 8.
							int dirBit = 1 << dir;
							int gcdir = (dir + 2) % 4;
							int gcdirBit = 1 << gcdir;
							
							if (!komapList[cy2][cx2].IsMoveDir(dir))
							{
								komapList[cy2][cx2] = apdat_.komapData_[komapList[cy2][cx2].id_ + dirBit];
							}
							
							if (!komapList[ny][nx].IsMoveDir(gcdir))
							{
								komapList[ny][nx] = apdat_.komapData_[komapList[ny][nx].id_ + gcdirBit];
							}
						}
						
						// The walk moves into the neighbour whether or not it was already
						// reachable.
						checkFlagList[ny][nx] = 1;
						cx = nx;
						cy = ny;
						break;
					}
				}
			}
			
			string string2 = string.Empty;
			for (int i = 0; i < komapList.Length; i++)
			{
				for (int j = 0; j < komapList[i].Length; j++)
				{
					string2 = string2 + komapList[i][j].id_ + ",";
				}
				string2 += "&";
			}
			bririlin.unity.util.Log.Info(string2 + "&");
			
			
			// Repair pass, repeated once per grid column. Rows and columns are visited from random
			// offsets, and the route map is rebuilt for each cell.
			for (int x = 0; x < checkFlagList[0].Length; x++)
			{
				int poffsetY = AppData.SRandom(checkFlagList.Length, -1);
				
				for (int y = checkFlagList.Length - 1; y >= 0; y--)
				{
					int yi = (y + poffsetY) % checkFlagList.Length;
					int poffsetX = AppData.SRandom(checkFlagList[yi].Length, -1);
					
					for (int x_ = checkFlagList[yi].Length - 1; x_ >= 0; x_--)
					{
						int xi = (x_ + poffsetX) % checkFlagList[yi].Length;
						KoMapData komap2 = komapList[yi][xi];
						
						
						
						routingMap = KoMapData.GetRouteMapDFS(startXi, startYi, komapList, routingMap);
						// For a cell still unreachable from the start, the first in-bounds
						// direction it already opens gets a matching opening on the neighbour.
						// Directions the cell does not open are skipped, so a cell with no usable
						// opening stays as it is.
						if (routingMap[yi][xi][0] == 2147483647)
						{
							int qoffset = AppData.SRandom(AppData.DIRECT1.Length, -1);
							for (int k = 0; k < AppData.DIRECT1.Length; k++)
							{
								int sel = (k + qoffset) % AppData.DIRECT1.Length;
								int dir = AppData.DIRECT1_DIR[sel];
								
								int nx = xi + AppData.DIRECT1[sel][0];
								int ny = yi + AppData.DIRECT1[sel][1];
								
								

								int gcdir = (dir + 2) % 4;
								int gcdirBit = 1 << gcdir;
								int dirBit = 1 << dir;
								
								if (nx < 0 || nx >= routingMap[yi].Length || ny < 0 || ny >= routingMap.Length)
								{
									continue;
								}
								
								if (!komap2.IsMoveDir(dir))
								{
									continue;
								}
								
								if (!komapList[ny][nx].IsMoveDir(gcdir))
								{
									komapList[ny][nx] = apdat_.komapData_[komapList[ny][nx].id_ + gcdirBit];
								}
								
								break;
							}
						}
						else
						{
							continue;
						}
					}
				}
			}
			
			// Final pass: removes each opening whose in-bounds neighbour does not open back.
			// Openings that face off the grid are left as they are.
			for (int i = 0; i < checkFlagList.Length; i++)
			{
				for (int j = 0; j < checkFlagList[i].Length; j++)
				{
					// The piece is read once here, so every direction is tested against the
					// original piece, while each subtraction works on the current id. Each
					// direction is distinct, so each bit is removed at most once.
					KoMapData komap = komapList[i][j];
					for (int k = 0; k < AppData.DIRECT1.Length; k++)
					{
						int dir = AppData.DIRECT1_DIR[k];
						if (!komap.IsMoveDir(dir))
						{
							continue;
						}
						
						int nx = j + AppData.DIRECT1[k][0];
						int ny = i + AppData.DIRECT1[k][1];
						
						if (nx < 0 || nx >= routingMap[i].Length || ny < 0 || ny >= routingMap.Length)
						{
							continue;
						}
						
						int gcdir = (dir + 2) % 4;
						if (komapList[ny][nx].IsMoveDir(gcdir))
						{
							continue;
						}

						int dirBit = 1 << dir;
						
						// For example, a piece with id 7 whose dir-1 opening (bit 2) is not
						// matched becomes piece 5.
						komapList[i][j] = apdat_.komapData_[komapList[i][j].id_ - dirBit];
					}
				}
			}
			
			string string1 = string.Empty;
			for (int i = 0; i < komapList.Length; i++)
			{
				for (int j = 0; j < komapList[i].Length; j++)
				{
					string1 = string1 + komapList[i][j].id_ + ",";
				}
				string1 += "&";
			}
			bririlin.unity.util.Log.Info(string1 + "&");
			
			return komapList;
		}

		public void RemoveMap(Map map)
		{
			maps_.RemoveElement(map);
		}
		
		/// <summary>
		/// Returns the cached current town. If none is cached yet, the first map whose data passes
		/// Check(4) is cached and returned, or null if no map qualifies.
		/// </summary>
		public Map GetCurrentTownMap()
		{
			if (currentTownMap_ != null)
			{
				return currentTownMap_;
			}
			
			for (int i = 0; i < maps_.Size(); i++)
			{
				Map map = maps_.ElementAt(i);
				if (map.data_.Check(4))
				{
					currentTownMap_ = map;
					break;
				}
			}
			return currentTownMap_;
		}
		
		/// <summary>
		/// The list is built on the first call from the maps whose data passes Check(4), and the
		/// same object is returned on every later call.
		/// </summary>
		public Vector<Map> GetTownMapList()
		{
			if (_town_map_list != null)
			{
				return _town_map_list;
			}
			
			_town_map_list = new Vector<Map>();
			for (int i = 0; i < maps_.Size(); i++)
			{
				Map map = maps_.ElementAt(i);
				if (!map.data_.Check(4))
				{
					continue;
				}
				_town_map_list.AddElement(map);
			}
			return _town_map_list;
		}
		
		/// <summary>
		/// Builds a new list on each call, holding only maps that pass Check(4) and have enable_
		/// set.
		/// </summary>
		public Vector<Map> GetEnableTownMapList()
		{
			Vector<Map> list = new Vector<Map>();
			for (int i = 0; i < maps_.Size(); i++)
			{
				Map map = maps_.ElementAt(i);
				if (!map.data_.Check(4))
				{
					continue;
				}
				if (!map.enable_)
				{
					continue;
				}
				list.AddElement(map);
			}
			return list;
		}
		
		/// <summary>
		/// Returns the first map whose data passes Check(2), or null if there is none.
		/// </summary>
		public Map GetLobbyMap()
		{
			for (int i = 0; i < maps_.Size(); i++)
			{
				Map map = maps_.ElementAt(i);
				if (map.data_.Check(2))
				{
					return map;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Returns the first map whose data passes both Check(2) and Check(16), or null if there is
		/// none.
		/// </summary>
		public Map GetOnlineLobbyMap()
		{
			for (int i = 0; i < maps_.Size(); i++)
			{
				Map map = maps_.ElementAt(i);
				if (map.data_.Check(2) && map.data_.Check(16))
				{
					return map;
				}
			}
			return null;
		}
		
		public Vector<Map> GetMapList()
		{
			return maps_;
		}
		
		public bool IsBuildOK(Map map)
		{
			return map.data_.Check(4);
		}

		/// <summary>
		/// Format, in order: int map count, each map's own data, int index of currentTownMap_ in
		/// maps_, short history count, then each entry. Deserialize reads the same layout in the
		/// same order.
		/// </summary>
		public void Serialize(OutputStream os)
		{
			StreamUtil.WriteInt(os, maps_.Size());
			for (int i = 0; i < maps_.Size(); i++)
			{
				Map map = maps_.ElementAt(i);
				map.Serialize(os);
			}
			// The written index is -1 when there is no current town, and Deserialize maps a
			// negative index back to null.
			StreamUtil.WriteInt(os, maps_.IndexOf(currentTownMap_));
			StreamUtil.WriteShort(os, (short)history_.Size());
			for (int i = 0; i < history_.Size(); i++)
			{
				TextHistory textHist = history_.ElementAt(i);
				textHist.Serialize(os);
			}
		}

		/// <summary>
		/// Replaces maps_, but appends history entries to the existing history_. DeserializeFinal
		/// is a separate second pass, run after all maps have been read.
		/// </summary>
		public void Deserialize(InputStream stream)
		{
			maps_ = new Vector<Map>();
			int i = StreamUtil.ReadInt(stream);
			for (int j = 0; j < i; j++)
			{
				Map map = new Map();
				// Each map is added to maps_ before its own Deserialize is called.
				maps_.AddElement(map);
				map.Deserialize(stream);
			}

			i = StreamUtil.ReadInt(stream);
			currentTownMap_ = i < 0 ? null : maps_.ElementAt(i);
			
			// The history count was written as a short, so the list can hold at most 32767
			// entries.
			int num = StreamUtil.ReadShort(stream);
			for (int k = 0; k < num; k++)
			{
				TextHistory textHist = new TextHistory();
				textHist.Deserialize(stream);
				history_.AddElement(textHist);
			}
		}

		/// <summary>
		/// Second pass over the restored maps, called once Deserialize has created all of them.
		/// </summary>
		public void DeserializeFinal()
		{
			for (int i = 0; i < maps_.Size(); i++)
			{
				Map map = maps_.ElementAt(i);
				map.DeserializeFinal();
			}
		}

		/// <summary>
		/// Releases the first entry tied to this yuudouId. Its yuudouId is set to -1 and its frame_
		/// to 100, so Update removes it after 16 more calls.
		/// </summary>
		public void RemoveYuudouHistory(int yuudouId)
		{
			for (int i = 0; i < history_.Size(); i++)
			{
				TextHistory textHist = history_.ElementAt(i);
				if (textHist.yuudouId_ == yuudouId)
				{
					textHist.yuudouId_ = -1;
					textHist.frame_ = 100;
					break;
				}
			}
		}

		/// <summary>
		/// Removes the first entry tied to this yuudouId at once, without the aging delay.
		/// </summary>
		public void RemoveYuudouHistoryForce(int yuudouId)
		{
			for (int i = 0; i < history_.Size(); i++)
			{
				TextHistory textHist = history_.ElementAt(i);
				if (textHist.yuudouId_ == yuudouId)
				{
					history_.RemoveElement(textHist);
					return;
				}
			}
		}

		/// <summary>
		/// Inserts at index, then ages every entry except the last 4. Entries that are already at
		/// 100 or above, or that are tied to a yuudouId, are skipped.
		/// </summary>
		public void InsertTextHistory(Map map, string text, Human human, int index, int yuudouId = -1, int money = 0)
		{
			TextHistory th = new TextHistory(map, text, human, yuudouId, money);
			history_.InsertElementAt(th, index);
			
			// For example, with 6 entries num is 2, so only entries 0 and 1 can be set to 100.
			int num = history_.Size() - 4;
			for (int i = 0; i < num; i++)
			{
				TextHistory th2 = history_.ElementAt(i);
				if (th2.frame_ >= 100)
				{
					continue;
				}
				if (th2.yuudouId_ != -1)
				{
					continue;
				}
				th2.frame_ = 100;
			}
		}

		/// <summary>
		/// Appends an entry, then sets frame_ to 100 on every entry except the last 4. Unlike
		/// InsertTextHistory, this also ages entries that are tied to a yuudouId.
		/// </summary>
		public void AddTextHistory(Map map, string text, Human human, int yuudouId = -1, int money = 0, int icon_syurui = -1, bool chat = false, int popup_frame = 0)
		{
			TextHistory th = new TextHistory(map, text, human, yuudouId, money, icon_syurui, chat, popup_frame);
			history_.AddElement(th);
			
			int num = history_.Size() - 4;
			for (int i = 0; i < num; i++)
			{
				TextHistory th2 = history_.ElementAt(i);
				if (th2.frame_ >= 100)
				{
					continue;
				}
				th2.frame_ = 100;
			}
		}

		/// <summary>
		/// Returns true at the first entry whose text compares equal to text, or false if there is
		/// none.
		/// </summary>
		public bool ExistSameTextHistory(string text)
		{
			for (int i = 0; i < history_.Size(); i++)
			{
				TextHistory th = history_.ElementAt(i);
				if (text.CompareTo(th.text_) == 0)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Called once per tick. It advances each entry's frame_, holds some entries just below
		/// 100, and removes entries that have reached 116. An entry set to 100 is therefore removed
		/// on the 16th Update after that.
		/// </summary>
		public void Update()
		{
			int num = 0;
			
			for (int i = history_.Size() - 1; i >= 0; i--)
			{
				TextHistory history = history_.ElementAt(i);
				if (history.chat_)
				{
					num++;
				}
				else
				{
					history.frame_++;
					// A non-chat entry tied to a yuudouId is held at 99, so it stays until one of
					// the RemoveYuudouHistory methods releases it.
					if (history.yuudouId_ != -1 && history.frame_ >= 100)
					{
						history.frame_ = 99;
					}
				}
			}
			int chatCount = 0;
			// Chat entries are walked newest first. The first 4 that reach 100 are held at 99, and
			// older chat entries keep aging until they are removed.
			for (int i = history_.Size() - 1; i >= 0; i--)
			{
				TextHistory history = history_.ElementAt(i);
				if (!history.chat_)
				{
					continue;
				}
				history.frame_++;
				if (history.frame_ >= 100)
				{
					if (chatCount < 4)
					{
						history.frame_ = 99;
					}
					chatCount++;
				}
			}
			
			// The backward walk keeps RemoveElementAt from shifting entries that have not been
			// checked yet.
			for (int i = history_.Size() - 1; i >= 0; i--)
			{
				TextHistory history = history_.ElementAt(i);
				if (history.frame_ >= 116)
				{
					history_.RemoveElementAt(i);
				}
			}
		}
		
		
		
		/// <summary>
		/// Adds merit and demerit values of the given type over entries that have both term_ok_ and
		/// enable_ set and do not pass Check(2).
		/// </summary>
		public int GetMachiTokutyouValue(int valuetype)
		{
			int val = 0;
			for (int i = 0; i < apdat_.machiTokutyouData_.Length; i++)
			{
				if (!apdat_.machiTokutyouData_[i].term_ok_ || !apdat_.machiTokutyouData_[i].enable_)
				{
					continue;
				}
				if (apdat_.machiTokutyouData_[i].Check(2))
				{
					continue;
				}
				val += apdat_.machiTokutyouData_[i].GetMeritValue(valuetype);
				val += apdat_.machiTokutyouData_[i].GetDemeritValue(valuetype);
			}
			
			return val;
		}
		
		/// <summary>
		/// Counts entries with term_ok_ set, whether or not they are enabled.
		/// </summary>
		public int GetMachiTokutyouNum()
		{
			int num = 0;
			for (int i = 0; i < apdat_.machiTokutyouData_.Length; i++)
			{
				if (apdat_.machiTokutyouData_[i].term_ok_)
				{
					num++;
				}
			}
			
			return num;
		}
		
		/// <summary>
		/// Counts entries with enable_ set, whether or not term_ok_ is set.
		/// </summary>
		public int GetMachiTokutyouNumEnable()
		{
			int num = 0;
			for (int i = 0; i < apdat_.machiTokutyouData_.Length; i++)
			{
				if (apdat_.machiTokutyouData_[i].enable_)
				{
					num++;
				}
			}
			
			return num;
		}
		
		/// <summary>
		/// This and the following totals add up only over maps that pass Check(4) and have enable_
		/// set.
		/// </summary>
		public int GetBuildingNum()
		{
			int num = 0;
			for (int i = 0; i < maps_.Size(); i++)
			{
				Map map = maps_.ElementAt(i);
				if (!map.data_.Check(4))
				{
					continue;
				}
				if (!map.enable_)
				{
					continue;
				}
				num += map.GetBuildingNum();
			}
			return num;
		}
		
		public int GetBuildParamAll(int p)
		{
			int val = 0;
			for (int i = 0; i < maps_.Size(); i++)
			{
				Map map = maps_.ElementAt(i);
				if (!map.data_.Check(4))
				{
					continue;
				}
				if (!map.enable_)
				{
					continue;
				}
				val += map.GetBuildParamAll(p);
			}
			return val;
		}
		
		public int GetGetItemSeisanKosuu(data.ItemData item)
		{
			int num = 0;
			for (int i = 0; i < maps_.Size(); i++)
			{
				Map map = maps_.ElementAt(i);
				if (!map.data_.Check(4))
				{
					continue;
				}
				if (!map.enable_)
				{
					continue;
				}
				num += map.GetGetItemSeisanKosuu(item);
			}
			return num;
		}
		
		public int GetFriendNum()
		{
			int num = 0;
			for (int i = 0; i < maps_.Size(); i++)
			{
				Map map = maps_.ElementAt(i);
				if (!map.data_.Check(4))
				{
					continue;
				}
				if (!map.enable_)
				{
					continue;
				}
				num += map.GetFriendNum();
			}
			return num;
		}
		
		public int GetFriendNumMax()
		{
			// Starts from a base of 10, so with two enabled towns allowing 5 each the result is
			// 20.
			int max = 10;
			for (int i = 0; i < maps_.Size(); i++)
			{
				Map map = maps_.ElementAt(i);
				if (!map.data_.Check(4))
				{
					continue;
				}
				if (!map.enable_)
				{
					continue;
				}
				max += map.GetFriendNumMax();
			}
			return max;
		}
		
		public int GetPetNum()
		{
			int num = 0;
			for (int i = 0; i < maps_.Size(); i++)
			{
				Map map = maps_.ElementAt(i);
				if (!map.data_.Check(4))
				{
					continue;
				}
				if (!map.enable_)
				{
					continue;
				}
				num += map.GetPetNum();
			}
			return num;
		}
		
		public int GetPetNumMax()
		{
			// Base of 10 plus save slot 69. For example, a slot value of 2 and two enabled towns
			// allowing 5 each give 22.
			int max = 10 + (int)apdat_.save_.ints[69];
			for (int i = 0; i < maps_.Size(); i++)
			{
				Map map = maps_.ElementAt(i);
				if (!map.data_.Check(4))
				{
					continue;
				}
				if (!map.enable_)
				{
					continue;
				}
				max += map.GetPetNumMax();
			}
			return max;
		}
		
		public int GetPetNum(int zokusei)
		{
			int num = 0;
			for (int i = 0; i < maps_.Size(); i++)
			{
				Map map = maps_.ElementAt(i);
				if (!map.data_.Check(4))
				{
					continue;
				}
				if (!map.enable_)
				{
					continue;
				}
				num += map.GetPetNum(zokusei);
			}
			return num;
		}
		
		/// <summary>
		/// Counts enabled maps in the cached town list from GetTownMapList.
		/// </summary>
		public int GetEnableTownMapCount()
		{
			int num = 0;
			Vector<Map> townList = GetTownMapList();
			for (int i = 0; i < townList.Size(); i++)
			{
				Map map = townList.ElementAt(i);
				if (map.enable_)
				{
					num++;
				}
			}
			return num;
		}
		
		
		/// <summary>
		/// Returns true if any entry in apdat_.machiokoshi_ has a data id equal to id.
		/// </summary>
		public bool IsEnableMachiOkoshi(int id)
		{
			for (int i = 0; i < apdat_.machiokoshi_.Size(); i++)
			{
				MachiOkoshi tmp = apdat_.machiokoshi_.ElementAt(i);
				if (tmp.data_.id_ == id)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// For each human, picks a random enabled town, uses it as both home and current map, and
		/// places the human there.
		/// </summary>
		public void AddFriendHuman(Vector humans, bool online)
		{
			Vector<Map> list = GetEnableTownMapList();
			for (int i = 0; i < ((Vector)humans).Size(); i++)
			{
				Human human = (Human)((Vector)humans).ElementAt(i);
				int num = AppData.Random(list.Size());
				Map map = list.ElementAt(num);
				AddFriendHuman(human, map, map);
				
				// Sends command 504 with the friend id only when online is requested and the
				// network connection is active.
				if (NetController.GetInstance().IsConnectionActive() && online)
				{
					Command cmd = Command.MakeCommand(504, new long[]
						{
							human.friend_.GetFriendId()
						});
					NetController.GetInstance().SendReliableCommand(new Command[]
						{
							cmd
						});
				}
			}
		}
		
		/// <summary>
		/// SetMap must come before GetRandomGate, because the gate is taken from human.map_, which
		/// SetMap has just set. The human is then registered in apdat_.humans_ and appears at that
		/// gate's grid position.
		/// </summary>
		public void AddFriendHuman(Human human, Map mapHome, Map map)
		{
			human.SetMapHome(mapHome);
			human.SetMap(map, false);
			apdat_.humans_.AddElement(human);
			int[] gategrid = human.map_.GetRandomGate();
			human.Appear(gategrid[0], gategrid[1]);
		}
		
		
		
		/// <summary>
		/// Loads the chip image resources one map needs. First it gathers the distinct resId_
		/// values of every chip's under-stack top model and own model, using a linear duplicate
		/// check.
		/// </summary>
		public void RefreshChipResource(Map map)
		{
			Vector<JInteger> resChipId = new Vector<JInteger>();
			for (int i = 0; i < map.mapchips_.Length; i++)
			{
				for (int j = 0; j < map.mapchips_[i].Length; j++)
				{
					MapChip mapChip = map.mapchips_[i][j];
					ChipModel model = mapChip.GetUnderStackTopModel();
					if (model != null)
					{
						bool flag = false;
						for (int k = 0; k < resChipId.Size(); k++)
						{
							JInteger tmp2 = resChipId.ElementAt(k);
							if (tmp2.IntValue() == model.resId_)
							{
								flag = true;
								break;
							}
						}
						if (!flag)
						{
							resChipId.AddElement(new JInteger(model.resId_));
						}
					}
					ChipModel model2 = mapChip.GetModel();
					if (model2 != null)
					{
						bool flag = false;
						for (int k = 0; k < resChipId.Size(); k++)
						{
							JInteger tmp2 = resChipId.ElementAt(k);
							if (tmp2.IntValue() == model2.resId_)
							{
								flag = true;
								break;
							}
						}
						if (!flag)
						{
							resChipId.AddElement(new JInteger(model2.resId_));
						}
					}
				}
			}
			
			// Slots 0 to 3 are kept. Every higher slot is disposed and cleared, so only this map's
			// resources stay loaded.
			for (int i = 0; i < apdat_.resChip_.Length; i++)
			{
				if (i < 4)
				{
					continue;
				}
				if (apdat_.resChip_[i] != null)
				{
					apdat_.resChip_[i].Dispose();
				}
				apdat_.resChip_[i] = null;
			}
			for (int i = 0; i < resChipId.Size(); i++)
			{
				int resId = resChipId.ElementAt(i).IntValue();
				// A needed id in the kept range 0 to 3 is disposed here and loaded again.
				if (apdat_.resChip_[resId] != null)
				{
					apdat_.resChip_[resId].Dispose();
				}
				apdat_.resChip_[resId] = new bririlin.unity.ui.ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
				// Each resource id reads its own record of store 1, offset by 21; for example,
				// resId 5 reads record 26.
				apdat_.resChip_[resId].Load(bririlin.unity.io.RecordStore.ReadRecord(1, 21 + resId), 3);
			}
		}
		
		/// <summary>
		/// Removes every chat entry. The backward walk keeps the removals from skipping entries.
		/// </summary>
		public void RemoveChatText()
		{
			for (int i = history_.Size() - 1; i >= 0; i--)
			{
				TextHistory history = history_.ElementAt(i);
				if (history.chat_)
				{
					history_.RemoveElementAt(i);
				}
			}
		}
	}
}
