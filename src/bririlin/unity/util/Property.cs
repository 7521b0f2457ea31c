using java.io;

namespace bririlin.unity.util
{
	/// <summary>
	/// A save record with a fixed layout: arrays of ints, longs, strings and byte blocks, made
	/// from the layout arrays AppData gives (defSysSaveP_/I_/L_/S_/B_):
	///   P  int[]     the layout's head (an id and version); written first, and a record whose
	///                head differs is not this layout and throws on Load
	///   I  int[]     default of each int slot; its length is the slot count
	///   L  long[]    default of each long slot
	///   S  string[]  default of each string slot (null allowed)
	///   B  byte[][]  default of each byte block (null allowed)
	/// Record bytes (StreamUtil, big-endian): P.Length and P, then for ints, longs, strings and
	/// blocks in turn a count and the entries; strings and blocks carry their own length (-1 for
	/// null). A record holding fewer slots than the layout loads, and the slots it lacks keep their
	/// defaults. A short or corrupt record throws and leaves the Property as it was, which
	/// BootForm's recovery loop relies on. Bytes after the blocks are not read.
	/// </summary>
	public class Property
	{
		public int[] ints;
		public long[] lngs;
		public string[] strs;
		public byte[][] bins;
		private int[] head_;

		public Property(int[] p, int[] i, long[] l, string[] s, byte[][] b)
		{
			head_ = (int[])p.Clone();
			ints = (int[])i.Clone();
			lngs = (long[])l.Clone();
			strs = (string[])s.Clone();
			bins = CloneBlocks(b);
		}

		public void Load(byte[] data)
		{
			ByteArrayInputStream in_ = new ByteArrayInputStream(data);
			try {
				ReadHead(in_, head_);
				int n = ReadCount(in_);
				int[] i = new int[System.Math.Max(n, ints.Length)];
				System.Array.Copy(ints, i, ints.Length);
				for (int k = 0; k < n; k++) {
					i[k] = StreamUtil.ReadInt(in_);
				}
				n = ReadCount(in_);
				long[] l = new long[System.Math.Max(n, lngs.Length)];
				System.Array.Copy(lngs, l, lngs.Length);
				for (int k = 0; k < n; k++) {
					l[k] = StreamUtil.ReadLong(in_);
				}
				n = ReadCount(in_);
				string[] s = new string[System.Math.Max(n, strs.Length)];
				System.Array.Copy(strs, s, strs.Length);
				for (int k = 0; k < n; k++) {
					s[k] = StreamUtil.ReadString(in_);
				}
				byte[][] b = ReadBlocks(in_, bins);
				ints = i;
				lngs = l;
				strs = s;
				bins = b;
			} finally {
				in_.Close();
			}
		}

		public byte[] Write()
		{
			ByteArrayOutputStream os = new ByteArrayOutputStream();
			WriteHead(os, head_);
			StreamUtil.WriteInt(os, ints.Length);
			for (int k = 0; k < ints.Length; k++) {
				StreamUtil.WriteInt(os, ints[k]);
			}
			StreamUtil.WriteInt(os, lngs.Length);
			for (int k = 0; k < lngs.Length; k++) {
				StreamUtil.WriteLong(os, lngs[k]);
			}
			StreamUtil.WriteInt(os, strs.Length);
			for (int k = 0; k < strs.Length; k++) {
				StreamUtil.WriteString(os, strs[k]);
			}
			WriteBlocks(os, bins);
			byte[] data = os.ToByteArray();
			os.Close();
			return data;
		}

		//---- shared with SecureProperty

		internal static void WriteHead(OutputStream os, int[] head)
		{
			StreamUtil.WriteInt(os, head.Length);
			for (int k = 0; k < head.Length; k++) {
				StreamUtil.WriteInt(os, head[k]);
			}
		}

		internal static void ReadHead(InputStream in_, int[] head)
		{
			if (StreamUtil.ReadInt(in_) != head.Length) {
				throw new System.IO.IOException("not this save layout");
			}
			for (int k = 0; k < head.Length; k++) {
				if (StreamUtil.ReadInt(in_) != head[k]) {
					throw new System.IO.IOException("not this save layout");
				}
			}
		}

		/// <summary>
		/// A section's entry count; one that cannot fit in the bytes left is corrupt.
		/// </summary>
		internal static int ReadCount(InputStream in_)
		{
			int n = StreamUtil.ReadInt(in_);
			if (n < 0 || n > in_.Available()) {
				throw new System.IO.IOException("bad count " + n);
			}
			return n;
		}

		internal static void WriteBlocks(OutputStream os, byte[][] blocks)
		{
			StreamUtil.WriteInt(os, blocks.Length);
			for (int k = 0; k < blocks.Length; k++) {
				StreamUtil.Write(os, blocks[k], true);
			}
		}

		internal static byte[][] ReadBlocks(InputStream in_, byte[][] defaults)
		{
			int n = ReadCount(in_);
			byte[][] b = CloneBlocks(defaults, System.Math.Max(n, defaults.Length));
			for (int k = 0; k < n; k++) {
				b[k] = StreamUtil.Read(in_, true);
			}
			return b;
		}

		internal static byte[][] CloneBlocks(byte[][] b)
		{
			return CloneBlocks(b, b.Length);
		}

		private static byte[][] CloneBlocks(byte[][] b, int size)
		{
			byte[][] c = new byte[size][];
			for (int k = 0; k < b.Length; k++) {
				c[k] = b[k] == null ? null : (byte[])b[k].Clone();
			}
			return c;
		}
	}
}
