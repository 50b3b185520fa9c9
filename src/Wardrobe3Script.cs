using UnityEngine;

/// <summary>
/// Single-door wardrobe: opens and closes on click at 80 degrees per second, and becomes
/// unclickable after the first close.
/// </summary>
public class Wardrobe3Script : MonoBehaviour
{
	//door components
	public GameObject wardrobeDoorR;
	public GameObject wardrobeRotPointR;


	//opening vars
	private Vector3 doorROrigPos;
	private float timeStart;
	private bool timeTaken;
	private float timeStop = 1.1f;
	private bool wardrobeDoorMoving;
	private bool wardrobeDoorOpened;
	private float wardrobeOpenSpeed = 80f;
	private float minOpen;

	//audios
	public AudioSource openingAudio;
	public AudioSource closingAudio;


	// Use this for initialization
	private void Start ()
	{
		//getting orig positions for door rotation
		doorROrigPos = wardrobeDoorR.transform.position;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		// && binds before ||: a click starts a swing, and a swing in progress keeps running
		// without input.
		if (PlayerController.clickedObject != null && 
		    PlayerController.clickedObject.name == gameObject.name && 
		    !wardrobeDoorMoving ||
		    wardrobeDoorMoving)
		{
			//countdown to 1 sec
			if (!timeTaken)
			{
				timeStart = Time.time;
				timeTaken = true;
			}
			
			wardrobeDoorMoving = true; //clicked --> moving
			if (!wardrobeDoorOpened)
			{
				//play opening audio
				if (!openingAudio.isPlaying && !Consts.gamePaused)
				{
					openingAudio.Play();
				}


				//sound should be heard in level 4
				Consts.bigRoomWardrobeOpened = true;

				// Set before the swing finishes, so the flag is raised from the first opening
				// frame.
				openWardrobe();
			}
			else
			{ 
				//play closing audio
				if (!closingAudio.isPlaying && !Consts.gamePaused)
				{
					closingAudio.Play();
				}


				closeWardrobe(); 
			}
		}
	}

	//open wardrobe
	private void openWardrobe()
	{
		//make door rotate to open
		//get rotation point
		Vector3 doorRRotPoint = new Vector3(wardrobeRotPointR.transform.position.x,
		                                    wardrobeRotPointR.transform.position.y,
		                                    wardrobeRotPointR.transform.position.z);

		//rotate around rotationPoint
		//right
		wardrobeDoorR.transform.RotateAround(doorRRotPoint,
		                                     wardrobeDoorR.transform.forward,
		                                     -1 * wardrobeOpenSpeed * Time.deltaTime);

		//check if one sec has elapsed
		if (Time.time - timeStart > timeStop)
		{
			// Cuts the opening sound as the door stops so it doesn't run past the motion.
			if (openingAudio.isPlaying && !Consts.gamePaused)
			{
				openingAudio.Stop();
			}

			//wardrobe has been open
			wardrobeDoorOpened = true;
			
			//no longer moving
			wardrobeDoorMoving = false;
			
			//reset time
			timeTaken = false;
		}
	}

	//close wardrobe
	private void closeWardrobe()
	{
		//make door rotate to close
		//get rotation point
		Vector3 doorRRotPoint = new Vector3(wardrobeRotPointR.transform.position.x,
		                                    wardrobeRotPointR.transform.position.y,
		                                    wardrobeRotPointR.transform.position.z);

		//rotate around rotationPoint
		//right
		wardrobeDoorR.transform.RotateAround(doorRRotPoint,
		                                     wardrobeDoorR.transform.forward,
		                                     1 * wardrobeOpenSpeed * Time.deltaTime);

		//check if one sec has elapsed
		if (Time.time - timeStart > timeStop)
		{
			//back to original position
			wardrobeDoorR.transform.position = doorROrigPos;
			
			//back to original rot
			wardrobeDoorR.transform.localEulerAngles = new Vector3(wardrobeDoorR.transform.localEulerAngles.x,
			                                                       minOpen,
			                                                       wardrobeDoorR.transform.localEulerAngles.z);
			
			//wardrobe is closed
			wardrobeDoorOpened = false;
			
			//no longer moving
			wardrobeDoorMoving = false;
			
			//reset time
			timeTaken = false;

			//no more clicking
			gameObject.tag = Consts.untagged;
		}
	}
}
