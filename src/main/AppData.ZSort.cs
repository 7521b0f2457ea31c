using System;
using bririlin.unity.ui;
using game;

namespace main
{
	/// <summary>
	/// Z-sorted draw lists of the map screens: list 0 the moving things, list 1 the statics
	/// rendered into the offscreen, list 2 what is drawn last. Each entry is {type, id, depth,
	/// seb, frame, x, y, z, layer, alpha, scale}, kept in ascending depth, then id, then
	/// insertion order. Coordinates are map coordinates; the caller's transform places them.
	/// </summary>
	public partial class AppData : SaveRecorder
	{
		private System.Collections.Generic.List<int[]>[] zsortObjects_ = {
			new System.Collections.Generic.List<int[]>(),
			new System.Collections.Generic.List<int[]>(),
			new System.Collections.Generic.List<int[]>(),
		};
		/// 使い終わった要素（毎フレームの確保を避ける）
		private System.Collections.Generic.Stack<int[]> zsortPool_ = new System.Collections.Generic.Stack<int[]>();

		public void ClearZSortObjects(int list)
		{
			foreach (int[] obj in zsortObjects_[list])
			{
				zsortPool_.Push(obj);
			}
			zsortObjects_[list].Clear();
		}

		/// <summary>
		/// Adds an entry to list. type says what it is and where seb and frame come from:
		/// 0 balloon (frame is the balloon no), 1 human (id its index in humans_), 2 that human's
		/// shadow, 3 resGame_, 4 resCom_, 5 lamp glow of chip model id / 10000, 7 resCom_ (shop
		/// staff), 8 and 9 chip model id / 10000, 11 resBuki_ (weapon shots), 12 resBattle_,
		/// 16 number in resNum_ sheet seb with value frame and anchor id, 19 character id.
		/// layer -1 draws all layers, z lifts the draw, alpha and scale are 255 and 100 for plain.
		/// </summary>
		public void InsertGameObject(int list, int type, int id, int depth, int seb, int frame, int x, int y, int z = 0, int layer = -1, int alpha = 255, int scale = 100)
		{
			int[] obj = (zsortPool_.Count > 0) ? zsortPool_.Pop() : new int[11];
			obj[0] = type;		obj[1] = id;		obj[2] = depth;
			obj[3] = seb;		obj[4] = frame;
			obj[5] = x;			obj[6] = y;			obj[7] = z;
			obj[8] = layer;		obj[9] = alpha;		obj[10] = scale;
			System.Collections.Generic.List<int[]> objs = zsortObjects_[list];
			// Binary search for the first entry that sorts after the new one, so equal keys keep
			// their insertion order.
			int lo = 0;
			int hi = objs.Count;
			while (lo < hi)
			{
				int mid = (lo + hi) / 2;
				int[] o = objs[mid];
				if (o[2] < depth || (o[2] == depth && o[1] <= id))
				{
					lo = mid + 1;
				}
				else
				{
					hi = mid;
				}
			}
			objs.Insert(lo, obj);
		}

		/// <summary>
		/// Draws the entries of list whose type bit (1 << type) is set in typeMask, back to front.
		/// </summary>
		public void DrawZSortObjects(Graphics g, int list, int typeMask)
		{
			System.Collections.Generic.List<int[]> objs = zsortObjects_[list];
			for (int i = 0; i < objs.Count; i++)
			{
				int[] obj = objs[i];
				int type = obj[0];
				if ((typeMask & (1 << type)) == 0)
				{
					continue;
				}
				int id = obj[1];
				int seb = obj[3];
				int frame = obj[4];
				int x = obj[5];
				int y = obj[6] - obj[7];
				int layer = obj[8];
				int alpha = obj[9];
				int scale = obj[10];
				if (alpha != 255)
				{
					g.SetRenderMode(1, alpha, 255 - alpha);
				}
				switch (type)
				{
				case 0:
					DrawFukidashi(g, x, y, frame);
					break;
				case 1:
					if (id >= 0 && id < humans_.Size())
					{
						humans_.ElementAt(id).DrawHumanScale(g, x, y, seb, frame, false);
					}
					break;
				case 2:
					if (id >= 0 && id < humans_.Size())
					{
						Human human = humans_.ElementAt(id);
						data.Character chara = human.GetCharacter();
						DrawShadow(g, human.characterIndex_, x, y, seb, frame, chara.height_, chara.GetScale(), null, null);
					}
					break;
				case 3:
					_drawZSortSeb(g, resGame_, seb, frame, x, y, layer, scale);
					break;
				case 4:
				case 7:
					_drawZSortSeb(g, resCom_, seb, frame, x, y, layer, scale);
					break;
				case 5:
					// Lamp light: the flagged part again, added over what is below.
					g.SetRenderMode(1, 255, 255);
					_drawZSortSeb(g, chipModels_[id / 10000].GetResourceManager(), seb, frame, x, y, layer, scale);
					g.SetRenderMode(0, 255, 0);
					break;
				case 8:
				case 9:
					_drawZSortSeb(g, chipModels_[id / 10000].GetResourceManager(), seb, frame, x, y, layer, scale);
					break;
				case 11:
					_drawZSortSeb(g, resBuki_, seb, frame, x, y, layer, scale);
					break;
				case 12:
					_drawZSortSeb(g, resBattle_, seb, frame, x, y, layer, scale);
					break;
				case 16:
					DrawNumImage(g, seb, (long)frame, x, y, 0, id);
					break;
				case 19:
					characters_[id].Draw(g, x, y, seb, frame, scale);
					break;
				}
				if (alpha != 255)
				{
					g.SetRenderMode(0, 255, 0);
				}
			}
		}

		private void _drawZSortSeb(Graphics g, ResourceManager res, int seb, int frame, int x, int y, int layer, int scale)
		{
			if (res == null || seb < 0 || seb >= res.seb.Length || res.seb[seb] == null)
			{
				return;
			}
			if (scale != 100)
			{
				DrawSebScale2(g, (float)x, (float)y, res.seb[seb], frame, layer, scale, null);
			}
			else
			{
				res.seb[seb].DrawFrame(g, x, y, res.img, frame, layer);
			}
		}
	}
}
