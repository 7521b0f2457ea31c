namespace main
{
	/// <summary>
	/// The rest of an event script waiting to run: from line line_ of the script delayId_, after
	/// wait_ steps, or at the hour hour_ (-1: any hour), with the riding character and the
	/// arguments the script was started with.
	/// </summary>
	public class DelayEvent
	{
		public int delayId_;
		public int line_;
		public int wait_;
		public int hour_;
		public int rideChara_;
		public string args_;
		public int[] argi_;

		public DelayEvent(int delayId, int line, int wait, int hour, int rideChara, string args, int[] argi)
		{
			delayId_ = delayId;
			line_ = line;
			wait_ = wait;
			hour_ = hour;
			rideChara_ = rideChara;
			args_ = args;
			argi_ = argi;
		}
	}
}
