/*
 * On Start, clones six prefabs at the origin and ties each clone to this avatar: health bar, mana
 * bar, level texture, level text, name text and team icon. Each clone's own offset gets this
 * offset added, and its target is set to this GameObject. The GameAIScript here receives the
 * health, mana, level and name clones. The bar prefabs must carry HealthBarPos and the other four
 * CharacterUiFollow, because the GetComponent results are used without a null check.
 */
using UnityEngine;

public class HealthBarInstantiator : MonoBehaviour {
	public GameObject healthBar;
	public GameObject manaBar;
	public GameObject levelTexture;
	public GameObject levelText;
	public GameObject nameText;
	public GameObject minimapIcon;
	public GameObject teamIcon;
	
	/// <summary>
	/// These hold the clones made in Start, one for each prefab field above.
	/// </summary>
	public GameObject healthBarInstance;
	public GameObject manaBarInstance;
	public GameObject levelTextureInstance;
	public GameObject levelTextInstance;
	public GameObject nameTextInstance;
	public GameObject minimapIconInstance;
	public GameObject teamIconInstance;
	
	/// <summary>
	/// This is added to each clone's own offset rather than replacing it. A HealthBarPos with its
	/// default (4, 6, 0) plus this offset gives the final world-space offset from the avatar.
	/// </summary>
	public Vector3 offset;

	// Use this for initialization
	void Start () {
		// Spawning at the origin is only a start: HealthBarPos moves the bars to the target's
		// viewport position every frame.
		healthBarInstance = (GameObject) Instantiate(healthBar, Vector3.zero, Quaternion.identity);
		manaBarInstance = (GameObject) Instantiate(manaBar, Vector3.zero, Quaternion.identity);
		levelTextureInstance = (GameObject) Instantiate(levelTexture, Vector3.zero, Quaternion.identity);
		levelTextInstance = (GameObject) Instantiate(levelText, Vector3.zero, Quaternion.identity);
		nameTextInstance = (GameObject) Instantiate(nameText, Vector3.zero, Quaternion.identity);
		teamIconInstance = (GameObject) Instantiate(teamIcon, Vector3.zero, Quaternion.identity);
		
		
		((HealthBarPos)healthBarInstance.GetComponent("HealthBarPos")).offset += offset;
		((HealthBarPos)manaBarInstance.GetComponent("HealthBarPos")).offset += offset;
		((CharacterUiFollow)levelTextureInstance.GetComponent("CharacterUiFollow")).offset += offset;
		((CharacterUiFollow)levelTextInstance.GetComponent("CharacterUiFollow")).offset += offset;
		((CharacterUiFollow)nameTextInstance.GetComponent("CharacterUiFollow")).offset += offset;
		((CharacterUiFollow)teamIconInstance.GetComponent("CharacterUiFollow")).offset += offset;
		
		((HealthBarPos)healthBarInstance.GetComponent("HealthBarPos")).target = gameObject;
		((HealthBarPos)manaBarInstance.GetComponent("HealthBarPos")).target = gameObject;
		((CharacterUiFollow)levelTextInstance.GetComponent("CharacterUiFollow")).target = gameObject;
		((CharacterUiFollow)levelTextureInstance.GetComponent("CharacterUiFollow")).target = gameObject;
		((CharacterUiFollow)nameTextInstance.GetComponent("CharacterUiFollow")).target = gameObject;
		((CharacterUiFollow)teamIconInstance.GetComponent("CharacterUiFollow")).target = gameObject;
		
		((GameAIScript)gameObject.GetComponent("GameAIScript")).healthBar = healthBarInstance;
		((GameAIScript)gameObject.GetComponent("GameAIScript")).manaBar = manaBarInstance;
		((GameAIScript)gameObject.GetComponent("GameAIScript")).levelTexture = levelTextureInstance;
		((GameAIScript)gameObject.GetComponent("GameAIScript")).levelText = levelTextInstance;
		((GameAIScript)gameObject.GetComponent("GameAIScript")).nameText = nameTextInstance;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
