// Stand-in for the engine's Android Java bridge: calls are logged, results are the type's default.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Debug.Log("AndroidJavaObject new " + className + "(" + string.Join(", ", args) + ")");
		}

		public void Call(string methodName, params object[] args) { Log(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { Log(methodName, args); return Result<T>(methodName); }
		public T GetStatic<T>(string fieldName) { Log(fieldName, new object[0]); return Result<T>(fieldName); }

		// A Java object answer is a stand-in object too, so chained calls keep logging.
		static T Result<T>(string name)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default(T);
		}

		void Log(string methodName, object[] args)
		{
			Debug.Log("AndroidJavaObject " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public delegate void AndroidJavaRunnable();
}
