// Stand-in for Unity's engine: Application (scene loading by the host's registered builders, Quit). Not Unity; a plain replacement so the game's scripts run.
namespace UnityEngine
{
	public static class Application
	{
		public static bool isLoadingLevel { get { return false; } }
		public static string loadedLevelName { get { return Host.loadedLevel; } }
		public static int loadedLevel { get { return Host.sceneOrder.IndexOf(Host.loadedLevel); } }

		// the load happens at the start of the next frame
		public static void LoadLevel(string name) { Host.pendingLevel = name; }
		public static void LoadLevel(int index)
		{
			if (index >= 0 && index < Host.sceneOrder.Count) LoadLevel(Host.sceneOrder[index]);
			else Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
		}
		public static void Quit() { Host.quit = true; }
	}
}
