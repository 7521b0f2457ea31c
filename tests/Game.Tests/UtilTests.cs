using System.IO;
using System.IO.Compression;
using System.Text;
using bririlin.unity.graph;
using bririlin.unity.util;
using Xunit;

namespace Game.Tests
{
	[Collection("InProcess")]
	public class UtilTests
	{
		[Fact]
		public void SplitKeepsEveryTableField()
		{
			// A table row with an empty column and an empty last column keeps its field count.
			Assert.Equal(new[] { "12", "草", "", "3#4", "" }, StringUtil.Split("12\t草\t\t3#4\t", "\t"));
			Assert.Equal(new[] { "3", "4" }, StringUtil.Split("3#4", "#"));
			Assert.Equal(new[] { "" }, StringUtil.Split("", ","));
			// The event form "id&text", split as SubForm.MakeEvent does.
			Assert.Equal(new[] { "3", "text" }, StringUtil.Split("3&text", "&", false, false, false));
		}

		[Fact]
		public void ReplaceFillsNumberedFields()
		{
			Assert.Equal("Lv5以上のモンスター退治 2体", StringUtil.Replace("Lv<0>以上のモンスター退治 <1>体", "5\t2"));
			Assert.Equal("<co=25,85,255>7</co>個", StringUtil.Replace("<co=25,85,255><0></co>個", "7"));
			// A field holding a placeholder is not filled again; a missing field leaves its mark.
			Assert.Equal("a<1> b <2>", StringUtil.Replace("<0> b <2>", "a<1>\tx"));
			Assert.Equal("x<0>", StringUtil.Replace("x<0>", null));
			Assert.Equal("Hi, Ann", StringUtil.Replace("Hi, <name>", "<name>", "Ann"));
			Assert.Equal("ver1.09", "ver1." + StringUtil.FormatString("9", 2, '0'));
			Assert.Equal("<co=255,0,0>x</co>", Language.LT("<co=255,0,0>x</co>", string.Empty));
		}

		[Fact]
		public void LoadStringArrayReadsRowsOfAJarEntry()
		{
			MemoryStream ms = new MemoryStream();
			using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true)) {
				using (Stream s = zip.CreateEntry("items.txt").Open()) {
					byte[] text = Encoding.UTF8.GetBytes("\uFEFF0\t薬草\t1\r\n\r\n1\t毒消し\t\r\n");
					s.Write(text, 0, text.Length);
				}
			}
			JarInflater jar = new JarInflater(ms.ToArray());
			Assert.Equal(new[] { "0\t薬草\t1", "1\t毒消し\t" }, StringUtil.LoadStringArray(jar, "items.txt"));
			Assert.Equal(-1, jar.GetSize("none.txt"));
			Assert.ThrowsAny<IOException>(() => StringUtil.LoadStringArray(jar, "none.txt"));
			jar.Close();
		}

		[Fact]
		public void EasingEndsMiddleAndCurves()
		{
			Assert.Equal(0, Graph.Easing(0, 255, 10, 0, 0));
			Assert.Equal(255, Graph.Easing(0, 255, 10, 10, 0));
			// Outside the frame range the ends hold (SubFormEx counts past its 3 closing frames).
			Assert.Equal(0, Graph.Easing(255, 0, 3, 4, 80));
			Assert.Equal(10, Graph.Easing(10, 0, 10, -2));
			Assert.Equal(5, Graph.Easing(0, 10, 10, 5, 0));
			// Whole numbers truncate towards the start: rank 1 stays 1 low in the level range.
			Assert.Equal(1, Graph.Easing(1, 6, 99, 5, 0));
			Assert.Equal(8, Graph.Easing(10, 0, 4, 1, 0));
			// Easing out runs ahead of the line, easing in behind it.
			Assert.True(Graph.Easing(0, 100, 10, 5, 80) > 50);
			Assert.True(Graph.Easing(0, 100, 10, 5, -50) < 50);
			Assert.Equal(75, Graph.Easing(0, 100, 10, 5, 100));
			// The float form lands exactly on the end at the last frame (Human's eased move).
			Assert.Equal(100f, Graph.Easing(0f, 100f, 10f, 10f, 0f));
			Assert.Equal(25f, Graph.Easing(0f, 100f, 4f, 1f, 0f));
		}
	}
}
