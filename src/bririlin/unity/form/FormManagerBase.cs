using System.Collections.Generic;
using bririlin.unity.surface;
using bririlin.unity.ui;

namespace bririlin.unity.form
{
	/// <summary>
	/// The form stack and the frame loop. The bottom form is the current form; forms pushed over
	/// it (dialogs, menus) lie above it, the last one on top. One frame (Frame) is: the held touch
	/// reports to its component, the keys are decided, the top form is updated (not while
	/// paused), then every form is drawn from the bottom up (from the highest main window), the
	/// touch components being registered anew as they draw. PreUpdate, Updated, PreDraw and Drawn
	/// are called around the two halves. With no form left the program has ended.
	/// </summary>
	public class FormManagerBase
	{
		private static FormManagerBase manager_;

		private readonly List<FormBase> forms_ = new List<FormBase>();
		private readonly Graphics graphics_ = new Graphics();
		private int targetFps_ = 20;
		private bool pause_;
		private bool capturing_;
		private FormBase drawing_;

		public FormManagerBase()
		{
			manager_ = this;
			IApplication.GetCurrentApp().SetFormManager(this);
		}

		internal static FormManagerBase GetManager()
		{
			return manager_;
		}

		/// <summary>
		/// The form whose Draw is running, or null between draws.
		/// </summary>
		internal static FormBase GetDrawingForm()
		{
			return manager_ != null ? manager_.drawing_ : null;
		}

		public void SetTargetFps(int fps)
		{
			targetFps_ = fps;
			UnityEngine.Application.targetFrameRate = fps;
		}

		public int GetTargetFps()
		{
			return targetFps_;
		}

		#region stack

		public bool Push(FormBase form)
		{
			return Insert(forms_.Count, form);
		}

		/// <summary>
		/// Puts form right over parent, under the forms parent pushed before, so forms pushed one
		/// after another come up in the order they were pushed. A parent not on the stack puts it
		/// on top.
		/// </summary>
		public bool Push(FormBase parent, FormBase form)
		{
			int index = forms_.IndexOf(parent);
			return Insert(index < 0 ? forms_.Count : index + 1, form);
		}

		private bool Insert(int index, FormBase form)
		{
			if (form == null || forms_.Contains(form)) return false;
			forms_.Insert(index, form);
			// alive_ only once Init has run: a thread may push while the frame draws.
			form.Init();
			form.alive_ = forms_.Contains(form);
			return true;
		}

		/// <summary>
		/// Takes the top form off the stack.
		/// </summary>
		public bool Pop()
		{
			if (forms_.Count == 0) return false;
			return Pop(forms_[forms_.Count - 1]);
		}

		/// <summary>
		/// Takes form off the stack and finishes it; when it was on top, the form now on top
		/// resumes.
		/// </summary>
		public bool Pop(FormBase form)
		{
			int index = forms_.IndexOf(form);
			if (index < 0) return false;
			bool top = index == forms_.Count - 1;
			forms_.RemoveAt(index);
			form.alive_ = false;
			form.Finish();
			if (top && forms_.Count > 0) forms_[forms_.Count - 1].RestoreSoftLabel();
			if (top && forms_.Count > 0) forms_[forms_.Count - 1].Resume();
			return true;
		}

		/// <summary>
		/// Makes form the current form. Every form on the stack is finished first (from the top),
		/// unless keepSubForms: then only the current one is replaced and the forms over it stay.
		/// </summary>
		public bool ChangeCurrentForm(FormBase form, bool keepSubForms)
		{
			if (keepSubForms && forms_.Count > 0)
			{
				FormBase old = forms_[0];
				forms_.RemoveAt(0);
				old.alive_ = false;
				old.Finish();
				return Insert(0, form);
			}
			FinishAll();
			return Insert(0, form);
		}

		/// <summary>
		/// Finishes every form; unless a form is pushed again, the program ends.
		/// </summary>
		public bool RemoveAllForms()
		{
			FinishAll();
			return true;
		}

		private void FinishAll()
		{
			while (forms_.Count > 0)
			{
				FormBase form = forms_[forms_.Count - 1];
				forms_.RemoveAt(forms_.Count - 1);
				form.alive_ = false;
				form.Finish();
			}
		}

		public FormBase GetTopForm()
		{
			return forms_.Count > 0 ? forms_[forms_.Count - 1] : null;
		}

		public FormBase GetCurrentForm()
		{
			return forms_.Count > 0 ? forms_[0] : null;
		}

		/// <summary>
		/// The form at index, counted from the bottom.
		/// </summary>
		public FormBase GetForm(int index)
		{
			return forms_[index];
		}

		public int GetFormsNum()
		{
			return forms_.Count;
		}

		public int GetFormIndex(FormBase form)
		{
			return forms_.IndexOf(form);
		}

		#endregion

		#region frame

		public void SetPause(bool pause)
		{
			pause_ = pause;
		}

		public bool IsPause()
		{
			return pause_;
		}

		/// <summary>
		/// The application came back to the foreground: the top form resumes.
		/// </summary>
		public virtual void Resume()
		{
			FormBase top = GetTopForm();
			if (top != null) top.Resume();
		}

		/// <summary>
		/// Every frame draws every form already, so a full redraw needs nothing more.
		/// </summary>
		public void DrawAllForms()
		{
		}

		/// <summary>
		/// Captures the next frame drawn: while it is drawn IsCapturing is true, so the forms draw
		/// everything as for a screenshot. The picture itself is the engine's; none is kept here.
		/// </summary>
		public void Capture(SurfaceBase surface, Image image, string fileName, bool withPad, bool share)
		{
			capturing_ = true;
		}

		public bool IsCapturing()
		{
			return capturing_;
		}

		/// <summary>
		/// Runs one frame. Returns false once no form is left, which ends the program.
		/// </summary>
		public bool Frame()
		{
			if (forms_.Count == 0) return false;
			Graphics.ClearDrawnStrings();
			SurfaceBase.HoldAll();
			Canvas.GetInstance().DecideKeyState();
			PreUpdate();
			if (!pause_)
			{
				FormBase top = GetTopForm();
				if (top != null && top.alive_) top.Update();
			}
			Updated();
			if (forms_.Count == 0) return false;
			Draw();
			return forms_.Count > 0;
		}

		private void Draw()
		{
			Graphics g = graphics_;
			g.Reset();
			SurfaceBase.ResetAll();
			PreDraw();
			FormBase[] forms = forms_.ToArray();
			int start = 0;
			for (int i = forms.Length - 1; i >= 0; i--)
			{
				if (forms[i].CheckMainWindow())
				{
					start = i;
					break;
				}
			}
			try
			{
				for (int i = start; i < forms.Length; i++)
				{
					if (!forms[i].alive_) continue;
					drawing_ = forms[i];
					forms[i].Draw(g);
				}
			}
			finally
			{
				drawing_ = null;
			}
			SurfaceBase.DrawAll(g);
			Drawn();
			capturing_ = false;
		}

		protected virtual void PreUpdate()
		{
		}

		protected virtual void Updated()
		{
		}

		protected virtual void PreDraw()
		{
		}

		protected virtual void Drawn()
		{
		}

		#endregion
	}
}
