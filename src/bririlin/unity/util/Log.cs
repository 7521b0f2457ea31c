namespace bririlin.unity.util
{
	/// <summary>
	/// Debug output, on standard error so that it stays apart from the player's screen dump on
	/// standard output. The code logs only under Config.PRINT and the like.
	/// </summary>
	public class Log
	{
		private Log()
		{
		}

		public static void Info(object message)
		{
			Info(message, null);
		}

		/// <summary>
		/// context names what the message is about (Unity's log context); it is printed after it.
		/// </summary>
		public static void Info(object message, object context)
		{
			Write("I", message, context);
		}

		public static void Error(object message)
		{
			Write("E", message, null);
		}

		public static void Println(object message)
		{
			Write("I", message, null);
		}

		private static void Write(string level, object message, object context)
		{
			string text = message == null ? "null" : message.ToString();
			if (context != null) {
				text += " (" + context + ")";
			}
			System.Console.Error.WriteLine(level + " " + text);
		}
	}
}
