namespace form
{
	/// <summary>
	/// お～い (仲間になりたそうな魔物) のサブフォーム (編集可能)
	/// </summary>
	public class SubFormOooiSub : SubFormOooi
	{
		// 呼んでいる魔物の画像
		public void SetCharaImgId(int id)
		{
			this.imgChara_ = id;
		}
	}
} // namespace form
