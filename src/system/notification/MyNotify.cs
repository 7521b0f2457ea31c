namespace system.notification
{
	/// <summary>
	/// The game's local notifications. The service only holds the instance; the game schedules
	/// none.
	/// </summary>
	public class MyNotify
	{
		private static MyNotify instance_;

		private MyNotify()
		{
		}

		public static MyNotify GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new MyNotify();
			}
			return instance_;
		}
	}
}
