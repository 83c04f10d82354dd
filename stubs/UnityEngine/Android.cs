// Stand-in for the Unity engine (UnityEngine): the Android Java bridge (no Java VM here: every call answers default), and the empty UnityEngine.Internal namespace.
namespace UnityEngine
{
	public class AndroidJavaObject : System.IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.Internal
{
	// src/ only names this namespace in a using.
	internal static class NamespaceHolder { }
}
