/*
 * Toggles an in-game menu with the Escape key and, while it is shown, draws a background, a title
 * and two buttons. Both buttons run the same disconnect steps on the object tagged "Server". A
 * host first sends the DisconnectPlayer RPC to the other peers. The connection GUI component is
 * then re-enabled and its disconnect actions run. The second button also quits the application.
 */
using UnityEngine;

public class MenuScreen : MonoBehaviour {
	//menu elements
	public Texture backgroundTexture;
	public bool menuDisplayed;
	
	public Rect location;
	
	public GUIStyle menuStyle;
	public GUIStyle textStyle;
	
	// Use this for initialization
	void Start () {
		// The panel starts 125 pixels left of the screen centre but is 400 wide, so it reaches 275
		// pixels right of the centre.
		location = new Rect(Screen.width/2-125,Screen.height/2-300,400,600);
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyDown("escape"))
		{
			// OnGUI reads this flag on every call, so successive Escape presses open and close the
			// menu.
			menuDisplayed = !menuDisplayed;
		}
	}
	

	void OnGUI()
	{
		if (!menuDisplayed)
		return;
		GUI.DrawTexture(location,backgroundTexture,ScaleMode.StretchToFill,true);
			GUI.Label(new Rect(location.xMin+location.width/2-115, location.yMin + 95, location.width, location.height), "Game Menu",textStyle);
		
		if (GUI.Button(new Rect(location.xMax-355, location.yMin+150,300,110), "Leave Match", menuStyle))
		{
			// RPCMode.Others leaves out the sender, so the host's own disconnect comes from the
			// two lines below the RPC.
			if(GameObject.FindGameObjectWithTag("Server").GetComponent<StartGameData>().isHost)
			{
				networkView.RPC("DisconnectPlayer", RPCMode.Others,new object[]{});
			}
			GameObject.FindGameObjectWithTag("Server").GetComponent<UDPConnectionGUI>().enabled = true;
			GameObject.FindGameObjectWithTag("Server").GetComponent<UDPConnectionGUI>().PerformDisconnectActions();
		}
		
		if (GUI.Button(new Rect(location.xMax-355, location.yMin+250,300,110), "Quit Game", menuStyle))
		{
			if(GameObject.FindGameObjectWithTag("Server").GetComponent<StartGameData>().isHost)
			{
				networkView.RPC("DisconnectPlayer", RPCMode.Others,new object[]{});
			}
			GameObject.FindGameObjectWithTag("Server").GetComponent<UDPConnectionGUI>().enabled = true;
			GameObject.FindGameObjectWithTag("Server").GetComponent<UDPConnectionGUI>().PerformDisconnectActions();
			// Quit comes after the disconnect steps. Unity ignores Application.Quit inside the
			// editor.
			Application.Quit();
		}
	}
	
	/// <summary>
	/// Non-host peers receive this when the host leaves, and they repeat the host's local
	/// disconnect steps.
	/// </summary>
	[RPC]
	public void DisconnectPlayer()
	{
		GameObject.FindGameObjectWithTag("Server").GetComponent<UDPConnectionGUI>().enabled = true;
		GameObject.FindGameObjectWithTag("Server").GetComponent<UDPConnectionGUI>().PerformDisconnectActions();
	}
	
}
