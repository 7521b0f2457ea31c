// Stands in for the Unity engine's UnityEngine.AndroidJavaObject. There is no Java VM off Android:
// as in the Unity editor, every call throws.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args)
		{
			throw new Exception("AndroidJavaObject: Java is only available on Android");
		}

		public T GetStatic<T>(string fieldName)
		{
			throw new Exception("AndroidJavaObject: Java is only available on Android");
		}

		public T Call<T>(string methodName, params object[] args)
		{
			throw new Exception("AndroidJavaObject: Java is only available on Android");
		}
	}
}
