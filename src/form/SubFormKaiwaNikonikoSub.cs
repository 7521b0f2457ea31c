using MyFormEditor;

namespace form
{
	/// <summary>
	/// 会話 (にこにこ) のサブフォーム (編集可能)
	/// SubForm.MakeTalkForm fills textAry_ with the pages; a touch shows the rest of a page being
	/// typed, then turns to the next page, and closes after the last. A talk that continues
	/// (nextIndex_) is queued to open next.
	/// </summary>
	public class SubFormKaiwaNikonikoSub : SubFormKaiwaNikoniko
	{
		// 表示する文章を設定する
		public void SetText(string text)
		{
			this.text5_ = text;
		}

		public override bool OnTouch(Key.ID keyId)
		{
			if (!this.textLayout5_.IsEnd())
			{
				this.textLayout5_.Flush();
				return false;
			}
			if (this.textAry_ != null && this.textIdx_ + 1 < this.textAry_.Length)
			{
				this.textIdx_++;
				this.SetText(this.textAry_[this.textIdx_]);
				return false;
			}
			return base.OnTouch(keyId);
		}

		protected override void OnFinish()
		{
			base.OnFinish();
			// 続きの会話
			if (this.nextIndex_ != -1)
			{
				this.apdat_.delayForms_.AddElement(SubForm.MakeTalkForm(this.nextIndex_, this.talkArg_));
			}
		}
	}
} // namespace form
