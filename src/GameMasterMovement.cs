/*
 * Moves a networked character sideways at a constant speed with simple gravity, facing it toward
 * its direction of travel. Every copy turns its model from how its x position changed since the
 * last frame, but only the owning peer moves it, counts the teleport timer and may teleport.
 * Teleport jumps to a random tagged location, takes its new travel direction from that location
 * and leaves an effect at both ends.
 */
using UnityEngine;

public class GameMasterMovement : MonoBehaviour {
	
	public float movementSpeed;
	public GameObject model;
	public GameObject animationModel;
	public float timer;
	public float jumpSpeed = 10.0f;
	
	public GameObject teleportEffect;
	
	public int direction = 1;
	private float previousX;
	
	public float verticalVelocity;
	
	void Start() {
		animationModel.animation["walk"].speed = 0.7f;
	}
	
	void Update() {
		
		CharacterController cc = this.gameObject.GetComponent<CharacterController>();
		
		// Once the fall speed drops below -10 it goes back to zero, so falling never builds past
		// that.
		if(verticalVelocity < -10) {
			verticalVelocity = 0;
		}
		
		// Any frame without an x increase, standing still included, counts as facing -1.
		float move = -1;
		
		if(transform.position.x > previousX) {
			move = 1.0f;
		}
		
		previousX = transform.position.x;
		
		// A move of 1 gives a yaw of 90 and -1 gives 270; on the owner this is then replaced by
		// the facing from direction.
		model.transform.rotation = Quaternion.Euler(0, 180 - 90 * move, 0);
		
		if(!networkView.isMine) {
			return;
		}
		
		cc.Move(new Vector3(0, verticalVelocity * Time.deltaTime, 0));
		// Gravity takes one unit per second off the vertical speed.
		verticalVelocity -= 1 * Time.deltaTime;
		
		cc.Move(new Vector3(Time.deltaTime * direction * movementSpeed, 0, 0));
		model.transform.rotation = Quaternion.Euler(0, 180 - 90 * direction, 0);
		
		this.timer += Time.deltaTime;
		
	}
	
	public void Jump() {
		verticalVelocity += jumpSpeed;
	}
	
	public void Teleport() {
		Debug.Log("Check for teleport.");
		// Teleporting needs more than 3 seconds on the timer, which only the owner counts.
		if(timer <= 3 || !networkView.isMine)
			return;
		
		Debug.Log("Should be teleporting...");
		Network.Instantiate(teleportEffect, this.transform.position, Quaternion.identity, 0);
		
		GameObject[] possibleTeleportLocations = GameObject.FindGameObjectsWithTag("TeleportLocation");
		int choice = Random.Range(0, possibleTeleportLocations.Length);
		direction = possibleTeleportLocations[choice].GetComponent<ArenaMasterCollider>().val;
		
		timer = 0;
		Vector3 pos = this.transform.position;
		// Only x and y are copied, so the z position is kept.
		pos.x = possibleTeleportLocations[choice].transform.position.x;
		pos.y = possibleTeleportLocations[choice].transform.position.y;
		this.transform.position = pos;
		
		Network.Instantiate(teleportEffect, this.transform.position, Quaternion.identity, 0);
	}
}
