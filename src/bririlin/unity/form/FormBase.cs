using bririlin.unity.ui;

namespace bririlin.unity.form
{
	/// <summary>
	/// A screen on the form stack. The manager calls Init when the form is put on the stack,
	/// Update once a frame while it is the top form, Draw every frame, Resume when a form over
	/// it is popped and it is on top again, and Finish when it leaves the stack. A form is alive
	/// from its Init until its Finish.
	/// </summary>
	public class FormBase
	{
		private readonly int id_;
		internal bool alive_;

		public FormBase(int id)
		{
			id_ = id;
		}

		public int GetId()
		{
			return id_;
		}

		public bool IsAlive()
		{
			return alive_;
		}

		public virtual bool Init()
		{
			return true;
		}

		public virtual bool Update()
		{
			return true;
		}

		public virtual void Draw(Graphics g)
		{
		}

		public virtual bool Resume()
		{
			return true;
		}

		public virtual bool Finish()
		{
			return true;
		}

		/// <summary>
		/// Puts form on the stack right over this one.
		/// </summary>
		public bool Push(FormBase form)
		{
			return FormManagerBase.GetManager().Push(this, form);
		}

		/// <summary>
		/// Takes this form off the stack.
		/// </summary>
		public bool Pop()
		{
			return FormManagerBase.GetManager().Pop(this);
		}

		/// <summary>
		/// A setting a touch component shows: type carries the setting in its high 16 bits.
		/// </summary>
		public virtual int GetTouchValue(int type, int index)
		{
			return 0;
		}

		/// <summary>
		/// What a touch component delivers: type is its value, with the kind in the high 16 bits;
		/// value is the low 16 bits as a signed number, or the grid cell of a value grid.
		/// </summary>
		public virtual void SetTouchValue(int type, int value)
		{
		}

		/// <summary>
		/// A main window covers the whole screen, so the forms under it are not drawn.
		/// </summary>
		public virtual bool CheckMainWindow()
		{
			return false;
		}

		// The soft-key labels are the screen's (Canvas); a form sets them and reads them back.
		// The labels this form set last: the manager puts them back when it is on top again.
		internal string[] softLabels_;

		public void SetSoftLabel(string left, string right)
		{
			SetSoftLabel(left, right, Canvas.GetInstance().GetSoftLabel(2), Canvas.GetInstance().GetSoftLabel(3));
		}

		public void SetSoftLabel(string left, string right, string third, string fourth)
		{
			Canvas.GetInstance().SetSoftLabel(left, right, third, fourth);
			Canvas.GetInstance().UpdateSoftLabel();
			softLabels_ = new string[] { left, right, third, fourth };
		}

		public string GetLeftSoftLabel()
		{
			return Canvas.GetInstance().GetSoftLabelL();
		}

		public string GetRightSoftLabel()
		{
			return Canvas.GetInstance().GetSoftLabelR();
		}
	}
}
