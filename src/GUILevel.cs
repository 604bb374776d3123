using UnityEngine;

/// <summary>
/// Shows the local avatar's level, looking it up until the avatar exists.
/// </summary>
public class GUILevel : MonoBehaviour
{
    GameAIScript data;
    public Color textColor;

    // Use this for initialization
    void Start()
    {
        guiText.material.color = textColor;
    }

    // Update is called once per frame
    void Update()
    {
        if (data == null)
        {
            GameObject player = GLOBALS.player;
            if (player != null)
            {
                data = player.GetComponent<GameAIScript>();
            }
        }
        else
        {
            // Text is set only after the data reference is found, so it stays blank before spawn.
            this.guiText.text = data.playerLevel.ToString();
        }
    }//end update
}
