/*
 * Keeps a GUIText or GUITexture over a target by projecting the target position plus offset into
 * viewport coordinates of the main or minimap camera. It is hidden when the target's z exceeds 50.
 */
using UnityEngine;

public class CharacterUiFollow : MonoBehaviour {

    
    public GameObject target;
    public Vector3 offset;
    public Camera minimap;
    public bool useMinimap = false;

    /// <summary>
    /// This is set once a target has been seen, so the element destroys itself only after its
    /// target disappears, and not when it never had one.
    /// </summary>
    bool canDestroy = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (target != null)
            canDestroy = true;
        if (target == null)
        {
            if (canDestroy)
                Destroy(gameObject);
            return;
        }

        Vector3 targetWithOffset = target.transform.position;

        targetWithOffset += offset;
        targetWithOffset.z = offset.z;

        Vector3 pos = Vector3.zero;

        if (useMinimap)
        {
            pos = minimap.WorldToViewportPoint(targetWithOffset);
        }
        else
        {
            pos = Camera.main.WorldToViewportPoint(targetWithOffset);

        }
        transform.position = pos;
        if (target.transform.position.z > 50)
        {
            if (guiText != null)
                guiText.enabled = false;
            if (guiTexture != null)
                guiTexture.enabled = false;
        }
        else
        {
            if (guiText != null)
                guiText.enabled = true;
            if (guiTexture != null)
                guiTexture.enabled = true;
        }
	}
}
