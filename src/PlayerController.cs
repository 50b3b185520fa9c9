/*
 * Drives the player object. In Update, a qualifying click or app-button press becomes either a
 * one-frame clickedObject selection or a torch toggle. In FixedUpdate, the player moves along the
 * camera's forward direction while the mouse or touchpad is held. The trigger handlers set the
 * Consts flags that start scripted effects. Most state is static, so other scripts can read the
 * player, the clicked object and the torch, and the static torch methods need no instance. Start
 * must run before Update, because the torch and torchAudio lookups are made there.
 */
using UnityEngine;


public class PlayerController : MonoBehaviour 
{
	/// <summary>
	/// Set to this object in Start, so with more than one PlayerController the last one started
	/// wins.
	/// </summary>
	public static GameObject player = null;
	/// <summary>
	/// Stays 0 until set elsewhere, so the player does not move before that; the kitchen trigger
	/// named coll2 halves it.
	/// </summary>
	public static float baseVelocity = 0.0f;
    /// <summary>
    /// Reset to null at the top of each Update, so a selection is visible only during the frame it
    /// was made.
    /// </summary>
    public static GameObject clickedObject = null;
	public AudioSource walkAudio;
	public static Light torch = null;
    public static AudioSource torchAudio;
	private ClickManager cm;
	/// <summary>
	/// mouseMaxTime is the hold time in seconds before walking starts; mouseCounterTime is when the
	/// current hold began.
	/// </summary>
	private float mouseMaxTime = 0.2f, mouseCounterTime;
	private bool mouseTimeTaken = false;
	/// <summary>
	/// Static because the static torchSwitching keeps its timer here; torchDelayTimeTaken marks
	/// that the start time of the pending switch was recorded.
	/// </summary>
	private static float torchDelayTimeStart; 
	private static bool torchDelayTimeTaken = false;
	/// <summary>
	/// Position from the previous fixed step; the walking sound plays only when x or z has moved by
	/// more than prevPosOffset since then.
	/// </summary>
	private float prevPlayerPosX, prevPlayerPosZ;
	private float prevPosOffset = 0.005f;
    
	void Start () 
	{
		player = this.gameObject;
		cm = new ClickManager ();
		// The scene needs an object tagged Consts.torchTag holding a Light and one named
		// torchAudio; without them these lookups throw.
		torch = (Light)GameObject.FindGameObjectWithTag (Consts.torchTag).GetComponent (typeof(Light));
		torchAudio = GameObject.Find ("torchAudio").GetComponent<AudioSource>();
	}
	
	void Update () 
	{
        clickedObject = null;
        // A left-click press counts only if cm.DoubleClick() also returns true; the controller app
        // button counts on its own.
        if ((Input.GetMouseButtonDown(0) && cm.DoubleClick()) || GvrController.AppButtonDown)
        {
			if(!Consts.gamePaused && Consts.controllerEnabled && !Consts.usingController)
			{
				// interactingObj runs first and returns false for null, so distanceOk is never
				// given a null object here.
				if(Consts.allowClickAction && interactingObj(CameraController.observedObject)  && distanceOk(CameraController.observedObject))
				{ 
                    clickedObject = CameraController.observedObject;
				}
                else
				{
					// Any qualifying press that does not select an object toggles the torch,
					// unless a pending delayed switch has cleared canSwitchTorch.
					if(Consts.canSwitchTorch)
                    {
						torchAudio.Play();
						switchTorchOnOff();
                    }
					clickedObject = null;
				}
			}
		}

		// A pending delayed switch is advanced once per frame here until torchSwitching completes
		// it.
		if (Consts.switchingTorchDelayed)
        {
			torchSwitching();
		}
         
	}
	
	public virtual void FixedUpdate() 
    {
        // Paused every fixed step and resumed below only while the player keeps moving, so the
        // sound stops as soon as movement stops.
        walkAudio.Pause();
        if ((Input.GetMouseButton(0) || GvrController.IsTouching) && Consts.canMovePlayer && Consts.controllerEnabled && !Consts.usingController)
        {
					// The first held step records the start time, and walking begins only once the
					// hold exceeds mouseMaxTime. For example, a press at t=3.0 starts walking on
					// the first step after t=3.2, so short clicks do not move the player.
					if(!mouseTimeTaken)
					{
						mouseCounterTime = Time.time;
						mouseTimeTaken = true;
					}
					
					if((Time.time - mouseCounterTime) > mouseMaxTime)
					{
						Vector3 direction = Camera.main.transform.forward*baseVelocity;
						// The vertical part of the step is the camera's local height, not the
						// camera's forward y scaled by baseVelocity.
						direction[1] = Camera.main.transform.localPosition.y;

                        this.transform.position = this.transform.position + direction*Time.deltaTime;

						// Example with prevPosOffset 0.005: x going from 1.000 to 1.006 passes
						// 1.005, so the sound starts, while a move of 0.004 on both axes does not.
						if(this.transform.position.x>(prevPlayerPosX+prevPosOffset) || this.transform.position.x<(prevPlayerPosX-prevPosOffset) 
						   || this.transform.position.z>(prevPlayerPosZ+prevPosOffset) || this.transform.position.z<(prevPlayerPosZ-prevPosOffset))
						{
							// Not restarted while the walk audio object is switched off on the
							// first wooden stair.
							if(walkAudio.gameObject.activeSelf && !walkAudio.isPlaying && !Consts.gamePaused)
								walkAudio.Play();
						}
					}
		}
		else if(Input.GetMouseButtonUp(0) || GvrController.TouchUp)
		{
			// Cleared on release so the next hold has to wait mouseMaxTime again.
			mouseTimeTaken = false;
		}
        // Stored every step, moving or not, so the check above always compares against the
        // previous fixed step.
        prevPlayerPosX = this.transform.position.x;
        prevPlayerPosZ = this.transform.position.z;
    }

	void LateUpdate()
	{
		// Captures every frame while F is held, at four times screen resolution; the name has
		// one-second resolution, so shots taken within the same second share a filename.
		if (Input.GetKey ("f"))
        {
	  	  	Application.CaptureScreenshot("Photos/Screenshot_" + System.DateTime.Now.Year+"_"+System.DateTime.Now.DayOfYear+"_"+System.DateTime.Now.Hour+"_"+System.DateTime.Now.Minute+"_"+System.DateTime.Now.Second+".png", 4);
		}	
	}

	/// <summary>
	/// Each tag branch sets its Consts flag and usually deactivates the trigger so the effect fires
	/// once; only one branch of this first chain runs per contact.
	/// </summary>
	public void OnTriggerEnter(Collider other)
	{
		//Effect Planes
		
		if(other.gameObject.tag == Consts.effectPlanePieceOfWoodFallsTag)
		{
			Consts.effectPlanePieceOfWoodFallsEntered = true; 
			other.gameObject.SetActive(false);
		}
		else if(other.gameObject.tag == Consts.effectPlaneRatMovingTag && Consts.generalLightsOn) 
		{
			Consts.effectPlaneRatMovingEntered = true; 
			other.gameObject.SetActive(false);
		}
		else if(other.gameObject.tag == Consts.effectPlaneLoadLevel2Tag && Consts.generalLightsOn)
		{
			Consts.effectPlaneLoadLevel2Entered = true; 
			other.gameObject.SetActive(false);
		}
		else if(other.gameObject.tag == Consts.effectPlaneFloor0DoorFallsTag) 
		{
			Consts.effectPlaneFloor0DoorFallsEntered = true; 
			other.gameObject.SetActive(false);
		}
		else if(other.gameObject.tag == Consts.effectPlaneTVSwitchesTag) 
		{
			Consts.effectPlaneTVSwitchesEntered = true; 
			other.gameObject.SetActive(false);
		}
		else if(other.gameObject.tag == Consts.effectPlaneMorgueOpensTag) 
		{
			Consts.effectPlaneMorgueOpensEntered = true; 
			other.gameObject.SetActive(false);
		}
		else if(other.gameObject.tag == Consts.effectPlaneMorgueTowelTag) 
		{
			Consts.effectPlaneMorgueTowelEntered = true; 
			other.gameObject.SetActive(false);
		}
		else if(other.gameObject.tag == Consts.effectPlaneIntoLiftTag) 
		{
			Consts.effectPlaneIntoLiftEntered = true; 
			other.gameObject.SetActive(false);
		}
		else if(other.gameObject.tag == Consts.effectPlaneAllisonMovesTowardsLiftTag) 
		{
			Consts.effectPlaneAllisonMovesTowardsLiftEntered = true; 
			other.gameObject.SetActive(false);
		}
		else if(other.gameObject.tag == Consts.effectPlaneWalkOnWoodTag) 
		{
			Consts.effectPlaneWalkOnWoodEntered = true; 
			other.gameObject.SetActive(false);
		}
		else if(other.gameObject.tag == Consts.effectPlaneWalkedWoodBreaksTag) 
		{
			Consts.effectPlaneWalkedWoodBreaksEntered = true; 
			other.gameObject.SetActive(false);
		}
		else if(other.gameObject.tag == Consts.effectPlaneWalkedWoodFallsTag) 
		{
			Consts.effectPlaneWalkedWoodFallsEntered = true; 
			other.gameObject.SetActive(false);
		}
		else if(other.gameObject.tag == Consts.effectPlaneWalkOnWoodFinishedTag) 
		{
			Consts.effectPlaneWalkOnWoodFinishedEntered = true; 
			other.transform.position = new Vector3(other.transform.position.x, other.transform.position.y, other.transform.position.z+0.6f);
			other.isTrigger = false;
		}
        else if (other.gameObject.tag == Consts.effectPlaneOvenFireTag)
        {
            Consts.effectPlaneOvenFireEntered = true;
            other.gameObject.SetActive(false);
        }
        else if (other.gameObject.tag == Consts.effectPlaneWindowBrokenTag)
        {
            Consts.effectPlaneWindowBrokenEntered = true;
            other.gameObject.SetActive(false);
		}
		else if(other.gameObject.tag == Consts.effectPlaneAllisonInShowerTag) 
		{
			Consts.effectPlaneAllisonInShowerEntered = true; 
			other.gameObject.SetActive(false);
            // Five effects (shower, chair, kitchen, spiders, neck) add to
            // numActivatedEffectsForFinal, each once, since its trigger is then disabled.
            Consts.numActivatedEffectsForFinal++;
		}
		else if(other.gameObject.tag == Consts.effectPlaneRotatingChairTag) 
		{
			Consts.effectPlaneRotatingChairEntered = true; 
			other.gameObject.SetActive(false);
            Consts.numActivatedEffectsForFinal++;
        }
		else if(other.gameObject.tag == Consts.effectPlaneKitchenFallsTag) 
		{
			Consts.effectPlaneKitchenFallsEntered = true; 
			// Only the collider named coll2 halves the speed, for example 2.0 becomes 1.0. In both
			// cases the whole parent is disabled, so sibling colliders under it cannot fire
			// afterwards.
			if(other.gameObject.name == "coll2") //fast drunken
			{
				baseVelocity = baseVelocity/2.0f;
			}
            other.transform.parent.gameObject.SetActive(false);
            Consts.numActivatedEffectsForFinal++;
        }
		else if(other.gameObject.tag == Consts.effectPlaneSpidersRoomTag) 
		{
			Consts.effectPlaneSpidersRoomEntered = true; 
			other.gameObject.SetActive(false);
            Consts.numActivatedEffectsForFinal++;
        }
		else if(other.gameObject.tag == Consts.effectPlaneAllisonRotatesNeckTag) 
		{
			Consts.effectPlaneAllisonRotatesNeckEntered = true; 
			other.gameObject.SetActive(false);
            Consts.numActivatedEffectsForFinal++;
        }
		else if(other.gameObject.tag == Consts.effectPlaneCloseToOpenLiftTag) 
		{
			Consts.effectPlaneCloseToOpenLiftEntered = true; 
			other.gameObject.SetActive(false);
		}
        //if the other it´s the first wood stair change the audio, just to have a differente sound compared to the second stair
		if(other.gameObject.name == Consts.firstWoodWalkAudio)
		{
			other.GetComponent<AudioSource>().enabled = true;
            walkAudio.gameObject.SetActive(false);
			Consts.onFirstWoodWalkingAudioEntered = true;
		}
		// These later checks are separate if statements and still run after a match in the first
		// chain.
		if(other.gameObject.tag == Consts.effectPlaneCloseToLiftTag) 
		{
			Consts.effectPlaneCloseToLiftEntered = true; 
			other.gameObject.SetActive(false);
		}
		if(other.gameObject.tag == Consts.effectPlaneInTheArtRoomTag) 
		{
			Consts.effectPlaneInTheArtRoomEntered = true; 
			other.gameObject.SetActive(false);
		}
		else if(other.gameObject.tag == Consts.effectPlaneRec7RoomsTag) 
		{
			other.gameObject.SetActive(false);
			Consts.effectPlaneRec7RoomsEntered = true;
		}
		else if(other.gameObject.tag == Consts.effectPlaneVoiceInTheBathtubeTag) 
		{
			other.gameObject.SetActive(false);
            Consts.effectPlaneVoiceInTheBathtubeEntered = true;
        }
 	}

	public void OnTriggerExit(Collider other)
	{
		if(other.gameObject.name == Consts.firstWoodWalkAudio)
		{
			// Reverses OnTriggerEnter for the first stair: its own sound goes off and the normal
			// walk sound comes back on.
			other.GetComponent<AudioSource>().enabled = false;
            walkAudio.gameObject.SetActive(true);
            Consts.onFirstWoodWalkingAudioEntered = false;
		}
	}

	/// <summary>
	/// Ambient intensity rises by a factor of 1.05 when the torch turns on and falls by the same
	/// factor when it turns off, for example 1.0 becomes 1.05 and then 1.0 again.
	/// </summary>
	public static void switchTorchOnOff()
	{
		if(Consts.torchActive)
		{
            torch.gameObject.SetActive(false);
			RenderSettings.ambientIntensity = RenderSettings.ambientIntensity/1.05f;
			Consts.torchActive = false;
		}
		else
		{
            torch.gameObject.SetActive(true);
            RenderSettings.ambientIntensity = RenderSettings.ambientIntensity*1.05f;
			Consts.torchActive = true;
		}
	}

	/// <summary>
	/// Only sets flags; Update then calls torchSwitching each frame. Calling this again while a
	/// switch is pending changes the delay but keeps the original start time.
	/// </summary>
	public static void switchTorchOnOffDelayed(float delay)
	{
		Consts.switchingTorchDelayed = true;
		Consts.torchSwitchDelayTimeMax = delay;
	}

	public static void torchSwitching()
	{
		// Manual switching in Update stays blocked from the first call until the switch happens.
		Consts.canSwitchTorch = false;
		if(!torchDelayTimeTaken)
		{
			torchDelayTimeStart = Time.time;
			torchDelayTimeTaken = true;
		}
		// Example: with a delay of 1.5 and a first call at t=10, the torch toggles on the first
		// frame after t=11.5. The flags are then cleared, so the next delayed switch starts a new
		// timer.
		if((Time.time - torchDelayTimeStart) > Consts.torchSwitchDelayTimeMax)
		{
			switchTorchOnOff();
			torchDelayTimeTaken = false;
			Consts.canSwitchTorch = true;
			Consts.switchingTorchDelayed = false;
		}
	}

	private bool interactingObj(GameObject obj)
	{
		if(obj == null)
			return false;

		// Exactly the first numObjects entries are checked, so interactiveObjects must hold at
		// least that many.
		for (int i = 0; i < Consts.numObjects; i++)
		{
			if(obj.tag == Consts.interactiveObjects[i])
				return true;
		}
		return false;
	}

	/// <summary>
	/// Checks an axis-aligned box, not a sphere: x, y and z must each differ by strictly less than
	/// objInteractMaxDist. For example, with 2.0 a difference of 1.9 on every axis passes, while
	/// exactly 2.0 on one axis fails.
	/// </summary>
	private bool distanceOk(GameObject obj)
	{
		if(this.transform.position.x < (obj.transform.position.x+Consts.objInteractMaxDist)
			&& this.transform.position.x > (obj.transform.position.x-Consts.objInteractMaxDist))
		{
			if(this.transform.position.y < (obj.transform.position.y+Consts.objInteractMaxDist)
				&& this.transform.position.y > (obj.transform.position.y-Consts.objInteractMaxDist))
			{
				if(this.transform.position.z < (obj.transform.position.z+Consts.objInteractMaxDist)
					&& this.transform.position.z > (obj.transform.position.z-Consts.objInteractMaxDist))
				{
					return true;
				}
			}
		}
		return false;
	}
}
