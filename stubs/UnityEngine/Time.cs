// Stand-in for Unity's engine: Time, advanced by the host's frames. Not Unity; a plain replacement so the game's scripts run.
namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, realtimeSinceStartup;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount;
	}
}
