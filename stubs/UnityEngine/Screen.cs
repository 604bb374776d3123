// Stand-in for Unity's engine: Screen, its size set by the host. Not Unity; a plain replacement so the game's scripts run.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static bool showCursor = true;
	}
}
