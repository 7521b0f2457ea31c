/*
 * Pure helpers for 2D overlap tests, frame-based interpolation from a start value to an end value,
 * centred drawing offsets and filled polygon circles. The Rect and size-based overlap overloads
 * all funnel into one integer test. Each easing family takes a frame count and a current counter.
 * It returns the exact end value once the counter reaches its limit, and otherwise maps
 * counter/maxFrame onto a curve. The centring helpers and the circle drawer act directly on the
 * Graphics passed in.
 */
using System;
using bririlin.unity.util;
using bririlin.unity.m3d4.util3d;
using main;
using bririlin.unity.ui;
using surface;
using ext.util;
namespace MyFormEditor
{
	public class MyMath
	{
		/// <summary>
		/// Axis-aligned overlap with strict comparisons, so rectangles that only share an edge do
		/// not hit: x1=0, width1=10 against x2=10 fails because 0+10&gt;10 is false.
		/// </summary>
		public static bool IsHit(int x1, int y1, int width1, int height1, int x2, int y2, int width2, int height2)
		{
			if((x1<x2+width2 && x1+width1>x2 && y1<y2+height2 && y1+height1>y2)==false) 
			{
				return false;
			}
			return true;
		}

		public static bool IsHit(Rect rect1,int x2,int y2,int width2,int height2)
		{
			return IsHit(rect1,new Rect(x2,y2,width2,height2));
		}
		public static bool IsHit(Rect rect1,Rect rect2)
		{
			// Each float field is truncated toward zero before the integer test, so a Rect at
			// x=9.9 is tested at x=9.
			return IsHit((int)rect1.x,(int)rect1.y,(int)rect1.width,(int)rect1.height,(int)rect2.x,(int)rect2.y,(int)rect2.width,(int)rect2.height);
		}

		/// <summary>
		/// One-axis form of the same strict interval test.
		/// </summary>
		public static bool IsHit(int value1,int size1,int value2,int size2)
		{
			if(value1<value2+size2 && value1+size1>value2) 
			{
				return true;
			}
			return false;
		}

		public static int[] SetOffsetPosCenter(Graphics g,int object_w,int object_h)
		{
			// Defaults are no vertical offset and the full game height as the area to centre in.
			return SetOffsetPosCenter(g,object_w,object_h,0,GameView.GetInstance().GetGameHeight());
		}
		public static int[] SetOffsetPosCenter(Graphics g,int object_w,int object_h,int offSet_y)
		{
			return SetOffsetPosCenter(g,object_w,object_h,offSet_y,GameView.GetInstance().GetGameHeight());
		}
		public static int[] SetOffsetPosCenter(Graphics g,int object_w,int object_h,int offSet_y,int drawArea_h)
		{
			// The position is centred horizontally over the full game width; it is applied as the
			// drawing offset and also returned as {x, y}.
			int[] pos=Lib.GetAnchorPos(object_w,object_h,0,offSet_y,GameView.GetInstance().GetGameWidth(),drawArea_h,Graphics.HCENTER);
			Lib.SetOffsetPos(g,pos[0],pos[1]);
			return pos;
		}

		/// <summary>
		/// Sine ease-out, sin(π/2·counter/maxFrame), which moves fast and then slows; from 0 to 100
		/// over 10 frames, counter 5 gives sin(π/4)≈0.707, so 70.
		/// </summary>
		public static int GetPosByCosMaxToMinSpeed(int maxFrame,int counter,float startPos,float endPos)
		{
			float Diff=(endPos-startPos);
			//フレームカウンターが、MAX_FRAMEを超えていたら、目的値を返す

			if(maxFrame<=(counter+1))
			{
				// The end value is returned from counter maxFrame-1 onward, one frame before the
				// curve itself would reach 1.
				return (int)(Diff+startPos);
			}

			//最初が０で最後が１の位置を探す
			int pos= (int)(System.Math.Sin(System.Math.PI/2/maxFrame*counter)*Diff+startPos);
			return pos;
		}
		public static Vector3D GetPosByCos(int maxFrame,int counter,Vector3D startPos,Vector3D endPos)
		{
			Vector3D pos=new Vector3D();
			// Each axis goes through the scalar easing with the same counter, so all components
			// arrive together.
			pos.x_=GetPosByCos(maxFrame,counter,startPos.x_,endPos.x_);
			pos.y_=GetPosByCos(maxFrame,counter,startPos.y_,endPos.y_);
			pos.z_=GetPosByCos(maxFrame,counter,startPos.z_,endPos.z_);
			return pos;
		}

		public static Pos GetPosByCos(int maxFrame,int counter,Pos startPos,Pos endPos)
		{
			Pos pos=new Pos();
			pos.x=GetPosByCos(maxFrame,counter,startPos.x,endPos.x);
			pos.y=GetPosByCos(maxFrame,counter,startPos.y,endPos.y);
			return pos;
		}

		public static long GetPosByCos(int maxFrame,int counter,long startPos,long endPos)
		{
			long diff=(endPos-startPos);
			//フレームカウンターが、MAX_FRAMEを超えていたら、目的値を返す

			if(maxFrame<=(counter+1))
			{
				return (diff+startPos);
			}

			// Uses the curve 3t²−2t³, which is slow at both ends; with maxFrame 10 and counter 2,
			// t=0.2 gives 0.104, so 0→100 yields 10, and counter 5 gives exactly the midpoint.
			float norm=(float)counter/maxFrame;
			long pos=(long)(-2f*diff*System.Math.Pow(norm,3)+3f*diff*System.Math.Pow(norm,2)+startPos);
			return pos;
		}
		public static int GetPosByCos(int maxFrame,int counter,int startPos,int endPos)
		{
			int diff=(endPos-startPos);
			//フレームカウンターが、MAX_FRAMEを超えていたら、目的値を返す

			if(maxFrame<=(counter+1))
			{
				return (diff+startPos);
			}

			float norm=(float)counter/maxFrame;
			// Same curve as the long overload; the int cast truncates, so 10.4 becomes 10.
			int pos=(int)(-2f*diff*System.Math.Pow(norm,3)+3f*diff*System.Math.Pow(norm,2)+startPos);
			return pos;
		}
		public static float GetPosByCos(int maxFrame,int counter,float startPos,float endPos)
		{
			float diff=(endPos-startPos);
			//フレームカウンターが、MAX_FRAMEを超えていたら、目的値を返す

			if(maxFrame<=(counter+1))
			{
				return (diff+startPos);
			}

			float norm=(float)counter/maxFrame;
			float pos=(float)(-2f*diff*System.Math.Pow(norm,3)+3f*diff*System.Math.Pow(norm,2)+startPos);
			return pos;
		}

		public static int GetPosConstant(int maxFrame,int counter,int startPos,int endPos)
		{
			int diff=(endPos-startPos);
			//フレームカウンターが、MAX_FRAMEを超えていたら、目的値を返す
			if(maxFrame<=(counter))
			{
				return (diff+startPos);
			}
						
			// Linear with integer division and no early finish, so it reaches the end only at
			// counter == maxFrame; from 0 to 100 over 3 frames, counter 1 gives 100*1/3 = 33.
			return diff*counter/maxFrame+startPos;
		}

		public static float GetPosConstant(int maxFrame,int counter,float startPos,float endPos)
		{
			float diff=(endPos-startPos);
			//フレームカウンターが、MAX_FRAMEを超えていたら、目的値を返す
			if(maxFrame<=(counter))
			{
				return (float)(diff+startPos);
			}
			
			return (float)diff*counter/maxFrame+startPos;
		}

		public static int GetPosConstSpeed(int maxFrame,int counter,int startPos,int endPos)
		{
			//フレームカウンターが、MAX_FRAMEを超えていたら、目的値を返す
			if(maxFrame<=(counter+1))
			{
				// Unlike GetPosConstant, this snaps to endPos at counter maxFrame-1: with maxFrame
				// 4, counters 0..2 give 0, 25 and 50 for 0→100, then 100.
				return (int)(endPos);
			}
			
			return (int)((float)(endPos-startPos)/maxFrame*counter+startPos);
		}

		public static float GetPosConstSpeed(int maxFrame,int counter,float startPos,float endPos)
		{
			//フレームカウンターが、MAX_FRAMEを超えていたら、目的値を返す
			if(maxFrame<=(counter+1))
			{
				return (float)(endPos);
			}
			return (float)(endPos-startPos)/maxFrame*counter+startPos;
		}

		public static void DrawCircle(Graphics g,int centerX,int centerY,int redius, int vertexNum)
		{
			//多角形のポリゴン。これがある分綺麗な丸に近づく
			double angle=System.Math.PI*2/vertexNum;
			
			// Each step fills one fan slice between the centre, vertex i and vertex i-1; at i=0
			// the previous angle is -angle, which lands on the last vertex, so the fan closes.
			// vertexNum 6 gives a hexagon, and larger counts look rounder.
			for(float i=0;i<vertexNum;i++)
			{
				//中心から見た座標を算出
				float sx=(float)(System.Math.Sin(angle*i)*redius)+centerX;
				float sy=(float)(System.Math.Cos(angle*i)*redius)+centerY;
				
				//一つ前に算出された座標を算出
				float nx=(float)(System.Math.Sin(angle*(i-1))*redius)+centerX;
				float ny=(float)(System.Math.Cos(angle*(i-1))*redius)+centerY;
				
				//中心座標、前回算出された座標を結んで、三角形を作る
				g.FillTriangle(sx,sy,nx,ny,centerX,centerY);			}
		}



	}
}
