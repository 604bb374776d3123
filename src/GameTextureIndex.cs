using UnityEngine;

// Indices into GLOBALS.gameTextures
public enum GameTextureIndex {
	WOODSHIELD = 10,
	BOOLEAN_DEBUFF = 13
}
