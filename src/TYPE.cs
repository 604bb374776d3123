using UnityEngine;

// Indices into GLOBALS.gameTextures
public enum TYPE {
	BOOLEAN_DEBUFF = 13
}
