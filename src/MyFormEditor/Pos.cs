/*
 * Plain x/y coordinate. SaveOrLoad passes both fields by ref, x then y, so saved and loaded data
 * must keep that order. Because Pos is a struct, calling it on a copy changes only the copy.
 */
using System;

/// <summary>
/// 座標指定構造体
/// </summary>
namespace MyFormEditor
{
	public struct Pos
	{
		public int x;
		public int y;

		public Pos(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

        public void SaveOrLoad(IDisposable stream)
        {
            MyFormEditor.SaveOrLoad.Set(stream, ref x);
            MyFormEditor.SaveOrLoad.Set(stream, ref y);
        }
    }
}
