/*
 * Tests an enum value against candidates with object.Equals, so equal numbers from different enum
 * types don't match.
 */
using System;

#pragma warning disable 0660, 0661

public static class EnumExtension {
	/// <summary>
	/// 指定の値と列挙型の値のいずれかが一致しているかを検査する
	/// </summary>
	/// <param name="values">指定の値配列</param>
	public static bool IsAny(this Enum source, params Enum[] values) {
		for(int i = 0; i < values.Length; i++) {
			if(object.Equals(values[i], source) == true) {
				return true;
			}
		}

		return false;
	}
}
