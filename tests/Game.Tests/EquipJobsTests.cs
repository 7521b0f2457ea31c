using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	public class EquipJobsTests : IClassFixture<StandInServer>, IDisposable
	{
		// In the town: money from the debug menu (row 資金, →), then the main menu's ショップ and
		// 広場のショップ.
		const string TO_SHOPS = "; tap 224 160; wait 60; key _0; wait 5; tap 115 180; wait 1; tap 155 180; wait 1; tap 220 203; wait 30; tap 224 224; wait 30; tap 196 188; wait 30; tap 121 158; wait 30";

		// アイテム屋さん: the 強化石 row, its count's left arrow (0 wraps to 99), 購入する; then three
		// swords from the 武器屋さん's first row.
		const string BUY = "; tap 59 25; wait 40; tap 70 149; wait 5; tap 150 160; wait 2; tap 120 226; wait 20; tap 120 120; wait 10; tap 220 203; wait 40"
			+ "; tap 59 151; wait 40; tap 120 55; wait 20; tap 120 120; wait 15; tap 120 55; wait 20; tap 120 120; wait 15; tap 120 55; wait 20; tap 120 120; wait 15; tap 220 203; wait 40";

		readonly string dir_ = Path.Combine(Path.GetTempPath(), "equip-" + Guid.NewGuid().ToString("N"));

		public EquipJobsTests(StandInServer server)
		{
		}

		public void Dispose()
		{
			if (Directory.Exists(dir_)) Directory.Delete(dir_, true);
		}

		static long Money(string screen)
		{
			return long.Parse(Regex.Match(screen, "所持金 ([0-9,]+)G").Groups[1].Value.Replace(",", ""));
		}

		[Fact]
		public void TheSmithUpgradesTheWeaponWithThreeMaterials()
		{
			// 鍛冶屋さん, 装備を強化する, the weapon worn (first row); its first material slot opens
			// the list, three weapons below it become the materials; back, 強化する, the result taps.
			GameRun.PastTutorial(dir_);
			string output = GameRun.Play(dir_, GameRun.CONTINUE + TO_SHOPS + BUY
				+ "; tap 59 67; wait 40; tap 120 79; wait 40; tap 46 59; wait 40; tap 120 71; wait 40; tap 119 37; wait 5; tap 46 77; wait 5; tap 46 95; wait 5; tap 46 113; wait 5; screen"
				+ "; tap 220 203; wait 40; screen; tap 120 193; wait 20; tap 120 120; wait 20; tap 120 120; wait 20; tap 120 120; wait 40; screen", "1");
			string[] screens = output.Split("[screen] ");
			Assert.Equal(4, screens.Length);
			Assert.True(screens[1].Contains("材料 3/4"), screens[1]);
			// Before: level 1 reaches 2 for 750G and 6 強化石 of the 99 bought.
			Assert.Matches("木の剣 . Lv1/5 → Lv2", screens[2]);
			Assert.Contains("費用 750G 強化石 6 (99)", screens[2]);
			// After: level 2 (ちから 5 to 10), the 強化石 and money spent, the materials gone.
			Assert.Matches("木の剣 . Lv2/5", screens[3]);
			Assert.Contains("ちから10", screens[3]);
			Assert.Contains("強化石 0 (93)", screens[3]);
			Assert.Contains("材料1 -", screens[3]);
			Assert.Equal(Money(screens[2]) - 750, Money(screens[3]));
		}
	}
}
