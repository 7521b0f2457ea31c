namespace system.migration
{
	/// <summary>
	/// The migration block of the system save. The data migration itself goes through the
	/// service's Connect* calls and the title screen; this block is kept as it was read, so a
	/// save written by another version loses nothing.
	/// </summary>
	public class MyMigration
	{
		private static MyMigration instance_;
		private byte[] data_ = new byte[0];

		private MyMigration()
		{
		}

		public static MyMigration GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new MyMigration();
			}
			return instance_;
		}

		public void Init()
		{
			data_ = new byte[0];
		}

		public void Load(byte[] data)
		{
			data_ = data != null ? data : new byte[0];
		}

		public byte[] Write()
		{
			return data_;
		}
	}
}
