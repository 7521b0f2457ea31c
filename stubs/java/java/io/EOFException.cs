namespace java.io
{
	/// <summary>
	/// java.io.EOFException: input ended before the bytes asked for.
	/// </summary>
	public class EOFException : System.IO.IOException
	{
		public EOFException()
		{
		}

		public EOFException(string message) : base(message)
		{
		}
	}
}
