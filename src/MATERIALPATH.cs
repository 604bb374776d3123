using UnityEngine;

// Indices into GLOBALS.gameTextures
public enum MATERIALPATH {
	WOODSHIELD = 10
}
