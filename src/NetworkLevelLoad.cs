/*
 * Shows the host a scaled Start Game button and then moves every peer into the chosen level. Awake
 * keeps the component alive across scenes and loads EmptyScene. Pressing the button starts a
 * countdown in Update, which calls StartGame after startDelay. StartGame clears buffered RPCs and
 * sends a buffered LoadLevel RPC to all peers. Each peer then pauses networking, loads
 * LevelLoader, resumes, and notifies every object.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(NetworkView))]
public class NetworkLevelLoad : MonoBehaviour
{
		private bool gameStarted;
		public GUIStyle buttonStyle;
		private float startTimer;
		public float startDelay;
		private bool gameCountdownStarted;
		private bool gameBeginning;
		public float originalWidth = 640f;
		public float originalHeight = 400f;
		private Vector3 scale;
		public bool pressed;
		private int lastLevelPrefix;
		
		public virtual void Start ()
		{

		}

		public virtual void Update ()
		{
				if (gameCountdownStarted) {
						startTimer += Time.deltaTime;
						// The countdown runs once per press, because the flag is cleared before
						// StartGame.
						if ((startTimer >= startDelay)) {
								gameCountdownStarted = false;
								StartGame ();
						}
				}
		}

		public virtual void Awake ()
		{
				UnityEngine.Object.DontDestroyOnLoad (this);
				// Group 1 holds this view's RPCs, so StartGame's RemoveRPCsInGroup(1) also clears
				// an earlier buffered LoadLevel.
				this.networkView.group = 1;

				Application.LoadLevel ("EmptyScene");
		}
		 
		public virtual void OnGUI ()
		{
				// The button appears only while connected, before the game starts, and on the peer
				// whose StartGameData says it is host.
				if (Network.peerType != NetworkPeerType.Disconnected && !gameStarted && ((StartGameData)GameObject.FindGameObjectWithTag ("Server").GetComponent (typeof(StartGameData))).isHost) {

						// Layout is written for a 640x400 screen, so a 1280x800 screen gives a
						// scale of (2,2) and the same layout fills it.
						this.scale.x = Screen.width / this.originalWidth;
						this.scale.y = Screen.height / this.originalHeight;
						this.scale.z = 1;
						var svMat = GUI.matrix;
						GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, this.scale);

						if (gameBeginning)
								GUI.enabled = false;
						
						LobbyScript lobby = ((LobbyScript)GameObject.FindGameObjectWithTag ("Server").GetComponent (typeof(LobbyScript)));
						if (!lobby.allReady)
								GUI.enabled = false;
						// Once pressed, the button is no longer drawn.
						if (!pressed)
								if (GUI.Button (new Rect (this.originalWidth / 2 - 150, this.originalHeight - 290, 300, 100), "Start Game", buttonStyle)) {
										lobby.GameStarting ();

										this.gameCountdownStarted = true;
										this.gameBeginning = true;
										this.startTimer = 0;
										this.pressed = true;
								}
		
						// Re-enabling GUI and restoring the matrix keeps later OnGUI drawing
						// unaffected.
						GUI.enabled = true;
						GUI.matrix = svMat;


				}
		}
		 
		
		public virtual void StartGame ()
		{
				Network.RemoveRPCsInGroup (0);
				Network.RemoveRPCsInGroup (1);
				LevelSelect levelSelect = (LevelSelect)gameObject.GetComponent (typeof(LevelSelect));
				GameObject serverData = GameObject.FindGameObjectWithTag ("Server");
				StartGameData data = (StartGameData)serverData.GetComponent (typeof(StartGameData));
				data.levelToLoad = levelSelect.levelToLoad;
               
                // With lastLevelPrefix 0 this sends prefix 1, and AllBuffered replays the call to
                // peers that connect later.
                this.networkView.RPC("LoadLevel", RPCMode.AllBuffered, new object[]{levelSelect.levelToLoad, this.lastLevelPrefix + 1});
		}
		 
		[RPC]
		public virtual IEnumerator LoadLevel (string level, int levelPrefix)
		{
                GameObject serverData = GameObject.FindGameObjectWithTag("Server");
                StartGameData data = (StartGameData)serverData.GetComponent(typeof(StartGameData));
                data.levelToLoad = level;
                data.levelPrefix = levelPrefix + 1;
                
				// Stored so the next StartGame sends a prefix one higher, e.g. 1 then 2.
				this.lastLevelPrefix = levelPrefix;
				
				// Pausing sending and the message queue keeps network traffic from being handled
				// before the new level exists.
				Network.SetSendingEnabled (0, false);
				Network.isMessageQueueRunning = false;
				Network.SetLevelPrefix (levelPrefix);
				Application.LoadLevel ("LevelLoader");
				// The two yielded frames let the level load finish before messages resume.
				yield return 0;
				yield return 0;
				Network.isMessageQueueRunning = true;
				Network.SetSendingEnabled (0, true);
				Transform[] allObjects = (Transform[])UnityEngine.Object.FindObjectsOfType (typeof(Transform));
				int i = 0;
				while (i < allObjects.Length) {
						// DontRequireReceiver lets objects without the handler skip it silently.
						allObjects[i].SendMessage ("OnNetworkLoadedLevel", null, SendMessageOptions.DontRequireReceiver);
						i++;
				}
				this.gameStarted = true;
				yield break;
		}

		
		public virtual void OnDisconnectedFromServer ()
		{
				Application.LoadLevel ("MainMenu");
		}
		
		public virtual void Main ()
		{

		}
}
