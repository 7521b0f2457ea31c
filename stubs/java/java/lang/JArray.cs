namespace java.lang
{
	/// <summary>
	/// java.lang.reflect.Array as the converter names it; the code only names the type.
	/// </summary>
	public class JArray
	{
	}
}
