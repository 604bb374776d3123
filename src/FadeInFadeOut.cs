using UnityEngine;

/// <summary>
/// Splash fade: waits delayTime, fades in over fadeInTime, holds for waitTime, fades out over
/// fadeOutTime, then loads levelToLoad.
/// </summary>
public class FadeInFadeOut : MonoBehaviour
{

    public float fadeInTime; //time at which the logo will fully be faded in
    public float waitTime; //time after that before it starts to fade out
    public float fadeOutTime; //this is how long it will take to fade out
    private float currentTimer = 0; //this is how long it has been alive
    public string levelToLoad;

    public float delayTime; //to have a delay before the fade starts
    private float currentDelay = 0; //keeps track of the delay

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The skip key is checked only after the delay has passed, because the early return comes
        // first.
        currentDelay += Time.deltaTime;
        if (currentDelay < delayTime)
        {
            return;
        }

        currentTimer += Time.deltaTime;
        float alphaVal = 0;

        if (currentTimer < fadeInTime)
        {
            // A fadeInTime of zero skips this branch, so the image starts fully opaque.
            alphaVal = currentTimer / fadeInTime;
        }
        else if (currentTimer >= fadeInTime && currentTimer <= (fadeInTime + waitTime))
        {
            alphaVal = 1f;
        }
        else
        {
            float calc = currentTimer - fadeInTime - waitTime;
            // Alpha runs from 1 down to 0 across the fade-out; with fadeOutTime 2 and 1 second
            // into the fade it is 0.5.
            calc = (fadeOutTime - calc) / (fadeOutTime);
            alphaVal = calc;
        }

        Color col = this.guiTexture.color;
        col.a = alphaVal;
        this.guiTexture.color = col;

        // Loading happens only once the whole sequence has elapsed, after the last alpha is
        // applied.
        if (currentTimer > (fadeInTime + waitTime + fadeOutTime))
        {
            Application.LoadLevel(levelToLoad);
        }

        //if a key is pressed, skip straight to the main menu
        if (Input.anyKeyDown)
        {
            Application.LoadLevel("MainMenu");
        }
    }
}
