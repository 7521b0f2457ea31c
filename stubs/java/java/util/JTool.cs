using System;

namespace java.util
{
	/// <summary>
	/// The converter's helper for Java's multi-dimensional array creation.
	/// </summary>
	public class JTool
	{
		/// <summary>
		/// new X[d0][d1]...: MakeArray&lt;int[][]&gt;(3, 11) gives 3 arrays of 11 ints, every level
		/// allocated; a 0 length gives empty arrays.
		/// </summary>
		public static T MakeArray<T>(params int[] dims)
		{
			return (T)(object)MakeArray(typeof(T), dims, 0);
		}

		private static Array MakeArray(Type type, int[] dims, int depth)
		{
			Type element = type.GetElementType();
			Array array = Array.CreateInstance(element, dims[depth]);
			if (depth + 1 < dims.Length && element.IsArray)
			{
				for (int i = 0; i < array.Length; i++)
				{
					array.SetValue(MakeArray(element, dims, depth + 1), i);
				}
			}
			return array;
		}
	}
}
