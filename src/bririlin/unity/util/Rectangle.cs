namespace bririlin.unity.util
{
	/// <summary>
	/// A rectangle: left, top, width and height.
	/// </summary>
	public class Rectangle
	{
		public int x;
		public int y;
		public int width;
		public int height;
	}
}
