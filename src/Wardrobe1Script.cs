using UnityEngine;

/// <summary>
/// Click-to-open wardrobe: both doors swing for timeStop seconds, then the right door gets a
/// rigidbody and falls, and the wardrobe can't be clicked again. closeWardrobe is never called
/// here.
/// </summary>
public class Wardrobe1Script : MonoBehaviour
{

	//door components
	public GameObject wardrobeDoorR;
	public GameObject wardrobeRotPointR;
	public GameObject wardrobeDoorL;
	public GameObject wardrobeRotPointL;


	//opening vars
	private Vector3 doorROrigPos;
	private Vector3 doorLOrigPos;
	private float timeStart;
	private bool timeTaken;
	private float timeStop = 1.1f;
	private bool wardrobeDoorMoving;
	private bool wardrobeDoorOpened;
	private float wardrobeOpenSpeed = 100f;
	private float minOpen;

	public GameObject diary;
	private bool bigFinalSetUp; 

	//audios
	public AudioSource openDoorAudio;
	public AudioSource doorFallingAudio;


	// Use this for initialization
	private void Start ()
	{
		diary.gameObject.SetActive(false);

		//getting orig positions for door rotation
		doorROrigPos = wardrobeDoorR.transform.position;
		doorLOrigPos = wardrobeDoorL.transform.position;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		// && binds tighter than ||, so this reads (clicked on this object and not moving) or
		// moving; once a swing starts it continues every frame without further clicks.
		if (PlayerController.clickedObject != null && 
			PlayerController.clickedObject.name == gameObject.name && 
			!wardrobeDoorMoving ||
			wardrobeDoorMoving)
		{
			//countdown to 1 sec
			if (!timeTaken)
			{
				// Captured once per swing; openWardrobe compares Time.time against this and clears
				// timeTaken when the swing ends.
				timeStart = Time.time;
				timeTaken = true;
			}
			
			wardrobeDoorMoving = true; //clicked --> moving
			if (!wardrobeDoorOpened)
			{
				// Rotation is per-frame at wardrobeOpenSpeed degrees per second, so after 1.1 s
				// each door has turned about 110 degrees; varying frame times shift the final
				// angle slightly.
				openWardrobe();
				//becomes 2nd level script while opening until 1 sec has elapsed --> openWardrobe()

				//is final diary to be set up after wardrobe1?
				if (Consts.diaryChildOfObject == null && 
					Consts.numActivatedEffectsForFinal >= Consts.numActivatedEffectsForFinalMax && 
					!bigFinalSetUp)
				{
					// Runs only when the final diary isn't placed anywhere yet and enough effects
					// are active; bigFinalSetUp keeps it to a single placement.
					diary.gameObject.SetActive(true);
					Consts.setDiaryHereObject = gameObject;
					// The diary's host stops being clickable, so the wardrobe can't be
					// re-triggered while holding the diary.
					Consts.setDiaryHereObject.GetComponent<Collider>().enabled = false; //disable collider
					Consts.setDiaryHereObject.gameObject.tag = Consts.untagged; //change tag so that it can't be clicked anymore
					Consts.diaryChildOfObject = diary;
					bigFinalSetUp = true;
                }
			}
			else
			{
				wardrobeDoorMoving = false; 
			}
		}
	}

	//open wardrobe
	private void openWardrobe()
	{
		//audio
		if (!openDoorAudio.isPlaying && !Consts.gamePaused)
		{
			// Skipped while paused so a pause-time Update doesn't restart the sound that
			// PauseScript paused.
			openDoorAudio.Play();
		}


		//make door rotate to open
		//get rotation point
		Vector3 doorRRotPoint = new Vector3(wardrobeRotPointR.transform.position.x,
		                                    wardrobeRotPointR.transform.position.y,
		                                    wardrobeRotPointR.transform.position.z);
		Vector3 doorLRotPoint = new Vector3(wardrobeRotPointL.transform.position.x,
		                                    wardrobeRotPointL.transform.position.y,
		                                    wardrobeRotPointL.transform.position.z);

		//rotate around rotationPoint
		//right
		wardrobeDoorR.transform.RotateAround(doorRRotPoint,
		                                     wardrobeDoorR.transform.forward,
		                                     -1 * wardrobeOpenSpeed * Time.deltaTime);
		//left
		wardrobeDoorL.transform.RotateAround(doorLRotPoint,
		                                     wardrobeDoorL.transform.forward,
		                                     1 * wardrobeOpenSpeed * Time.deltaTime);

		//check if one sec has elapsed
		if (Time.time - timeStart > timeStop)
		{
			// Reached on the first frame past timeStop; wardrobeDoorOpened then blocks re-entry,
			// so the rigidbody below is added only once.
			openDoorAudio.Stop();

			//wardrobe has been open
			wardrobeDoorOpened = true;

			//no longer moving
			wardrobeDoorMoving = false;

			//reset time
			timeTaken = false;

			//audio
			doorFallingAudio.Play();

			//no more clicking
			gameObject.tag = Consts.untagged;

            //door Right should fall with gravity
            //add rigidbody
            Rigidbody rigRight = wardrobeDoorR.AddComponent<Rigidbody>();
			// Small outward push on x and z so the door tips away from the cabinet instead of
			// dropping straight down; y is kept as the current fall speed.
			rigRight.mass = 10f;
			rigRight.useGravity = true;
			rigRight.velocity = new Vector3(-0.2f, rigRight.velocity.y, -0.2f);

			//add box collider
			wardrobeDoorR.AddComponent<BoxCollider>();

			//ignore collision with player
			Physics.IgnoreCollision(PlayerController.player.GetComponent <Collider>(),
			                        wardrobeDoorR.GetComponent<BoxCollider>());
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
		Vector3 doorLRotPoint = new Vector3(wardrobeRotPointL.transform.position.x,
		                                    wardrobeRotPointL.transform.position.y,
		                                    wardrobeRotPointL.transform.position.z);

		//rotate around rotationPoint
		//right
		wardrobeDoorR.transform.RotateAround(doorRRotPoint,
		                                     wardrobeDoorR.transform.forward,
		                                     1 * wardrobeOpenSpeed * Time.deltaTime);
		//left
		wardrobeDoorL.transform.RotateAround(doorLRotPoint,
		                                     wardrobeDoorL.transform.forward,
		                                     -1 * wardrobeOpenSpeed * Time.deltaTime);

		//check if one sec has elapsed
		if (Time.time - timeStart > timeStop)
		{
			//back to original position
			wardrobeDoorR.transform.position = doorROrigPos;
			// Restores the positions saved in Start, undoing drift from repeated RotateAround
			// steps.
			wardrobeDoorL.transform.position = doorLOrigPos;

			//back to original rot
			wardrobeDoorR.transform.localEulerAngles = new Vector3(wardrobeDoorR.transform.localEulerAngles.x,
			                                                       minOpen,
			                                                       wardrobeDoorR.transform.localEulerAngles.z);
			// minOpen is never assigned, so the local y angle is set to 0.
			wardrobeDoorL.transform.localEulerAngles = new Vector3(wardrobeDoorL.transform.localEulerAngles.x,
			                                                       minOpen,
			                                                       wardrobeDoorL.transform.localEulerAngles.z);

			//wardrobe is closed
			wardrobeDoorOpened = false;

			//no longer moving
			wardrobeDoorMoving = false;

			//reset time
			timeTaken = false;
		}
	}
}
