using System.Collections.Generic;
using bririlin.unity.form;
using form;
using Xunit;

namespace Game.Tests
{
	// A form that logs what the manager calls on it.
	public class ProbeForm : FormBase
	{
		public readonly List<string> log_;
		public readonly string name_;

		public ProbeForm(string name, List<string> log) : base(1)
		{
			name_ = name;
			log_ = log;
		}

		public override bool Init() { log_.Add(name_ + ".Init"); return true; }
		public override bool Update() { log_.Add(name_ + ".Update"); return true; }
		public override bool Resume() { log_.Add(name_ + ".Resume"); return true; }
		public override bool Finish() { log_.Add(name_ + ".Finish"); return true; }
	}

	// The form manager and the touch surfaces are singletons, so their tests never run at once.
	[Collection("Forms")]
	public class FormTests
	{
		[Fact]
		public void FormManagerPushesPopsAndChangesFormsInOrder()
		{
			var log = new List<string>();
			var a = new ProbeForm("a", log);
			var b = new ProbeForm("b", log);
			var c = new ProbeForm("c", log);
			var d = new ProbeForm("d", log);
			FormManager fm = FormManager.GetInstance();
			fm.RemoveAllForms();

			fm.ChangeCurrentForm(a, false);
			fm.Push(b);
			// A form pushed by a covered form goes right over it, under the forms above.
			a.Push(c);
			Assert.Same(b, fm.GetTopForm());
			Assert.Same(a, fm.GetCurrentForm());
			Assert.Equal(1, fm.GetFormIndex(c));
			Assert.True(c.IsAlive());

			// Only the top form is updated.
			fm.Frame();
			Assert.Equal(new[] { "a.Init", "b.Init", "c.Init", "b.Update" }, log);
			log.Clear();

			fm.Pop();
			c.Pop();
			Assert.False(c.IsAlive());
			fm.ChangeCurrentForm(d, false);
			Assert.Equal(new[] { "b.Finish", "c.Resume", "c.Finish", "a.Resume", "a.Finish", "d.Init" }, log);
			Assert.Equal(1, fm.GetFormsNum());

			// With every form removed the program ends: a frame runs no more.
			fm.RemoveAllForms();
			Assert.Equal("d.Finish", log[log.Count - 1]);
			Assert.False(fm.Frame());
		}

		[Fact]
		public void PausedManagerDrawsButDoesNotUpdate()
		{
			var log = new List<string>();
			var a = new ProbeForm("a", log);
			FormManager fm = FormManager.GetInstance();
			fm.RemoveAllForms();
			fm.ChangeCurrentForm(a, false);
			fm.SetPause(true);
			Assert.True(fm.Frame());
			fm.SetPause(false);
			fm.Frame();
			fm.RemoveAllForms();
			Assert.Equal(new[] { "a.Init", "a.Update", "a.Finish" }, log);
		}
	}
}
