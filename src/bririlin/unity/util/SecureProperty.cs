/*
 * Keeps a save record as protected int, long and string slots plus raw byte blocks, and reads and
 * writes the byte layout through Property's helpers. The constructor sets the header and the
 * default slots. Load replaces them from bytes, and Write serializes the current values in the
 * same order: header, ints, longs, strings, blocks.
 */
using java.io;

namespace bririlin.unity.util
{
	/// <summary>
	/// The game save's record: the same layout and bytes as Property (see there), with the
	/// slots held as SecureInt, SecureLong and SecureString. Made from AppData.defSaveP_/I_/L_/
	/// S_/B_. A short or corrupt record throws on Load and leaves the object as it was.
	/// </summary>
	public class SecureProperty
	{
		public SecureInt[] ints;
		public SecureLong[] lngs;
		public SecureString[] strs;
		public byte[][] bins;
		/// <summary>
		/// Header values checked by Property.ReadHead on every Load and written by Write. The
		/// constructor clones the array, so later changes to the caller's array do not reach it.
		/// </summary>
		private int[] head_;

		public SecureProperty(int[] p, int[] i, long[] l, string[] s, byte[][] b)
		{
			head_ = (int[])p.Clone();
			ints = new SecureInt[i.Length];
			for (int k = 0; k < i.Length; k++) {
				ints[k] = new SecureInt(i[k]);
			}
			lngs = new SecureLong[l.Length];
			for (int k = 0; k < l.Length; k++) {
				lngs[k] = new SecureLong(l[k]);
			}
			strs = new SecureString[s.Length];
			for (int k = 0; k < s.Length; k++) {
				// Relies on an implicit conversion from string to SecureString.
				strs[k] = s[k];
			}
			bins = Property.CloneBlocks(b);
		}

		public void Load(byte[] data)
		{
			ByteArrayInputStream in_ = new ByteArrayInputStream(data);
			try {
				Property.ReadHead(in_, head_);
				int n = Property.ReadCount(in_);
				// Arrays never shrink. Slots past the stored count keep their current values, so 3
				// stored ints against 5 defaults keep defaults 3 and 4.
				SecureInt[] i = new SecureInt[System.Math.Max(n, ints.Length)];
				System.Array.Copy(ints, i, ints.Length);
				for (int k = 0; k < n; k++) {
					i[k] = new SecureInt(StreamUtil.ReadInt(in_));
				}
				n = Property.ReadCount(in_);
				SecureLong[] l = new SecureLong[System.Math.Max(n, lngs.Length)];
				System.Array.Copy(lngs, l, lngs.Length);
				for (int k = 0; k < n; k++) {
					l[k] = new SecureLong(StreamUtil.ReadLong(in_));
				}
				n = Property.ReadCount(in_);
				SecureString[] s = new SecureString[System.Math.Max(n, strs.Length)];
				System.Array.Copy(strs, s, strs.Length);
				for (int k = 0; k < n; k++) {
					s[k] = StreamUtil.ReadString(in_);
				}
				byte[][] b = Property.ReadBlocks(in_, bins);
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
			Property.WriteHead(os, head_);
			StreamUtil.WriteInt(os, ints.Length);
			for (int k = 0; k < ints.Length; k++) {
				StreamUtil.WriteInt(os, ints[k].Get());
			}
			StreamUtil.WriteInt(os, lngs.Length);
			for (int k = 0; k < lngs.Length; k++) {
				StreamUtil.WriteLong(os, lngs[k].Get());
			}
			StreamUtil.WriteInt(os, strs.Length);
			for (int k = 0; k < strs.Length; k++) {
				StreamUtil.WriteString(os, SecureString.ToString(strs[k]));
			}
			Property.WriteBlocks(os, bins);
			byte[] data = os.ToByteArray();
			os.Close();
			return data;
		}
	}
}
