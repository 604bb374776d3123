// Stand-in for Unity's engine: Debug, writing to standard output and Host.log. Not Unity; a plain replacement so the game's scripts run.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Host.Write(Text(message)); }
		public static void LogWarning(object message) { Host.Write("Warning: " + Text(message)); }
		public static void LogError(object message) { Host.Write("Error: " + Text(message)); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
