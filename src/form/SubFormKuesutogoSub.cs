using bririlin.unity.ui;
using MyFormEditor;

namespace form
{
	/// <summary>
	/// クエストへGO のサブフォーム (編集可能)
	/// The banner stops at the end of its move; a touch then closes it and the quest list goes on
	/// to start the quest.
	/// </summary>
	public class SubFormKuesutogoSub : SubFormKuesutogo
	{
		public override void Draw(Graphics g)
		{
			base.Draw(g);
			// 止まったら画面のどこを押しても決定
			if (loopCounterEx_ >= 0 && !isPlayTimeLine_)
			{
				surface.GameView.AddTouch(g, Key.STATE.KEYCLICK, 0, 0, view_.GetGameWidth(), view_.GetGameHeight(), 0x10000 | (int)Key.ID.SELECT);
			}
		}
	}
} // namespace form
