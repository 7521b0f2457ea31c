using MyFormEditor;

namespace form
{
	/// <summary>
	/// クエスト開始 (後半) のサブフォーム (編集可能)
	/// BattleForm draws it itself at the start of a quest: the quest's goal and the boss image.
	/// As it is not a form on the stack, it never closes on a touch or on the back key.
	/// </summary>
	public class SubFormKuesutogo_kouhanSub : SubFormKuesutogo_kouhan
	{
		public SubFormKuesutogo_kouhanSub() : base()
		{
			this.isSubForm_ = false;
		}

		public override bool OnTouch(Key.ID keyId)
		{
			return false;
		}

		public void SetTitle(string title)
		{
			this.text13_ = title;
		}

		public void SetCharaImgId(int id)
		{
			this.imgChara_ = id;
		}
	}
} // namespace form
