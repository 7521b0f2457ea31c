/*
 * Imitates only abs, sqrt, sin, cos and the degree conversions of java.lang.Math. Each one is
 * passed to System.Math or computed from PI.
 */
namespace java.lang
{
	/// <summary>
	/// java.lang.Math
	/// </summary>
	public class JMath
	{
		public const double PI = System.Math.PI;

		/// <summary>
		/// As in Java, Abs(int.MinValue) is int.MinValue (no overflow exception).
		/// </summary>
		public static int Abs(int a)
		{
			return a < 0 ? -a : a;
		}

		public static long Abs(long a)
		{
			return a < 0 ? -a : a;
		}

		public static float Abs(float a)
		{
			return System.Math.Abs(a);
		}

		public static double Sqrt(double a)
		{
			return System.Math.Sqrt(a);
		}

		public static double Sin(double a)
		{
			return System.Math.Sin(a);
		}

		public static double Cos(double a)
		{
			return System.Math.Cos(a);
		}

		public static double ToDegrees(double angrad)
		{
			return angrad * 180.0 / PI;
		}

		public static double ToRadians(double angdeg)
		{
			return angdeg / 180.0 * PI;
		}
	}
}
