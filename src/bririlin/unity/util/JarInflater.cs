using System.IO;
using System.IO.Compression;

namespace bririlin.unity.util
{
	/// <summary>
	/// Reads the entries of a jar (a zip) held in a byte array, by entry name. A name the jar
	/// does not hold has size -1, and GetData/GetInputStream on it throw FileNotFoundException.
	/// </summary>
	public class JarInflater
	{
		private ZipArchive zip_;

		public JarInflater(byte[] data)
		{
			zip_ = new ZipArchive(new MemoryStream(data, false), ZipArchiveMode.Read);
		}

		/// <summary>
		/// The inflated size of the entry, or -1 when there is none.
		/// </summary>
		public int GetSize(string name)
		{
			ZipArchiveEntry entry = zip_.GetEntry(name);
			return entry == null ? -1 : (int)entry.Length;
		}

		public byte[] GetData(string name)
		{
			ZipArchiveEntry entry = zip_.GetEntry(name);
			if (entry == null) {
				throw new FileNotFoundException("no entry " + name + " in jar");
			}
			using (Stream s = entry.Open()) {
				MemoryStream ms = new MemoryStream();
				s.CopyTo(ms);
				return ms.ToArray();
			}
		}

		public java.io.InputStream GetInputStream(string name)
		{
			return new java.io.ByteArrayInputStream(GetData(name));
		}

		public void Close()
		{
			if (zip_ != null) {
				zip_.Dispose();
			}
			zip_ = null;
		}
	}
}
