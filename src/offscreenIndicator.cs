/*
 * Draws edge-of-screen arrows toward nearby network avatars that are off camera. Start waits five
 * seconds, collects avatars tagged NetworkAvatar within 20 units of GLOBALS.player, and clones one
 * indicator from indGUI per avatar, so indArr[i] always belongs to avatarArr[i]. Once setup is
 * true, LateUpdate hides the indicators of on-screen avatars. For an off-screen avatar, it
 * linecasts from the camera's XY position toward the avatar, then places the arrow and picks a
 * team-colored texture from where the hit lands on screen. A separate coroutine rescales this
 * object to the screen's aspect 1.5 seconds after the list is built.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class offscreenIndicator :  MonoBehaviour {
	public GameObject indGUI;
	public List<GameObject> avatarArr;
	public List<GameObject> indArr;
	public Vector3 startScale;
	public float dist = 10;
	public Texture[] upArrow;
	public Texture[] downArrow;
	public Texture[] leftArrow;
	public Texture[] rightArrow;
	public bool setup = false;
	public int teamID;
	public int val = 25;

		
		
/// <summary>
/// teamID and startScale are read before the delay; ScaleToScreen later rebuilds its scale from
/// startScale.
/// </summary>
public IEnumerator Start ()
{
	StartGameData t = GameObject.FindGameObjectWithTag("Server").GetComponent<StartGameData>();
	teamID = t.teamID;
	startScale = transform.localScale;
	yield return new WaitForSeconds (5);
	// Not awaited, so the avatar lists below are built at once and scaling follows about 1.5 s
	// later.
	StartCoroutine(InitializeWait(1.5f));
	GameObject[] avatars = GameObject.FindGameObjectsWithTag("NetworkAvatar");
	avatarArr = new List<GameObject>();
	// The list is fixed here, so avatars that join later or start farther than 20 units away never
	// get an arrow.
	for (int x = 0; x < avatars.Length; x++)
	{
		
		//Only add avatars close to the player
		if (Vector3.Distance(GLOBALS.player.transform.position, avatars[x].transform.position) < 20)
		{
		   	avatarArr.Add(avatars[x]);
		}
    }
    
    //Create GUI
	indArr = new List<GameObject>();
 	GameObject newArrow;
 	for (int n = 0; n < avatarArr.Count; n++) {
 		Vector3 pos = new Vector3(0, 0, 50);
		newArrow = Instantiate (indGUI, pos, Quaternion.identity) as GameObject;
 		newArrow.name = "indicator" + n;
 		indArr.Add(newArrow);
 	}
 	
   	// LateUpdate does nothing until this flag is set.
   	setup = true;
}
	
	public void Update ()
	{
	
	}

	public void LateUpdate()
	{
		if (setup == false)
			return;
		
		int cX = Screen.width;	//Camera Resolution	
		int cY = Screen.height;
		transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);
		float cameraX = Camera.main.transform.position.x;
		// Linecast start point: camera X and Y at z = 0.
		Vector3 horizontal = new Vector3 (cameraX, Camera.main.transform.position.y, 0);
			for(int i = 0; i < avatarArr.Count; i++)
			{
				// An avatar that has left the match (destroyed) gets no arrow.
				if(avatarArr[i] == null) {
					indArr[i].guiTexture.enabled = false;
					continue;
				}
				Vector3 point = Camera.main.WorldToScreenPoint(avatarArr[i].transform.position);
				// Off-screen means outside the pixel rectangle 0..Screen.width by
				// 0..Screen.height.
				if(point.x > cX || point.x < 0 || point.y > cY || point.y < 0) {
					RaycastHit hit;
					// Mask for layer 8 only; colliders on other layers are ignored by the
					// linecast.
					int i_layer = 1 << 8;
			    	
		    		//If z is greater than 5, do not place arrow
		    		if(avatarArr[i].transform.position.z > 5)
		    		{
		    			indArr[i].guiTexture.enabled = false;
		    		} else {
	 					indArr[i].guiTexture.enabled = true;
		    		}
					
					// If the line hits nothing on layer 8, the arrow is hidden even when the z
					// check above enabled it.
					if (Physics.Linecast(horizontal, avatarArr[i].transform.position, out hit, i_layer))
					{
						Vector3 relativePosition = Camera.main.WorldToScreenPoint(hit.point);
						GUITexture localArrow = indArr[i].GetComponent<GUITexture>();
						Rect inset = localArrow.pixelInset;
						// Shifts the inset 16 pixels left and down from the hit's screen point.
						inset.x = (relativePosition.x - 16);
						inset.y = (relativePosition.y - 16);
						localArrow.pixelInset = inset;
						
						// Checks run in order and a later match wins: a hit at (10, 10) with val
						// 25 ends with the left arrow. If no check matches, the previous texture
						// stays. teamID 1 selects element 0, so teamID must be at least 1.
						if(relativePosition.y < val)
							localArrow.texture = downArrow[teamID - 1];
						if(relativePosition.y > Screen.height - val)
							localArrow.texture = upArrow[teamID - 1];
						if(relativePosition.x < val)
							localArrow.texture = leftArrow[teamID - 1];
						if(relativePosition.x > Screen.width - val)
							localArrow.texture = rightArrow[teamID - 1];
						
						Debug.DrawLine (horizontal,hit.point, Color.red);
					} else {
						indArr[i].guiTexture.enabled = false;
					}
				}
				else{
					GUITexture localArrow2 = indArr[i].GetComponent<GUITexture>();
					localArrow2.enabled = false;
				}
			}
			
	}


public void ScaleToScreen(float dist)
{
	// Resetting to startScale first keeps repeated calls from compounding.
	transform.localScale = startScale;
	//alright so we take the width over the height to make them both match up
	float aspectFactor = Screen.width*1f/Screen.height;
	
 	//Then we apply that factor onto it
	Vector3 aspectScale = transform.localScale;
	aspectScale.x = startScale.x * aspectFactor;
	transform.localScale = aspectScale;
 	Vector3 scale = transform.localScale;
 	
 	//Multiply by a multiplier to set it to the screen
 	scale = scale * 1.1f * (dist * .1f);
 	transform.localScale = scale;
}

public IEnumerator InitializeWait(float waitTime)
{
    yield return new WaitForSeconds(waitTime);
    ScaleToScreen(dist);
    StopCoroutine("InitializeWait");
}




}
