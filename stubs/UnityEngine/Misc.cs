// Stand-in for the Unity engine: the namespaces UnityEngine.SceneManagement and UnityEngine.Assertions, and StackTraceUtility.
namespace UnityEngine
{
	public static class StackTraceUtility
	{
		public static string ExtractStackTrace() { return System.Environment.StackTrace; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}

namespace UnityEngine.Assertions
{
	public static class Assert { }
}
