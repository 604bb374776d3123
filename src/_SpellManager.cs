using UnityEngine;

//Every spell has a _SpellManager script on it, which 
//manages overall characteristics of all spells
public class _SpellManager : MonoBehaviour {
	
	//Basic information being carried by the spell
	public string spellName;
	public string spellDescription;
	
	//Stats of the spells. Cooldown and manaCost are always spell-specific
	public float cooldown;
	public float manaCost;
	
	//Reference to the spell owner
	public GameObject owner;

	//Playerside information
	//As well as references to controlling entities
	public int teamID;
	public int classID;
	/// <summary>
	/// Rank drives per-spell scaling such as extra shells and damage.
	/// </summary>
	public int spellRank;

	/// <summary>
	/// Aim direction supplied by the owner; zero means none given.
	/// </summary>
	public Vector3 movementVector;
	
	void Start () {
	}
	
	void Update () {
	}
}
