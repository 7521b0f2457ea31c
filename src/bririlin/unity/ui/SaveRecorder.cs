namespace bririlin.unity.ui
{
	/// <summary>
	/// The base of the application's data holder (main.AppData), which keeps and records the
	/// saves itself; nothing in the code calls a member of this class.
	/// </summary>
	public class SaveRecorder
	{
	}
}
