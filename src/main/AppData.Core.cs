// SCAFFOLD
namespace main
{
	public partial class AppData
	{
		public enum RSRES { GAME, COM }
	}
}
