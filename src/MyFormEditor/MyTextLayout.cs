/*
 * Extends TextLayout with drop-shadow, bold-outline and one-character-at-a-time drawing. Draw
 * picks one of these from its arguments and the two flags.
 */
using bririlin.unity.ui;
using MyFormEditor;

/// <summary>
/// ゲーム内にもあるTextLayoutクラスを拡張したクラスです
/// 一文字ずつ表示したい場合にこのクラスをご利用ください
/// </summary>
namespace MyFormEditor
{
	public class MyTextLayout : TextLayout
	{
		private bool isOneCharacterAtATime_;
		private bool isShadow_;  //影をつくる

		public MyTextLayout()
		{
		}
        public bool isOneCharacterAtATime
        {
            get { return isOneCharacterAtATime_; }
            set {isOneCharacterAtATime_ = value;}
        }
		public bool isShadow
		{
			get { return isShadow_; }
			set { isShadow_ = value; }
		}

		/// <summary>
		/// A rendering height of 0 throws DivideByZeroException.
		/// </summary>
		public int GetMaxPage()
		{
			// Rounded up: a height of 250 with a rendering height of 100 gives 3 pages, one of 200
			// gives 2.
			return (GetHeight() - 1) / GetRenderingHeight() + 1;
		}

        public void Draw(Graphics g, float dx, float dy,int boldColor = -1,int scrollV = -1)
        {
			//まず太字&影を付けるかを最優先に
			if (scrollV == -1)
			{
				if(boldColor != -1 && isShadow_)
				{
					// The shadow is drawn first, offset by (1,1) in boldColor, so the
					// normal-colour text drawn next lands on top of it.
					TextLayout.Draw(g,GetText(),dx+1,dy+1,
						GetRenderingWidth(), GetRenderingHeight(),
						boldColor,GetLineSpace(),GetAnchor());
					TextLayout.Draw(g, GetText(), dx, dy,
						GetRenderingWidth(), GetRenderingHeight(),
						GetColor(), GetLineSpace(), GetAnchor());
				}
				//太字色指定がなかったら
				//一文字ずつ指定があれば一文字ずつ
				else if(boldColor == -1)
				{
					// This branch is the only one that calls the base instance Draw; the others
					// use the static TextLayout.Draw or DrawTextBold.
					if(isOneCharacterAtATime_)
					{
						base.Draw(g,dx,dy);
					}
					else
					{
						TextLayout.Draw(g, GetText(), dx, dy,
							GetRenderingWidth(), GetRenderingHeight(),
							GetColor(), GetLineSpace(), GetAnchor());
					}
				}
				else
				{
					// This branch is reached when a bold colour is given without a shadow. The
					// text colour is set before DrawTextBold, which also takes boldColor.
					g.SetColor(GetColor());
					g.DrawTextBold(GetText(),dx,dy,
						GetRenderingWidth(), boldColor, 34);
				}
			}
			else
			{
				base.Draw(g,dx,dy,scrollV);
			}
        }
	} //class
}
