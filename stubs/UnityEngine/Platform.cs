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
		public T Call<T>(string methodName, params object[] args) { Log(methodName, args); return default(T); }

		void Log(string methodName, object[] args)
		{
			Debug.Log("AndroidJavaObject " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
	}
}
