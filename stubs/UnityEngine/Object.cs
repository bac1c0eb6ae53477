// Stand-in for the Unity engine's UnityEngine.Object (placeholder until the engine stand-in lands).
namespace UnityEngine
{
	public class Object
	{
	}
}
