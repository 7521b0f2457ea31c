/*
 * Drives FormManager and SurfaceManager directly with TouchForm, which adds touch areas in Draw
 * and records what reaches SetTouchValue or the canvas key. Start replaces all forms with a new
 * TouchForm and runs one frame, whose drawing adds the areas. Every test ends with RemoveAllForms
 * so the shared singletons hold no form for the next test. The Forms collection keeps these tests
 * from running at the same time as each other.
 */
using System.Collections.Generic;
using bririlin.unity.form;
using bririlin.unity.surface;
using bririlin.unity.ui;
using form;
using MyFormEditor;
using surface;
using Xunit;

namespace Game.Tests
{
	// A form with two touch areas: a list row at 20,20 (40 by 40) and a SELECT button at 100,20,
	// and with a third, on touch-down, at 20,100 when down_ is set.
	public class TouchForm : FormBase
	{
		public readonly List<int[]> values_ = new List<int[]>();
		public bool pushed_;
		public bool down_;

		public TouchForm() : base(1)
		{
		}

		public override bool Update()
		{
			// Recomputed every frame, so pushed_ tells only whether this frame saw the pulse.
			pushed_ = Canvas.GetInstance().CheckKeyPulse(Canvas.IN_PUSH);
			return true;
		}

		public override void Draw(Graphics g)
		{
			// The test expects {0x20007, 7}: the whole value arrives as type and its low part as
			// value.
			GameView.AddTouch(g, Key.STATE.KEYCLICK, 20, 20, 40, 40, 0x20000 | 7);
			GameView.AddTouch(g, Key.STATE.KEYCLICK, 100, 20, 40, 40, (int)Key.ID.SELECT);
			if (down_) GameView.AddTouch(g, Key.STATE.KEYDOWN, 20, 100, 40, 40, 0x20000 | 8);
		}

		public override void SetTouchValue(int type, int value)
		{
			values_.Add(new int[] { type, value });
		}
	}

	[Collection("Forms")]
	public class TouchTests
	{
		private static TouchForm Start(FormManager fm)
		{
			var form = new TouchForm();
			fm.RemoveAllForms();
			fm.ChangeCurrentForm(form, false);
			fm.Frame();
			return form;
		}

		private static void Tap(int x, int y)
		{
			SurfaceManager.GetInstance().TouchDown(x, y);
			SurfaceManager.GetInstance().TouchUp(x, y);
		}

		[Fact]
		public void TapInsideAreaReachesFormAndTapOutsideReachesNothing()
		{
			FormManager fm = FormManager.GetInstance();
			TouchForm form = Start(fm);

			// 30,30 lies inside the list row, which spans 20 to 60 on both axes.
			Tap(30, 30);
			Assert.Single(form.values_);
			Assert.Equal(new[] { 0x20007, 7 }, form.values_[0]);

			// A key id as the value clicks the canvas key: the next frame sees its pulse, the one
			// after does not.
			Tap(110, 30);
			fm.Frame();
			Assert.True(form.pushed_);
			fm.Frame();
			Assert.False(form.pushed_);

			// 200,200 is outside every area, and 70,30 falls between the row (x 20 to 60) and the
			// button (x 100 to 140), so neither tap gives a value or a key pulse.
			Tap(200, 200);
			Tap(70, 30);
			fm.Frame();
			Assert.Single(form.values_);
			Assert.False(form.pushed_);
			fm.RemoveAllForms();
		}

		[Fact]
		public void SlidingOffBeforeReleaseCancelsClickAndKeyDownDeliversOnTouch()
		{
			FormManager fm = FormManager.GetInstance();
			TouchForm form = Start(fm);
			SurfaceManager sm = SurfaceManager.GetInstance();

			sm.TouchDown(30, 30);
			// The touch starts inside the row at 30,30 but is released outside it at 90,90, so no
			// value is delivered.
			sm.TouchMove(90, 90);
			sm.TouchUp(90, 90);
			Assert.Empty(form.values_);

			form.down_ = true;
			// This frame's Draw adds the key-down area at 20,100.
			fm.Frame();
			sm.TouchDown(30, 110);
			// The key-down area delivers on touch-down, and the release adds nothing, so one value
			// remains.
			Assert.Single(form.values_);
			Assert.Equal(0x20008, form.values_[0][0]);
			sm.TouchUp(30, 110);
			Assert.Single(form.values_);
			fm.RemoveAllForms();
		}

		[Fact]
		public void OnlyTopFormAreasTakeTouches()
		{
			FormManager fm = FormManager.GetInstance();
			TouchForm form = Start(fm);
			var cover = new ProbeForm("cover", new List<string>());
			// With the cover form on top, TouchForm's areas take no touch. After the cover pops
			// and a frame runs, the same tap is delivered.
			fm.Push(cover);
			fm.Frame();
			Tap(30, 30);
			Assert.Empty(form.values_);
			cover.Pop();
			fm.Frame();
			Tap(30, 30);
			Assert.Single(form.values_);
			fm.RemoveAllForms();
		}
	}
}
