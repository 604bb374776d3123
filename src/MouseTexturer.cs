/*
 * Draws a software cursor through OnGUI unless the SoftwareCursor preference is stored as 0, in
 * which case the system cursor shows instead.
 */
using UnityEngine;

public class MouseTexturer : MonoBehaviour {
	public Texture cursorImage;
	public Texture deadImage;
	bool softwareCursor = true;

	// Use this for initialization
	void Start () 
	{
		if(PlayerPrefs.HasKey("SoftwareCursor") && PlayerPrefs.GetInt("SoftwareCursor") == 0) {
			softwareCursor = false;
		}
		Screen.showCursor = !softwareCursor;
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI()
	{
		if(!softwareCursor) {
			return;
		}
		Screen.showCursor = !softwareCursor;
 		GUI.depth = 0; // this is on top of everything
		Vector3 mp = Input.mousePosition;
		if(GLOBALS.player.GetComponent<GameAIScript>().isDead) {
			// GUI y runs downward, hence Screen.height - mp.y; the dead image starts at the
			// pointer while the live one is centred by 15 pixels.
			Rect curRect = new Rect ( mp.x , Screen.height-mp.y , 30, 30);
			GUI.Label ( curRect , deadImage );
		} else {
			Rect curRect = new Rect ( mp.x - 15 , Screen.height-mp.y -15 , 30, 30);
			GUI.Label ( curRect , cursorImage );
		}
	}
}
