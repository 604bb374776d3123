using UnityEngine;

/// <summary>
/// The game's scenes and prefabs, built in code: Unity's scene and prefab assets are not here.
/// Each scene holds only the objects the scripts look up or a job needs.
/// </summary>
public static partial class Scenes
{
	public const string First = "Splash";

	public static void Register ()
	{
		RegisterMenus();
		RegisterArena();
	}

	public static GameObject Make (string name, string tag = "Untagged", GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	public static T Add<T> (GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}
}
