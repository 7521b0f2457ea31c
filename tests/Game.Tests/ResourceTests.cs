/*
 * Checks how ResourceManager parses a text pack of img, seb, frame, sprite and snd lines, how a
 * Seb steps through its frames and measures them, that the shipped packs hold the ids their
 * readers use, and how TextLayout types text out and pages it. Load's second argument is a bit
 * mask that picks what gets loaded. TextLayout is checked through the static list of strings
 * Graphics records, so that list is cleared before each Draw.
 */
using System;
using System.Text;
using bririlin.unity.ui;
using Xunit;

namespace Game.Tests
{
	[Collection("InProcess")]
	public class ResourceTests
	{
		const string PACK =
			"# a small pack\n" +
			"img 0 64 32\n" +
			"img 2 8 8\n" +
			"seb 1\n" +
			"frame\n" +
			"sprite 0 0 0 0 16 16 -8 -16\n" +
			"sprite 0 2 0 0 8 8 4 -4\n" +
			"frame\n" +
			"sprite 0 0 16 0 10 20 0 0\n" +
			"frame\n" +
			"snd 3\n";

		private static ResourceManager Load(string pack)
		{
			// Every collaborator is passed as null, so the pack is parsed without any drawing or
			// sound backend.
			var rm = new ResourceManager(null, null, null, null, null, null, null);
			rm.Load(Encoding.UTF8.GetBytes(pack), 3);
			return rm;
		}

		[Fact]
		public void PackLoadsImagesAnimationsAndSoundsAndRejectsBadLines()
		{
			ResourceManager rm = Load(PACK);
			// The arrays are sized by the highest id the pack names, so img 1 and seb 0, which the
			// pack never names, stay null.
			Assert.Equal(3, rm.img.Length);
			Assert.Equal(64, rm.img[0].GetWidth());
			Assert.Equal(32, rm.img[0].GetHeight());
			Assert.Null(rm.img[1]);
			Assert.Equal(2, rm.seb.Length);
			Assert.Null(rm.seb[0]);
			Seb seb = rm.seb[1];
			Assert.Same(rm, seb.GetManager());
			// Three frame lines give three frames; the first holds two sprites, so the seb has two
			// layers.
			Assert.Equal(3, seb.GetMaxFrame());
			Assert.Equal(2, seb.GetLayersNum());
			Assert.Equal(new[] { 0, 2, 0, 0, 8, 8, 4, -4 }, seb.GetSprite(0, 1));
			Assert.Empty(seb.GetSprites(2));
			// The rect is the union of each sprite's offset and size: x from -8 to 4+8=12 and y
			// from -16 to -4+8=4, so 20 by 20.
			Assert.Equal(new short[] { -8, -16, 20, 20 }, seb.GetBoundingRect(0));
			Assert.NotNull(rm.sound[3]);

			// Only the images when bit 2 is off.
			var images = new ResourceManager(null, null, null, null, null, null, null);
			images.Load(Encoding.UTF8.GetBytes(PACK), 1);
			Assert.Null(images.seb);

			// A run of sebs shares the frames below it; a later single seb replaces one of them.
			ResourceManager run = Load("seb 2 4\nframe\nsprite 0 0 0 0 1 1 0 0\nseb 3\n");
			// seb 2 4 covers ids 2 to 4, so the array has five slots.
			Assert.Equal(5, run.seb.Length);
			Assert.Null(run.seb[1]);
			Assert.Equal(1, run.seb[2].GetMaxFrame());
			// The later seb 3 line starts a new seb with no frames, which leaves seb 2 and seb 4
			// with the shared frame.
			Assert.Equal(0, run.seb[3].GetMaxFrame());
			Assert.Equal(new[] { 0, 0, 0, 0, 1, 1, 0, 0 }, run.seb[4].GetSprite(0, 0));

			// A sprite line before any frame, a sprite line with too few numbers and a non-numeric
			// id are each rejected.
			Assert.Throws<FormatException>(() => Load("sprite 0 0 0 0 1 1 0 0\n"));
			Assert.Throws<FormatException>(() => Load("seb 0\nframe\nsprite 0 0 0\n"));
			Assert.Throws<FormatException>(() => Load("img x 1 1\n"));
		}

		[Fact]
		public void SebStepsThroughFramesAndWraps()
		{
			Seb seb = Load(PACK).seb[1];
			Assert.Equal(new[] { -8, -16, 20, 20 }, seb.GetBoundingRect());
			seb.Frame();
			Assert.Equal(new[] { 0, 0, 10, 20 }, seb.GetBoundingRect());
			seb.Frame();
			// The third frame has no sprites, so its rect is all zero; the next Frame wraps back
			// to frame 0.
			Assert.Equal(new[] { 0, 0, 0, 0 }, seb.GetBoundingRect());
			seb.Frame();
			Assert.Equal(new[] { -8, -16, 20, 20 }, seb.GetBoundingRect());
			seb.SetCurFrame(1);
			Assert.Equal(new[] { 0, 0, 10, 20 }, seb.GetBoundingRect());
		}

		private static ResourceManager Shipped(int record)
		{
			var rm = new ResourceManager(null, null, null, null, null, null, null);
			rm.Load(bririlin.unity.io.RecordStore.ReadRecord(1, record), 3);
			return rm;
		}

		[Fact]
		public void ShippedPacksHoldWhatTheirReadersIndex()
		{
			// BootForm's loading screen: the gauge's frame 1 is the fill it clips.
			var load = new ResourceManager(null, null, null, null, null, null, null);
			// A name loads a shipped file, while Shipped hands over the bytes of a record read
			// from store 1.
			load.Load("load.dat", 3);
			Assert.Equal(2, load.seb[34].GetMaxFrame());
			Assert.True(load.seb[34].GetSprite(1, 0)[4] > 0);

			// The TALK box's layer 1 is the text rectangle; digit sheets reach frame 21.
			Assert.True(Shipped(9).seb[40].GetSprite(0, 1)[4] > 0);
			Assert.Equal(22, Shipped(5).seb[49].GetMaxFrame());

			// An attack set must last past its hit frame, or the blow never lands.
			ResourceManager body = Shipped(11);
			for (int t = 0; t < data.EquipData.BUKI_BODY_SEB.Length; t++)
			{
				Assert.True(body.seb[data.EquipData.BUKI_BODY_SEB[t]].GetMaxFrame() > data.EquipData.BUKI_HIT_FRAME[t]);
			}

			var sounds = new ResourceManager(null, null, null, null, null, null, null);
			sounds.Load("sound.dat", 3);
			Assert.Equal(70, sounds.sound.Length);
			Assert.Equal("bgm_title", sounds.list_[2][27]);

			// Every event picture a form sets by a fixed id.
			foreach (int id in new[] { 0, 2, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 })
			{
				// These loads only have to finish without throwing.
				new ResourceManager(null, null, null, null, null, null, null).Load("event" + id + ".dat", 3);
			}
		}

		[Fact]
		public void TextLayoutTypesAndPagesToTheEnd()
		{
			// 12-pixel font: 4 full-width characters fit in 48 pixels, 2 lines of 12+4 in 30.
			var t = new TextLayout();
			t.SetSize(48f, 30f);
			t.SetLineSpace(4);
			t.SetSpeed(2000);
			t.SetText("あいうえおかきくけこ<br>さし");
			// The <br> forces a break after けこ, giving four lines of 16 pixels with no spacing
			// after the last one.
			Assert.Equal(4 * 16 - 4, t.GetHeight());
			var g = new Graphics();

			// At speed 2000 each Frame shows two more characters, so four frames fill the first
			// page with eight.
			for (int i = 0; i < 4; i++) t.Frame();
			Assert.False(t.IsEnd());
			Graphics.ClearDrawnStrings();
			t.Draw(g, 0f, 0f);
			Assert.Equal(new[] { "あいうえ", "おかきく" }, Graphics.GetDrawnStrings());

			// The fifth frame shows the ninth and tenth characters: the second page.
			t.Frame();
			Graphics.ClearDrawnStrings();
			t.Draw(g, 0f, 0f);
			Assert.Equal(new[] { "けこ" }, Graphics.GetDrawnStrings());
			Assert.False(t.IsEnd());

			t.Frame();
			Assert.True(t.IsEnd());
			Graphics.ClearDrawnStrings();
			t.Draw(g, 0f, 0f);
			Assert.Equal(new[] { "けこ", "さし" }, Graphics.GetDrawnStrings());

			t.SetText("あ");
			Assert.False(t.IsEnd());
			// Flush shows the rest of the text at once.
			t.Flush();
			Assert.True(t.IsEnd());
		}
	}
}
