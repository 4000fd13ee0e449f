// Stand-in for the Unity engine: Time, advanced one frame at a time by the player loop.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		static Stopwatch s_clock = Stopwatch.StartNew();
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }

		internal static void Advance(float dt)
		{
			deltaTime = Mathf.Min(dt, maximumDeltaTime);
			time += deltaTime;
			frameCount++;
		}
		internal static void Reset()
		{
			deltaTime = 0f;
			time = 0f;
			frameCount = 0;
			maximumDeltaTime = 0.3333333f;
		}
	}
}
