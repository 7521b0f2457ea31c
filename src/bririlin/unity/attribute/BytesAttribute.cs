/*
 * Field attribute carrying a byte size and a length width for arrays; any size other than 1, 2 or
 * 8 is stored as 4.
 */
using System;

namespace bririlin.unity.attribute {
	[AttributeUsage(AttributeTargets.Field)]
	public class BytesAttribute : Attribute {
		public BytesAttribute(int size, int arrayLengthBytes = 4) {
			if(size != 1 &&
				size != 2 &&
				size != 8) {
				size = 4;
			}

			this.size = size;
			this.arrayLengthBytes = arrayLengthBytes;
		}

		public int size { get; set; }
		public int arrayLengthBytes { get; set; }
	}
}
