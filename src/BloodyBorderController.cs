/*
 * Fades a GUI texture's alpha toward zero at DROP_PER_SECOND per second, clamped at zero;
 * FlashEffect resets it to initialAlpha so the border flashes and then fades.
 */
using UnityEngine;

public class BloodyBorderController : MonoBehaviour
{
    private float currentAlpha;

    public float initialAlpha = 0.5f;
    public float DROP_PER_SECOND = 0.5f;
    
	void Start()
    {
	
	}

    void Update()
    {
        currentAlpha -= DROP_PER_SECOND*Time.deltaTime;

        if (currentAlpha < 0.0f)
            currentAlpha = 0.0f;
        Color c = guiTexture.color;
	    c.a = currentAlpha;
        guiTexture.color = c;
	}

    public void FlashEffect()
    {
        currentAlpha = initialAlpha;
    }
}
