using UnityEngine;

public class ChangeTextColor : MonoBehaviour
{
    public Color textColor;
    // Use this for initialization
    void Start()
    {
        // Applied once at start; later changes to textColor have no effect.
        guiText.material.color = textColor;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
