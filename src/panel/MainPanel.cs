/*
 * Derives from kfw.panel.MainPanel and passes 2 as the base constructor's last argument, with a
 * default maximum length of 14; both Show overloads just call the base.
 */
using bririlin.unity.ui;
using kfw.panel;

namespace panel
{

	public class MainPanel : kfw.panel.MainPanel
	{

		public MainPanel() : base()
		{
		}

		public MainPanel(string label, string defaultText) : base(label, defaultText, 14, 2)
		{
		}
		public MainPanel(string label, string defaultText, int maxLength) : base(label, defaultText, maxLength, 2)
		{
		}

		public override string Show(Canvas canvas)
		{
			return base.Show(canvas);
		}


		public override void Show(Canvas canvas, OnFinishMethod onFinishMethod)
		{
			base.Show(canvas, onFinishMethod);
		}

	}

}
