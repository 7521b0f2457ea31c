using System;
using java.util;
using bririlin.unity.ui;
using data;

namespace main
{
	/// <summary>
	/// Drawing of characters (assembled from body parts), their shadows and effects, and of
	/// chip models and cell markers on the 24 px map grid.
	/// </summary>
	public partial class AppData : SaveRecorder
	{
		/// <summary>
		/// Body sheets of a character: resBody_enemy_ for characters drawn from one enemy image
		/// (enemyImgId_ not -1), resBody_ for the assembled ones.
		/// </summary>
		public ResourceManager GetBodyResource(int characterIndex)
		{
			if (characters_ != null && characterIndex >= 0 && characterIndex < characters_.Length
				&& characters_[characterIndex] != null && characters_[characterIndex].enemyImgId_ != -1)
			{
				return resBody_enemy_;
			}
			return resBody_;
		}

		public void DrawCharacter(Graphics g, int characterIndex, float x, float y, int seb, int frame, int height,
			BodyData body, HeadData head, HairData hair, BoushiData boushi, ShippoData shippo,
			EquipData buki, EquipData tate, int visitAnime = -1)
		{
			DrawCharacter(g, characterIndex, x, y, seb, frame, height, body, head, hair, boushi, shippo, buki, tate, visitAnime, 100, true, null, null);
		}

		public void DrawCharacter(Graphics g, int characterIndex, float x, float y, int seb, int frame, int height,
			BodyData body, HeadData head, HairData hair, BoushiData boushi, ShippoData shippo,
			EquipData buki, EquipData tate, int scale, bool shadow, int[] clip_area = null)
		{
			DrawCharacter(g, characterIndex, x, y, seb, frame, height, body, head, hair, boushi, shippo, buki, tate, -1, scale, shadow, null, clip_area);
		}

		/// <summary>
		/// Draws frame of body seb of the character at its feet x, y, scale percent. Each sprite
		/// row's image slot [1] names the part that fills it: 0 body, 1 hand (both from the body
		/// sheet's images imgIdBody_ / imgIdHand_), 2 head, 3 hair, 4 hat, 5 tail, 6 weapon,
		/// 7 shield, each from its own manager at the part's imgId_; a missing part leaves its
		/// layer empty, and slots from 8 on are the body sheet's own images. Head, hair and hat
		/// are lifted by height. Enemy characters draw every layer from their one image.
		/// visitAnime (not -1) shows item icon visitAnime (resCom_ sheet 177) over the head,
		/// which the last sprite of the frame marks.
		/// </summary>
		public void DrawCharacter(Graphics g, int characterIndex, float x, float y, int seb, int frame, int height,
			BodyData body, HeadData head, HairData hair, BoushiData boushi, ShippoData shippo,
			EquipData buki, EquipData tate, int visitAnime, int scale, bool shadow, Vector<Matrix> matrix = null, int[] clip_area = null)
		{
			ResourceManager res = GetBodyResource(characterIndex);
			if (res == null || seb < 0 || seb >= res.seb.Length || res.seb[seb] == null)
			{
				return;
			}
			Seb sebBody = res.seb[seb];
			int maxFrame = sebBody.GetMaxFrame();
			if (maxFrame <= 0)
			{
				return;
			}
			frame = (frame % maxFrame + maxFrame) % maxFrame;
			int pushed = _pushMatrix(g, matrix);
			if (clip_area != null)
			{
				g.ClipRect(clip_area[0], clip_area[1], clip_area[2], clip_area[3], true);
			}
			if (shadow)
			{
				DrawShadow(g, characterIndex, x, y, seb, frame, height, scale, null, null);
			}
			Image enemyImg = null;
			bool enemy = res == resBody_enemy_ && res != resBody_;
			if (enemy)
			{
				enemyImg = _image(res, characters_[characterIndex].enemyImgId_);
			}
			float lift = height * scale / 100f;
			int[][] sprites = sebBody.GetSprites(frame);
			for (int i = 0; i < sprites.Length; i++)
			{
				int[] sp = sprites[i];
				if (sp[1] < 0)
				{
					continue;
				}
				if (enemy)
				{
					_drawSprite(g, enemyImg, x, y, sp, scale);
					continue;
				}
				Image img = null;
				float dy = 0f;
				switch (sp[1])
				{
				case 0:
					img = (body != null) ? _image(res, body.imgIdBody_) : null;
					break;
				case 1:
					img = (body != null) ? _image(res, body.imgIdHand_) : null;
					break;
				case 2:
					img = (head != null) ? _image(resHead_, head.imgId_) : null;
					dy = lift;
					break;
				case 3:
					img = (hair != null) ? _image(resHair_, hair.imgId_) : null;
					dy = lift;
					break;
				case 4:
					img = (boushi != null) ? _image(resBoushi_, boushi.imgId_) : null;
					dy = lift;
					break;
				case 5:
					img = (shippo != null) ? _image(resShippo_, shippo.imgId_) : null;
					break;
				case 6:
					img = (buki != null) ? _image(resBuki_, buki.imgId_) : null;
					break;
				case 7:
					img = (tate != null) ? _image(resTate_, tate.imgId_) : null;
					break;
				default:
					img = _image(res, sp[1]);
					break;
				}
				_drawSprite(g, img, x, y - dy, sp, scale);
			}
			if (visitAnime != -1 && resCom_ != null && sprites.Length > 0)
			{
				int[] headSp = sprites[sprites.Length - 1];
				resCom_.seb[177].DrawFrame(g, x + headSp[6] * scale / 100f, y + headSp[7] * scale / 100f - lift - 8, resCom_.img, visitAnime, -1);
			}
			if (clip_area != null)
			{
				g.PopClip();
			}
			_popMatrix(g, pushed);
		}

		/// <summary>
		/// Shadow under a character's feet: frame GetShadowFrame() of resCom_ sheet 214 at scale
		/// percent.
		/// </summary>
		public void DrawShadow(Graphics g, int characterIndex, float x, float y, int seb, int frame, int height, int scale, Vector<Matrix> matrix = null, int[] clip_area = null)
		{
			if (resCom_ == null)
			{
				return;
			}
			int shadowFrame = 0;
			if (characters_ != null && characterIndex >= 0 && characterIndex < characters_.Length && characters_[characterIndex] != null)
			{
				shadowFrame = characters_[characterIndex].GetShadowFrame();
			}
			Seb sebShadow = resCom_.seb[214];
			DrawSebScale2(g, x, y, sebShadow, shadowFrame % sebShadow.GetMaxFrame(), scale, matrix, clip_area, null);
		}

		/// <summary>
		/// Spell effect effectId (resBattle_) around a character: layer 0 behind it with the
		/// EFFECT1 blend, the other layers with the EFFECT2 blend, looping on frame.
		/// </summary>
		public void DrawCharacterEffect00(Graphics g, int characterIndex, float x, float y, int seb, int frame, int height, int scale, int effectId, Vector<Matrix> matrix = null, int[] clip_area = null)
		{
			if (resBattle_ == null || effectId < 0 || effectId >= resBattle_.seb.Length || resBattle_.seb[effectId] == null)
			{
				return;
			}
			Seb sebEffect = resBattle_.seb[effectId];
			int effectFrame = frame % sebEffect.GetMaxFrame();
			int pushed = _pushMatrix(g, matrix);
			if (clip_area != null)
			{
				g.ClipRect(clip_area[0], clip_area[1], clip_area[2], clip_area[3], true);
			}
			g.SetRenderMode(1, EFFECT1_ALPHA_SRC, EFFECT1_ALPHA_DST);
			DrawSebScale2(g, x, y, sebEffect, effectFrame, 0, scale, null);
			g.SetRenderMode(1, EFFECT2_ALPHA_SRC, EFFECT2_ALPHA_DST);
			for (int i = 1; i < sebEffect.GetLayersNum(); i++)
			{
				DrawSebScale2(g, x, y, sebEffect, effectFrame, i, scale, null);
			}
			g.SetRenderMode(0, 255, 0);
			if (clip_area != null)
			{
				g.PopClip();
			}
			_popMatrix(g, pushed);
		}

		//--------------------
		// チップ
		//--------------------

		public void DrawChipModel(Graphics g, ChipModel model, int x, int y)
		{
			DrawChipModel(g, model, x, y, false, model.frame_, -1, 0, false, 100);
		}

		public void DrawChipModel(Graphics g, ChipModel model, int x, int y, int frame, int scale, bool structure)
		{
			DrawChipModel(g, model, x, y, false, frame, -1, 0, structure, 100);
		}

		public void DrawChipModel(Graphics g, ChipModel model, int x, int y, bool reverse, int frame, int layer, int height, bool structure)
		{
			DrawChipModel(g, model, x, y, reverse, frame, layer, height, structure, 100);
		}

		/// <summary>
		/// Draws model with x, y at its anchor (bottom-right) cell, lifted by height, scale
		/// percent. structure draws every part of a multi-cell model in its cell; otherwise only
		/// the model's own seb. reverse mirrors it about x; layer -1 draws all layers.
		/// </summary>
		private void DrawChipModel(Graphics g, ChipModel model, int x, int y, bool reverse, int frame, int layer, int height, bool structure, int scale)
		{
			if (model == null)
			{
				return;
			}
			y -= height * scale / 100;
			int[][] st = model.structure_;
			if (!structure || st == null || st.Length * st[0].Length <= 1)
			{
				_drawChipSeb(g, model, x, y, reverse, frame, layer, scale);
				return;
			}
			int cell = 24 * scale / 100;
			for (int sy = 0; sy < st.Length; sy++)
			{
				for (int sx = 0; sx < st[sy].Length; sx++)
				{
					if (st[sy][sx] == -1)
					{
						continue;
					}
					int dx = (st[sy].Length - 1 - sx) * cell;
					_drawChipSeb(g, chipModels_[st[sy][sx]], reverse ? x + dx : x - dx, y - (st.Length - 1 - sy) * cell, reverse, frame, layer, scale);
				}
			}
		}

		private void _drawChipSeb(Graphics g, ChipModel model, int x, int y, bool reverse, int frame, int layer, int scale)
		{
			ResourceManager res = model.GetResourceManager();
			if (res == null || model.seb_ < 0 || res.seb[model.seb_] == null)
			{
				return;
			}
			Seb seb = res.seb[model.seb_];
			frame = frame % seb.GetMaxFrame();
			if (!reverse)
			{
				DrawSebScale2(g, (float)x, (float)y, seb, frame, layer, scale, null);
				return;
			}
			int[][] sprites = seb.GetSprites(frame);
			for (int i = 0; i < sprites.Length; i++)
			{
				int[] sp = sprites[i];
				if ((layer != -1 && i != layer) || sp[1] < 0)
				{
					continue;
				}
				Image img = _image(res, sp[1]);
				if (img == null)
				{
					continue;
				}
				// Mirrored like DrawSebReverse: the offset and the width are taken off x.
				g.SetFlipMode(1);
				g.DrawScaledImage(img, x - (sp[6] + sp[4]) * scale / 100f, y + sp[7] * scale / 100f, sp[4] * scale / 100f, sp[5] * scale / 100f, sp[2], sp[3], sp[4], sp[5]);
				g.SetFlipMode(0);
			}
		}

		/// <summary>
		/// Marks every cell model covers, anchored at the bottom-right cell x, y, with frame of
		/// resGame_ sheet seb (6 buildable, 7 not).
		/// </summary>
		public void DrawChipRange(Graphics g, ChipModel model, int x, int y, int frame, int seb)
		{
			for (int yi = 0; yi < model.GetHeightNum(); yi++)
			{
				for (int xi = 0; xi < model.GetWidthNum(); xi++)
				{
					DrawChipRange(g, x - xi * 24, y - yi * 24, frame, seb);
				}
			}
		}

		/// 1マス分
		public void DrawChipRange(Graphics g, int x, int y, int frame, int seb)
		{
			Seb mark = resGame_.seb[seb];
			mark.DrawFrame(g, x, y, resGame_.img, frame % mark.GetMaxFrame(), -1);
		}

		/// <summary>
		/// Selection cursor frame of res sheet seb on each of widthNum by heightNum cells up and
		/// left of x, y; destruct tints it red.
		/// </summary>
		public void DrawSelectChipSeb(Graphics g, int x, int y, ResourceManager res, int seb, int frame, int widthNum, int heightNum, bool destruct)
		{
			Seb cursor = res.seb[seb];
			frame = frame % cursor.GetMaxFrame();
			if (destruct)
			{
				g.PushBlendMode(1, 0xFF, 0x00, 0x00, 0x80);
			}
			for (int yi = 0; yi < heightNum; yi++)
			{
				for (int xi = 0; xi < widthNum; xi++)
				{
					cursor.DrawFrame(g, x - xi * 24, y - yi * 24, res.img, frame, -1);
				}
			}
			if (destruct)
			{
				g.PopBlendMode();
			}
		}
	}
}
