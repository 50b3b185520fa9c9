using UnityEngine;

/// <summary>
/// Wardrobe with a hidden cadaver: opening shows it and silences the phone ring; after
/// cellphoneTimeStop the phone screen darkens and the wardrobe can be closed once, which hides the
/// cadaver for good.
/// </summary>
public class Wardrobe2Script : MonoBehaviour
{

	//door components
	public GameObject wardrobeDoorR;
	public GameObject wardrobeRotPointR;
	public GameObject wardrobeDoorL;
	public GameObject wardrobeRotPointL;

	//cadaver
	public GameObject cadaver;

	//cellphone
	public GameObject cellPhone;


	//opening vars
	private Vector3 doorROrigPos;
	private Vector3 doorLOrigPos;
	private float timeStart;
	private bool timeTaken;
	private float timeStop = 0.9f;
	private bool wardrobeDoorMoving;
	private bool wardrobeDoorOpened;
	private float wardrobeOpenSpeed = 100f;
	private float minOpen;

	//cellphone vars
	private float cellphoneTimeStart;
	private bool cellphoneTimeTaken;
	private float cellphoneTimeStop = 3.5f;
	private bool canCloseWardrobe;

	//audios
	public AudioSource openingAudio;
	public AudioSource closingAudio;
	public AudioSource cellphoneAudio;


	// Use this for initialization
	private void Start()
	{
		// The ringing object starts active and the cadaver hidden; opening swaps them.
		cadaver.gameObject.SetActive(false);
		cellphoneAudio.gameObject.SetActive(true);

		//getting orig positions for door rotation
		doorROrigPos = wardrobeDoorR.transform.position;
		doorLOrigPos = wardrobeDoorL.transform.position;
	}

	// Update is called once per frame
	private void Update()
	{
		// While still, a click starts a swing only if the wardrobe is closed or closing is
		// allowed; a swing in progress always continues.
		if (PlayerController.clickedObject != null &&
		    PlayerController.clickedObject.name == gameObject.name &&
		    !wardrobeDoorMoving && (!wardrobeDoorOpened || canCloseWardrobe) ||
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
					// Re-issued each frame only while not playing, so the 0.2 s delay applies at
					// the start of the swing.
					openingAudio.PlayDelayed(0.2f);
				}

				openWardrobe();
				//becomes 2nd level script while opening until 1 sec has elapsed --> openWardrobe()
				cadaver.gameObject.SetActive(true);
				// Set every frame of the opening swing; repeated calls are harmless.
				cellphoneAudio.gameObject.SetActive(false);
				Consts.wardrobeSomebodyKnockingOpened = true;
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

		if (wardrobeDoorOpened)
		{
			if (!cellphoneTimeTaken)
			{
				// Untagging blocks the click from starting a close until the phone screen has gone
				// dark.
				gameObject.tag = Consts.untagged; //so that can't close whilst hearing cellphone
				cellphoneTimeStart = Time.time;
				cellphoneTimeTaken = true;
			}

			//after some time, turn-off cellphone screen
			if (Time.time - cellphoneTimeStart > cellphoneTimeStop)
			{
				//darken cellphone screen material
				Material[] materials = cellPhone.GetComponent<Renderer>().materials;
				// Index 2 must be the screen material on this renderer; a mesh with fewer than
				// three materials throws here. materials returns copies, so the array is written
				// back below.
				materials[2].color = new Color(0f/255, 5f/255, 10f/255);
				cellPhone.GetComponent<Renderer>().materials = materials;
				// Keeps running every frame after the timeout, even after closing, re-tagging the
				// wardrobe as clickable.
				gameObject.tag = Consts.wardrobe0Tag; //can close wardrobe now
				canCloseWardrobe = true;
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
		// The left pivot turns opposite to the right so both doors open outward.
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
		// Directions are the reverse of openWardrobe so the same speed and time bring the doors
		// back.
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
			// Snap to saved positions to remove the error left by per-frame rotation.
			wardrobeDoorL.transform.position = doorLOrigPos;
			
			//back to original rot
			wardrobeDoorR.transform.localEulerAngles = new Vector3(wardrobeDoorR.transform.localEulerAngles.x,
			                                                       minOpen,
			                                                       wardrobeDoorR.transform.localEulerAngles.z);
			wardrobeDoorL.transform.localEulerAngles = new Vector3(wardrobeDoorL.transform.localEulerAngles.x,
			                                                       minOpen,
			                                                       wardrobeDoorL.transform.localEulerAngles.z);
			
			//wardrobe is closed
			wardrobeDoorOpened = false;
			
			//no longer moving
			wardrobeDoorMoving = false;
			
			//reset time
			timeTaken = false;

			//cadaver no longer active
			cadaver.gameObject.SetActive(false);

			//no longer click wardrobe
			gameObject.tag = Consts.untagged;
		}
	}
}
