using System.IO;

namespace bririlin.unity.io
{
	/// <summary>
	/// Named files by category. Category 3 is the data that ships, read-only, beside the program:
	/// Read(3, false, name) gives the bytes of AppContext.BaseDirectory + "res/" + name
	/// (res/load.dat, res/connect.dat, res/save.bin). The flag asks for a file kept encoded; none
	/// ships so, and no other category is used, so those throw IOException, as does a missing file.
	/// </summary>
	public class Storage
	{
		private Storage()
		{
		}

		public static byte[] Read(int category, bool encoded, string name)
		{
			if (category != 3 || encoded) {
				throw new IOException("no storage " + category + (encoded ? " (encoded)" : string.Empty));
			}
			return File.ReadAllBytes(Path.Combine(System.AppContext.BaseDirectory, "res", name));
		}
	}
}
