/*
 * A networked pickup that shrinks away when used and grows back. Its scale grows from zero to its
 * starting size over crystalRespawnTime, and once fully grown the owner tells all peers it is
 * available. When the local player's avatar touches it while available and nearly full size, it
 * tells all peers it was used, which restarts growth everywhere. It then restores a share of
 * health and mana, capped at the maximum, gives either a spore shield or a damage buff at random,
 * and counts the gain in metrics.
 */
using UnityEngine;

public class MushroomLogic : MonoBehaviour {
	
	// Crystal Logic
	public float crystalRespawnTime;
	private Vector3 defaultSize;
	private float currentRespawnTime;
	private bool isAvailable = true;
	
	public float percentHealthReturn;
	public float percentManaReturn;
	
	public GameObject mushroomToInstantiate;
	public bool tryRecreate = true;
	
	// Use this for initialization
	void Start () {
		defaultSize = this.transform.localScale;
	}
	
	void CheckForDestroy() {
	}
	
	// Update is called once per frame
	void Update () {
		currentRespawnTime += Time.deltaTime;
		// For example, with a respawn time of 10 and 5 seconds passed, percent is 0.5 and the
		// mushroom is at half size; Min keeps it from growing past full size.
		float percent = currentRespawnTime / crystalRespawnTime;
		Vector3 newSize = defaultSize * Mathf.Min(1, percent);
		this.transform.localScale = newSize;
		
		// After growth finishes, the owner keeps sending the available status to all peers.
		if(currentRespawnTime >= crystalRespawnTime && networkView.isMine) {
			networkView.RPC("SetCrystalStatus", RPCMode.All, 1);
		}
	}
	
	[RPC]
	void SetCrystalStatus(int status) {
		// Only 1 marks it available; any other status restarts growth and marks it used.
		if(status == 1) {
			this.isAvailable = true;
		} else {
			this.currentRespawnTime = 0;
			this.isAvailable = false;
		}
		
		// Particles are shown only while the mushroom can be used.
		foreach(ParticleEmitter p in gameObject.GetComponentsInChildren<ParticleEmitter>()) {
			p.emit = isAvailable;
		}
	}
	
	// Activate the buffs.
	void OnTriggerEnter(Collider other) {
		// Only the local player's own avatar triggers it, so each client applies the effects to
		// its own player.
		if(other.gameObject != GLOBALS.player || other.tag != "NetworkAvatar") {
			return;
		}
		
		// It also needs an x scale of at least 0.9, so a regrowing mushroom cannot be used.
		if(!isAvailable || this.transform.localScale.x < 0.9f) {
			return;
		}
		
		if(!GLOBALS.mushroomTooltipDisplayed && other.gameObject == GLOBALS.player) {
			GLOBALS.mushroomTooltipDisplayed = true;
			GameObject.FindGameObjectWithTag("TutorialMessager").GetComponent<Typewriter>().DisplayMessage(GLOBALS.mushroomDescription);
		}
		
		networkView.RPC("SetCrystalStatus", RPCMode.All, 0);
			
		GameAIScript gameAi = other.GetComponent<GameAIScript>();
		// For example, max health 100, current 80 and a return of 0.3 give min(110, 100) = 100.
		gameAi.currentHealth = Mathf.Min(gameAi.currentHealth + gameAi.maxHealth * percentHealthReturn, gameAi.maxHealth);
		gameAi.currentMana = Mathf.Min(gameAi.currentMana + gameAi.maxMana * percentManaReturn, gameAi.maxMana);
		
		// Randomly select one of the buffs to return.
		int buffSelect = Random.Range(0, 2);
		// The shield is worth half of the health left after the heal above.
		if(buffSelect == 0) {
			DamageShieldBuff newBuff = new DamageShieldBuff("Spore Shield", 
				"Shielded by mushroom spores.",
				15.0f,
				gameAi.currentHealth / 2.0f,
				true,
				0,
				GLOBALS.gameTextures[8]
			);
			
			gameAi.activeShieldBuffs.Add(newBuff);		
			
			other.GetComponent<BuffTextController>().ManageData("+Mushroom Shield Boost");			
		} else {
			DamageBuff newBuff = new DamageBuff("Spore Strength", 
				"Strengthened by spores. Increased damage.",
				15.0f,
				1.30f,
				true,
				0,
				GLOBALS.gameTextures[7]
			);
			
			gameAi.activeDamageBuffs.Add(newBuff);
			other.GetComponent<BuffTextController>().ManageData("+Mushroom Damage Boost");
		}
		
		// Update the metrics
		MetricsData.mushroomGains += 1;
	}
}
