using System;
using System.Threading;

namespace java.lang
{
	/// <summary>
	/// java.lang.Thread: runs a JRunnable or a delegate on its own thread. As in Java, an exception
	/// that escapes the body ends only that thread and is printed to standard error. The threads
	/// are background threads, so they do not keep the process alive.
	/// </summary>
	public class JThread
	{
		private readonly Thread thread_;

		public JThread(JRunnable runnable) : this(runnable.Run)
		{
		}

		public JThread(Action run)
		{
			thread_ = new Thread(() =>
			{
				try
				{
					run();
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("Exception in thread \"" + Thread.CurrentThread.ManagedThreadId + "\" " + e);
				}
			});
			thread_.IsBackground = true;
		}

		public void Start()
		{
			thread_.Start();
		}

		/// <summary>
		/// Wakes the thread out of Sleep with an exception (Java's InterruptedException).
		/// </summary>
		public void Interrupt()
		{
			thread_.Interrupt();
		}

		public static void Sleep(long millis)
		{
			if (millis < 0)
			{
				throw new ArgumentOutOfRangeException("millis", "timeout value is negative");
			}
			Thread.Sleep(TimeSpan.FromMilliseconds(millis));
		}

		public static void Yield()
		{
			Thread.Yield();
		}
	}
}
