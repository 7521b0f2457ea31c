using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
	public class SkillsJobsTests : IClassFixture<StandInServer>, IDisposable
	{
		readonly string dir_ = Path.Combine(Path.GetTempPath(), "skills-" + Guid.NewGuid().ToString("N"));

		public SkillsJobsTests(StandInServer server)
		{
		}

		public void Dispose()
		{
			if (Directory.Exists(dir_)) Directory.Delete(dir_, true);
		}

		[Fact]
		public void ASkillLearnedAndPutOnAShortcutIsUsedInABattle()
		{
			// The plaza starts at 技屋: SELECT opens it; スキルを覚える, the warrior's skills,
			// つよぎり and はい learn it for a skill point.
			GameRun.PastTutorial(dir_);
			string learn = GameRun.CONTINUE + "; key SELECT; wait 30; tap 120 105; wait 30; tap 86 74; wait 30; tap 78 112; wait 20; tap 72 167; wait 20; screen"
				+ "; tap 220 203; wait 20; tap 220 203; wait 20; tap 220 203; wait 20";
			// The menu's 装備 (the character), its ショートカット button, slot 1-1, the skill tab,
			// つよぎり.
			string shortcut = "; tap 224 224; wait 30; tap 44 112; wait 30; tap 60 188; wait 30; tap 35 91; wait 30; tap 194 63; wait 10; tap 45 99; wait 30; screen"
				+ "; tap 220 203; wait 20; tap 220 203; wait 30";
			// The quest button, 通常クエスト, はじまりの森, スライムの森, 出発 alone; once the
			// banner is gone the battle's first shortcut cell uses the skill.
			string quest = "; tap 224 190; wait 30; tap 50 41; wait 30; tap 50 41; wait 30; tap 71 39; wait 10; tap 120 191; wait 30; tap 120 191; wait 30; tap 72 167; wait 200"
				+ "; tap 120 120; wait 50; tap 120 120; wait 40; tap 49 219; wait 40; screen";
			string output = GameRun.Play(dir_, learn + shortcut + quest, null, true);
			string[] screens = output.Split("[screen] ");
			Assert.Equal(4, screens.Length);
			Assert.Contains("戦士 スキルポイント 1", screens[1]);
			Assert.Contains("つよぎり Lv1/3 ポイント 1", screens[1]);
			Assert.Contains("つよぎり  @42,117", screens[2]);
			Assert.Contains("1-2  @69,117", screens[2]);
			Assert.StartsWith("BattleForm", screens[3]);
			// The battle's log names the skill in its attack line.
			Assert.Contains("#### 攻撃回数 1 つよぎり", screens[3]);
		}

		[Fact]
		public void AnItemPutOnAShortcutIsUsedInABattleAndItsStockGoesDown()
		{
			// The shortcut screen's slot 1-1 takes やくそう (all tab); ゴブリンの森 alone, and once
			// the banner is gone its cell uses the herb. The battle menu's リタイヤ and はい lead to
			// the town. The item shop's 売る lists the stock before and after (the tutorial's drops vary).
			GameRun.PastTutorial(dir_);
			string shortcut = "; tap 224 224; wait 30; tap 44 112; wait 30; tap 60 188; wait 30; tap 35 91; wait 30; tap 85 99; wait 30"
				+ "; tap 220 203; wait 20; tap 220 203; wait 30; tap 220 203; wait 30";
			string quest = "; tap 224 190; wait 30; tap 50 41; wait 30; tap 50 41; wait 30; tap 50 55; wait 10; tap 120 191; wait 30; tap 120 191; wait 30; tap 72 167; wait 200"
				+ "; tap 120 120; wait 50; tap 120 120; wait 40; tap 49 219; wait 40; screen; tap 224 224; wait 30; tap 59 98; wait 30; tap 72 156; wait 60";
			string sale = "; tap 224 224; wait 30; tap 196 188; wait 30; tap 121 158; wait 30; tap 59 25; wait 40; tap 22 216; wait 30; screen";
			string output = GameRun.Play(dir_, GameRun.CONTINUE + sale + "; tap 220 203; wait 30; tap 220 203; wait 30; tap 220 203; wait 30" + shortcut + quest + sale, null, true);
			string[] screens = output.Split("[screen] ");
			Assert.Equal(4, screens.Length);
			// The battle goes on after the herb (its skill row heals the party).
			Assert.StartsWith("BattleForm", screens[2]);
			Assert.DoesNotContain("Exception", output);
			int stock = int.Parse(System.Text.RegularExpressions.Regex.Match(screens[1], "やくそう ×([0-9]+) ").Groups[1].Value);
			Assert.Contains("やくそう ×" + (stock - 1) + " ", screens[3]);
		}
	}
}
