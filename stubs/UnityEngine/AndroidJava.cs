// Stand-in for UnityEngine's AndroidJavaObject and AndroidJavaClass: there is no Java side, so
// every call and field answers its type's default (but the window has the focus), and an object
// field a blank object.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public T Call<T>(string methodName, params object[] args)
		{
			// The game's window has the focus while it runs.
			if (methodName == "hasWindowFocus")
				return (T)(object)true;
			return default(T);
		}

		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject();
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}
	}
}
