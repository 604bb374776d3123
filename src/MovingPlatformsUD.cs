using UnityEngine;

//Moves a platform up and down

public class MovingPlatformsUD : MonoBehaviour{
	
	public float platformSpeed; // How fast the platform moves.
	
	public float maxUp; //Max distance platform moves up.
	public float maxDown; // Max distance platform moves down.

	float trueMaxUp;//maxUp + initial Y position.
	float trueMaxDown;//initial Y position - maxDown.

	float amtToMove;//Keep track of how fast to translate the platform.
	float currentYPosition;//Keep track of the platforms position.
	float platformOriginalPosition;//Keep track of platform's original position.
	
	Transform platformTransform;//Used for quick access to transform component (this is a performance thing).
	
	int decelerationCount = 10;//Determines the number of tries the velocity change is spread over.
	
	void Start(){//Gets initial transform and Y position.

		platformTransform = transform;
		
		platformOriginalPosition = transform.position.y; 
	
	}
	
	void Update(){//Calls the MovePlatform function to keep the platform moving.

		//Get the max points of the platform.
		trueMaxUp = platformOriginalPosition + maxUp;
		// Recomputed each frame so inspector edits to the limits take effect at once.
		trueMaxDown = platformOriginalPosition - maxDown;
		
		MovePlatform();
		
		Vector3 pos = transform.position; //To keep track of platform position.
		
		// The speed sign check stops a platform past its limit from reversing again every frame.
		if(pos.y > trueMaxUp && platformSpeed > 0){
			GoTheOtherWay();
		}else if(transform.position.y < trueMaxDown && platformSpeed < 0){	
			GoTheOtherWay();
		}
		
	
	}
	
	void MovePlatform(){//Moves the platform up and down.
		//Translate the platform.
		amtToMove = platformSpeed;
		amtToMove *= Time.deltaTime;
		platformTransform.Translate(0, amtToMove, 0, Space.World);
		
	}
	
	void GoTheOtherWay(){//When platform has moved the max amount this will reverse the sign of its speed.
		
		//This is how to turn the platform around (fairly smoothly).
		while(decelerationCount >= 0){
			platformSpeed /= 4;
			MovePlatform();
			decelerationCount--; 
		}
		platformSpeed *= -1;
		
		while(decelerationCount < 10){
			platformSpeed *= 4;
			MovePlatform();
			decelerationCount++; 
		}
	}
}
