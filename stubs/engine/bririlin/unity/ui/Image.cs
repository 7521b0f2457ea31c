// SCAFFOLD
namespace bririlin.unity.ui
{
	public class Image
	{
		public enum Format { }
		public enum Filter { }
	}
}
