using System;

namespace java.lang
{
	/// <summary>
	/// java.lang.Runtime: memory figures of the managed heap.
	/// </summary>
	public class JRuntime
	{
		private static readonly JRuntime runtime_ = new JRuntime();

		private JRuntime()
		{
		}

		public static JRuntime GetRuntime()
		{
			return runtime_;
		}

		/// <summary>
		/// Bytes the heap holds now, used and free.
		/// </summary>
		public long TotalMemory()
		{
			return System.Math.Max(GC.GetGCMemoryInfo().HeapSizeBytes, GC.GetTotalMemory(false));
		}

		public long FreeMemory()
		{
			return TotalMemory() - GC.GetTotalMemory(false);
		}
	}
}
