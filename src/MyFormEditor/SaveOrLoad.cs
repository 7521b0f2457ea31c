/*
 * Serialises program state through one Set call per value that works in both directions. If the
 * stream is a java.io.InputStream, the value is read and then stored through ref or returned.
 * Otherwise the stream is cast to java.io.OutputStream and the value is written. Saving and
 * loading run the same sequence of Set calls, so the order of calls must match between writer and
 * reader. Primitives, strings, Vector3D, arrays, int lists and int-valued dictionaries are stored
 * in full, with a count prefix where needed; generic lists and Vectors store only their count, and
 * enums travel as their int value.
 */
using System;
using System.Collections.Generic;
using bririlin.unity.util;
using bririlin.unity.m3d4.util3d;
using main;
using bririlin.unity.ui;
using surface;
namespace MyFormEditor
{
	/// <summary>
	/// Holds no state; every member is a static Set overload chosen by the argument type.
	/// </summary>
	internal class SaveOrLoad
	{
		//
		// 列挙型は、Set<T> where T  : struct で、ジェネリックメソッドの方にまわすこと
		//

		public SaveOrLoad ()
		{
		
		}

		/// <summary>
		/// Only the element count is stored: loading clears the existing list, so it must not be
		/// null, and refills it with that many new T() instances; saving writes 0 for a null list.
		/// </summary>
		public static void Set<T>(System.IDisposable stream, ref List<T> list) where T  : new()
		{
		if(stream is java.io.InputStream)
		{
			list.Clear();
			int size=StreamUtil.ReadInt((java.io.InputStream)stream);
			for(int i=0;i<size;i++)
			{
				T temp=new T();
				list.Add(temp);
			}
		}
		else
		{
			int num=0;	if(null!=list)	num=list.Count;	StreamUtil.WriteInt((java.io.OutputStream)stream,num);			
		}
		}

		/// <summary>
		/// Stores the count followed by each int; a null list writes count 0 and no elements, and
		/// reading clears and refills the list passed in.
		/// </summary>
		public static void Set(System.IDisposable stream, ref List<int> list)	//listに何も渡されていない場合があるのでリファレンスに
		{
		if(stream is java.io.InputStream)
		{
			list.Clear();
			int size=StreamUtil.ReadInt((java.io.InputStream)stream);
			for(int i=0;i<size;i++)
			{
				list.Add(StreamUtil.ReadInt((java.io.InputStream)stream));
			}
		}
		else
		{
			int num=0;	if(null!=list)		num=list.Count;
			StreamUtil.WriteInt((java.io.OutputStream)stream,num);
			if(null!=list)
			{
				foreach(int obj in list)
				{
					StreamUtil.WriteInt((java.io.OutputStream)stream,obj);
				}
			}
		}
		}

		/// <summary>
		/// Same count-only scheme as the generic List overload, applied to java.util.Vector.
		/// </summary>
		public static void Set<T>(System.IDisposable stream, ref java.util.Vector<T> list) where T  :new()
		{
		if(stream is java.io.InputStream)
		{
			list.Clear();
			int size=StreamUtil.ReadInt((java.io.InputStream)stream);
			for(int i=0;i<size;i++)
			{
				T temp=new T();
				list.Add(temp);
			}
		}
		else
		{
			int num=0;	if(list!=null)		num=list.Size();	StreamUtil.WriteInt((java.io.OutputStream)stream,num);			
		}
		}


		/// <summary>
		/// Returning form: the caller assigns the result, which is the value read on load and the
		/// passed flag on save.
		/// </summary>
		public static bool Set(System.IDisposable stream, bool flag)
		{
		if(stream is java.io.InputStream)
		{
			return StreamUtil.ReadBoolean((java.io.InputStream)stream);
		}
		StreamUtil.WriteBoolean((java.io.OutputStream)stream,flag);
		return flag;
		}


		/// <summary>
		/// Length-prefixed: reading replaces the array with a new one of the stored length, so its
		/// earlier size does not matter, while writing reads array.Length and so needs a non-null
		/// array.
		/// </summary>
		public static void Set(System.IDisposable stream, ref bool[] array)
		{
		if(stream is java.io.InputStream)
		{
			int maxNum=StreamUtil.ReadInt((java.io.InputStream)stream);
			array=new bool[maxNum];
			for(int i=0;i<maxNum;++i)
			{
				array[i]=StreamUtil.ReadBoolean((java.io.InputStream)stream);
			}
		}
		else
		{
			StreamUtil.WriteInt((java.io.OutputStream)stream,array.Length);
			for(int i=0;i<array.Length;++i)
			{
				StreamUtil.WriteBoolean((java.io.OutputStream)stream,array[i]);
			}
		}
		}


		/// <summary>
		/// Same length-prefixed layout with int elements.
		/// </summary>
		public static void Set(System.IDisposable stream, ref int[] array)
		{
		if(stream is java.io.InputStream)
		{
			int maxNum=StreamUtil.ReadInt((java.io.InputStream)stream);
			array=new int[maxNum];
			for(int i=0;i<maxNum;++i)
			{
				array[i]=StreamUtil.ReadInt((java.io.InputStream)stream);
			}
		}
		else
		{
			StreamUtil.WriteInt((java.io.OutputStream)stream,array.Length);
			for(int i=0;i<array.Length;++i)
			{
				StreamUtil.WriteInt((java.io.OutputStream)stream,array[i]);
			}
		}
		}

		/// <summary>
		/// Same layout with long elements after an int length.
		/// </summary>
		public static void Set(System.IDisposable stream, ref long[] array)
		{
		if(stream is java.io.InputStream)
		{
			int maxNum=StreamUtil.ReadInt((java.io.InputStream)stream);
			array=new long[maxNum];
			for(int i=0;i<maxNum;++i)
			{
				array[i]=StreamUtil.ReadLong((java.io.InputStream)stream);
			}
		}
		else
		{
			StreamUtil.WriteInt((java.io.OutputStream)stream,array.Length);
			for(int i=0;i<array.Length;++i)
			{
				StreamUtil.WriteLong((java.io.OutputStream)stream,array[i]);
			}
		}
		}

		public static void Set(System.IDisposable stream, ref String value)
		{
		if(stream is java.io.InputStream)
		{
			value=StreamUtil.ReadString((java.io.InputStream)stream);
		}
		else
		{
			StreamUtil.WriteString((java.io.OutputStream)stream,value);
		}
		}

		public static void Set(System.IDisposable stream, ref int value)
		{
		if(stream is java.io.InputStream)
		{
			value=StreamUtil.ReadInt((java.io.InputStream)stream);
		}
		else
		{
			// Any stream that is not an InputStream is cast to OutputStream, and an object that is
			// neither throws InvalidCastException.
			StreamUtil.WriteInt((java.io.OutputStream)stream,value);
		}
		}

		/// <summary>
		/// Returning twin of the ref int overload, usable for values that cannot be passed by ref,
		/// such as properties.
		/// </summary>
		public static int Set(System.IDisposable stream, int value)
		{
		if(stream is java.io.InputStream)
		{
			return StreamUtil.ReadInt((java.io.InputStream)stream);
		}
		else
		{
			StreamUtil.WriteInt((java.io.OutputStream)stream,value);
			return value;
		}
		}


		public static void Set(System.IDisposable stream, ref long value)
		{
		if(stream is java.io.InputStream)
		{
			value=StreamUtil.ReadLong((java.io.InputStream)stream);
		}
		else
		{
			StreamUtil.WriteLong((java.io.OutputStream)stream,value);
		}
		}

		/// <summary>
		/// Also returns the value after reading or writing, so it works both as a statement and
		/// inside an expression.
		/// </summary>
		public static float Set(System.IDisposable stream, ref float value)
		{
		if(stream is java.io.InputStream)
		{
			value=StreamUtil.ReadFloat((java.io.InputStream)stream);
		}
		else
		{
			StreamUtil.WriteFloat((java.io.OutputStream)stream,value);
		}
		return value;
		}

		public static void Set(System.IDisposable stream, ref short value)
		{
		if(stream is java.io.InputStream)
		{
			value=StreamUtil.ReadShort((java.io.InputStream)stream);
		}
		else
		{
			StreamUtil.WriteShort((java.io.OutputStream)stream,value);
		}
		}

		public static void Set(System.IDisposable stream, ref bool value)
		{
		if(stream is java.io.InputStream)
		{
			value=StreamUtil.ReadBoolean((java.io.InputStream)stream);
		}
		else
		{
			StreamUtil.WriteBoolean((java.io.OutputStream)stream,value);
		}
		}

		public static void Set(System.IDisposable stream, ref Vector3D value)
		{
		if(stream is java.io.InputStream)
		{
			value=StreamUtil.ReadVector3D((java.io.InputStream)stream);
		}
		else
		{
			StreamUtil.WriteVector3D((java.io.OutputStream)stream,value);
		}
		}

		//
		// Enum
		// T:= MenuInfo_.MENU_INFO
		//

		public static void Set<T>(System.IDisposable stream, ref Dictionary<T,int> value) where T  : struct
		{
		if(stream is java.io.InputStream)
		{
			// The layout is a count, then key/value int pairs; T must be an enum with an int
			// underlying type, since the (T)(object)k and (int)(object)obj unboxing casts throw
			// for anything else.
			int maxNum=StreamUtil.ReadInt((java.io.InputStream)stream);
			value=new Dictionary<T,int>();
			for(int i=0;i<maxNum;++i)
			{
				int k=StreamUtil.ReadInt((java.io.InputStream)stream);
				int d=StreamUtil.ReadInt((java.io.InputStream)stream);
				// Indexer assignment means a key repeated in the stream keeps its last value
				// instead of throwing.
				value[(T)(object)k]=d;
			}
		}
		else
		{
			StreamUtil.WriteInt((java.io.OutputStream)stream,value.Count);
			// Pairs are written in dictionary enumeration order, and reading does not depend on
			// that order.
			foreach(T obj in value.Keys)
			{
				StreamUtil.WriteInt((java.io.OutputStream)stream,(int)(object)obj);
				StreamUtil.WriteInt((java.io.OutputStream)stream,value[obj]);
			}
		}
		}

		// MenuInfo_.MENU_INFO
		// MenuInfo_.DISP_MODE_INFO_CATEGORY
		//

		public static void Set<T>(System.IDisposable stream, ref T value) where T  : struct
		{
		if(stream is java.io.InputStream)
		{
			// An enum is stored as its int value and cast back on load, so, as with the
			// dictionary, T must be int-backed.
			value=(T)(object)StreamUtil.ReadInt((java.io.InputStream)stream);
		}
		else
		{
			StreamUtil.WriteInt((java.io.OutputStream)stream,(int)(object)value);
		}
		}
	}
}
