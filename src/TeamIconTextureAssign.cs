using UnityEngine;

public class TeamIconTextureAssign : MonoBehaviour {
	
	public Texture teamOneTexture;
	public Texture teamTwoTexture;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		GameObject target = gameObject.GetComponent<CharacterUiFollow>().target;
		
		// Any team ID other than 1 gets the team two texture. The check runs every frame, so a
		// change of target or team is picked up.
		if (target.GetComponent<GameAIScript>().teamID == 1)
			gameObject.guiTexture.texture = teamOneTexture;
		else
			gameObject.guiTexture.texture = teamTwoTexture;
	}
}
