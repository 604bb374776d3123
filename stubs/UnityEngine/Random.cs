// Stand-in for Unity's engine: Random (seedable by the host). Not Unity; a plain replacement so the game's scripts run.
namespace UnityEngine
{
	public static class Random
	{
		internal static System.Random generator = new System.Random();

		public static float value { get { return (float)generator.NextDouble(); } }
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
		// max exclusive, as Unity's int form
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
	}
}
