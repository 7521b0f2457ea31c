using System.Collections.Generic;
using bririlin.unity.ui;

namespace kfw.panel
{
	/// <summary>
	/// The device's text input panel: a label, a default text and a maximum length. The text
	/// typed comes from the host: Answer(text) gives the answer of the panel waiting for one, or,
	/// when none waits, of the next panel shown (answers queue up in order). Show(canvas) returns
	/// the next queued answer at once, or null (cancelled) when there is none; Show(canvas,
	/// onFinish) calls onFinish with the next queued answer at once, or waits for the host's next
	/// Answer. An answer longer than the maximum length is cut to it.
	/// </summary>
	public class MainPanel
	{
		public delegate void OnFinishMethod(string ret);

		private static readonly Queue<string> answers_ = new Queue<string>();
		private static MainPanel waiting_;

		private readonly string label_;
		private readonly string defaultText_;
		private readonly int maxLength_;
		private readonly int mode_;
		private OnFinishMethod onFinish_;

		public MainPanel()
		{
			maxLength_ = int.MaxValue;
		}

		/// <summary>
		/// mode is the kind of input the device offers (characters, digits...).
		/// </summary>
		public MainPanel(string label, string defaultText, int maxLength, int mode)
		{
			label_ = label;
			defaultText_ = defaultText;
			maxLength_ = maxLength;
			mode_ = mode;
		}

		/// <summary>
		/// The host's text input (the player's "text STRING" command).
		/// </summary>
		public static void Answer(string text)
		{
			if (waiting_ != null)
			{
				MainPanel panel = waiting_;
				waiting_ = null;
				panel.Finish(text);
				return;
			}
			answers_.Enqueue(text);
		}

		public virtual string Show(Canvas canvas)
		{
			Print();
			if (answers_.Count == 0) return null;
			return Cut(answers_.Dequeue());
		}

		public virtual void Show(Canvas canvas, OnFinishMethod onFinishMethod)
		{
			onFinish_ = onFinishMethod;
			Print();
			if (answers_.Count > 0)
			{
				Finish(answers_.Dequeue());
				return;
			}
			waiting_ = this;
		}

		/// <summary>
		/// The panel shows up as a line on standard output.
		/// </summary>
		private void Print()
		{
			System.Console.WriteLine("[input] " + label_ + " (" + defaultText_ + ")");
		}

		private void Finish(string text)
		{
			OnFinishMethod onFinish = onFinish_;
			onFinish_ = null;
			if (onFinish != null) onFinish(Cut(text));
		}

		private string Cut(string text)
		{
			if (text != null && text.Length > maxLength_) return text.Substring(0, maxLength_);
			return text;
		}
	}
}
