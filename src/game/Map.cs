/*
 * Keeps one tile map of the game as a [y][x] grid of MapChip cells and manages what is built on
 * it, its purchasable lot, saving and loading, and path searches for people walking on it. A map
 * is filled either from a tab- and comma-separated text layout through LoadMap followed by Init,
 * or from a stream through Deserialize followed by DeserializeFinal, and the stream path ends in
 * Setup, which gathers gates and refreshes model counts, the view range, appear points and the
 * cached reachability map. Build, BuildGround, Destruct and DestructGround place and remove
 * multi-cell models whose anchor is the bottom-right cell of their footprint. GetRouteMapDFS
 * floods reachability outward from a start cell, while GetRouteMap runs a cost-ordered search with
 * a distance estimate; both share one ring-buffer queue and write into per-map node arrays that
 * the next call overwrites. The loading_ flag, raised during bulk loads, stops model-table updates
 * and owned-count changes.
 */
namespace game
{
	using ChipModel = data.ChipModel;
	using ItemData = data.ItemData;
	using MapData = data.MapData;
	using QuestData = data.QuestData;
	using JMath = java.lang.JMath;
	using JSystem = java.lang.JSystem;
	using java.util;
	using Config = bririlin.common.cfg.Config;
	using Language = bririlin.unity.util.Language;
	using Log = bririlin.unity.util.Log;
	using StreamUtil = bririlin.unity.util.StreamUtil;
	using StringUtil = bririlin.unity.util.StringUtil;
	using AppData = main.AppData;
	using SubForm = form.SubForm;

	/// <summary>
	/// Most methods index mapchips_ as [row][column] with caller-supplied coordinates and do not
	/// range-check them themselves, so a cell outside the grid throws an index exception; callers
	/// check with CheckDataRange or CheckLot first.
	/// </summary>
	public class Map
	{
		/// <summary>
		/// Shared application state from AppData.GetInstance, supplying chip models, owned model
		/// counts, humans and the scene.
		/// </summary>
		private AppData apdat_;
		/// <summary>
		/// Number distinct from every other map in the scene, picked by the constructor and saved
		/// as a single byte.
		/// </summary>
		public int id_;
		public MapData data_;
		public QuestData quest_;
		/// <summary>
		/// Rows first, then columns. Empty until SetMap or Deserialize builds it, so GetWidthNum
		/// and GetHeightNum give 0 before then.
		/// </summary>
		public MapChip[][] mapchips_ = new MapChip[0][];
		/// <summary>
		/// Cell size in pixels used by GetXi, GetYi and GetCellCenter; pixel x 50 falls in column
		/// 50 / 24 = 2.
		/// </summary>
		public const int STEP_X = 24;
		public const int STEP_Y = 24;
		public const int SIZE_W = STEP_X;
		public const int SIZE_H = STEP_Y;
		/// <summary>
		/// Count, per chip model id, of buildings inside the lot that use it, with refId_ folded
		/// into the referenced model. Allocated on first use in UpdateModelTable.
		/// </summary>
		public int[] modelTable_;
		public bool update_ = true;
		public Vector<Building> buildings_;
		/// <summary>
		/// Chips whose model type_ is 0, appended by Setup. They feed ResetSideWalk and every gate
		/// lookup below.
		/// </summary>
		public Vector<MapChip> gates_ = new Vector<MapChip>();
		/// <summary>
		/// While true, UpdateModelTable returns at once and Build leaves owned counts alone. Init,
		/// LoadMap and Deserialize clear it in finally blocks so it never stays raised after an
		/// exception.
		/// </summary>
		public bool loading_;
		/// <summary>
		/// True only while Setup runs its closing refresh steps.
		/// </summary>
		public bool setup_;
		public const int C3TYPE_DEFAULT = 0;
		public const int C3TYPE_FORCE = 1;
		public const int C3TYPE_SKY = 2;
		/// <summary>
		/// Search mode for the next GetRouteMap call. That call's finally block resets it to
		/// C3TYPE_DEFAULT along with c3xi_, c3yi_ and c3PriorityIndoor_, so callers set these just
		/// before each call and they apply to that call only.
		/// </summary>
		public int c3Type_;
		/// <summary>
		/// Cell that both searches treat as passable: _getRouteMap gives it ONE_STEP_COST and
		/// GetRouteMapDFS ignores its construction state.
		/// </summary>
		public int c3xi_;
		public int c3yi_;
		public bool c3PriorityIndoor_;
		public const int ONE_STEP_COST = 1;

		/// <summary>
		/// One {x, y} pair per entry of gates_, rebuilt by ResetSideWalk. GetRouteMapDFS widens its
		/// search box to include them when lotOnly is false.
		/// </summary>
		public int[][] appearPoints_;
		/// <summary>
		/// Inclusive cell bounds of the lot tested by CheckLot; each is saved as one byte.
		/// </summary>
		public int lotLeft_;
		public int lotTop_;
		public int lotRight_;
		public int lotBottom_;
		/// <summary>
		/// Number of Enlarge calls made; its parity picks whether the next one grows the lot left
		/// or upward.
		/// </summary>
		public int enlargeCount_;
		/// <summary>
		/// Pixel rectangle computed by UpdateViewRange from the lot corners.
		/// </summary>
		public int viewX_;
		public int viewY_;
		public int viewW_;
		public int viewH_;
		/// <summary>
		/// Untyped vector of int arrays; for damage effects slot 0 holds the effect kind and slot 8
		/// the id of the human it belongs to.
		/// </summary>
		public java.util.Vector effect_ = new java.util.Vector();
		public Vector<Reward> rewards_ = new Vector<Reward>();
		public Vector<Ballet> ballets_;
		/// <summary>
		/// On battle maps, the start-position chips collected by LoadMap instead of being placed as
		/// models; saved as coordinate pairs.
		/// </summary>
		public Vector<MapChip> battleStartChip_;
		public bool enable_;
		public int customer_interval_;
		public readonly static int[][] SIDEWALK_DIRECT = new int[][]
		{
			new int[]{1, 0},
			new int[]{-1, 0},
			new int[]{0, 1}
		};
		/// <summary>
		/// Diagonal neighbour offsets; the index of each entry is the bit GetMergeFrame clears when
		/// that corner matches.
		/// </summary>
		public readonly static int[][] CORNER_CHECK = new int[][]
		{
			new int[]{-1, -1},
			new int[]{1, -1},
			new int[]{1, 1},
			new int[]{-1, 1}
		};

		public int customer_num_;
		/// <summary>
		/// {model id, x, y} triples for chips that LoadMap records without placing them on the
		/// grid.
		/// </summary>
		public Vector<int[]> infoChipModel_;

		/// <summary>
		/// Node array [y][x][8] for the cached flood search: slot 0 step count or int.MaxValue,
		/// slots 2 and 3 the cell, 4 and 5 the cell it was reached from, 6 a visited mark.
		/// </summary>
		private int[][][] _routeMapDFS;

		public const int VIEW_LEFT = 0;
		public const int VIEW_OFSX = 0;

		/// <summary>
		/// Creates a map with empty lists and no grid; Deserialize can fill it afterwards.
		/// </summary>
		public Map()
		{
			apdat_ = AppData.GetInstance();
			infoChipModel_ = new Vector<int[]>();
			buildings_ = new Vector<Building>();
			effect_ = new Vector();
			rewards_ = new Vector<Reward>();
			ballets_ = new Vector<Ballet>();
			battleStartChip_ = new Vector<MapChip>();
		}

		/// <summary>
		/// SetMap runs before the id is picked, so the grid and lot already exist while the scene's
		/// map list is scanned.
		/// </summary>
		public Map(MapData data, QuestData quest = null)
		{
			apdat_ = AppData.GetInstance();
			SetMap(data, quest);
			id_ = 0;
		    Vector<Map> maps = apdat_.scene_.GetMapList();
            int tmp;
		    // Rescans until a full pass changes nothing, ending on the smallest id not used by any
		    // listed map. With ids 0, 1 and 3 taken, the passes give 1, then 2, then stop at 2.
		    while (true)
		    {
		        tmp = id_;
				for (int i = 0; i < maps.Size(); i++)
                {
                    var map = maps.ElementAt(i);
                    if (id_ == map.id_)
					{
						id_ += 1;
						break;
					}
                }
                if (tmp == id_)
                {
                    break;
                }
		    }
		    
		}

		/// <summary>
		/// Replaces the map's data and quest, clears the per-map lists, builds a fresh grid of
		/// empty chips and sets the lot. It does not load any layout; LoadMap does that afterwards.
		/// </summary>
		public void SetMap(MapData data, QuestData quest = null)
		{
			infoChipModel_ = new Vector<int[]>();
			effect_ = new Vector();
			rewards_ = new Vector<Reward>();
			ballets_ = new Vector<Ballet>();
			battleStartChip_ = new Vector<MapChip>();
			this.data_ = data;
			this.quest_ = quest;
			if (quest != null && this.data_.type_ == 1)
			{
				// Random quest maps get ten cells per unit: randomXnum_ 3 gives 30 columns.
				this.mapchips_ = JTool.MakeArray<MapChip[][]>(new int[]{this.data_.randomYnum_ * 2 * 5, this.data_.randomXnum_ * 2 * 5});
			}
			else
			{
				this.mapchips_ = JTool.MakeArray<MapChip[][]>(new int[]{this.data_.ynum_, this.data_.xnum_});
			}
			for (int y = 0; y < this.mapchips_.Length; y++)
			{
				for (int x = 0; x < this.mapchips_[y].Length; x++)
				{
					this.mapchips_[y][x] = new MapChip(this, x, y);
				}
			}
			this.buildings_ = new Vector<Building>();
			// An xlot_ of -1 makes the whole grid the lot. Otherwise the lot is the bottom-right
			// xlot_ by ylot_ block, e.g. a 40 by 40 grid with xlot_ 10 and ylot_ 8 gives columns
			// 30 to 39 and rows 32 to 39.
			if (this.data_.xlot_ == -1)
			{
				this.UpdateLot(0, 0, this.mapchips_[0].Length - 1, this.mapchips_.Length - 1);
			}
			else
			{
				this.UpdateLot(this.mapchips_[0].Length - data.xlot_, this.mapchips_.Length - data.ylot_, this.mapchips_[0].Length - 1, this.mapchips_.Length - 1);
			}
		}

		/// <summary>
		/// Turns the model ids that LoadMap stored in each chip into real placements through Build,
		/// then joins continuing ground with its neighbours. Call after LoadMap.
		/// </summary>
		public void Init()
		{
			// Raised for all passes so Build does not change owned counts; the finally block
			// clears it even when a pass throws.
			loading_ = true;
			// Records which pass was running so the log shows where an exception came from before
			// it is rethrown.
			int trace = 0;
			try
			{
				trace = 10;
				// First pass builds only single-cell models.
				for (int y = 0; y < this.mapchips_.Length; y++)
				{
					for (int x = 0; x < this.mapchips_[y].Length; x++)
					{
						MapChip mapchip = this.mapchips_[y][x];
						ChipModel model = mapchip.GetModel(false);
						if (model == null)
						{
							continue;
						}
						if (model.GetWidthNum() == 1 && model.GetHeightNum() == 1)
						{
							this.Build(model.id_, x, y, true, mapchip.GetFrame());
						}
					}
				}
				trace = 20;
				// Second pass builds models wider or taller than one cell, after every single-cell
				// model is already in place.
				for (int y = 0; y < this.mapchips_.Length; y++)
				{
					for (int x = 0; x < this.mapchips_[y].Length; x++)
					{
						MapChip mapchip = this.mapchips_[y][x];
						ChipModel model = mapchip.GetModel(false);
						if (model == null)
						{
							continue;
						}
						if (model.GetWidthNum() > 1 || model.GetHeightNum() > 1)
						{
							this.Build(model.id_, x, y, true, mapchip.GetFrame());
						}
					}
				}
				trace = 30;
				trace = 40;
				trace = 50;
				// Third pass runs once all ground is placed, so each chip whose top ground model
				// has FLAG_CONTINUE merges against final neighbours.
				for (int y = 0; y < this.mapchips_.Length; y++)
				{
					for (int x = 0; x < this.mapchips_[y].Length; x++)
					{
						MapChip mapchip = this.mapchips_[y][x];
						ChipModel model = mapchip.GetUnderStackTopModel();
						if (model == null)
						{
							continue;
						}
						if (model.Check(ChipModel.FLAG_CONTINUE))
						{
							mapchip.MergeAround();
						}
					}
				}
				trace = 60;
			}
			catch (System.Exception e)
			{
				if (Config.PRINT)
				{
					Log.Info("trace:" + trace);
				}
				if (Config.PRINT)
				{
					Log.Info(e);
				}
				throw e;
			}
			finally
			{
				loading_ = false;
			}
			LoadFinish();
		}

		public void Setup()
		{
			this.Setup(false);
		}

		/// <summary>
		/// Order matters here: gates must be gathered before ResetSideWalk builds appear points,
		/// loading_ must be false before UpdateModelTable or it returns early, and
		/// RefreshRouteMapDFS must run before UpdateMichiganai, which reads the cached flood map.
		/// </summary>
		public void Setup(bool loadgame)
		{
			loading_ = true;
			// Gates are collected with loading_ raised.
			for (int y = 0; y < this.mapchips_.Length; y++)
			{
				for (int x = 0; x < this.mapchips_[y].Length; x++)
				{
					MapChip mapchip = this.mapchips_[y][x];
					ChipModel model = mapchip.GetModel(false);
					if (model == null)
					{
						continue;
					}
					if (model.type_ == 0)
					{
						this.gates_.AddElement(mapchip);
					}
				}
			}
			loading_ = false;
			// Heights are updated for every chip once all gates are known.
			for (int y = 0; y < this.mapchips_.Length; y++)
			{
				for (int x = 0; x < this.mapchips_[y].Length; x++)
				{
					MapChip mapchip = this.mapchips_[y][x];
					mapchip.UpdateHeight();
				}
			}
			setup_ = true;
			this.UpdateModelTable();
			this.UpdateViewRange();
			this.ResetSideWalk();
			RefreshRouteMapDFS();
			UpdateMichiganai();
			this.apdat_.frmGame_.ResetOffscreen();
			setup_ = false;
		}

		public Vector<int[]> GetInfoChipModel()
		{
			return infoChipModel_;
		}

		/// <summary>
		/// Reads a text layout into the grid and returns {pairs per cell, cells per line} of its
		/// first data line. Lines are newline-separated; each line after the first holds
		/// tab-separated cells, and each cell a comma list of model&amp;frame pairs.
		/// </summary>
		public int[] LoadMap(string source, int offXi = 0, int offYi = 0)
		{
			int[] res = new int[]{0, 0};
			loading_ = true;
			try
			{
				string[] lines = StringUtil.Split(source, "\n");
				AppData.GetIntArray(lines[0]);
				string[] map = StringUtil.Split(lines[1], "\t");
				for (int y = lines.Length - 1; y >= 1; y--)
				{
					map = StringUtil.Split(lines[y], "\t");
					for (int x = 0; x < map.Length; x++)
					{
						string[] chip = StringUtil.Split(map[x], ",");
						for (int i = 0; i < chip.Length; i++)
						{
							string[] trip = StringUtil.Split(chip[i], "&");
							short model = java.lang.JShort.ParseShort(trip[0]);
							short frame = java.lang.JShort.ParseShort(trip[1]);
							ChipModel data = null;
							// Negative model ids, and ids whose slot in chipModels_ is null, are
							// skipped.
							if (model >= 0)
							{
								data = apdat_.chipModels_[model];
							}
							if (data != null)
							{
								// The position in the comma list becomes the column and the
								// position in the tab list the row, each shifted by the offsets;
								// the line index itself is not a coordinate. The third pair of the
								// second tab cell with zero offsets lands on column 2, row 1.
								int ix = i + offXi;
								int iy = x + offYi;
								// Enemy, chest and boss chips are not placed on the map; they are
								// only recorded with their position in infoChipModel_.
								if (data.type_ == ChipModel.TYPE_WEATHER_RAIN || data.type_ == ChipModel.TYPE_WEATHER_CLOUD || data.type_ == ChipModel.TYPE_WEATHER_CLOUDY)
								{
									// Stored as {model id, column, row}.
									this.infoChipModel_.AddElement(new int[]{model, ix, iy});
								}
								else
								{
									MapChip mapchip = this.mapchips_[iy][ix];
									// On battle maps a start-position chip is only remembered, not
									// placed.
									if (data.type_ == ChipModel.TYPE_START_POS && this.data_.Check(MapData.FLAG_BATTLE))
									{
										this.battleStartChip_.AddElement(mapchip);
									}
									else if (data.Check(ChipModel.FLAG_GROUND))
									{
										// Ground models are laid into the under stack of every
										// footprint cell ending at (ix, iy). Non-negative
										// structure entries get parent (-1, -1); entries of -1
										// link back to (ix, iy) and take that chip's current
										// frame.
										for (int i2 = data.structure_.Length - 1; i2 >= 0; i2--)
										{
											for (int i3 = data.structure_[i2].Length - 1; i3 >= 0; i3--)
											{
												int lx = ix - (data.structure_[i2].Length - 1) + i3;
												int ly = iy - (data.structure_.Length - 1) + i2;
												MapChip mapchip2 = this.mapchips_[ly][lx];
												// This reads structure_[i2][i3], in the same
												// order as the loops, so it matches the layout
												// for structures of any shape.
												if (data.structure_[i2][i3] != -1)
												{
													mapchip2.InsertUnderStack(data.id_, frame, -1, -1, 0);
												}
												else
												{
													mapchip2.InsertUnderStack(data.id_, mapchip.GetFrame(), ix, iy, 0);
												}
											}
										}
									}
									else
									{
										// Any other model is stored in the chip as an id and
										// frame; Init turns it into a placement later.
										mapchip.SetModelId(model, frame);
									}
								}
							}
						}
					}
				}
				string[] d = StringUtil.Split(map[0], ",");
				res[0] = d.Length;
				res[1] = map.Length;
			}
			finally
			{
				// Cleared even when a pair fails to parse.
				loading_ = false;
			}
			return res;
		}

		/// <summary>
		/// Sets the view rectangle from the draw positions of the lot's corner chips, then rebuilds
		/// appear points.
		/// </summary>
		public void UpdateViewRange()
		{
			int left = int.MaxValue;
			int top = int.MaxValue;
			int right = int.MinValue;
			int bottom = int.MinValue;
			int l = this.lotLeft_;
			int r = this.lotRight_;
			int t = this.lotTop_;
			int b = this.lotBottom_;
			// Each side uses a different corner chip: left from bottom-left, right from top-right,
			// top from top-left and bottom from bottom-right.
			left = this.mapchips_[b][l].drawX_;
			right = this.mapchips_[t][r].drawX_ + STEP_X;
			top = this.mapchips_[t][l].drawY_;
			bottom = this.mapchips_[b][r].drawY_ + STEP_Y;
			if (!this.data_.Check(MapData.FLAG_BATTLE) && !this.data_.Check(MapData.FLAG_BOSS))
			{
				// Maps that are neither battle nor boss maps get 120 pixels of margin on each side
				// and 192 above and below. With left and right corner drawX of 0 and 216, the view
				// runs from -120 to 360, so viewW_ is 480.
				left = this.mapchips_[b][l].drawX_ - 120;
				right = this.mapchips_[t][r].drawX_ + STEP_X + 120;
				top = this.mapchips_[t][l].drawY_ - 192;
				bottom = this.mapchips_[b][r].drawY_ + STEP_Y + 192;
			}
			this.viewX_ = left;
			this.viewY_ = top;
			this.viewW_ = right - this.viewX_;
			this.viewH_ = bottom - this.viewY_;
			this.ResetSideWalk();
		}

		/// <summary>
		/// Width is taken from row 0; all rows are built with the same length.
		/// </summary>
		public int GetWidthNum()
		{
			if (this.mapchips_.Length > 0)
			{
				return this.mapchips_[0].Length;
			}
			return 0;
		}

		public int GetHeightNum()
		{
			return this.mapchips_.Length;
		}

		/// <summary>
		/// Writes the map in the order Deserialize reads it back: map data id, map id, quest id,
		/// lot, every chip, buildings, battle start cells, then enlargeCount_, enable_ and
		/// customer_interval_. Changing one side means changing the other.
		/// </summary>
		public void Serialize(java.io.OutputStream os)
		{
			StreamUtil.WriteInt(os, data_.id_);
			// Map id and lot bounds are cast to sbyte, so only values that fit in one signed byte
			// round-trip unchanged.
			StreamUtil.WriteByte(os, (sbyte)id_);
			if (quest_ == null)
			{
				// -1 marks a map without a quest.
				StreamUtil.WriteInt(os, -1);
			}
			else
			{
				StreamUtil.WriteInt(os, quest_.id_);
			}
			StreamUtil.WriteByte(os, (sbyte)lotLeft_);
			StreamUtil.WriteByte(os, (sbyte)lotTop_);
			StreamUtil.WriteByte(os, (sbyte)lotRight_);
			StreamUtil.WriteByte(os, (sbyte)lotBottom_);
			for (int y = 0; y < this.mapchips_.Length; y++)
			{
				for (int x = 0; x < this.mapchips_[y].Length; x++)
				{
					MapChip mapchip = this.mapchips_[y][x];
					mapchip.Serialize(os);
				}
			}
			// Counts are written as shorts ahead of their entries.
			StreamUtil.WriteShort(os, (short)this.buildings_.Size());
			for (int i = 0; i < this.buildings_.Size(); i++)
			{
				Building building = this.buildings_.ElementAt(i);
				building.Serialize(os);
			}
			StreamUtil.WriteShort(os, (short)this.battleStartChip_.Size());
			for (int i = 0; i < this.battleStartChip_.Size(); i++)
			{
				MapChip mapchip = this.battleStartChip_.ElementAt(i);
				StreamUtil.WriteShort(os, (short)mapchip.xi_);
				StreamUtil.WriteShort(os, (short)mapchip.yi_);
			}
			StreamUtil.WriteShort(os, (short)enlargeCount_);
			StreamUtil.WriteBoolean(os, this.enable_);
			StreamUtil.WriteInt(os, this.customer_interval_);
		}

		/// <summary>
		/// Rebuilds the map from a stream written by Serialize. Building links are only resolved
		/// later, so DeserializeFinal must follow.
		/// </summary>
		public void Deserialize(java.io.InputStream stream)
		{
			try
			{
				loading_ = true;
				int mapDataId = StreamUtil.ReadInt(stream);
				data_ = apdat_.mapData_[mapDataId];
				id_ = StreamUtil.ReadByte(stream);
				int questDataId = StreamUtil.ReadInt(stream);
				if (questDataId != -1)
				{
					quest_ = apdat_.questData_[questDataId];
				}
				lotLeft_ = StreamUtil.ReadByte(stream);
				lotTop_ = StreamUtil.ReadByte(stream);
				lotRight_ = StreamUtil.ReadByte(stream);
				lotBottom_ = StreamUtil.ReadByte(stream);
				// The grid is sized from data_.ynum_ and data_.xnum_.
				this.mapchips_ = JTool.MakeArray<MapChip[][]>(new int[]{this.data_.ynum_, this.data_.xnum_});
				// Every chip exists before the first one reads its data.
				for (int y = 0; y < this.mapchips_.Length; y++)
				{
					for (int x = 0; x < this.mapchips_[y].Length; x++)
					{
						this.mapchips_[y][x] = new MapChip(this, x, y);
					}
				}
				for (int y = 0; y < this.mapchips_.Length; y++)
				{
					for (int x = 0; x < this.mapchips_[y].Length; x++)
					{
						this.mapchips_[y][x].Deserialize(stream);
					}
				}
				this.buildings_ = new Vector<Building>();
				int size = StreamUtil.ReadShort(stream);
				for (int i = 0; i < size; i++)
				{
					var building = new Building();
					// The building gets its map before it reads its own data.
					building.map_ = this;
					this.buildings_.AddElement(building);
					building.Deserialize(stream);
				}
				battleStartChip_ = new Vector<MapChip>();
				size = StreamUtil.ReadShort(stream);
				for (int i = 0; i < size; i++)
				{
					int ix = StreamUtil.ReadShort(stream);
					int iy = StreamUtil.ReadShort(stream);
					// Battle start cells are stored as coordinates and re-linked to chips of the
					// new grid.
					battleStartChip_.AddElement(mapchips_[iy][ix]);
				}
				enlargeCount_ = StreamUtil.ReadShort(stream);
				enable_ = StreamUtil.ReadBoolean(stream);
				customer_interval_ = StreamUtil.ReadInt(stream);
			}
			finally
			{
				loading_ = false;
			}
		}

		/// <summary>
		/// Second stage of loading: lets chips, then buildings, resolve their saved state, then
		/// runs Setup(true) to rebuild gates, tables and the route cache.
		/// </summary>
		public void DeserializeFinal()
		{
			for (int y = 0; y < this.mapchips_.Length; y++)
			{
				for (int x = 0; x < this.mapchips_[y].Length; x++)
				{
					MapChip mapchip = this.mapchips_[y][x];
					mapchip.DeserializeFinal();
				}
			}
			for (int i = 0; i < this.buildings_.Size(); i++)
			{
				Building building = this.buildings_.ElementAt(i);
				building.DeserializeFinal();
			}
			this.Setup(true);
		}

		public void LoadFinish()
		{
		}

		/// <summary>
		/// Recounts modelTable_ from scratch over buildings inside the lot. Two lot buildings whose
		/// models both refer to model 7 leave modelTable_[7] at 2.
		/// </summary>
		public void UpdateModelTable()
		{
			if (loading_)
			{
				return;
			}
			if (this.modelTable_ == null)
			{
				this.modelTable_ = new int[this.apdat_.chipModels_.Length];
			}
			for (int i = 0; i < this.modelTable_.Length; i++)
			{
				this.modelTable_[i] = 0;
			}
			for (int i = 0; i < this.buildings_.Size(); i++)
			{
				Building building = this.buildings_.ElementAt(i);
				if (!this.CheckLot(building.xi_, building.yi_))
				{
					continue;
				}
				MapChip mapchip = building.GetMapChip();
				ChipModel model = building.GetModel();
				if (model == null)
				{
					continue;
				}
				if (model.refId_ != -1)
				{
					model = this.apdat_.chipModels_[model.refId_];
				}
				int modelId = model.id_;
				if (modelId != -1)
				{
					this.modelTable_[modelId]++;
				}
			}
		}

		/// <summary>
		/// Uses the model's default frame; a buildId of -1 passes frame 0 and clears the cell.
		/// </summary>
		public MapChip Build(int buildId, int xi, int yi, bool skipConstruction)
		{
			ChipModel data = null;
			int frame = 0;
			if (buildId != -1)
			{
				data = this.apdat_.chipModels_[buildId];
				frame = data.frame_;
			}
			return this.Build(buildId, xi, yi, skipConstruction, frame);
		}

		/// <summary>
		/// Places a model with its footprint ending at (xi, yi) and returns the anchor chip. A
		/// buildId of -1 only clears the anchor's model.
		/// </summary>
		public MapChip Build(int buildId, int xi, int yi, bool skipConstruction, int frame)
		{
			if (buildId == -1)
			{
				MapChip mapchip = this.mapchips_[yi][xi];
				mapchip.SetModelId(-1);
				return mapchip;
			}
			ChipModel model = this.apdat_.chipModels_[buildId];
			// Loops run from the last row and column, so the anchor (xi, yi) is handled first and
			// its building exists before cells marked -1 copy it.
			for (int i = model.structure_.Length - 1; i >= 0; i--)
			{
				for (int j = model.structure_[i].Length - 1; j >= 0; j--)
				{
					// Footprint cells are offset up and left from the anchor: a model two rows
					// high and three columns wide built at (10, 5) covers columns 8 to 10 and rows
					// 4 to 5. Cells outside the grid are skipped.
					int lx = xi - (model.structure_[0].Length - 1) + j;
					int ly = yi - (model.structure_.Length - 1) + i;
					if (!this.CheckDataRange(lx, ly))
					{
						continue;
					}
					MapChip m = this.mapchips_[ly][lx];
					if (model.structure_[i][j] != -1)
					{
						// A structure entry is itself a model id; parts naming a model other than
						// the one being built take their frame from structureFrame_.
						ChipModel build_model = this.apdat_.chipModels_[model.structure_[i][j]];
						int build_frame = frame;
						if (build_model != model)
						{
							build_frame = model.structureFrame_[i][j];
						}
						// Parts flagged FLAG_BUILDING each become a Building in buildings_. The
						// anchor part has parent (-1, -1) and holds the structure's building;
						// other parts point back at the anchor.
						if (build_model.Check(ChipModel.FLAG_BUILDING))
						{
							Building building = new Building(this, lx, ly);
							building.SetModelId(build_model.id_, build_frame);
							building.buildWait_ = building.buildMaxWait_ = build_model.GetBuildWait();
							this.buildings_.AddElement(building);
							this.mapchips_[ly][lx].SetBuilding(building);
							if (lx == xi && ly == yi)
							{
								this.mapchips_[ly][lx].modelObj_.parentXi_ = -1;
								this.mapchips_[ly][lx].modelObj_.parentYi_ = -1;
								this.mapchips_[ly][lx].modelObj_.structBuilding_ = building;
							}
							else
							{
								this.mapchips_[ly][lx].modelObj_.parentXi_ = xi;
								this.mapchips_[ly][lx].modelObj_.parentYi_ = yi;
							}
							// skipConstruction zeroes the wait, and any part with no wait is
							// finished at once.
							if (skipConstruction)
							{
								building.buildWait_ = 0;
							}
							if (building.buildWait_ == 0)
							{
								building.BuildEnd(skipConstruction);
							}
						}
						else
						{
							// Parts that are not buildings are set and finished at once.
							m.SetModelId(build_model.id_, build_frame);
							m.BuildEnd(true);
						}
					}
					else
					{
						// Cells marked -1 get an empty model object linked to the anchor and share
						// the anchor's building.
						Building building_front = this.mapchips_[yi][xi].GetBuilding();
						this.mapchips_[ly][lx].modelObj_ = new ModelObject();
						this.mapchips_[ly][lx].modelObj_.parentXi_ = xi;
						this.mapchips_[ly][lx].modelObj_.parentYi_ = yi;
						this.mapchips_[ly][lx].SetBuilding(building_front);
					}
				}
			}
			// On maps whose data passes Check(4), placing a FLAG_UNIQUE model outside a bulk load
			// uses up one owned copy, counted under refId_ when set, and never drops below 0.
			if (!this.loading_ && this.data_.Check(4) && model.Check(ChipModel.FLAG_UNIQUE))
			{
				if (model.refId_ != -1)
				{
					this.apdat_.haveChipModels_[model.refId_] = AppData.ClampMin(this.apdat_.haveChipModels_[model.refId_] - 1, 0);
				}
				else
				{
					this.apdat_.haveChipModels_[model.id_] = AppData.ClampMin(this.apdat_.haveChipModels_[model.id_] - 1, 0);
				}
			}
			return this.mapchips_[yi][xi];
		}

		public MapChip BuildGround(int buildId, int xi, int yi, bool skipConstruction)
		{
			ChipModel data = null;
			int frame = 0;
			if (buildId != -1)
			{
				data = this.apdat_.chipModels_[buildId];
				frame = data.frame_;
			}
			return this.BuildGround(buildId, xi, yi, skipConstruction, frame);
		}

		/// <summary>
		/// Lays a ground model into the under stacks of the footprint ending at (xi, yi) and
		/// returns the anchor chip. A buildId of -1 or an anchor outside the lot changes nothing.
		/// </summary>
		public MapChip BuildGround(int buildId, int xi, int yi, bool skipConstruction, int frame)
		{
			if (buildId == -1)
			{
				MapChip mapchip = this.mapchips_[yi][xi];
				return mapchip;
			}
			ChipModel model = this.apdat_.chipModels_[buildId];
			if (!this.CheckLot(xi, yi))
			{
				MapChip mapchip = this.mapchips_[yi][xi];
				return mapchip;
			}
			for (int i = model.structure_.Length - 1; i >= 0; i--)
			{
				for (int j = model.structure_[i].Length - 1; j >= 0; j--)
				{
					int lx = xi - (model.structure_[0].Length - 1) + j;
					int ly = yi - (model.structure_.Length - 1) + i;
					if (!this.CheckDataRange(lx, ly))
					{
						continue;
					}
					MapChip m = this.mapchips_[ly][lx];
					ModelObject under = m.GetUnderStackTop();
					ChipModel under_model = m.GetUnderStackTopModel();
					// If the cell's top ground is already this model, unparented and not passing
					// Check(2), it is removed first, so laying the same ground again replaces it.
					if (under != null && under_model != null && under.parentXi_ == -1 && !under_model.Check(2) && buildId == under_model.id_)
					{
						ModelObject under2 = m.GetUnderStackTop();
						if (under2.parentXi_ != -1)
						{
							this.DestructGround(this.mapchips_[under2.parentYi_][under2.parentXi_]);
						}
						else
						{
							this.DestructGround(m);
						}
					}
					// Whether to merge is decided from the ground that was on top before this
					// insert.
					bool merge = under_model != null && under_model.Check(ChipModel.FLAG_CONTINUE);
					if (model.structure_[i][j] != -1)
					{
						m.InsertUnderStack(buildId, frame, -1, -1, 0);
						// For continuing ground the anchor's top frame is set from GetMergeFrame,
						// which looks at neighbouring ground.
						if (model.Check(ChipModel.FLAG_CONTINUE))
						{
							ModelObject top = this.mapchips_[yi][xi].GetUnderStackTop();
							int merge_frame = this.GetMergeFrame(xi, yi, buildId);
							top = this.mapchips_[yi][xi].GetUnderStackTop();
							top.frame_ = merge_frame;
						}
					}
					else
					{
						m.InsertUnderStack(buildId, frame, xi, yi, 0);
					}
					if (merge)
					{
						m.MergeAround();
					}
				}
			}
			// The anchor merges with its neighbours once the whole footprint is laid.
			this.mapchips_[yi][xi].MergeAround();
			return this.mapchips_[yi][xi];
		}

		/// <summary>
		/// Picks the frame of a continuing ground model at (xi, yi) from the ground on its
		/// neighbours. Returns 0 when the chip is null and -1 when the model lacks FLAG_CONTINUE.
		/// </summary>
		public int GetMergeFrame(int xi, int yi, int modelId)
		{
			MapChip[][] mapchips = this.mapchips_;
			MapChip mapchip = mapchips[yi][xi];
			if (mapchip == null)
			{
				return 0;
			}
			ChipModel model = this.apdat_.chipModels_[modelId];
			int res = 0;
			if (!model.Check(ChipModel.FLAG_CONTINUE))
			{
				return -1;
			}
			// Bit i of res is set when neighbour DIRECT1[i] differs; bit i of flag is set when it
			// matches. A neighbour counts as different when it is off the grid, has no top ground,
			// or its top is part of a structure.
			int flag = 0;
			for (int i = 0; i < AppData.DIRECT1.Length; i++)
			{
				int nx = xi + AppData.DIRECT1[i][0];
				int ny = yi + AppData.DIRECT1[i][1];
				int o = model.id_;
				int o2 = -1;
				if (CheckDataRange(nx, ny))
				{
					ModelObject top = this.mapchips_[ny][nx].GetUnderStackTop();
					if (top != null && top.parentXi_ == -1)
					{
						o2 = top.GetModelId();
					}
					else
					{
						o2 = -1;
					}
				}
				if (o != o2)
				{
					res |= (1 << i);
				}
				else
				{
					flag |= (1 << i);
				}
			}
			// The road type below follows the same steps as this branch.
			if (model.type_ != ChipModel.TYPE_DOURO)
			{
				int addFrame = 0;
				// When every side matches, the result is 15 plus flag, after each matching corner
				// has cleared its bit. With four sides all matching and only corner (1, 1)
				// different, flag keeps bit 2 and the result is 19.
				if (res == 0)
				{
					res = 15;
					for (int i = 0; i < CORNER_CHECK.Length; i++)
					{
						int nx = xi + CORNER_CHECK[i][0];
						int ny = yi + CORNER_CHECK[i][1];
						int o = model.id_;
						int o2 = -1;
						if (CheckDataRange(nx, ny))
						{
							ModelObject top = this.mapchips_[ny][nx].GetUnderStackTop();
							if (top != null && top.parentXi_ == -1)
							{
								o2 = top.GetModelId();
							}
							else
							{
								o2 = -1;
							}
						}
						if (o == o2)
						{
							flag &= ~(1 << i);
						}
					}
					res += flag;
				}
				else
				{
					// When some side differs, the result is the side bits minus 1; only the first
					// side differing gives 0.
					res -= 1;
				}
				return res;
			}
			if (res == 0)
			{
				res = 15;
				for (int i = 0; i < CORNER_CHECK.Length; i++)
				{
					int nx = xi + CORNER_CHECK[i][0];
					int ny = yi + CORNER_CHECK[i][1];
					int o = model.id_;
					int o2 = -1;
					if (CheckDataRange(nx, ny))
					{
						ModelObject top = this.mapchips_[ny][nx].GetUnderStackTop();
						if (top != null && top.parentXi_ == -1)
						{
							o2 = top.GetModelId();
						}
						else
						{
							o2 = -1;
						}
					}
					if (o == o2)
					{
						flag &= ~(1 << i);
					}
				}
				res += flag;
			}
			else
			{
				res -= 1;
			}
			return res;
		}

		public void Destruct(MapChip chip)
		{
			this.Destruct(chip, true);
		}

		/// <summary>
		/// Removes the whole model or structure covering chip. A part cell is first redirected to
		/// its anchor, and a structure's own model replaces the chip's model for the footprint
		/// size.
		/// </summary>
		public void Destruct(MapChip chip, bool smoke)
		{
			if (chip.modelObj_ != null && chip.modelObj_.parentXi_ != -1)
			{
				chip = this.mapchips_[chip.modelObj_.parentYi_][chip.modelObj_.parentXi_];
			}
			int frame = chip.GetFrame();
			var data = chip.GetModel();
			if (chip.GetStructBuilding() != null)
			{
				data = chip.GetStructBuilding().GetModel();
			}
			if (data != null)
			{
				for (int i = 0; i < data.structure_.Length; i++)
				{
					for (int j = 0; j < data.structure_[i].Length; j++)
					{
						// Footprint cells are found from the anchor the same way Build places
						// them.
						int x = chip.xi_ - (data.structure_[i].Length - 1) + j;
						int y = chip.yi_ - (data.structure_.Length - 1) + i;
						MapChip mapchip = this.mapchips_[y][x];
						if (mapchip.modelObj_ != null && mapchip.modelObj_.structBuilding_ != null)
						{
							// Only the cell holding the structure's building takes that building
							// out of buildings_.
							this.buildings_.RemoveElement(mapchip.modelObj_.structBuilding_);
						}
						Building building = mapchip.GetBuilding();
						if (building != null)
						{
							// Each cell is ended through its building if it has one, otherwise
							// through the chip itself.
							building.DestructEnd(smoke);
						}
						else
						{
							mapchip.DestructEnd(smoke);
						}
					}
				}
				// Destroying a FLAG_UNIQUE model returns one owned copy, counted under refId_ when
				// set, whatever the map flags or loading_.
				if (data.Check(ChipModel.FLAG_UNIQUE))
				{
					if (data.refId_ != -1)
					{
						this.apdat_.haveChipModels_[data.refId_]++;
					}
					else
					{
						this.apdat_.haveChipModels_[data.id_]++;
					}
				}
			}
		}

		/// <summary>
		/// Removes the top ground layer across the footprint of the ground at chip. The chip must
		/// have an under-stack top, since its parent link is read without a null check.
		/// </summary>
		public void DestructGround(MapChip chip)
		{
			ModelObject top = chip.GetUnderStackTop();
			if (top.parentXi_ != -1)
			{
				chip = this.mapchips_[top.parentYi_][top.parentXi_];
			}
			var data = chip.GetUnderStackTopModel();
			if (data != null)
			{
				for (int i = 0; i < data.structure_.Length; i++)
				{
					for (int j = 0; j < data.structure_[i].Length; j++)
					{
						int x = chip.xi_ - (data.structure_[i].Length - 1) + j;
						int y = chip.yi_ - (data.structure_.Length - 1) + i;
						MapChip m = this.mapchips_[y][x];
						// After removing the top layer, the cell and each DIRECT1 neighbour inside
						// the grid re-merge with the ground now showing.
						m.RemoveUnderStack(0);
						m.MergeAround(data.GetWidthNum());
						for (int k = 0; k < AppData.DIRECT1.Length; k++)
						{
							int cx = x + AppData.DIRECT1[k][0];
							int cy = y + AppData.DIRECT1[k][1];
							if (this.CheckDataRange(cx, cy))
							{
								this.mapchips_[cy][cx].MergeAround(data.GetWidthNum());
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Resets every node, floods from the lot gate nearest (0, 0), falling back to the first
		/// start position or to cell (0, 0), and marks the result cached for later GetRouteMapDFS
		/// calls.
		/// </summary>
		public void RefreshRouteMapDFS()
		{
			int width = GetWidthNum();
			int height = GetHeightNum();
			if (_routeMapDFS == null && _routeMapDFS == null)
			{
				// Allocated once using the grid size at the first call.
				_routeMapDFS = JTool.MakeArray<int[][][]>(new int[]{height, width, 8});
			}
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					int[] node = _routeMapDFS[y][x];
					node[0] = int.MaxValue;
					node[2] = x;
					node[3] = y;
					node[4] = -1;
					node[5] = -1;
					node[6] = 0;
				}
			}
			MapChip gate = GetNearIriguchi(0, 0);
			// Cleared so GetRouteMapDFS actually runs, then set so later calls return this result
			// unchanged.
			_updated_route_map_dfs = false;
			if (gate != null)
			{
				GetRouteMapDFS(gate.xi_, gate.yi_, true, false);
			}
			else
			{
				GetRouteMapDFS(0, 0, true, false);
			}
			_updated_route_map_dfs = true;
		}

		/// <summary>
		/// Lets the next GetRouteMapDFS call search again. Nodes are reset only by
		/// RefreshRouteMapDFS, so a search started after this alone begins with cells still marked
		/// visited.
		/// </summary>
		public void ClearRouteMapDFS()
		{
			_updated_route_map_dfs = false;
		}

		public int[][][] GetRouteMapDFS(int xi, int yi, bool lotOnly)
		{
			return this.GetRouteMapDFS(xi, yi, int.MaxValue, null, lotOnly, false);
		}

		public int[][][] GetRouteMapDFS(int xi, int yi, bool lotOnly, bool force)
		{
			return this.GetRouteMapDFS(xi, yi, int.MaxValue, null, lotOnly, force);
		}

		/// <summary>
		/// Floods outward from (xi, yi) one ring at a time, writing into nodeMap (the cached array
		/// when null). While the cache flag is set, returns _routeMapDFS without searching.
		/// </summary>
		public int[][][] GetRouteMapDFS(int xi, int yi, int max, int[][][] nodeMap, bool lotOnly, bool force)
		{
			if (nodeMap == null)
			{
				nodeMap = _routeMapDFS;
			}
			if (_updated_route_map_dfs)
			{
				return this._routeMapDFS;
			}
			// The start gets step count 0 and is marked visited before anything else.
			nodeMap[yi][xi][0] = 0;
			nodeMap[yi][xi][6] = 1;
			int cost = 1;
			this.routeQueueIndex_ = 0;
			this.routeQueue_[this.routeQueueIndex_] = nodeMap[yi][xi];
			this.routeQueueSize_ = 1;
			// The search box is the lot, widened to cover every appear point when lotOnly is
			// false.
			int[] bounds = new int[]{this.lotLeft_, this.lotTop_, this.lotRight_, this.lotBottom_};
			if (!lotOnly)
			{
				for (int i = 0; i < this.appearPoints_.Length; i++)
				{
					int[] appear = this.appearPoints_[i];
					if (appear[0] < bounds[0])
					{
						bounds[0] = appear[0];
					}
					if (appear[0] > bounds[2])
					{
						bounds[2] = appear[0];
					}
					if (appear[1] < bounds[1])
					{
						bounds[1] = appear[1];
					}
					if (appear[1] > bounds[3])
					{
						bounds[3] = appear[1];
					}
				}
			}
			// Each pass of the outer loop empties exactly the nodes queued by the previous pass,
			// so cost equals the ring number: neighbours of the start get 1, theirs 2, and so on.
			while (this.routeQueueSize_ > 0)
			{
				int size = this.routeQueueSize_;
				for (int i = 0; i < size; i++)
				{
					int[] current = this.routeQueue_[this.routeQueueIndex_];
					// routeQueue_ is used as a ring, with positions taken modulo its length.
					this.routeQueueIndex_ = (this.routeQueueIndex_ + 1) % this.routeQueue_.Length;
					this.routeQueueSize_--;
					Building b1 = this.mapchips_[current[3]][current[2]].GetBuilding(true);
					for (int j = 0; j < AppData.DIRECT1.Length; j++)
					{
						int lx = current[2] + AppData.DIRECT1[j][0];
						int ly = current[3] + AppData.DIRECT1[j][1];
						if (lx < bounds[0] || bounds[2] < lx || ly < bounds[1] || bounds[3] < ly)
						{
							continue;
						}
						int[] next = nodeMap[ly][lx];
						// A visited node, reachable or not, is never examined again.
						if (next[6] == 1)
						{
							continue;
						}
						MapChip mapchip = this.mapchips_[ly][lx];
						Building building = mapchip.GetBuilding();
						var model = mapchip.GetModel();
						if (model == null)
						{
							model = mapchip.GetUnderStackTopModel();
						}
						bool able = true;
						// A chip under construction is closed unless it is the c3 cell, but the
						// model checks that follow can set it back to passable.
						if (this.c3xi_ != lx || this.c3yi_ != ly)
						{
							if (mapchip.IsConstructing() == true)
							{
								able = false;
							}
						}
						// Chips without FLAG_WALK are closed; GATE models are open; other walkable
						// chips holding a building are open only at their visit position.
						if (model == null || model.Check(ChipModel.FLAG_WALK) == false)
						{
							able = false;
						}
						else if (model != null && model.Check(ChipModel.GATE))
						{
							able = true;
						}
						else if (model != null && building != null)
						{
							able = mapchip.IsVisitPos();
						}
						if (able)
						{
							next[4] = current[2];
							next[5] = current[3];
							next[0] = cost;
							next[6] = 1;
							this.routeQueue_[(this.routeQueueIndex_ + this.routeQueueSize_) % this.routeQueue_.Length] = next;
							this.routeQueueSize_++;
						}
						else
						{
							// Closed neighbours are still marked visited with int.MaxValue, so
							// they are not rechecked from another side.
							next[6] = 1;
							next[0] = int.MaxValue;
						}
					}
				}
				// max caps the number of rings; the overloads pass int.MaxValue.
				cost++;
				if (cost >= max)
				{
					break;
				}
			}
			// The start itself is set unreachable afterwards when its chip lacks FLAG_WALK; the
			// search has still spread from it.
			if (!mapchips_[yi][xi].Check(ChipModel.FLAG_WALK))
			{
				this._routeMapDFS[yi][xi][0] = int.MaxValue;
			}
			return nodeMap;
		}

		/// <summary>
		/// Searches from (xi1, yi1) toward (xi2, yi2) and returns the node map. With force set and
		/// no reachable node near the target, it logs and searches again in C3TYPE_FORCE mode.
		/// </summary>
		public int[][][] GetRouteMap(int xi1, int yi1, int xi2, int yi2, int priorityDir, bool force, int queueType, Human human = null, int searchLeft = -1, int searchTop = -1, int searchRight = -1, int searchBottom = -1)
		{
			try
			{
				int[][][] nodeMap = this._getRouteMap(xi1, yi1, xi2, yi2, priorityDir, -1, -1, -1, -1);
				if (force && xi2 != -1 && yi2 != -1)
				{
					int[] n = this.apdat_.GetNearNeighborNode(nodeMap, xi2, yi2);
					if (n == null)
					{
						var chip = this.mapchips_[yi1][xi1];
						var target_chip = this.mapchips_[yi2][xi2];
						if (chip.GetModel() != null && target_chip.GetModel() != null)
						{
							Log.Info("### 失敗 ### " + chip.GetModel().name_ + " " + target_chip.GetModel().name_ + " " + xi1 + " " + yi1 + " " + xi2 + " " + yi2 + " " + queueType + " " + (human != null ? human.GetName() : string.Empty));
						}
						else if (target_chip.GetModel() != null)
						{
							Log.Info("### 失敗 ### " + target_chip.GetModel().name_ + " " + xi1 + " " + yi1 + " " + xi2 + " " + yi2 + " " + queueType + " " + (human != null ? human.GetName() : string.Empty));
						}
						else
						{
							Log.Info("### 失敗 ### " + xi1 + " " + yi1 + " " + xi2 + " " + yi2 + " " + queueType + " " + (human != null ? human.GetName() : string.Empty));
						}
						this.c3Type_ = C3TYPE_FORCE;
						nodeMap = this._getRouteMap(xi1, yi1, xi2, yi2, priorityDir, -1, -1, -1, -1);
					}
				}
				return nodeMap;
			}
			finally
			{
				this.c3Type_ = C3TYPE_DEFAULT;
				this.c3xi_ = -1;
				this.c3yi_ = -1;
				this.c3PriorityIndoor_ = false;
			}
		}

		/// <summary>
		/// Nodes for _getRouteMap: slot 0 cost so far, 1 cost plus estimate, 2 and 3 the cell, 4
		/// and 5 the previous cell, 6 taken from the queue, 7 currently queued.
		/// </summary>
		private int[][][] routeMap_;
		private int routeQueueIndex_;
		private int routeQueueSize_;

		/// <summary>
		/// Cost-ordered search. The queue stays sorted by slot 1, the lowest entry is taken each
		/// time, and the search stops when the target is taken or only unreachable entries remain.
		/// A target of -1 floods the whole box.
		/// </summary>
		private int[][][] _getRouteMap(int xi1, int yi1, int xi2, int yi2, int priorityDir, int searchLeft = -1, int searchTop = -1, int searchRight = -1, int searchBottom = -1)
		{
			int width = this.GetWidthNum();
			int height = this.GetHeightNum();
			if (this.routeMap_ == null)
			{
				this.routeMap_ = JTool.MakeArray<int[][][]>(new int[]{height, width, 8});
			}
			int left = this.lotLeft_;
			int top = this.lotTop_;
			int right = this.lotRight_;
			int bottom = this.lotBottom_;
			// Only the lot, or the given search box, is reset, so nodes outside it keep values
			// from earlier searches.
			if (searchLeft != -1)
			{
				left = searchLeft;
				top = searchTop;
				right = searchRight;
				bottom = searchBottom;
			}
			for (int y = top; y <= bottom; y++)
			{
				for (int x = left; x <= right; x++)
				{
					int[] node = this.routeMap_[y][x];
					node[0] = int.MaxValue;
					node[1] = int.MaxValue;
					node[2] = x;
					node[3] = y;
					node[4] = -1;
					node[5] = -1;
					node[6] = 0;
					node[7] = 0;
				}
			}
			this.routeMap_[yi1][xi1][0] = 0;
			this.routeMap_[yi1][xi1][1] = 0;
			this.routeQueueIndex_ = 0;
			this.routeQueue_[this.routeQueueIndex_] = this.routeMap_[yi1][xi1];
			this.routeQueueSize_ = 1;
			var tmp = this.mapchips_[yi1][xi1];
			int[] bounds = new int[]{this.lotLeft_, this.lotTop_, this.lotRight_, this.lotBottom_};
			// When start and target lie in the same building, the search box shrinks to that
			// building's footprint, which ends at the building's cell.
			if (xi2 != -1)
			{
				var ownerBuilding = this.mapchips_[yi1][xi1].GetBuilding(true);
				var destinationBuilding = this.mapchips_[yi2][xi2].GetBuilding(true);
				if (ownerBuilding != null && ownerBuilding == destinationBuilding)
				{
					var model = ownerBuilding.GetModel();
					if (model == null)
					{
						model = this.mapchips_[yi1][xi1].GetModel();
					}
					if (model != null)
					{
						bounds[0] = ownerBuilding.xi_ - (model.GetWidthNum() - 1);
						bounds[1] = ownerBuilding.yi_ - (model.GetHeightNum() - 1);
						bounds[2] = ownerBuilding.xi_;
						bounds[3] = ownerBuilding.yi_;
					}
				}
			}
			while (this.routeQueueSize_ > 0)
			{
				int[] current = this.routeQueue_[this.routeQueueIndex_];
				this.routeQueueIndex_ = (this.routeQueueIndex_ + 1) % this.routeQueue_.Length;
				this.routeQueueSize_--;
				current[7] = 0;
				current[6] = 1;
				// A taken node with int.MaxValue cost means nothing reachable is left.
				if (current[0] == int.MaxValue)
				{
					break;
				}
				if (xi2 == current[2] && yi2 == current[3])
				{
					return this.routeMap_;
				}
				Building ownerBuilding = null;
				Building destinationBuilding = null;
				// Inside the loop, destinationBuilding holds the building at the start cell and
				// ownerBuilding the one at the target cell.
				if (xi1 != -1)
				{
					destinationBuilding = this.mapchips_[yi1][xi1].GetBuilding();
				}
				if (xi2 != -1)
				{
					ownerBuilding = this.mapchips_[yi2][xi2].GetBuilding();
				}
				for (int i = 0; i < AppData.DIRECT4.Length; i++)
				{
					int lx = current[2] + AppData.DIRECT4[i][0];
					int ly = current[3] + AppData.DIRECT4[i][1];
					if (lx < bounds[0] || bounds[2] < lx || ly < bounds[1] || bounds[3] < ly)
					{
						continue;
					}
					var structureBuildingTmp = this.mapchips_[ly][lx].GetBuilding();
					MapChip nextChip = this.mapchips_[ly][lx];
					int nextCost;
					MapChip tmpChip = this.mapchips_[current[3]][current[2]];
					// Stepping onto the start or target gets a total of ONE_STEP_COST, which is
					// not added to the cost so far.
					if ((xi1 == lx && yi1 == ly) || (xi2 == lx && yi2 == ly))
					{
						nextCost = ONE_STEP_COST;
					}
					else
					{
						nextCost = int.MaxValue;
						// In C3TYPE_SKY every step costs ONE_STEP_COST, whatever the chip.
						if (this.c3Type_ == C3TYPE_SKY)
						{
							nextCost = ONE_STEP_COST;
						}
						else if (lx == this.c3xi_ && ly == this.c3yi_)
						{
							nextCost = ONE_STEP_COST;
						}
						else
						{
							// The chip's model is used, else its top ground model; a cell with
							// neither is skipped.
							ChipModel model = nextChip.GetModel();
							ModelObject topObj = nextChip.GetUnderStackTop();
							if (model == null && topObj != null)
							{
								model = topObj.model_;
							}
							if (model == null)
							{
								continue;
							}
							int cost = ONE_STEP_COST;
							bool isFixed = true;
							switch (this.c3Type_)
							{
								// Default mode: a chip without FLAG_WALK that passes Check(2) is
								// closed. Any other non-walkable chip is open only if it is
								// ground, not under construction, and belongs to the building at
								// the start or target. Open steps cost 1 plus cost_, and building
								// cells must be their visit position.
								case C3TYPE_DEFAULT:
									if (!model.Check(ChipModel.FLAG_WALK) && model.Check(2))
									{
										nextCost = int.MaxValue;
										isFixed = false;
									}
									else
									{
										if (!model.Check(ChipModel.FLAG_WALK))
										{
											if (nextChip.IsConstructing() || structureBuildingTmp == null || (structureBuildingTmp != ownerBuilding && structureBuildingTmp != destinationBuilding) || !model.Check(ChipModel.FLAG_GROUND))
											{
												nextCost = int.MaxValue;
												isFixed = false;
												break;
											}
										}
										int parentXi = nextChip.GetParentXi();
										int parentYi = nextChip.GetParentYi();
										if (model.Check(ChipModel.GATE))
										{
											cost += model.cost_;
										}
										else if (model != null && structureBuildingTmp != null)
										{
											if (nextChip.IsVisitPos())
											{
												cost += model.cost_;
											}
											else
											{
												nextCost = int.MaxValue;
												isFixed = false;
												break;
											}
										}
										else
										{
											cost += model.cost_;
										}
										// Changing direction from the previous step adds cost_
										// again. With cost_ 2 a straight step costs 3 and a
										// turning step 5.
										if (current[4] != -1 && current[5] != -1)
										{
											if (lx - current[2] != current[2] - current[4] || ly - current[3] != current[3] - current[5])
											{
												cost += model.cost_;
											}
										}
									}
									break;

								// Force mode never closes a chip. A structure part off its
								// parent's row and column costs (dx + dy)² times factor times 10:
								// with factor 2 and a diagonal offset of one cell that adds 80.
								// Plain cells add cost_, or cost_ times 10 unless they pass
								// Check(2).
								case C3TYPE_FORCE:
								case C3TYPE_SKY:
									int parentXi2 = nextChip.GetParentXi();
									int parentYi2 = nextChip.GetParentYi();
									if (parentXi2 != -1)
									{
										if (lx != parentXi2 || ly != parentYi2)
										{
											int factor = model.cost_;
											// Parts of the building at the target cell use a
											// factor of 1 instead of cost_.
											if (ownerBuilding == structureBuildingTmp)
											{
												factor = ONE_STEP_COST;
											}
											if (lx == parentXi2)
											{
												cost += factor;
											}
											else if (ly == parentYi2)
											{
												cost += factor;
											}
											else
											{
												int dx = JMath.Abs(parentXi2 - lx);
												int dy = JMath.Abs(parentYi2 - ly);
												cost += (dx + dy) * (dx + dy) * factor * 10;
											}
										}
										else
										{
											if (model.Check(2))
											{
												cost += model.cost_;
											}
											else
											{
												cost += model.cost_ * 10;
											}
										}
									}
									else
									{
										if (model.Check(2))
										{
											cost += model.cost_;
										}
										else
										{
											cost += model.cost_ * 10;
										}
									}
									// Every step in these modes adds cost_ once more.
									cost += model.cost_;
									break;
							}
							if (isFixed)
							{
								nextCost = cost;
							}
						}
						if (nextCost == int.MaxValue)
						{
							continue;
						}
						nextCost += current[0];
					}
					// On the first step out of the start, directions other than priorityDir cost 1
					// more, so ties favour that direction.
					if (priorityDir != -1 && current[4] == -1 && AppData.DIRECT4_DIR[i] != priorityDir)
					{
						nextCost += 1;
					}
					// The estimate is the Manhattan distance to the target; without a target it is
					// 0 and the order follows cost alone.
					int heuristic = 0;
					if (xi2 != -1)
					{
						int dx = lx - xi2;
						if (dx < 0)
						{
							dx = -dx;
						}
						int dy = ly - yi2;
						if (dy < 0)
						{
							dy = -dy;
						}
						heuristic = dx + dy;
					}
					int[] next = this.routeMap_[ly][lx];
					if (nextCost + heuristic < next[1])
					{
						next[4] = current[2];
						next[5] = current[3];
						next[0] = nextCost;
						next[1] = nextCost + heuristic;
						// Insertion walks from the back, moving entries with a larger slot 1 one
						// place on, so a new node goes after all with equal value. An already
						// queued node is not inserted again and keeps its old place.
						if (next[7] == 0)
						{
							int x = this.routeQueueSize_ - 1;
							for (; x >= 0; x--)
							{
								int[] node = this.routeQueue_[(this.routeQueueIndex_ + x) % this.routeQueue_.Length];
								if (next[1] >= node[1])
								{
									break;
								}
								this.routeQueue_[(this.routeQueueIndex_ + x + 1) % this.routeQueue_.Length] = node;
							}
							this.routeQueue_[(this.routeQueueIndex_ + x + 1) % this.routeQueue_.Length] = next;
							this.routeQueueSize_ = this.routeQueueSize_ + 1;
							next[7] = 1;
						}
					}
				}
			}
			// In default mode the start is set unreachable afterwards when its chip lacks
			// FLAG_WALK.
			if (this.c3Type_ == C3TYPE_DEFAULT && !mapchips_[yi1][xi1].Check(ChipModel.FLAG_WALK))
			{
				this.routeMap_[yi1][xi1][0] = int.MaxValue;
			}
			return this.routeMap_;
		}

		/// <summary>
		/// Both bounds are inclusive.
		/// </summary>
		public bool CheckLot(int xi, int yi)
		{
			return this.lotTop_ <= yi && yi <= this.lotBottom_ && this.lotLeft_ <= xi && xi <= this.lotRight_;
		}

		public bool CheckDataRange(int xi, int yi)
		{
			return 0 <= yi && yi < this.mapchips_.Length && 0 <= xi && xi < this.mapchips_[yi].Length;
		}

		/// <summary>
		/// Converts pixel coordinates to a cell and returns null outside the grid.
		/// </summary>
		public MapChip GetMapChip(float x, float y)
		{
			int[] pos = this.GetCellLocation((int)x, (int)y);
			if (this.CheckDataRange(pos[0], pos[1]))
			{
				return this.mapchips_[pos[1]][pos[0]];
			}
			return null;
		}

		public void PurchaseLot()
		{
			this.ResetSideWalk();
		}

		/// <summary>
		/// Returns {left, top, right, bottom} of the structure at the cell, or null when the cell
		/// has no structure building. The array is shared and overwritten by the next call.
		/// </summary>
		public int[] GetStructRect(int xi, int yi)
		{
			MapChip mapchip = this.mapchips_[yi][xi];
			Building building = mapchip.GetStructBuilding();
			if (building == null)
			{
				return null;
			}
			ChipModel model = building.GetModel();
			this.getStructRect_tmp[0] = building.xi_ - (model.structure_[0].Length - 1);
			this.getStructRect_tmp[2] = building.xi_;
			this.getStructRect_tmp[1] = building.yi_ - (model.structure_.Length - 1);
			this.getStructRect_tmp[3] = building.yi_;
			return this.getStructRect_tmp;
		}

		/// <summary>
		/// Needs a cell that belongs to a structure, since the rectangle from GetStructRect is used
		/// without a null check.
		/// </summary>
		public Building[] GetStructMapChips(int flag, int xi, int yi)
		{
			Vector<Building> vec = new Vector<Building>();
			int[] rect = GetStructRect(xi, yi);
			for (int y = rect[1]; y <= rect[3]; y++)
			{
				for (int x = rect[0]; x <= rect[2]; x++)
				{
					Building m = this.mapchips_[y][x].GetBuilding();
					if (m != null && m.Check(flag))
					{
						vec.AddElement(m);
					}
				}
			}
			return (Building[])apdat_.BuildingVectorToArray((Vector)vec);
		}

		public Building[] GetStructTypeMapChips(int type, int xi, int yi)
		{
			Vector<Building> vec = new Vector<Building>();
			int[] rect = GetStructRect(xi, yi);
			for (int y = rect[1]; y <= rect[3]; y++)
			{
				for (int x = rect[0]; x <= rect[2]; x++)
				{
					Building m = this.mapchips_[y][x].GetBuilding();
					if (m != null && m.GetModel().type_ == type)
					{
						vec.AddElement(m);
					}
				}
			}
			return (Building[])apdat_.BuildingVectorToArray((Vector)vec);
		}

		/// <summary>
		/// Returns a building only for cells linked to a parent; when GetParentXi gives -1 the
		/// result is null.
		/// </summary>
		public Building GetStructBuilding(int xi, int yi)
		{
			MapChip mapchip = this.mapchips_[yi][xi];
			if (mapchip.GetParentXi() == -1)
			{
				return null;
			}
			mapchip = this.mapchips_[mapchip.GetParentYi()][mapchip.GetParentXi()];
			if (mapchip.modelObj_ == null)
			{
				return null;
			}
			return mapchip.modelObj_.structBuilding_;
		}

		/// <summary>
		/// Rebuilds appearPoints_ as the coordinates of each entry of gates_, in the same order.
		/// </summary>
		public void ResetSideWalk()
		{
			this.appearPoints_ = new int[this.gates_.Size()][];
			for (int i = 0; i < this.appearPoints_.Length; i++)
			{
				this.appearPoints_[i] = new int[2];
				int[] point = this.appearPoints_[i];
				MapChip mapchip = this.gates_.ElementAt(i);
				point[0] = mapchip.xi_;
				point[1] = mapchip.yi_;
			}
		}

		/// <summary>
		/// Each side given as -1 keeps its current value.
		/// </summary>
		public void UpdateLot(int left, int top, int right, int bottom)
		{
			if (left != -1)
			{
				this.lotLeft_ = left;
			}
			if (top != -1)
			{
				this.lotTop_ = top;
			}
			if (right != -1)
			{
				this.lotRight_ = right;
			}
			if (bottom != -1)
			{
				this.lotBottom_ = bottom;
			}
		}

		/// <summary>
		/// Ring buffer of 256 node slots shared by GetRouteMapDFS and _getRouteMap, so one search
		/// must finish before the other starts.
		/// </summary>
		private int[][] routeQueue_ = new int[256][];
		private int[] getStructRect_tmp = new int[4];
		private int[] getCellCenter_tmp = new int[2];
		private int[] getCellLocation_tmp = new int[2];

		/// <summary>
		/// Logs slot 0 of every node row by row, printing -1 for unreachable cells; does nothing
		/// unless Config.DEBUG is on.
		/// </summary>
		public static void PrintRouteNode(int[][][] nodes)
		{
			if (Config.DEBUG)
			{
				string s = string.Empty;
				for (int y = 0; y < nodes.Length; y++)
				{
					for (int x = 0; x < nodes[y].Length; x++)
					{
						if (nodes[y][x][0] == int.MaxValue)
						{
							s += "-1,";
						}
						else
						{
							s = s + nodes[y][x][0] + ",";
						}
					}
					s += "\n";
				}
				Log.Info(s + " " + JSystem.CurrentTimeMillis());
			}
		}

		public void PrintUnderStack()
		{
			if (Config.DEBUG)
			{
				Log.Info("@@@ printUnderStack");
				for (int yi = 0; yi < mapchips_.Length; yi++)
				{
					for (int xi = 0; xi < mapchips_[yi].Length; xi++)
					{
						Log.Info("@@@ " + xi + " " + yi);
						for (int i = 0; i < mapchips_[yi][xi].GetUnderStackSize(); i++)
						{
							ModelObject obj = mapchips_[yi][xi].GetUnderStack(i);
							Log.Info("@@@ " + xi + " " + yi + " " + obj.model_.name_);
						}
					}
				}
			}
		}

		/// <summary>
		/// Pixel centre of a cell: (2, 3) gives (60, 84). Returns a shared array that the next call
		/// overwrites.
		/// </summary>
		public int[] GetCellCenter(int xi, int yi, int ofsx, int ofsy)
		{
			getCellCenter_tmp[0] = xi * STEP_X + STEP_X / 2;
			getCellCenter_tmp[1] = yi * STEP_Y + STEP_Y / 2;
			return getCellCenter_tmp;
		}

		public int[] GetCellCenter(int xi, int yi)
		{
			return this.GetCellCenter(xi, yi, 0, 0);
		}

		public int[] GetCellLocation(float x, float y)
		{
			return this.GetCellLocation((int)x, (int)y);
		}

		/// <summary>
		/// A new array is made on each call, so results such as the two in GetNearHumans can be
		/// kept side by side.
		/// </summary>
		public int[] GetCellLocation(int x, int y)
		{
			this.getCellLocation_tmp = new int[2];
			this.getCellLocation_tmp[0] = this.GetXi(x, y);
			this.getCellLocation_tmp[1] = this.GetYi(x, y);
			return this.getCellLocation_tmp;
		}

		/// <summary>
		/// Negative pixels give -1; others are divided and truncated. The other coordinate is not
		/// used.
		/// </summary>
		public int GetXi(float x, float y)
		{
			if (x < 0)
			{
				return -1;
			}
			return ((int)x / STEP_X);
		}

		public int GetYi(float x, float y)
		{
			if (y < 0)
			{
				return -1;
			}
			return ((int)y / STEP_Y);
		}

		/// <summary>
		/// Scratch list reused by the gate lookups; each call clears it first.
		/// </summary>
		private Vector _gates = new Vector();

		/// <summary>
		/// Returns {x, y, squared distance} of the nearest gate on one map edge. Without toHome,
		/// dir 0 to 3 pick the top row, right column, bottom row and left column; with toHome the
		/// opposite edge. Other dir values accept every gate.
		/// </summary>
		public int[] GetNearGate(int xi, int yi, int dir, bool toHome)
		{
			_gates.RemoveAllElements();
			for (int i = 0; i < gates_.Size(); i++)
			{
				var gate = gates_.ElementAt(i);
				if (!toHome)
				{
					if (dir == 0)
					{
						if (gate.yi_ != 0)
						{
							continue;
						}
					}
					else if (dir == 1)
					{
						if (gate.xi_ != gate.map_.GetWidthNum() - 1)
						{
							continue;
						}
					}
					else if (dir == 2)
					{
						if (gate.yi_ != gate.map_.GetHeightNum() - 1)
						{
							continue;
						}
					}
					else if (dir == 3)
					{
						if (gate.xi_ != 0)
						{
							continue;
						}
					}
				}
				else
				{
					if (dir == 0)
					{
						if (gate.yi_ != gate.map_.GetHeightNum() - 1)
						{
							continue;
						}
					}
					else if (dir == 1)
					{
						if (gate.xi_ != 0)
						{
							continue;
						}
					}
					else if (dir == 2)
					{
						if (gate.yi_ != 0)
						{
							continue;
						}
					}
					else if (dir == 3)
					{
						if (gate.xi_ != gate.map_.GetWidthNum() - 1)
						{
							continue;
						}
					}
				}
				int xx = gate.xi_ - xi;
				int yy = gate.yi_ - yi;
				_gates.AddElement(new int[]{gate.xi_, gate.yi_, xx * xx + yy * yy});
			}
			// Bubble sort by squared distance, so the first element is the nearest gate. At least
			// one gate must pass the filter.
			for (int i = 0; i < _gates.Size() - 1; i++)
			{
				for (int j = _gates.Size() - 1; j > i; j--)
				{
					if (((int[])_gates.ElementAt(j - 1))[2] > ((int[])_gates.ElementAt(j))[2])
					{
						object o = (object)_gates.ElementAt(j);
						_gates.SetElementAt(_gates.ElementAt(j - 1), j);
						_gates.SetElementAt(o, j - 1);
					}
				}
			}
			int[] res = (int[])_gates.FirstElement();
			return res;
		}

		/// <summary>
		/// Nearest gate inside the lot by squared distance, returned as {x, y, squared distance}.
		/// </summary>
		public int[] GetNearGate(int xi, int yi)
		{
			_gates.RemoveAllElements();
			for (int i = 0; i < gates_.Size(); i++)
			{
				var gate = gates_.ElementAt(i);
				if (!this.CheckLot(gate.xi_, gate.yi_))
				{
					continue;
				}
				int xx = gate.xi_ - xi;
				int yy = gate.yi_ - yi;
				_gates.AddElement(new int[]{gate.xi_, gate.yi_, xx * xx + yy * yy});
			}
			for (int i = 0; i < _gates.Size() - 1; i++)
			{
				for (int j = _gates.Size() - 1; j > i; j--)
				{
					if (((int[])_gates.ElementAt(j - 1))[2] > ((int[])_gates.ElementAt(j))[2])
					{
						object o = (object)_gates.ElementAt(j);
						_gates.SetElementAt(_gates.ElementAt(j - 1), j);
						_gates.SetElementAt(o, j - 1);
					}
				}
			}
			int[] res = (int[])_gates.FirstElement();
			return res;
		}

		/// <summary>
		/// Picks a random lot gate whose top ground model is not TYPE_BUSS, returning {x, y}, or
		/// null when none qualifies.
		/// </summary>
		public int[] GetRandomGate()
		{
			if (_gates == null)
			{
				return null;
			}
			_gates.RemoveAllElements();
			for (int i = 0; i < gates_.Size(); i++)
			{
				var gate = gates_.ElementAt(i);
				if (!this.CheckLot(gate.xi_, gate.yi_))
				{
					continue;
				}
				var model = gate.GetUnderStackTopModel();
				if (model.type_ == ChipModel.TYPE_BUSS)
				{
					continue;
				}
				_gates.AddElement(new int[]{gate.xi_, gate.yi_});
			}
			if (_gates.Size() == 0)
			{
				return null;
			}
			int[] res = (int[])_gates.ElementAt(AppData.Random(_gates.Size()));
			return res;
		}

		/// <summary>
		/// Nearest lot gate by squared distance, earlier gates winning ties; without one, the first
		/// start position, or null when there is none.
		/// </summary>
		public MapChip GetNearIriguchi(int xi, int yi)
		{
			MapChip res = null;
			for (int i = 0; i < this.gates_.Size(); i++)
			{
				var gate = this.gates_.ElementAt(i);
				if (!this.CheckLot(gate.xi_, gate.yi_))
				{
					continue;
				}
				if (res == null)
				{
					res = gate;
				}
				else
				{
					int dist1 = (res.xi_ - xi) * (res.xi_ - xi) + (res.yi_ - yi) * (res.yi_ - yi);
					int dist2 = (gate.xi_ - xi) * (gate.xi_ - xi) + (gate.yi_ - yi) * (gate.yi_ - yi);
					if (dist2 < dist1)
					{
						res = gate;
					}
				}
			}
			if (res == null)
			{
				Vector<MapChip> pos = GetStartPos();
				if (pos.Size() > 0)
				{
					res = pos.FirstElement();
				}
			}
			return res;
		}

		/// <summary>
		/// Collects up to limit visible humans on this map, of the given type or any type when type
		/// is -1. Once full, a newcomer replaces the first listed human it is closer to: with [A at
		/// squared distance 9, B at 1], a newcomer at 4 replaces A.
		/// </summary>
		public Vector<Human> GetNearHumans(int xi, int yi, int type, int limit)
		{
			Vector<Human> res = new Vector<Human>();
			for (int i = 0; i < apdat_.humans_.Size(); i++)
			{
				var other = apdat_.humans_.ElementAt(i);
				if (type != -1 && other.type_ != type)
				{
					continue;
				}
				if (other.map_ != this)
				{
					continue;
				}
				if (other.Visible() == false)
				{
					continue;
				}
				if (res.Size() < limit)
				{
					res.AddElement(other);
				}
				else
				{
					int[] e = this.GetCellLocation(other.x_, other.y_);
					for (int j = 0; j < res.Size(); j++)
					{
						var other2 = res.ElementAt(j);
						int[] e2 = this.GetCellLocation(other2.x_, other2.y_);
						int dist1 = (xi - e[0]) * (xi - e[0]) + (yi - e[1]) * (yi - e[1]);
						int dist2 = (xi - e2[0]) * (xi - e2[0]) + (yi - e2[1]) * (yi - e2[1]);
						if (dist1 < dist2)
						{
							res.InsertElementAt(other, j);
							res.RemoveElement(other2);
							break;
						}
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Grows the lot by four cells, left on even counts and upward on odd ones, never past 0,
		/// then clears gate chips left inside and refreshes tables and the view.
		/// </summary>
		public void Enlarge()
		{
			apdat_.frmGame_.ResetOffscreen();
			int sizeX = 4;
			int sizeY = 4;
			int left = lotLeft_;
			int top = lotTop_;
			// With enlargeCount_ 0 and lotLeft_ 30 the lot starts at column 26; with count 1 and
			// lotTop_ 32 it starts at row 28.
			int l = enlargeCount_ % 2 == 0 ? AppData.ClampMin(lotLeft_ - sizeX, 0) : lotLeft_;
			int t = enlargeCount_ % 2 == 1 ? AppData.ClampMin(lotTop_ - sizeY, 0) : lotTop_;
			UpdateLot(l, t, this.lotRight_, this.lotBottom_);
			// The old left column, or the old top row, is no longer an edge, so its type 0 chips
			// lose their models.
			if (enlargeCount_ % 2 == 0)
			{
				for (int y = top; y <= this.lotBottom_; y++)
				{
					int x = left;
					var tmp = mapchips_[y][x].GetModel();
					if(tmp == null)
					{
						continue;
					}
					if (tmp.type_ == 0)
					{
						mapchips_[y][x].SetModelId(-1);
					}
				}
			}
			else
			{
				for (int x = left; x <= this.lotRight_; x++)
				{
					int y = top;
					var tmp = mapchips_[y][x].GetModel();
					if(tmp == null)
					{
						continue;
					}
					if (tmp.type_ == 0)
					{
						mapchips_[y][x].SetModelId(-1);
					}
				}
			}
			// Smoke entries are {x, y, value} at cell centres; the value falls by 4 per column in
			// the top strip and per row in the left strip.
			int num = 0;
			if (t != top)
			{
				for (int y = t; y <= top; y++)
				{
					num = 0;
					for (int x = left + 1; x <= data_.xSearchLot_; x++)
					{
						apdat_.destructSmokes_.AddElement(new int[]{this.mapchips_[y][x].drawX_ + STEP_X/2,
							this.mapchips_[y][x].drawY_ + STEP_Y/2, num*-4});
						num++;
					}
				}
			}
			num = 0;
			if (l != left)
			{
				for (int y = top + 1; y <= data_.ySearchLot_; y++)
				{
					for (int x = l; x <= left; x++)
					{
						apdat_.destructSmokes_.AddElement(new int[]{this.mapchips_[y][x].drawX_ + STEP_X/2,
							this.mapchips_[y][x].drawY_ + STEP_Y/2, num*-4});
					}
					num++;
				}
			}
			UpdateModelTable();
			UpdateViewRange();
			ResetSideWalk();
			enlargeCount_ += 1;
		}

		private bool _updated_route_map_dfs;

		/// <summary>
		/// Recomputes michiganai_ for each building from the flood map of the nearest gate. A
		/// building passing Check(32768) gets true when no reachable node is found near its visit
		/// position, and false while under construction; all others stay false.
		/// </summary>
		public void UpdateMichiganai()
		{
			MapChip gate = GetNearIriguchi(0, 0);
			if (gate == null)
			{
				return;
			}
			int[][][] nodes = GetRouteMapDFS(gate.xi_, gate.yi_, true);
			for (int i = 0; i < this.buildings_.Size(); i++)
			{
				Building building = this.buildings_.ElementAt(i);
				building.michiganai_ = false;
				
				ChipModel data = building.GetModel();
				bool michiganai = true;
				michiganai = false;
				
				MapChip chip = building.GetMapChip();
				int[] visit_pos = chip.GetVisitPos(-1);
				// The visit position is in pixels and is turned into a cell before the neighbour
				// lookup.
				int[] buscella = GetCellLocation(visit_pos[0], visit_pos[1]);
				int[] node = this.apdat_.GetNearNeighborNode(nodes, buscella[0], buscella[1]);
				if (node != null)
				{
					michiganai = true;
				}
				if (data.Check(32768))
				{
					building.michiganai_ = !michiganai;
					if (building.IsConstructing())
					{
						building.michiganai_ = false;
					}
					Log.Info("### 道がない" + data.name_);
				}
			}
		}

		public Vector<Building> GetLotBuildings()
		{
			Vector<Building> vec = new Vector<Building>();
			for (int i = 0; i < this.buildings_.Size(); i++)
			{
				Building building = this.buildings_.ElementAt(i);
				if (!this.CheckLot(building.xi_, building.yi_))
				{
					continue;
				}
				vec.AddElement(building);
			}
			return vec;
		}

		/// <summary>
		/// Uses the lot's top-left corner and data_.xSearchLot_ and ySearchLot_ as the inclusive
		/// bottom-right, not the lot's own right and bottom.
		/// </summary>
		public bool CheckSearchLot(int xi, int yi)
		{
			return this.lotTop_ <= yi && yi <= this.data_.ySearchLot_ && this.lotLeft_ <= xi && xi <= this.data_.xSearchLot_;
		}

		private Vector<Building> _around_building;

		/// <summary>
		/// Lists distinct buildings inside the lot within the rectangle from GetAroundRect2.
		/// Returns a shared vector that the next call clears.
		/// </summary>
		public Vector<Building> GetAroundBuilding(int xi, int yi, int range)
		{
			int[] rect = this.apdat_.GetAroundRect2(this, xi, yi, range, null);
			if (this._around_building == null)
			{
				this._around_building = new Vector<Building>();
			}
			this._around_building.RemoveAllElements();
			for (int y = rect[1]; y <= rect[3]; y++)
			{
				for (int x = rect[0]; x <= rect[2]; x++)
				{
					int lx = x;
					int ly = y;
					if (!this.CheckLot(lx, ly))
					{
						continue;
					}
					MapChip chip = this.mapchips_[ly][lx];
					Building building = chip.GetBuilding(true);
					if (building != null && !this._around_building.Contains(building))
					{
						this._around_building.AddElement(building);
					}
				}
			}
			return this._around_building;
		}

		/// <summary>
		/// Ends a fight: clears every target, removes enemies and stops all movement. With bossmap,
		/// residents that are not the player's go home if they are friends with a home, or are
		/// removed, and pets whose owner is not one of the player's humans are removed.
		/// </summary>
		public void FinishBattle(bool bossmap = true)
		{
			Vector<Human> myhumans = this.apdat_.GetMyHumanList();
			for (int i = this.apdat_.humans_.Size() - 1; i >= 0; i--)
			{
				var h = this.apdat_.humans_.ElementAt(i);
				h.kougeki_target_ = null;
				if (h.type_ == Human.TYPE_ENEMY)
				{
					this.apdat_.RemoveHuman(h);
				}
				if (bossmap)
				{
					if (h.type_ == Human.TYPE_RESIDENT && !h.IsMyChara())
					{
						if (h.friend_ != null && h.mapHome_ != null)
						{
							h.SetMap(h.mapHome_, false);
						}
						else
						{
							this.apdat_.RemoveHuman(h);
						}
					}
				}
				if (bossmap)
				{
					if (h.type_ == Human.TYPE_PET && h.owner_ != null && !myhumans.Contains(h.owner_))
					{
						this.apdat_.RemoveHuman(h);
					}
				}
				h.vx_ = 0;
				h.vy_ = 0;
				h.SetFukidashi(-1, 0);
			}
		}

		/// <summary>
		/// Battle maps return the list collected by LoadMap; others scan the grid for
		/// TYPE_START_POS chips and return a new list.
		/// </summary>
		public Vector<MapChip> GetStartPos()
		{
			if (this.data_.Check(MapData.FLAG_BATTLE))
			{
				return this.battleStartChip_;
			}
			Vector<MapChip> vec = new Vector<MapChip>();
			for (int yi = 0; yi < mapchips_.Length; yi++)
			{
				for (int xi = 0; xi < mapchips_[yi].Length; xi++)
				{
					var chip = mapchips_[yi][xi];
					if (chip.GetModel() == null)
                    {
						continue;
                    }
					if (chip.GetModel().type_ == ChipModel.TYPE_START_POS)
					{
						vec.AddElement(chip);
					}
				}
			}
			return vec;
		}

		/// <summary>
		/// Sums one parameter over finished buildings inside the lot.
		/// </summary>
		public int GetBuildParamAll(int p)
		{
			int res = 0;
			for (int i = 0; i < this.buildings_.Size(); i++)
			{
				Building building = this.buildings_.ElementAt(i);
				if (!this.CheckLot(building.xi_, building.yi_))
				{
					continue;
				}
				if (building.IsConstructing())
				{
					continue;
				}
				res += building.GetParam(p);
			}
			return res;
		}

		/// <summary>
		/// Owned but unplaced copies plus buildings inside the search lot whose model, or
		/// referenced model, has this id.
		/// </summary>
		public int GetBuildingNum(int modelId)
		{
			int res = this.apdat_.haveChipModels_[modelId];
			for (int i = 0; i < this.buildings_.Size(); i++)
			{
				Building building = this.buildings_.ElementAt(i);
				ChipModel data = building.GetModel();
				if (!this.CheckSearchLot(building.xi_, building.yi_))
				{
					continue;
				}
				if (data.refId_ != -1)
				{
					data = this.apdat_.chipModels_[data.refId_];
				}
				if (data.id_ != modelId)
				{
					continue;
				}
				res++;
			}
			return res;
		}

		public int GetBuildingNum()
		{
			int res = 0;
			for (int i = 0; i < this.buildings_.Size(); i++)
			{
				Building building = this.buildings_.ElementAt(i);
				ChipModel data = building.GetModel();
				if (data == null)
				{
					continue;
				}
				if (data.Check(ChipModel.FLAG_SELECT) == false)
				{
					continue;
				}
				if (!this.CheckSearchLot(building.xi_, building.yi_))
				{
					continue;
				}
				res++;
			}
			return res;
		}

		/// <summary>
		/// Counts selectable, non-NPC buildings in the search lot whose model passes Check(32768).
		/// </summary>
		public int GetVisitBuildingNum()
		{
			int res = 0;
			for (int i = 0; i < this.buildings_.Size(); i++)
			{
				Building building = this.buildings_.ElementAt(i);
				ChipModel data = building.GetModel();
				if (data == null)
				{
					continue;
				}
				if (data.Check(ChipModel.FLAG_SELECT) == false)
				{
					continue;
				}
				if (!this.CheckSearchLot(building.xi_, building.yi_))
				{
					continue;
				}
				if (data.type_ == ChipModel.TYPE_NPC)
				{
					continue;
				}
				if (!data.Check(32768))
				{
					continue;
				}
				res++;
			}
			return res;
		}

		/// <summary>
		/// Adds up the output count of each finished lot building whose model's item_ equals this
		/// item's id.
		/// </summary>
		public int GetGetItemSeisanKosuu(ItemData item)
		{
			int res = 0;
			for (int i = 0; i < this.buildings_.Size(); i++)
			{
				Building building = this.buildings_.ElementAt(i);
				if (!this.CheckLot(building.xi_, building.yi_))
				{
					continue;
				}
				if (building.IsConstructing())
				{
					continue;
				}
				if (item.id_ != building.GetModel().item_)
				{
					continue;
				}
				res += building.GetModel().GetItemSeisanKosuu();
			}
			return res;
		}

		public Vector<Building> GetBuildingList()
		{
			Vector<Building> vec = new Vector<Building>();
			for (int i = 0; i < this.buildings_.Size(); i++)
			{
				Building building = this.buildings_.ElementAt(i);
				if (building.GetModel() == null)
				{
					continue;
				}
				if (building.GetModel().Check(ChipModel.FLAG_SELECT) == false)
				{
					continue;
				}
				if (!this.CheckLot(building.xi_, building.yi_))
				{
					continue;
				}
				vec.AddElement(building);
			}
			return vec;
		}

		/// <summary>
		/// Maps whose data fails Check(4) use the data name. Others fill the pattern with
		/// save_.strs[0] and the map's position in GetTownMapList plus 1, passed tab-separated.
		/// </summary>
		public string GetName()
		{
			if (this.data_.Check(4) == false)
			{
				return this.data_.name_;
			}
			return StringUtil.Replace(Language.LT("<0> <1>丁目"), /* NOI18N */ apdat_.save_.strs[0] + "\t" + (1 + this.apdat_.scene_.GetTownMapList().IndexOf(this)));
		}

		public Vector<Human> GetFriendList()
		{
			Vector<Human> vec = new Vector<Human>();
			for (int i = 0; i < this.apdat_.humans_.Size(); i++)
			{
				Human human = this.apdat_.humans_.ElementAt(i);
				if (human.friend_ == null)
				{
					continue;
				}
				if (human.mapHome_ == this)
				{
					vec.AddElement(human);
				}
			}
			return vec;
		}

		/// <summary>
		/// Counts only friends whose state is FRIEND_JOIN and whose home is this map.
		/// </summary>
		public int GetFriendNum()
		{
			int res = 0;
			for (int i = 0; i < this.apdat_.humans_.Size(); i++)
			{
				Human human = this.apdat_.humans_.ElementAt(i);
				if (human.friend_ == null)
				{
					continue;
				}
				if (human.friend_.friend_state_ != Human.FRIEND_JOIN)
				{
					continue;
				}
				if (human.mapHome_ == this)
				{
					res++;
				}
			}
			return res;
		}

		public int GetFriendNumMax()
		{
			return this.GetBonusFriendNum();
		}

		/// <summary>
		/// Sums over every building, inside the lot or not; GetFriendNumMax returns the same value.
		/// </summary>
		public int GetBonusFriendNum()
		{
			int res = 0;
			for (int i = 0; i < this.buildings_.Size(); i++)
			{
				Building building = this.buildings_.ElementAt(i);
				res += building.GetModel().bonusFriendNum_;
			}
			return res;
		}

		public int GetPetNum()
		{
			int res = 0;
			for (int i = 0; i < this.apdat_.humans_.Size(); i++)
			{
				Human human = this.apdat_.humans_.ElementAt(i);
				if (human.type_ != Human.TYPE_PET)
				{
					continue;
				}
				if (human.mapHome_ == this)
				{
					res++;
				}
			}
			return res;
		}

		public int GetPetNumMax()
		{
			return this.GetBonusPetNum();
		}

		public int GetPetNum(int zokusei)
		{
			int res = 0;
			for (int i = 0; i < this.apdat_.humans_.Size(); i++)
			{
				Human human = this.apdat_.humans_.ElementAt(i);
				if (human.type_ != Human.TYPE_PET)
				{
					continue;
				}
				if (human.GetKougekiZokusei() != zokusei)
				{
					continue;
				}
				if (human.mapHome_ == this)
				{
					res++;
				}
			}
			return res;
		}

		public int GetBonusPetNum()
		{
			int res = 0;
			for (int i = 0; i < this.buildings_.Size(); i++)
			{
				Building building = this.buildings_.ElementAt(i);
				res += building.GetModel().bonusPetNum_;
			}
			return res;
		}

		/// <summary>
		/// p from 0 to 5 picks which bonus is summed; any other value gives 0.
		/// </summary>
		public int GetBonusPetParam(int p)
		{
			int res = 0;
			for (int i = 0; i < this.buildings_.Size(); i++)
			{
				Building building = this.buildings_.ElementAt(i);
				if (p == 0)
				{
					res += building.GetModel().bonusPetParam0_;
				}
				else if (p == 1)
				{
					res += building.GetModel().bonusPetParam1_;
				}
				else if (p == 2)
				{
					res += building.GetModel().bonusPetParam2_;
				}
				else if (p == 3)
				{
					res += building.GetModel().bonusPetParam3_;
				}
				else if (p == 4)
				{
					res += building.GetModel().bonusPetParam4_;
				}
				else if (p == 5)
				{
					res += building.GetModel().bonusPetParam5_;
				}
			}
			return res;
		}

		/// <summary>
		/// Returns the closest building with a sub form whose talk position lies under 48 pixels
		/// from the human, looking only at buildings next to the human's cell and only when the
		/// human stands in the lot.
		/// </summary>
		public Building GetNearShop(Human myhuman)
		{
			Building res = null;
			int[] pos = this.GetCellLocation(myhuman.x_, myhuman.y_);
			if (this.CheckLot(pos[0], pos[1]))
			{
				Vector<Building> vec = this.GetAroundBuilding(pos[0], pos[1], 1);
				int tx = 0;
				int ty = 0;
				for (int i = 0; i < vec.Size(); i++)
				{
					Building building = vec.ElementAt(i);
					if (building != null && building.GetModel().subform_ != SubForm.TYPE.MAX)
					{
						MapChip chip = building.GetMapChip();
						int[] pos2 = chip.GetZKaiwaPos();
						float xx = System.Math.Abs(pos2[0] - myhuman.x_);
						float yy = System.Math.Abs(pos2[1] - myhuman.y_);
						double dist = myhuman.GetDistance(pos2[0], pos2[1]);
						if (dist >= 48)
						{
							continue;
						}
						if (res == null)
						{
							res = building;
							tx = pos2[0];
							ty = pos2[1];
						}
						else if (dist < myhuman.GetDistance(tx, ty))
						{
							res = building;
							tx = pos2[0];
							ty = pos2[1];
						}
					}
				}
			}
			return res;
		}

		public void Update()
		{
		}

		public Vector<Human> _chk_attack_humans = new Vector<Human>();

		/// <summary>
		/// Reads the order left by the last UpdateHumanAttackInfo. A human gets false only when
		/// there are no ballets and the order is empty or starts with that human.
		/// </summary>
		public bool CheckAttackOtherHuman(Human human)
		{
			// Check if there are any active attack humans or ballets in the map
			bool hasActiveAttackHuman = ballets_.Size() > 0 || (_chk_attack_humans.Size() > 0 && _chk_attack_humans.FirstElement() != human);
			return hasActiveAttackHuman;
		}

		/// <summary>
		/// Orders attacking humans by kougekiWait_, with attackUniqueId_ breaking ties. Returns
		/// early while any skill is in its first half or an attack has not reached its hit frame.
		/// Then it takes timeSpan frames off the waits until the first wait reaches 0. With three
		/// or more attackers of type TYPE_ENEMY the ready point is halved. On an online quest
		/// only the leader runs this.
		/// </summary>
		public void UpdateHumanAttackInfo()
		{
			// Clients following a leader keep their previous order untouched.
			var net = network.NetController.GetInstance();
			if (net.IsOnlineQuestPlaying() && !net.IsQuestLeader())
			{
				return;
			}
			_chk_attack_humans.RemoveAllElements();
			int petnum = 0;
			for (int i = 0; i < apdat_.humans_.Size(); i++)
			{
				var human = apdat_.humans_.ElementAt(i);
				if (human.map_ != this || !human.Visible() || human.GetHp() <= 0 || human.kougeki_target_ == null || !human.kougeki_target_.Visible() || human.kougeki_target_.GetHp() <= 0 || human.IsKougekiDekinai())
				{
					continue;
				}
				// The player's own human never causes the early return for skills.
				if (human.IsStateSkill() && human != apdat_.GetMyHuman())
				{
					int skillTime = 0;
					if (human.state_ == Human.STATE_WAZA)
					{
						skillTime = human.GetFrameLimitWaza();
					}
					else if (human.state_ == Human.STATE_MAHOU)
					{
						skillTime = human.GetFrameLimitMahou();
					}
					if (skillTime > 0 && human.GetFrame() < (skillTime / 2))
					{
						// An early return leaves _chk_attack_humans holding only the humans
						// gathered so far, and CheckAttackOtherHuman then reads that partial
						// order.
						return;
					}
				}
				int[] pos = this.GetCellLocation(human.x_, human.y_);
				if (!this.CheckLot(pos[0], pos[1]))
				{
					continue;
				}
				
				if (human.IsStateKougeki() && human.GetFrame() < (human.GetKougekiHitFrame()))
				{
					return;
				}
				// Only humans in STATE_KOUGEKI_MACHI join the order; petnum counts those of
				// TYPE_ENEMY.
				if (human.state_ == Human.STATE_KOUGEKI_MACHI)
				{
					bool flag = false;
					for (int j = 0; j < _chk_attack_humans.Size(); j++)
					{
						var human2 = _chk_attack_humans.ElementAt(j);
						if (human2.state_ == Human.STATE_KOUGEKI_MACHI)
						{
							if (human2.state_ == Human.STATE_KOUGEKI_MACHI && human.kougekiWait_ == human2.kougekiWait_)
							{
								if (human.attackUniqueId_ < human2.attackUniqueId_)
								{
									_chk_attack_humans.InsertElementAt(human, j);
									flag = true;
									break;
								}
							}
							else if (human.kougekiWait_ < human2.kougekiWait_)
							{
								_chk_attack_humans.InsertElementAt(human, j);
								flag = true;
								break;
							}
						}
					}
					if (!flag)
					{
						_chk_attack_humans.AddElement(human);
					}
					
					if (human.type_ == Human.TYPE_ENEMY)
					{
						petnum++;
					}
				}
				
			}
			// Only the first wait sets the step: with a first wait of jouge plus 30, every waiting
			// human loses 30, while a first wait at or below jouge gives a step of 1.
			if (_chk_attack_humans.Size() > 0)
			{
				int timeSpan = 1;
				Human human = _chk_attack_humans.FirstElement();
				int jouge = Human.ATTACK_READY_POINT;
				if (petnum >= 3)
				{
					jouge = Human.ATTACK_READY_POINT / 2;
				}
				if (human.kougekiWait_ > jouge)
				{
					timeSpan = human.kougekiWait_ - jouge;
				}
				if (human.state_ == Human.STATE_KOUGEKI_MACHI)
				{
					int i;
					// Humans using a skill or in high tension keep their waits; the loop stops at
					// the first wait that reaches 0.
					for (i = 0; i < _chk_attack_humans.Size(); i++)
					{
						var human2 = _chk_attack_humans.ElementAt(i);
						if (human2.IsStateSkill() || human2.IsHighTension())
						{
							continue;
						}
						if (human2.state_ == Human.STATE_KOUGEKI_MACHI)
						{
							human2.kougekiWait_ = AppData.ClampMin(human2.kougekiWait_ - timeSpan, 0);
							if (human2.kougekiWait_ <= 0)
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the first damage effect whose slot 8 equals the human's id, or null.
		/// </summary>
		public int[] GetDamageEffectData(Human human)
		{
			for (int i = 0; i < effect_.Size(); i++)
			{
				var obj = (int[])effect_.ElementAt(i);
				if (obj[0] == Human.EFFECT_DAMAGE_ADD || obj[0] == Human.EFFECT_DAMAGE_DAMAGE)
				{
					if (obj[8] == human.id_)
					{
						return obj;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Walks backwards so removing an entry does not skip the one after it.
		/// </summary>
		public void RemoveDamageEffectData(Human human)
		{
			for (int i = effect_.Size() - 1; i >= 0; i--)
			{
				var obj = (int[])effect_.ElementAt(i);
				if (obj[0] == Human.EFFECT_DAMAGE_ADD || obj[0] == Human.EFFECT_DAMAGE_DAMAGE)
				{
					if (obj[8] == human.id_)
					{
						effect_.RemoveElementAt(i);
					}
				}
			}
		}
	}
}
