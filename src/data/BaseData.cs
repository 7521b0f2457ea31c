namespace data
{
	/**
	 * 各マスタの親クラス
	 * 
	 */
	public class BaseData
	{

		/// <summary>
		/// ID
		/// </summary>
		public int id_;
		/// <summary>
		/// フラグ
		/// </summary>
		public int flag_;

		public BaseData()
		{
		}

		/// <summary>
		/// True when any bit of the mask is set in flag_, so a mask of several bits means "any of
		/// them", not "all"; a mask of 0 is always false.
		/// </summary>
		public bool Check(int bit)
		{
			if ((flag_ & bit) == 0)
			{
				return false;
			}
			return true;
		}

	}
}
