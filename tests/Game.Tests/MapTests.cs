using data;
using game;
using main;
using Xunit;

namespace Game.Tests
{
	// Map.Build and Map.Destruct with a building that covers 2x2 chips, on a 6x6 town map. The
	// tables are AppData's, which AppDataTests fills too, so the two run one after the other.
	[Collection("GAME_SAVE_DIR")]
	public class MapTests
	{
		readonly AppData apdat_ = AppData.GetInstance();

		// Model 1: a 2x2 shop anchored on its bottom-right chip, bought from the stock (64),
		// raising dust when pulled down (4096).
		Map MakeMap(int buildWaitWeek)
		{
			ChipModel shop = new ChipModel();
			shop.id_ = 1;
			shop.name_ = "店";
			shop.refId_ = -1;
			shop.flag_ = ChipModel.FLAG_BUILDING | ChipModel.FLAG_UNIQUE | ChipModel.FLAG_DESTRUCT_DUST;
			shop.structure_ = new int[][] { new int[] { -1, -1 }, new int[] { -1, 1 } };
			shop.structureFrame_ = new int[][] { new int[] { 0, 0 }, new int[] { 0, 0 } };
			shop.sizeWidth_ = 2;
			shop.sizeHeight_ = 2;
			shop.removal_ = 30;
			shop.buildWaitWeek_ = buildWaitWeek;
			apdat_.chipModels_ = new ChipModel[] { new ChipModel(), shop };
			apdat_.haveChipModels_ = new int[] { 0, 3 };
			apdat_.destructSmokes_.RemoveAllElements();
			apdat_.scene_ = new Scene();
			MapData data = new MapData();
			data.xnum_ = 6;
			data.ynum_ = 6;
			data.xlot_ = -1;
			data.flag_ = MapData.FLAG_TOWN;
			Map map = new Map();
			map.SetMap(data);
			return map;
		}

		[Fact]
		public void BuildingOverSeveralChipsIsBuiltAndDestroyedWhole()
		{
			Map map = MakeMap(0);
			map.Build(1, 3, 4, false);

			Assert.Equal(1, map.buildings_.Size());
			Building building = map.buildings_.ElementAt(0);
			Assert.Same(map.mapchips_[4][3], building.GetMapChip());
			Assert.False(building.IsConstructing());
			// Every chip of the footprint (2..3, 3..4) answers the one building; the others point
			// back to the anchor.
			for (int y = 3; y <= 4; y++) {
				for (int x = 2; x <= 3; x++) {
					Assert.Same(building, map.mapchips_[y][x].GetBuilding());
					Assert.Equal(1, map.mapchips_[y][x].GetModelId());
				}
			}
			Assert.Equal(3, map.mapchips_[3][2].GetParentXi());
			Assert.Equal(4, map.mapchips_[3][2].GetParentYi());
			Assert.Same(building, map.mapchips_[3][2].GetStructBuilding());
			Assert.Null(map.mapchips_[4][1].GetBuilding());
			Assert.Equal(30, map.mapchips_[3][3].GetDestructCost());
			// One taken from the stock.
			Assert.Equal(2, apdat_.haveChipModels_[1]);

			// Pulling down a child chip takes the whole building down.
			map.Destruct(map.mapchips_[3][2]);

			Assert.Equal(0, map.buildings_.Size());
			for (int y = 3; y <= 4; y++) {
				for (int x = 2; x <= 3; x++) {
					Assert.Null(map.mapchips_[y][x].GetBuilding());
					Assert.Equal(-1, map.mapchips_[y][x].GetModelId());
				}
			}
			Assert.Equal(4, apdat_.destructSmokes_.Size());
			Assert.Equal(3, apdat_.haveChipModels_[1]);
		}

		[Fact]
		public void BuildingUnderConstructionIsFinishedByItsUpdates()
		{
			Map map = MakeMap(1);
			map.Build(1, 1, 1, false);
			Building building = map.buildings_.ElementAt(0);
			long wait = AppData.GetWeekFrame(1);

			Assert.True(building.IsConstructing());
			Assert.True(map.mapchips_[0][0].IsConstructing());
			for (long i = 1; i < wait; i++) {
				Assert.False(building.Update());
			}
			Assert.True(building.Update());
			Assert.False(building.IsConstructing());
			Assert.False(building.Update());
			// The finish is counted on the model and told in the history.
			Assert.Equal(1, apdat_.chipModels_[1].buildNum_);
			Assert.Equal(1, apdat_.scene_.history_.Size());

			// A move rebuilds it finished without counting it again.
			map.Destruct(map.mapchips_[1][1], false);
			Building.log_ = false;
			map.Build(1, 4, 4, true);
			Building.log_ = true;
			Assert.False(map.buildings_.ElementAt(0).IsConstructing());
			Assert.Equal(1, apdat_.chipModels_[1].buildNum_);
			Assert.Equal(0, apdat_.destructSmokes_.Size());
		}
	}
}
