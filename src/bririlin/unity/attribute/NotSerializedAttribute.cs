/*
 * A marker attribute with no data; it has no AttributeUsage, so it may be placed on any target.
 */
using System;

namespace bririlin.unity.attribute {
	// シリアライズさせたくないフィールドに付ける
	public class NotSerializedAttribute : Attribute {
		public NotSerializedAttribute() {
		}
	}
}
