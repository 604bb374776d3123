/*
 * Moves a character on a CharacterController in the z = 0 plane, from input for a local player and
 * from random rules for bots. Update reads jump input and counts down the bot timers. FixedUpdate
 * moves the controller, then applies gravity, a velocity cap, walking acceleration and friction,
 * and records whether the character was grounded. That grounded history feeds IsOnGround, which
 * jumping, friction and the walk animation rely on. Kill and Respawn switch isAlive and
 * canControl, which gate almost all of this.
 */
using UnityEngine;

public class MovementController : MonoBehaviour {
	public bool canControl;

	public float initialMoveSpeed;
	public float currentWalkSpeed;

	public float gravity;

	public Vector3 initialMaxVelocity;
	public Vector3 currentMaxVelocity;
	
	[System.NonSerialized]
	public Vector3 velocity = Vector3.zero;
	/// <summary>
	/// Extra downward move added while grounded; it is undone if the character still leaves the
	/// ground.
	/// </summary>
	public Vector3 holdStick = new Vector3(0,-100,0);
	
	public float decayFactor;
	public float frictionDecay;
	
	public float jumpHeight;
	public float turnFactor;

	public bool hasDoubleJumped = false;

	/// <summary>
	/// Grounded flags for recent fixed steps, newest at index 0; the array length sets how many
	/// steps count as on ground.
	/// </summary>
	public bool[] groundedPast;

	public GameObject spawnPoint;

	[System.NonSerialized]
	public int direction;

	bool walkingBackwards;

	float previousTime;

	public bool isAlive;
	GameAIScript data;

	Vector3 previousPos;

	public float amt;
	public int blarg;

	/// <summary>
	/// Bot horizontal input; only its sign is ever flipped.
	/// </summary>
	public float dist = -1;

	public float randomTurnAroundTime;
	public float randomJumpTime;

	void Start () {
		canControl = true;
		hasDoubleJumped = false;
		for(int i = 0; i < groundedPast.Length; i++) {
			groundedPast[i] = false;
		}
		gameObject.GetComponent<GameAIScript>().animatedCharacter.animation.Stop("walk");
	
		// The int overload of Random.Range excludes the maximum, giving a whole number of seconds
		// from 1 to 19.
		randomTurnAroundTime = Random.Range(1, 20);
		randomJumpTime = Random.Range(1, 20);
	}
	
	void Update () {
		if (data == null) {
			data = gameObject.GetComponent<GameAIScript>();
		}
		if(isAlive) {
			CharacterController controller = gameObject.GetComponent<CharacterController>();

			if(Input.GetButtonDown("Jump") && canControl && !data.isBot) {
				TryJump(controller);
			}

			transform.position = new Vector3(transform.position.x, transform.position.y, 0);

			randomTurnAroundTime -= Time.deltaTime;
			randomJumpTime -= Time.deltaTime;

			// While control is off, the timers are re-rolled every frame, so no turn or jump fires
			// the moment control returns.
			if(!canControl){
				randomTurnAroundTime = Random.Range(1, 20);
				randomJumpTime = Random.Range(1, 20);
			}
		}
	}
	
	void FixedUpdate() 
	{
		if(isAlive) {
			CharacterController controller = gameObject.GetComponent<CharacterController>();

			// Applies only when grounded and not rising, so jumps are not pulled down.
			if(controller.isGrounded && velocity.y <= 0) {
				controller.Move((velocity + holdStick) * Time.deltaTime);

				if(!controller.isGrounded) {
					controller.Move(-(holdStick) * Time.deltaTime);
				}
			} else {
				controller.Move(velocity * Time.deltaTime);
			}

			ApplyGravity(controller);
			
			SmoothVelocity();

			float h = 0;

			if(data.isBot){
				if(canControl){
				// Stuck check: moved less than amt per second since the last fixed step.
				if(Vector3.Distance(previousPos, transform.position)<amt*Time.deltaTime){
					// Random.Range(1,2) with ints always returns 1, so a stuck bot flips direction
					// when blarg is 1 and jumps otherwise.
					if(Random.Range(1,2)==(blarg)){
						dist = dist * -1;
					}else{
						TryJump(controller);
					}
				}

				if(randomTurnAroundTime <= 0){
					randomTurnAroundTime = Random.Range(1, 20);
					dist = dist * -1;
				}
				if(randomJumpTime <= 0){
					randomJumpTime = Random.Range(1, 20);
					TryJump(controller);
				}

				h = dist;
				previousPos = transform.position;

				UpdateFacing(h);
				}

			}else{

				h = Input.GetAxisRaw("Movement");
				
				UpdateFacing(h);
				
				
				h *= RetrieveTurnFactor(h);
			}

			velocity += new Vector3(h*currentWalkSpeed * Time.deltaTime, 0, 0);
				// The walk animation plays above 2.5 units per second while on or only just off
				// the ground.
				if(Mathf.Abs(velocity.x)>2.5f && IsOnGround()){
					gameObject.GetComponent<GameAIScript>().animatedCharacter.animation.CrossFade("walk");
				}else{
					gameObject.GetComponent<GameAIScript>().animatedCharacter.animation.Stop("walk");
				}
			ApplyFriction(h);
			
			// Shifts the history one slot older before recording this step.
			for(int i = groundedPast.Length - 1; i > 0; i--) {
				groundedPast[i] = groundedPast[i-1];
			}
			groundedPast[0] = controller.isGrounded;
			
			transform.position = new Vector3(transform.position.x, transform.position.y, 0);
		}
	}

	public void Kill(){
		isAlive = false;
		canControl = false;
		// Without a spawnPoint the team's tagged respawn is used; the +100 on z moves the body
		// away from the play plane.
		if(spawnPoint == null) {
			int teamID = gameObject.GetComponent<GameAIScript>().teamID;
			if(teamID == 1) {
				transform.position = GameObject.FindGameObjectWithTag("RespawnTeam1").transform.position + new Vector3(0, 0, 100);
			} else {
				transform.position = GameObject.FindGameObjectWithTag("RespawnTeam2").transform.position + new Vector3(0, 0, 100);
			}
		} else {
			transform.position = spawnPoint.transform.position + new Vector3(0, 0, 100);
		}
		velocity = Vector3.zero;
	}

	public void Respawn(){
		isAlive = true;
		canControl = true;
		velocity = Vector3.zero;
		transform.position = spawnPoint.transform.position;

		randomTurnAroundTime = Random.Range(1, 20);
		randomJumpTime = Random.Range(1, 20);
	}

	void ApplyGravity(CharacterController c){
		if(!c.isGrounded){ 
			velocity.y -= gravity*Time.deltaTime;	
		}else{
			// Landing clears vertical speed and re-arms the double jump.
			velocity.y = 0;
			hasDoubleJumped = false;
		}
	}
	
	/// <summary>
	/// True if grounded in any recorded step, which gives a few steps of grace after leaving a
	/// ledge.
	/// </summary>
	bool IsOnGround() {
		for(int i = 0; i < groundedPast.Length; i++) {
			if(groundedPast[i]) {
				return true;
			}
		}
		return false;
	}
	
	float RetrieveTurnFactor(float h){
		if(!canControl) 
			return 0;
		// Pressing against the current motion scales input by turnFactor; without control, input
		// is zeroed.
		if((h<0 && velocity.x>0) || (h>0 && velocity.x<0)) 
			return (turnFactor);
		return 1;
	}
	
	void ApplyFriction(float h){	
		if(h==0 && IsOnGround()) {
			// With frictionDecay 0.8, speed goes 10, 8, 6.4 over successive steps.
			velocity.x = velocity.x * frictionDecay;
		}
	}
	
	public void TryJump(CharacterController c) {
		
		// Recent ground allows a jump without using the double jump; otherwise one mid-air jump is
		// allowed until ApplyGravity sees ground.
		if(IsOnGround()) {
			velocity.y = jumpHeight;
			gameObject.GetComponent<GameAIScript>().animatedCharacter.animation.Stop("walk");
			gameObject.GetComponent<GameAIScript>().animatedCharacter.animation.Play("doublejump");
		}
		else if(!c.isGrounded && !hasDoubleJumped)	{
			velocity.y = jumpHeight;
			hasDoubleJumped = true;
			gameObject.GetComponent<GameAIScript>().animatedCharacter.animation.Stop("walk");
			gameObject.GetComponent<GameAIScript>().animatedCharacter.animation.Play("doublejump");
		}
	}
	
	void SmoothVelocity() {
		// Removes only the excess over the cap, scaled by decayFactor: vx 20, cap 10, decay 0.5
		// gives 15, and -20 gives -15.
		if(Mathf.Abs(velocity.x) > Mathf.Abs(currentMaxVelocity.x)) {
			if(velocity.x > 0) {
			velocity.x -= (velocity.x - currentMaxVelocity.x)*decayFactor;
			}else{
			velocity.x += (Mathf.Abs(velocity.x) - currentMaxVelocity.x)*decayFactor;
			}
			
		}
		
		if(Mathf.Abs(velocity.y) > Mathf.Abs(currentMaxVelocity.y)) {
			if(velocity.y > 0) {
			velocity.y -= (velocity.y - currentMaxVelocity.y)*decayFactor;
			}else{
			velocity.y += (Mathf.Abs(velocity.y) - currentMaxVelocity.y)*decayFactor;
			}
			
		}
	}
	
	void UpdateFacing(float h)
	{
		// The input sets direction, but the mouse's screen half for players or the aim point for
		// bots overrides it just after.
		if((int)h != 0) {
			direction = (int)h; 
		}
		
		int dir = 0;
		// Takes the sign of velocity, with zero counting as -1.
		if(velocity.x > 0) {
			dir = 1;
		} else {
			dir = -1;
		}
		
		if(!data.isBot) {
			Vector3 mousePos = Input.mousePosition;
			if(mousePos.x > Screen.width / 2) {
				direction = 1;
			} else {
				direction = -1;
			}
		}
		if(data.isBot) {
			direction = data.gunLookAtPosition.x > gameObject.transform.position.x ? 1 : -1;
		}
		
		bool temp = dir != direction;
		// Moving against the facing plays walk backwards at -0.7, scrubbing down from previousTime
		// and wrapping to 17 once it reaches -1, since the int cast truncates toward zero.
		if (dir == direction)
		{
			gameObject.GetComponent<GameAIScript>().animatedCharacter.animation["walk"].speed = 0.7f;
		}
		else {
			Animation state = gameObject.GetComponent<GameAIScript>().animatedCharacter.animation;
			gameObject.GetComponent<GameAIScript>().animatedCharacter.animation["walk"].speed = -0.7f;
			if((int)previousTime<0){
				previousTime = 17;
			}
			state["walk"].time = previousTime;
			previousTime -= 1*Time.deltaTime;
		}
		walkingBackwards = temp;
		// Direction 1 gives yaw 90 and -1 gives 270.
		gameObject.transform.rotation = Quaternion.Euler(0, 180 - 90 * direction, 0);
		
	}
}
