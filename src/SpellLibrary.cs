using UnityEngine;

/// <summary>
/// Holds every spell the lobby offers, for the level's object tagged "SpellLibrary". spellLists is
/// laid out as LobbyScript lays out the choices: element * 6 + slot * 2 + choice.
/// </summary>
public class SpellLibrary : MonoBehaviour {
	public GameObject[] spellLists;
	public Texture[] iconLists;			// Same order as spellLists, then the auto attack icons SpellIcon asks for
}
