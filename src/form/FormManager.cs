/*
 * Keeps one shared form manager running at a target of 20 fps, and each frame adjusts the top
 * SubForm by comparing it with the previous frame's top form. A CALL sub form that stays on top
 * but changes character is given a wait, and one that replaces the GAME form gets a touch
 * timestamp.
 */
using bririlin;
using bririlin.unity;
using bririlin.unity.form;
using main;

namespace form
{
  public class FormManager : FormManagerBase
  {
    private static FormManager instance_ = null;
    private int lastTopFormId_;
    private SubForm.TYPE lastTopFormType_;
    private int lastTopFormChara_;
    public int loopCounter_;

    internal FormManager()
    {
      this.SetTargetFps(20);

      // The -1 id and TYPE.MAX sentinels keep the first PreUpdate from matching a previous CALL
      // form or GAME form.
      this.lastTopFormId_ = -1;
      this.lastTopFormType_ = SubForm.TYPE.MAX;
    }

    public static FormManager GetInstance() {
      if(instance_ == null) {
        instance_ = new form.FormManager();
      }
      return instance_;
    }

    #region Update/Draw

    public override void Resume() {
      base.Resume();
    }

    protected override void PreUpdate() {
      base.PreUpdate();

      FormBase top = GetTopForm();
      if(top.GetId() == (int)FORMID.SUB) {
        var form = (SubForm)top;

        if(top.GetId() == lastTopFormId_ && form.type_ == SubForm.TYPE.CALL && lastTopFormType_ == form.type_) {
          if(form.humanCharaIndex_ != this.lastTopFormChara_) {
            form.wait_ = 5;
          }
        }
        // Here lastTopFormId_ still holds the previous frame's top id, because it is overwritten
        // only after these checks.
        if(this.lastTopFormId_ == (int)FORMID.GAME && form.type_ == SubForm.TYPE.CALL) {
          form.touchInvalidTime_ = java.lang.JSystem.CurrentTimeMillis();
        }
        this.lastTopFormType_ = form.type_;
        this.lastTopFormChara_ = form.humanCharaIndex_;
      }
      this.lastTopFormId_ = (int)top.GetId();
    }

    protected override void Updated() {
      AppData data = AppData.GetInstance();
      // The modulo wraps to zero before overflow: int.MaxValue - 1 plus 1 gives int.MaxValue,
      // which becomes 0.
      this.loopCounter_ = (this.loopCounter_ + 1) % int.MaxValue;
      base.Updated();
    }

    protected override void PreDraw() {
      base.PreDraw();
    }

    protected override void Drawn() {
      base.Drawn();
    }

    #endregion

  }


}
