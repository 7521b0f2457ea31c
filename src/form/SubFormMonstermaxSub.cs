using MyFormEditor;

namespace form
{
	/// <summary>
	/// モンスターがいっぱい のサブフォーム (編集可能)
	/// result_ 0: 合成する (UP), 1: お別れする (DOWN).
	/// </summary>
	public class SubFormMonstermaxSub : SubFormMonstermax
	{
		// 現在の数と最大数
		public void SetNum(int num, int max)
		{
			this.num_ = num;
			this.num2_ = max;
		}

		public override bool OnTouch(Key.ID keyId)
		{
			if (keyId == Key.ID.UP)
			{
				this.result_ = 0;
			}
			else if (keyId == Key.ID.DOWN)
			{
				this.result_ = 1;
			}
			return base.OnTouch(keyId);
		}
	}
} // namespace form
