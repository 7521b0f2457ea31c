/*
 * Draws a Seb frame through the ResourceManager, optionally with imgId put on one layer. Layer -1
 * uses a single DrawSebImg call. Otherwise each layer is drawn separately, with imgId on the
 * chosen layer and -1 on the rest, so an index out of range draws every layer with -1.
 */
using bririlin.unity.ui;    //Image

namespace MyFormEditor
{
	/// <summary>
	/// 機能: レイヤー番号を指定したDrawSebImg
	/// 注意: 基本的にこれは使わない方がいいです...クソ重い可能性が...
	/// </summary>
	static class SebImage
	{
		public static void Draw(ResourceManager source,Graphics g, int baseX, int baseY,
			int sebId, int frame,int imgId,int layer=-1,
			int scale = 100, int anchor = 17, int flipMode = 0)
		{
			//まずレイヤー指定がなかったら無視します
			if (layer == -1)
			{
				source.DrawSebImg(g,baseX,baseY,sebId,frame,imgId,layer,scale,anchor,flipMode);
			}
			else
			{
				//それ以外は面倒くさい処理
				//layer指定されていたら指定しているレイヤーにimgIdを重ねます
				for(int i=0;i<source.seb[sebId].GetLayersNum();i++)
				{
					source.DrawSebImg(g, baseX, baseY, sebId, frame, (i == layer) ? imgId : -1, i,
						scale, anchor, flipMode);
				}
			}
		}
	} ///class
} ///namespace
