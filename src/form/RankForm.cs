/*
 * Shows a two-page high-score screen: page 0 holds the clear-point high score and page 1 the money
 * high score. Update plays the main BGM, counts frames and, in the top state, flips page_ with two
 * repeat keys or pops the form when MODORU is pushed. Draw centers a 240-pixel area, and _draw
 * picks the label, saved string and score from page_. Init must run first so ChangeState sets the
 * soft labels.
 */
namespace form{
public class RankForm:MyFormBase {
	private static readonly MyFormEditor.SoftLabel.SOFT[][] softLabels_= {new MyFormEditor.SoftLabel.SOFT[]{MyFormEditor.SoftLabel.SOFT.NONE,MyFormEditor.SoftLabel.SOFT.MODORU}};
	private int	frame_;
	private int	frame2_;
	private int page_;
	private int chara_;
	private const int STATE_TOP=0;

	private int	state_;					// 状態
	public RankForm():base(3) {}
	public override string ToString(){return "RankForm:"+state_;}
	public override bool Init(){
		base.Init();
		ChangeState(STATE_TOP);
		return true;
	}
	public override bool Update(){
		base.Update();
	 int chara=2;
		apdat_.PlayBgm(apdat_.GetMainBGM());
		// When frame_+1 reaches int.MaxValue the modulo turns it into 0, so frame_ stays
		// nonnegative.
		frame_=(frame_+1)%int.MaxValue;
		if(state_==STATE_TOP){
			if(canvas_.CheckKeyRepeat(65536)){
				// Adding chara-1 steps back one page without going negative: from page 0,
				// (0+2-1)%2 gives 1.
				page_=(page_+chara-1)%chara;
			} else if(canvas_.CheckKeyRepeat(262144)){
				page_=(page_+1)%chara;
			} else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){
				return formMan_.Pop();
			}
		}
		return true;
	}
	private const int RESEVENT_SEB_BG=0;
	public override void Draw(bririlin.unity.ui.Graphics g) {
		base.Draw(g);
		int x = 0, y = 13;
		// Centers a 240-pixel-wide area in the game view; the y origin is also shifted by 13.
		x += (view_.GetGameWidth() - 240) / 2;
		y += (view_.GetGameHeight() - 240) / 2;
		g.SetOrigin(x, y);
		try {
			_draw(g);
		} finally {
			// The finally block resets the origin even if _draw throws, so later drawing is not
			// offset.
			g.SetOrigin(0, 0);
		}
	}

	private void _draw(bririlin.unity.ui.Graphics g) {
	 int chara=2;
		bririlin.unity.ui.Font font=g.GetFont(null);
		long netHighScore=apdat_.GetNetHighScore();
		long highScore=apdat_.GetHighScore();
		if(page_==1){
			netHighScore=apdat_.GettMoneyNetHighScore();
			highScore=apdat_.GetMoneyHighScore();
		}
		if(state_==STATE_TOP){
			DrawWindow(g,200,170,0, LT("ハイスコア ")+(Jp()?"":" ")+(page_+1)+"/"+chara);
			// frame_%20/5 runs 0 to 3, so each arrow moves up to 3 pixels away from the panel over
			// each 20 frames.
			surface.GameView.AddTouch(g,MyFormEditor.Key.STATE.DLGPAGE,44-frame_%20/5,42,apdat_.resCom_.seb[9],3,16);
			surface.GameView.AddTouch(g,MyFormEditor.Key.STATE.DLGPAGE,193+frame_%20/5,42,apdat_.resCom_.seb[9],1,18);
			string label=LT("最高クリアポイント");
			if(page_==1){
				label=bririlin.unity.util.StringUtil.Replace(LT("<0>年までの最高資金"),java.lang.JString.ValueOf(26));
			}
			int yy=-9;
			g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(60,100,200));
			g.DrawString(label,120-font.StringWidthF(label)/2,68+yy);
			yy=72+4;
			// sysSave_.strs needs an entry for each page, so it needs at least two.
			string s=apdat_.sysSave_.strs[page_];
			yy=72;
			g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0,0,60));
			g.DrawString(s,120-font.StringWidthF(s)/2,94+yy);
			yy=64+4;
			g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(60,100,200));
			g.DrawString(LT("ﾊｲｽｺｱ"),58-(Jp()?0:15),118+yy);
			string ss="";
			if(page_==0){
				ss=UNI("P",highScore);
			} else if(page_==1){
				ss=YEN(LT("円"),highScore);
			}
			g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(200,100,60));
			// Subtracting the string width right-aligns the score to end at x=186.
			g.DrawString(ss,186-font.StringWidthF(ss)+(Jp()?0:15),118+yy);
		}
	}
	public override bool Resume() {
		base.Resume();
		return true;
	}

	public override bool Finish() {
		base.Finish();
		return true;
	}

	private void ChangeState(int state) {
		state_ = state;
		SetSoftLabel();
	}

	private void SetSoftLabel() {
		// softLabels_ has one row, so state_ must stay STATE_TOP.
		MyFormEditor.SoftLabel.SOFT[] sla = softLabels_[state_];
		if (sla == null) {
			return;
		}
		MyFormEditor.SoftLabel.SOFT left	= sla[0];
		MyFormEditor.SoftLabel.SOFT right	= sla[1];
		base.SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[left],
						  MyFormEditor.SoftLabel.softLabels_[right], null, null);
	}

	public override int GetTouchValue(int type, int index) {
		return 0;
	}
	public override void SetTouchValue(int type, int value) {
	}

	public override int GetHashCode() {
		return base.GetHashCode();
	}
}
}
