using MyFormEditor;

namespace form
{
	/// <summary>
	/// タイトルのサブフォーム (編集可能)
	/// TitleForm updates and draws it itself, so it is not a form on the stack: it never closes on
	/// a touch or on the back key.
	/// </summary>
	public class SubFormTitleSub : SubFormTitle
	{
		public SubFormTitleSub() : base()
		{
			this.isSubForm_ = false;
		}

		// アニメーションを飛ばして最後の形にする
		public void SkipAnimation()
		{
			this.GotoTimeLineFrame(TimeLineEventId.STOP);
		}

		public override bool OnTouch(Key.ID keyId)
		{
			return false;
		}
	}
} // namespace form
