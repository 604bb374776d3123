/*
 * Tracks both teams' scores each frame and sets the win target from the number of avatars. It
 * starts chaos mode five points before the target and ends the round when a team reaches it.
 * Update passes the effective scores to GameEnd, which records the winner, shows the result and
 * starts timer. From then on, Update and OnGUI advance the timer to fade this object's GUI texture
 * in and out, spawn endGameInstantiator at three seconds and destroy the object after six.
 * ToggleCrystals flips the arena aura and each crystal between helpful and harmful and recolours
 * them.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	public GameObject scoreCounterOne;
	public GameObject scoreCounterTwo;
	/// <summary>
	/// Replaced every frame by five per NetworkAvatar while any exist; the inspector value holds
	/// only when none are found.
	/// </summary>
	public int scoreRequirement;
	Color col;

	public GameObject endGameMessager;
	public GameObject endGameInstantiator;

	public int teamWon;

	/// <summary>
	/// Zero until GameEnd sets it; while positive it counts up seconds and drives the end-of-round
	/// spawn and fade.
	/// </summary>
	float timer;
	
	Texture2D tex;

	bool gameEnded;

	public AudioClip gameMasterLaugh;

	/// <summary>
	/// Running total of every drop seen in a team's raw score, added back so the effective score
	/// never falls; raw going from 4 to 2 adds 2 here and the effective score stays 4.
	/// </summary>
	int increaseBufferT1;
	int increaseBufferT2;
	int previousS1;
	int previousS2;

	// Use this for initialization
	void Start () {
		// Clears collected metrics before any are printed at game end.
		MetricsData.ResetData();
		col = Color.red;

		tex = new Texture2D(1,1);
        tex.SetPixel(0, 0, Color.black);
	}

	/// <summary>
	/// Starts at -1 so a first sum of zero still counts as a change.
	/// </summary>
	int previousScoreCounter = -1;
	// Update is called once per frame
	void Update () {
		int scoreOne = scoreCounterOne.GetComponent<ScoreCounter>().score;
		int scoreTwo = scoreCounterTwo.GetComponent<ScoreCounter>().score;

		if(scoreOne < previousS1){
			increaseBufferT1 += (previousS1-scoreOne);
		}

		if(scoreTwo < previousS2){
			increaseBufferT2 += (previousS2-scoreTwo);
		}
		previousS1 = scoreOne;
		previousS2 = scoreTwo;

		scoreOne = scoreOne + increaseBufferT1;
		scoreTwo = scoreTwo + increaseBufferT2;


		// Used only to detect a change; the buffers are added on top of scores that already
		// include them, so this is not a score.
		int value = scoreOne + scoreTwo+increaseBufferT1+increaseBufferT2;

		// Counting avatars each frame lets the target follow joins and leaves: three avatars give
		// 15.
		GameObject[] list = GameObject.FindGameObjectsWithTag("NetworkAvatar");

		if(list.Length>0) {
			scoreRequirement = list.Length*5;
		}

		// Chaos and win checks run only on frames where that sum changed.
		if (value != previousScoreCounter) {
			previousScoreCounter = value;
			// Fires five points short of the target, e.g. target 15 and a team at 10.
			if(scoreOne>=scoreRequirement-5 || scoreTwo>= scoreRequirement-5){
				// With one avatar the target is 5, so chaos mode never starts; the global flag
				// stops it starting twice.
				if(!GLOBALS.chaosModeOn && scoreRequirement>5){
					GLOBALS.chaosModeOn = true;
					GameObject.FindWithTag("GameMessager").GetComponent<UIMessager>().SendUiMessage("CHAOS MODE HAS BEGUN!");

					GameObject[] listAvatars = GameObject.FindGameObjectsWithTag("NetworkAvatar");

					for(int i = 0;i<listAvatars.Length;i++){
						// Each instance changes only avatars it owns.
						if(listAvatars[i].networkView.isMine){
							GameAIScript avatarAI = listAvatars[i].GetComponent<GameAIScript>();

							// Halving both keeps the health ratio: 80/100 becomes 40/50.
							avatarAI.currentHealth *= 0.5f;
							avatarAI.maxHealth *= 0.5f;

							avatarAI.activeDamageBuffs.Add(new DamageBuff("Chaos Mode Strength","Damage increased by 100% for the last five kills of the round.",100000,2.0f,true,0,GLOBALS.gameTextures[7]));
							avatarAI.activeMovementBuffs.Add(new MovementBuff("Chaos Mode Speed","Speed increased by 25% for the last five kills of the round.",100000,1.25f,true,0,GLOBALS.gameTextures[1]));
						}


					}
				}
			}
        	// This can run again on later score changes after the game has ended.
        	if ((scoreOne >= scoreRequirement) || (scoreTwo >= scoreRequirement)) {
        		GameEnd(scoreOne, scoreTwo);
			}
		}

		// Advances only after GameEnd has made it positive.
		if(timer>0){
			timer += Time.deltaTime;
		}
		// Runs on the frame the timer passes three seconds, so one instance is created.
		if(timer>3 && timer-Time.deltaTime<=3){
			Instantiate(endGameInstantiator);
		}
	}

	public void ToggleCrystals()
	{
		audio.PlayOneShot(gameMasterLaugh,1.0F);
		
		GameObject aura = GameObject.FindGameObjectWithTag("ArenaMaster");
		bool a = aura.GetComponent<GameMasterAura>().helpful;
		aura.GetComponent<GameMasterAura>().helpful = !a; 
		
		GameObject[] listCrystals = GameObject.FindGameObjectsWithTag("Crystal");
		
		// One object may hold several crystal kinds; each present component is flipped and
		// recoloured separately.
		for(int i=0; i<listCrystals.Length; i++) {
			MovementCrystal mCry = listCrystals[i].GetComponent<MovementCrystal>();
			DamageReductionCrystal rCry = listCrystals[i].GetComponent<DamageReductionCrystal>();
			CooldownCrystal cCry = listCrystals[i].GetComponent<CooldownCrystal>();
			
			if(mCry != null) {
				mCry.helpful = !mCry.helpful;
				
				// Helpful crystals glow in their own colour at intensity 4; harmful ones use the
				// red col at 2.5.
				if(mCry.helpful){
					mCry.cryModel.renderer.material.SetColor("_Color", Color.yellow);
					mCry.lighting.GetComponent<Light>().color = new Color(1.0f, 1.0f, 0.0f);
					mCry.lighting.GetComponent<Light>().intensity = 4.0f;
				}else{
					mCry.cryModel.renderer.material.SetColor("_Color", col);
					mCry.lighting.GetComponent<Light>().color = col;
					mCry.lighting.GetComponent<Light>().intensity = 2.5f;
				}
			}
			
			if(rCry != null) {
				rCry.helpful = !rCry.helpful;
				
				if(rCry.helpful){
					rCry.cryModel.renderer.material.SetColor("_Color", Color.green);
					rCry.lighting.GetComponent<Light>().color = new Color(0.0f, 1.0f, 0.0f);
					rCry.lighting.GetComponent<Light>().intensity = 4.0f;
				}else{
					rCry.cryModel.renderer.material.SetColor("_Color", col);
					rCry.lighting.GetComponent<Light>().color = col;
					rCry.lighting.GetComponent<Light>().intensity = 2.5f;
				}
			}
			
			if(cCry != null) {
				cCry.helpful = !cCry.helpful;
				
				if(cCry.helpful){
					cCry.cryModel.renderer.material.SetColor("_Color", Color.cyan);
					cCry.lighting.GetComponent<Light>().color = new Color(0.0f, 1.0f, 1.0f);
					cCry.lighting.GetComponent<Light>().intensity = 4.0f;
				}else{
					cCry.cryModel.renderer.material.SetColor("_Color", col);
					cCry.lighting.GetComponent<Light>().color = col;
					cCry.lighting.GetComponent<Light>().intensity = 2.5f;
				}
			}
		}
	}

	void GameEnd(int scoreOne, int scoreTwo) {
		// SendData prints metrics only on its first call, even if GameEnd runs again.
		SendData();
		// A small positive value starts the timer in Update and the fade in OnGUI.
		timer = 0.01f;
		// One wins if it's tied, I'm just evil like that
		if (scoreOne >= scoreRequirement) {
			teamWon = 1;
		} else {
			teamWon = 2;
		}
		// The result follows the local player's team, so each instance shows its own outcome.
		if (GLOBALS.player.GetComponent<GameAIScript>().teamID == teamWon) {
			endGameMessager.guiText.text = "VICTORY";
		} else {
			endGameMessager.guiText.text = "DEFEAT";
		}

		GLOBALS.player.GetComponent<MovementController>().canControl = false;
		GameObject.FindGameObjectWithTag("StatAllocator").GetComponent<StatAllocator>().playerAlive = true;
	}
	void SendData(){
		if(!gameEnded){
			MetricsData.PrintResults();
		}
		gameEnded = true;
	}

	void OnGUI() {
		// Fades in over the first three seconds; timer 1.5 gives alpha 0.5.
		if(timer>0 && timer<3){
			Color test = guiTexture.color;
			test.a = timer/3;
			guiTexture.color = test;
		}
		// Fades out from three to six seconds, e.g. timer 4.5 gives alpha 1 - 0.5 = 0.5.
		if(timer>3 && timer<6){
			Color test = guiTexture.color;
			test.a = (timer-3)/3;
			test.a = 1-test.a;
			guiTexture.color = test;
		}
		// Past six seconds the manager removes its own GameObject, ending its Update and OnGUI.
		if(timer>6){
			Destroy(gameObject);
		}
	}
}
