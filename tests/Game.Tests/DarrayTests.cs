/*
 * Checks that Darray's Add, Insert, Remove and RemoveAt keep the elements in order, using Text to
 * join them for comparison.
 */
using bririlin.unity.collections.generic;
using Xunit;

namespace Game.Tests
{
	[Collection("InProcess")]
	public class DarrayTests
	{
		private static string Text(Darray<string> d)
		{
			string s = string.Empty;
			for (int i = 0; i < d.Count; i++)
			{
				s += d[i];
			}
			return s;
		}

		[Fact]
		public void InsertAndRemoveKeepOrder()
		{
			Darray<string> d = new Darray<string>();
			d.Add("a");
			d.Add("c");
			d.Add("d");
			d.Insert(1, "b");
			// Index 4 equals Count at this point, so this Insert appends.
			d.Insert(4, "e");
			d.Insert(0, "_");
			Assert.Equal("_abcde", Text(d));

			Assert.True(d.Remove("c"));
			d.RemoveAt(0);
			// After "c" and "_" are removed the list is a, b, d, e, so index 3 is "e".
			d.RemoveAt(3);
			Assert.False(d.Remove("x"));
			Assert.Equal("abd", Text(d));
			Assert.Equal(1, d.IndexOf("b"));
			d.Add("f");
			Assert.Equal("abdf", Text(d));
		}
	}
}
