/*
 * Draws numbers and short strings as rows of sprite frames, one fixed-width cell per character.
 * The many Draw overloads fill in defaults and funnel into two workers. One lays out an optional
 * header, a signed long value and an optional footer; the other renders a free-form string with
 * special frames for '/', ',' and '-'. Both take the cell size from frame 0 of the chosen sprite,
 * shift the start point by the anchor bits, and draw inside a pushed scale matrix that is popped
 * before returning.
 */
using System;
using bririlin.unity.util;
using bririlin.unity.m3d4.util3d;
using main;
using bririlin.unity.ui;
using surface;
using java.lang;
namespace MyFormEditor
{
	public class NumImage
	{
		public NumImage ()
		{
		}


		public static int Draw(Graphics g,int seb,long value ,int x,int y,ResourceManager rm=null,int lineNo=-1)
		{
			// Defaults are no header or footer, padding 0, left anchor, 100% scale and cells sized
			// from the sprite.
			return Draw(g,seb,string.Empty,value,string.Empty,x,y,0,Graphics.LEFT,rm,100,-1,-1,lineNo);
		}

		public static int Draw(Graphics g,int seb,long value ,int x,int y,int padding,ResourceManager rm=null,int lineNo=-1)
		{
			return Draw(g,seb,string.Empty,value,string.Empty,x,y,padding,Graphics.LEFT,rm,100,-1,-1,lineNo);
		}

		public static int Draw(Graphics g,int seb,long value ,int x,int y,int padding,int anchor,ResourceManager rm=null,int scale=100,int w=-1,int h=-1,int lineNo=-1)
		{
			return Draw(g,seb,string.Empty,value,string.Empty,x,y,padding,anchor,rm,scale,w,h,lineNo);
		}

		public static int Draw(Graphics g,int seb,string header,long value ,string footer,int x,int y,ResourceManager rm=null,int lineNo=-1)
		{
			return Draw(g,seb,header,value,footer,x,y,0,Graphics.LEFT,rm,100,-1,-1,lineNo);
		}
		
		public static int Draw(Graphics g,int seb,string header,long value ,string footer,int x,int y,int padding,ResourceManager rm=null,int lineNo=-1)
		{
			return Draw(g,seb,header,value,footer,x,y,padding,Graphics.LEFT,rm,100,-1,-1,lineNo);
		}
		
		public static int Draw(Graphics g,int seb,string header,long value ,string footer,int x,int y,int padding,int anchor,ResourceManager rm=null,int scale=100,int w=-1,int h=-1,int lineNo=-1)
		{
			//第二引数は複数スプライトの数。ResourceManagerで定義される数と合わせるること
			if(null==rm)	rm=AppData.GetInstance().resCom_;
			// Cell width and height come from entries 4 and 5 of sprite frame 0 unless w or h is
			// given; both are then scaled by percent, so w=20 at scale 50 becomes 10.
			int[] spr=rm.seb[seb].GetSprite(0,0);
			w=w==-1?spr[4]:w;	h=h==-1?spr[5]:h;
			w=w*scale/100; h=h*scale/100;
			
			//-の対応
			bool minus=value<0;if(value<0)value*=-1;
			//digit桁を出しておく
			long digit=1;
			// Counts the digits and the matching power of ten: 345 gives digit 3 and divisor 100,
			// while 0 gives 1 and 1, so zero still draws one cell.
			long digitDivResult=1;
			long temp=value;
			while((temp/10)>0)
			{
				temp/=10;
				digitDivResult*=10;
				digit++;
			}
			
			//表示に必要なドットを算出しておく
			long length=digit+StringEx.Length(header)+StringEx.Length(footer);
			// The cell total covers header, digits, footer and any minus sign, so the anchor shift
			// spans the whole line.
			if(minus)length++;			//-の場合は+1
			float length_num=length*(w+padding);//数字分の長さ
			//アンカーに合わせて描画位置を調整
			if(0!=(anchor&Graphics.HCENTER))	//横基準	中央
			{
				// Centre shifts left by half the line width less one padding, and right by the
				// full width less one padding; 3 cells of w=10 with padding 2 give width 36, a
				// centre shift of 16 and a right shift of 34.
				x-=(int)(length_num/2-padding);	//数字分の長さ
			}
			else if(0!=(anchor&Graphics.RIGHT))	//横基準	右
			{
				x-=(int)length_num-padding;		//数字分の長さ
			}
			if(0!=(anchor&Graphics.VCENTER))	//縦基準	中央
			{
				y-=(int)(h/2);
			}
			else if(0!=(anchor&Graphics.BOTTOM))//縦基準	下
			{
				y-=(int)(h);
			}
			
			//背景の表示は外のメソッドで書く
			
			g.PushMatrix(Matrix.Scale (scale/100f,scale/100f));
			
			//ヘッダーを表示
			for (int i=0;i<StringEx.Length(header);++i)
			{
				// Header characters map to frame code-48, so '0'..'9' use frames 0..9; a space
				// draws nothing but still takes a cell.
				char msg_val=StringEx.CharAt(header,i);
				if(msg_val!=' ')
				{
					rm.seb[seb].DrawFrame(g,x,y,rm.img,msg_val-48,lineNo);
				}
				//次の座標へ
				x+=w+padding;
			}
			
			//マイナスを表示
			if(minus)
			{
				// Frame 45 is used for the minus sign when the sprite has more than 45 frames;
				// otherwise a text '-' is drawn in white one pixel down and right, then in black
				// on top.
				if(45<rm.seb[seb].GetMaxFrame())
				{
					//枠が足りているなら
					rm.seb[seb].DrawFrame(g,x,y,rm.img,45,lineNo);
				}
				else
				{
					//足りていないなら、-を指定された位置から表示
					g.SetColor(Graphics.GetColorOfRGB(255,255,255));
					g.DrawString("-",x+1,y+1);
					g.SetColor(Graphics.GetColorOfRGB(0,0,0));
					g.DrawString("-",x,y);
				}
				//次の座標へ
				x+=w+padding;
			}
			
			// Digits are taken from the most significant end: 345 draws 3 and keeps 45, then draws
			// 4 and keeps 5, then draws 5, while the divisor drops 100, 10, 1.
			temp=value;
			for(int i=0;i<digit;++i)
			{
				//画像を描画
				rm.seb[seb].DrawFrame(g,x,y,rm.img,(int)(temp/digitDivResult),lineNo);
				//次の桁を表示
				temp%=digitDivResult;
				digitDivResult/=10;
				//次の座標へ
				x+=w+padding;
			}
			
			//フッターを表示
			for (int i=0;i<StringEx.Length(footer);++i)
			{
				char msg_val=StringEx.CharAt(footer,i);
				if(msg_val!=' ')
				{
					rm.seb[seb].DrawFrame(g,x,y,rm.img,msg_val-48,lineNo);
				}
				//次の座標へ
				x+=w+padding;
			}
			g.PopMatrix();
			// Returns the number of cells, not a pixel width.
			return (int)length;
		}


		//数字配置に似ているものの、CSVを用いた任意の文章が表示できる
		//他と違って常に左揃え
		public static int Draw(Graphics g,int seb,string value ,int x,int y,int lineNo=-1)
		{
			// Uses the shared resource manager and a left-top anchor.
			return Draw(g,seb,value,x,y,0,Graphics.LEFT|Graphics.TOP,null,100,-1,-1,lineNo);
		}
		//数字配置に似ているものの、CSVを用いた任意の文章が表示できる
		//他と違って常に左揃え
		public static int Draw(Graphics g,int seb,string value ,int x,int y,int padding,int lineNo=-1)
		{
			return Draw(g,seb,value,x,y,padding,Graphics.LEFT|Graphics.TOP,null,100,-1,-1,lineNo);
		}

		public static int Draw(Graphics g,int seb,string value ,int x,int y,int padding,int anchor,ResourceManager rm=null,int scale=100,int w=-1,int h=-1,int lineNo=-1)
		{
			//第二引数は複数スプライトの数。ResourceManagerで定義される数と合わせるること
			if(null==rm)	rm=AppData.GetInstance().resCom_;
			int[] spr=rm.seb[seb].GetSprite(0,0);
			w=w==-1?spr[4]:w;	h=h==-1?spr[5]:h;
			w=w*scale/100; h=h*scale/100;
			//フレーム間隔はカンマの余白も考慮しておく
			//表示に必要なドットを算出しておく
			int length=StringEx.Length(value);
			// Commas are left out of the cell count because they are drawn without advancing x, so
			// '1,000' counts 4 cells.
			int count=value.Length-value.Replace(','.ToString(),string.Empty).Length;
			length-=count;
			// The width is cells times (w+padding) less half a padding; this pixel width is what
			// the method returns.
			int length_num=length*(w+padding)-padding/2;
			//アンカーに合わせて描画位置を調整
			if(0!=(anchor&Graphics.HCENTER))	//横基準	中央
			{
				x-=(int)(length_num/2);	//文章分の長さ
			}
			else if(0!=(anchor&Graphics.RIGHT))	//横基準	右
			{
				x-=(int)length_num;		//文章分の長さ
			}
			if(0!=(anchor&Graphics.VCENTER))	//縦基準	中央
			{
				y-=(int)(h/2);
			}
			else if(0!=(anchor&Graphics.BOTTOM))//縦基準	下
			{
				y-=(int)h;
			}
			
			//背景の表示は外のメソッドで書く
			
			g.PushMatrix(Matrix.Scale (scale/100f,scale/100f));
			
			//文章を表示
			for (int i=0;i<StringEx.Length(value);++i)
			{
				char msg_val=StringEx.CharAt(value,i);
				int xOffset=0;int yOffset=0;
				if(msg_val!=' ')
				{
					int frameNo;
					// Frame mapping: '/' is frame 10 nudged one pixel right, ',' is frame 14, '-'
					// is frame 11, lower case runs from 'a' at frame 0 upward, and anything else
					// uses code-48.
					if(msg_val=='/')
					{
						frameNo=10;
						xOffset++;
					}
					else if(msg_val==',')
					{
						frameNo=14;
						// The comma is pulled back into the cell before it and lowered by a
						// quarter cell; with w=10 and padding 0 it moves left by (10+0+2)/2 = 6.
						xOffset-=(w+padding+w/4)/2;
						yOffset+=h/4;
						//xは右半身の中央寄りに配置
						//xは(w+c)	の半分
					}
					else if(msg_val=='-')
					{
						frameNo=11;
					}
					else if(msg_val>='a')
					{
						frameNo=msg_val-'a';
					}
					else
					{
						frameNo=msg_val-48;
					}
					rm.seb[seb].DrawFrame(g,x+xOffset,y+yOffset,rm.img,frameNo,lineNo);
				}
				//次の座標へ
				if(msg_val!=',')x+=w+padding;
			}
			g.PopMatrix();
			return length_num;
		}

	}
}
