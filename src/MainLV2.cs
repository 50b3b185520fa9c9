/*
 * Runs a level's scripted scare events from one Update loop. Each block is gated by a feature flag
 * in Consts and a trigger flag set elsewhere, and uses private bools here to run its setup once,
 * then its timed or distance-based steps, then its cleanup. The blocks share state: the allison
 * object with its pose children and lights is placed, shown and reset by several of them, and
 * allisonWaitTime with allisonWaitMaxTime serves as a common timer. Player input is handed back
 * and forth through Consts.canMovePlayer, canSwitchTorch and allowClickAction. The diary block
 * runs a timeline measured from diaryTimeStart that ends by loading the credits scene, and the
 * closing checks play or pause ambient audio by the player's coordinates.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Nearly every public field is a scene reference assigned in the Inspector; Start and Update
/// dereference them directly, so each must be set before the scene runs.
/// </summary>
public class MainLV2 : MonoBehaviour {

	public GameObject hospital;

	public GameObject floor_1;
	public GameObject floor0;
	public GameObject floor1;
	public GameObject floor2;
	public GameObject floor3;

	/// <summary>
	/// Object groups toggled together with their floors by Start under destroyFloors, by the end of
	/// the lift sequence, by the spiders room and by the final.
	/// </summary>
	public GameObject floor_1Objs;
	public GameObject floor0Objs;
	public GameObject floor1Objs0;
	public GameObject floor1Objs1;
	public GameObject floor2Objs;
	public GameObject floor3Objs;

	public GameObject spidersRoomObjs;

	public GameObject allison;
	public GameObject allisonNormal;
	public GameObject allisonScream;
	public GameObject allisonSmile;

	public GameObject floor0Door;

	public GameObject kitchen;

	public GameObject morgueTowelHuman;
	public GameObject morgueTowelNoHuman;

	public GameObject woodFallsR;
	public GameObject woodFallsL;

	public GameObject stairsLamp;
	public GameObject spidersRoomLamp;

	public GameObject wheelchair;
	public GameObject seatedMan;

	public GameObject hangedMan;

	/// <summary>
	/// The diary covers and pages are rotated in the final timeline around diaryRotPoint's position
	/// and about its up axis.
	/// </summary>
	public GameObject diary;
	public GameObject diaryRotPoint;
	public GameObject diaryCoverTop;
	public GameObject diaryCoverBottom;
	public GameObject diaryPage1;
	public GameObject diaryPage2;
	public GameObject diaryPage3;

	public GameObject smallAllison;

	public ParticleSystem lightSparkPS;

	public Light torchLight;
	public Light elevatorLight;
	public Light stairsLight;
	public Light allisonLight;
	public Light allisonLightTop;

	public Light spidersLight;
	public Light spidersRoomLight;

	public Light wheelchairLight1;
	public Light wheelchairLight2;
	public Light wheelchairLight3;

	public Light seatedManLight;

	/// <summary>
	/// lightBulb is the material whose colour Start and switchElevatorLight change. Both materials
	/// are also written into slot index 2 of lamp renderers to show a lit or unlit bulb.
	/// </summary>
	public Material lightBulb;
	public Material lightBulbNoLight;

	public AudioSource firstDoorClosingAudio;
	public AudioSource firstDoorFallsAudio;
	public AudioSource firstWoodWalkAudio;
	public AudioSource closeToLiftAudio;
	public AudioSource allisonGettingCloseAudio;
	public AudioSource allisonScreamAudio;
	public AudioSource woodCrackAudio;
	public AudioSource woodFallsAudio;
	public AudioSource walkOnWoodAudio;
	public AudioSource voiceInTheBathtubeAudio;

	public AudioSource allisonInShowerAudio;

	public AudioSource kitchenFallingAudio;

	public AudioSource allisonRotNeckFirstAudio;
	public AudioSource allisonRotNeckScreamAudio;

	public AudioSource wheelchairEffectAudio;
	public AudioSource liftwellWaterAudio;
	public AudioSource cellphoneAudio;
	public AudioSource cellphoneAudio1;
	public AudioSource heartBeatingAudio;
	public AudioSource inTheArtRoomAudio;
	public AudioSource spidersWalkAudio;
	public AudioSource diaryPagesBrowsingAudio;
	public AudioSource bigFinalAudio;

	public AudioSource rec3Audio;
	public AudioSource rec4Audio;
	public AudioSource rec5Audio;
	public AudioSource rec6Audio;
	public AudioSource rec7Audio;
	public AudioSource rec8Audio;
	public AudioSource rec9Audio;

	public AudioSource recFinalAudio;

	/// <summary>
	/// Set only once the automatic first torch switch in Update has happened, so that switch is
	/// never repeated.
	/// </summary>
	private bool torchIsOn;

	private float spidersStartTime;
	private bool spidersTimeTaken;

	private bool floor0DoorSet;

	private bool morgueTowelSet;

	private bool allisonFirstAppeared;
	private bool allisonFirstObserved;

	private bool allisonStartMovingToLift;
	private bool allisonStopMovingToLift;

	/// <summary>
	/// Starts true to match the grey bulb colour set in Start. Only switchElevatorLight flips it,
	/// and the lift sequence also uses it so its scream setup runs just once.
	/// </summary>
	private bool elevatorLightIsOn = true;

	private bool allisonLiftBlinking;

	/// <summary>
	/// Seconds between the wood crack audio starting and the planks being snapped to their final
	/// pose.
	/// </summary>
	private float woodTimeStop = 0.01f;

	private float woodTimeStart;

	private bool woodBroken;
	private bool woodFallen;

	private bool woodEffectFinished;

	/// <summary>
	/// Shared start time read by the lift, shower, kitchen and neck sequences. Whichever sequence
	/// last wrote it defines "now minus start" for the others.
	/// </summary>
	private float allisonWaitTime;
	/// <summary>
	/// Shared duration. Sequences set it to 1, 1.5 or 5 on entry and put it back to 2 on exit, and
	/// the kitchen block reads whatever value it holds at that moment.
	/// </summary>
	private float allisonWaitMaxTime = 2f;

	/// <summary>
	/// Movement multiplier for allison. The lift sequence sets it to 0 to halt her and triples it
	/// while she screams, then restores Consts.allisonSpeed.
	/// </summary>
	private float allisonSpeed = Consts.allisonSpeed;

	private float torchStartTime;
	/// <summary>
	/// Delay in seconds from the first Update frame to the automatic torch switch.
	/// </summary>
	private float torchSwitchTime = 3f;

	private bool torchTimeTaken;

	private bool allisonRotatesNeckSet;
	private bool allisonRotatesNeckStop;

	private bool allisonRotatesNeckTimeTaken;

	private bool allisonInShowerStop;

	private bool allisonInShowerTimeTaken;

	private bool rotatingChairFinished;

	private bool kitchenFallsSet;
	private bool kitchenFallsFinished;

	private float lightSparkStartTime;
	private float lightSparkStopTime = 1f;

	private bool lightSparkTimeTaken;

	private bool lightSparkFinished;

	private bool somebodyKnockingSetUp;
	private bool somebodyKnockingFinished;

	private bool seatedManSetUp;

	private bool wheelchairFinished;

	private bool wheelchairStartsMoving;

	/// <summary>
	/// Units per second along the wheelchair's local forward axis.
	/// </summary>
	private float wheelchairSpeed = 8f;

	private bool diaryStartsMoving;

	private float diaryTimeStart;
	/// <summary>
	/// Set to 4 when the diary timeline starts. Every later window in that timeline is an offset
	/// from diaryTimeStart built on this value.
	/// </summary>
	private float diaryTimeMax;
	private bool diaryTimeTaken;

	private bool bigFinalEnvSet;

	/// <summary>
	/// Degrees per second for the diary rotations. Several calls scale it by 5.5 or 7.
	/// </summary>
	private float diaryPagesRotSpeed = 7f;

	private bool page2RotOffsetChecked;
	private bool page3RotOffsetChecked;

	/// <summary>
	/// Grows once the final figure speeds up, and drives that figure's movement and its scale
	/// growth together.
	/// </summary>
	private float smallAllisonSpeed = 0.01f;

	/// <summary>
	/// Original material colours of the final figure, captured before they are set to black so each
	/// channel can fade back toward them.
	/// </summary>
	private Color[] origColors;

	private bool rec7AudioPlayed;
	private bool rec8AudioPlayed;
	private bool rec9AudioPlayed;

	// Use this for initialization
	void Start () {
		// Recenters the VR view and raises the listener volume before the level starts.
		GvrViewer.Instance.Recenter();
		AudioListener.volume = 2;

		PlayerController.baseVelocity = Consts.playerSpeedInternal;

		Consts.torchActive = false;

		// Input is locked from the start; it is first released when the coroutine started by the
		// automatic torch switch finishes.
		Consts.canMovePlayer = false;
		Consts.canSwitchTorch = false;

		// Every allison pose and light starts hidden, so each sequence can show just the pose it
		// needs.
		allisonLight.gameObject.SetActive(false);
		allisonLightTop.gameObject.SetActive(false);
		allisonNormal.gameObject.SetActive (false);
		allisonScream.gameObject.SetActive (false);
		allisonSmile.gameObject.SetActive (false);
		allison.gameObject.SetActive (false);

		PlayerController.torch.gameObject.SetActive (false);

		// The bulb starts grey, which matches elevatorLightIsOn being true.
		lightBulb.SetColor("_Color", new Color (0.8f, 0.8f, 0.8f, 1));
		lightSparkPS.gameObject.SetActive (false);

		spidersRoomLight.gameObject.SetActive (true);
		spidersLight.gameObject.SetActive (false);

		diary.gameObject.SetActive (false);
		smallAllison.gameObject.SetActive (false);

		seatedMan.gameObject.SetActive (false);
		hangedMan.gameObject.SetActive (true);

		// Only the lower floors stay active at first. The end of the lift sequence reactivates the
		// upper floors and destroys the lower ones.
		if (Consts.destroyFloors) {
			floor3.gameObject.SetActive (false);
			floor3Objs.gameObject.SetActive (false);
			floor2.gameObject.SetActive (false);
			floor2Objs.gameObject.SetActive (false);
			floor1Objs1.gameObject.SetActive (false);

			floor1.gameObject.SetActive (true);
			floor1Objs0.gameObject.SetActive (true);
			floor0.gameObject.SetActive (true);
			floor0Objs.gameObject.SetActive (true);
			floor_1.gameObject.SetActive (true);
			floor_1Objs.gameObject.SetActive (true);

			spidersRoomObjs.gameObject.SetActive (false);
		}

		firstDoorClosingAudio.Play ();

		closeToLiftAudio.gameObject.SetActive (false);
		inTheArtRoomAudio.gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		// The reference time is taken on the first Update instead of in Start.
		if (!torchTimeTaken) {
			torchTimeTaken = true;
			torchStartTime = Time.time;
		}

		// With torchSwitchTime 3, the torch switches about 3 s after the first frame, rec3Audio
		// starts 2 s after that, and input stays locked for another 5 s by the coroutine.
		if (!torchIsOn && (Time.time - torchStartTime) > torchSwitchTime) {
			PlayerController.torchAudio.Play ();
			PlayerController.switchTorchOnOff ();
			rec3Audio.PlayDelayed(2f);

			StartCoroutine(waitForWalkTorchClickSeconds(5f));

			torchIsOn = true;
		}

		if (Consts.effectFloor0DoorFalls) {
			if (Consts.effectPlaneFloor0DoorFallsEntered && !floor0DoorSet) {
				// The door gets a Rigidbody with a small x push and a 40 mass so it falls under
				// gravity; floor0DoorSet keeps this from adding a second Rigidbody.
				Rigidbody rb = floor0Door.AddComponent<Rigidbody> ();
				rb.velocity = new Vector3 (0.2f, 0, 0);
				rb.useGravity = true;
				rb.mass = 40;

				firstDoorFallsAudio.PlayDelayed (0.4f);

				floor0DoorSet = true;

				// The player's collider ignores the falling door so it cannot block or shove the
				// player.
				Physics.IgnoreCollision (PlayerController.player.GetComponent<Collider> (), floor0Door.GetComponent<BoxCollider> ());
			}
		}

		if (Consts.effectAllisonFirstAppears) {
			// Runs until the first appearance is complete, and is skipped once the lift, shower,
			// neck or diary sequences have begun, so it cannot move allison while they use her.
			if (!allisonFirstAppeared && !allisonStartMovingToLift && !allisonInShowerTimeTaken && !allisonRotatesNeckSet && !diaryStartsMoving) {

				// The root is shown with its light and normal pose off, so allison is not visible
				// until she has been observed.
				if (!allison.gameObject.activeSelf) {
					allison.gameObject.SetActive (true);
					allisonLight.gameObject.SetActive (false);
					allisonNormal.gameObject.SetActive (false);
				}

				// Before allison is observed, reaching x < 4 and y < -0.37 locks input and turns
				// the torch off if active. While the camera reports allison as the observed
				// object, the player is also moved along -x by Time.time * 0.0001 each frame.
				if (!allisonFirstObserved) {
					if (PlayerController.player.transform.position.x < 4) {
						if (PlayerController.player.transform.position.y < -0.370f) {
							Consts.canSwitchTorch = false;
							Consts.canMovePlayer = false;
							if (Consts.torchActive) {
								PlayerController.switchTorchOnOff ();
							}

							if (CameraController.observedObject != null) {
								if (CameraController.observedObject.tag == Consts.allisonTag) {
									PlayerController.player.transform.Translate (-(Time.time) * Vector3.right * 0.0001f);
								}
							}
						}
					}
				}

				// Allison counts as observed only while the camera reports her tag and the player
				// is at x < 3.5; this shows her normal pose and gives back movement but not the
				// torch.
				if (CameraController.observedObject != null) {
					if (CameraController.observedObject.tag == Consts.allisonTag) {
						if (PlayerController.player.transform.position.x < 3.5f) {
							allisonFirstObserved = true;
							allisonNormal.gameObject.SetActive (true);
							Consts.canSwitchTorch = false;
							Consts.canMovePlayer = true;
						}
					}
				}

				if (allisonFirstObserved) {
					// The torch intensity is halved just once, when the "fast" animation is
					// started, and doubled again when she leaves.
					if (!allisonNormal.GetComponent<Animation> ().IsPlaying ("fast")) {
						torchLight.intensity = torchLight.intensity / 2;
						allisonNormal.GetComponent<Animation> ().Play ("fast");
					}

					// At 25 * allisonSpeed units per second along her own forward axis.
					allison.transform.Translate (25f * allisonSpeed * Vector3.forward * Time.deltaTime); //MOVEMENT

					// switchTorchOnOff is called on every unpaused frame of her run; once she
					// leaves, the torch is switched on again if Consts.torchActive is false.
					if (!Consts.gamePaused)
					PlayerController.switchTorchOnOff ();

					// Past x < -8.2 she is hidden only if z < 0; otherwise she is turned to yaw
					// 180 so that the forward movement carries her toward negative z.
					if (allison.transform.position.x < -8.2f) {

						if (allison.transform.position.z < 0f) {
							allisonLight.gameObject.SetActive (false);
							allisonNormal.gameObject.SetActive (false);
							allison.gameObject.SetActive (false);
							torchLight.intensity = torchLight.intensity * 2;
							if (!Consts.torchActive) {
								PlayerController.switchTorchOnOff ();
							}

							// The stairs light is switched off once and the stairs lamp's bulb
							// slot is swapped to the unlit material.
							if (stairsLight.gameObject.activeSelf) {
								stairsLight.gameObject.SetActive (false);
								Material[] mats = stairsLamp.GetComponent<Renderer> ().materials;
								mats [2] = lightBulbNoLight;
								stairsLamp.GetComponent<Renderer> ().materials = mats;
							}

							Consts.canSwitchTorch = true;

							allisonFirstAppeared = true;
						} else {
							allison.transform.localEulerAngles = new Vector3 (0f, 180f, 0f);
						}
					}
				}
			}
		}
			
		//MORGUE
		if (Consts.effectMorgueTowelChanges) {
			// One-time swap of the towel object shown in the morgue.
			if (Consts.effectPlaneMorgueTowelEntered && !morgueTowelSet) {
				morgueTowelHuman.gameObject.SetActive (false);
				morgueTowelNoHuman.gameObject.SetActive (true);
				morgueTowelSet = true;
			}
		}
			
		//SECOND
		if (Consts.effectAllisonMovesTowardsLift) {
			// Between the lift trigger and allison's trigger, input is locked, the torch is
			// switched off and the player is pushed along +z each frame.
			if (Consts.effectPlaneIntoLiftEntered && !Consts.effectPlaneAllisonMovesTowardsLiftEntered) {
				Consts.canMovePlayer = false;
				Consts.canSwitchTorch = false;
				Consts.allowClickAction = false;
				if (Consts.torchActive) {
					PlayerController.torchAudio.Play ();
					PlayerController.switchTorchOnOff ();
				}

				PlayerController.player.transform.position = new Vector3 (PlayerController.player.transform.position.x, PlayerController.player.transform.position.y, PlayerController.player.transform.position.z + PlayerController.baseVelocity * 0.6f * Time.deltaTime);
			}
			
			if (Consts.effectPlaneAllisonMovesTowardsLiftEntered && !allisonStopMovingToLift) {
				if (!allisonStartMovingToLift) {
					// First frame of this phase: allison is placed facing yaw 356 with her normal
					// pose, and the shared wait time is cut to 1 s for the scream phase.
					allison.transform.position = new Vector3 (8.8f, -2.78f, -10.5f);
					allison.transform.forward = Vector3.forward;
					allison.transform.eulerAngles = new Vector3 (allison.transform.eulerAngles.x, 356, allison.transform.eulerAngles.z);
					allison.gameObject.SetActive (true);
					allisonNormal.gameObject.SetActive (true);
					allisonWaitMaxTime = 1f;

					allisonStartMovingToLift = true;
				} else {
					// Consts.allisonMovesTowardsLift, set elsewhere, gates her approach frame by
					// frame.
					if (Consts.allisonMovesTowardsLift) {
						//GETS CLOSER
						allison.transform.Translate (allisonSpeed * 2 * Vector3.forward * Time.deltaTime); //MOVEMENT
						if (allisonGettingCloseAudio.gameObject.activeSelf && !allisonGettingCloseAudio.isPlaying && !Consts.gamePaused) {
							allisonGettingCloseAudio.Play ();
						}

						// Her light is enabled at intensity 0 when the slow walk starts, so the
						// distance band below can ramp it up.
						if (allisonNormal.gameObject.activeSelf && !allisonNormal.GetComponent<Animation> ().IsPlaying ("slow")) {
							allisonLight.intensity = 0f;
							allisonLight.gameObject.SetActive (true);
							allisonNormal.GetComponent<Animation> ().Play ("slow");
						}

						// With the player at z = 0, allison between z -10.5 and -9.8 raises her
						// light by 1.1 per second. Once she passes -9.8 the scream branch runs
						// instead.
						if (allison.transform.position.z > (PlayerController.player.transform.position.z - 10.5f)) {
							if (allison.transform.position.z <= (PlayerController.player.transform.position.z - 9.8f)) {
								allisonLight.intensity = allisonLight.intensity + 1.1f * Time.deltaTime; //LIGHT INTENSITY CHANGES WITH ALLISON' PROXIMITY
							} else {
								// This setup runs once, because switchElevatorLight clears
								// elevatorLightIsOn. It stops her, sets a red light of 6 and then
								// divides it by 5 to 1.2, swaps to the scream pose, and blacks out
								// the lift and the ambient light.
								if (elevatorLightIsOn) {
									if (allisonGettingCloseAudio.isPlaying && !Consts.gamePaused) {
										allisonGettingCloseAudio.Stop ();
										allisonGettingCloseAudio.gameObject.SetActive (false);
									}

									allisonSpeed = 0f; //ALLISON STOPS
									allisonLight.intensity = 6f;
									allisonLight.color = new Color (1, 0, 0, 1);
									allison.transform.position = new Vector3 (9.124f, -2.715f, 1.392f);
									allison.transform.eulerAngles = new Vector3 (allison.transform.eulerAngles.x, 297, allison.transform.eulerAngles.z);
									allisonNormal.gameObject.SetActive (false);
									allisonScream.gameObject.SetActive (true);
									allison.gameObject.SetActive (true);
									switchElevatorLight ();
									allisonLight.intensity = allisonLight.intensity/5;
									RenderSettings.ambientIntensity = 0;
								}

								// The first frame the camera reports allison starts the blink
								// phase: the light goes back up from 1.2 to 6, speed is tripled,
								// the neck animation plays and the timer starts.
								if (CameraController.observedObject != null) {
									if (CameraController.observedObject.tag == Consts.allisonTag && !allisonLiftBlinking) {
										allisonLiftBlinking = true;
										allisonLight.intensity = allisonLight.intensity*5;
										allisonSpeed = Consts.allisonSpeed * 3f;
										allisonScreamAudio.gameObject.SetActive (true);
										if (allisonScream.gameObject.activeSelf && !allisonScream.GetComponent<Animation> ().IsPlaying ("ruota_collo")) {
											allisonScream.GetComponent<Animation> ().Play ("ruota_collo");
										}

										allisonWaitTime = Time.time;
									}
								}

								// Toggles allison's light active state every unpaused frame, which
								// produces the blinking.
								if (allisonLiftBlinking && !Consts.gamePaused)
									switchAllisonLight ();

								// The timer alone can already be past its limit from an earlier
								// value, so the cleanup also requires allisonLiftBlinking. With
								// allisonWaitMaxTime 1 it runs 1 s after blinking starts.
								if ((Time.time - allisonWaitTime) > allisonWaitMaxTime) {
									if (allisonLiftBlinking) {
										RenderSettings.ambientIntensity = Consts.ambientLightIntensity;

										if (!elevatorLightIsOn) {
											switchElevatorLight ();
										}

										// Allison is parked at the origin, hidden and reset to her
										// normal pose, white light and default speed, so later
										// sequences start from a known state.
										allison.transform.position = new Vector3 (0, 0, 0); //ALLISON POSITION
										allison.transform.eulerAngles = new Vector3 (allison.transform.eulerAngles.x, 360, allison.transform.eulerAngles.z); //ALLISON ROTATION
										allisonSpeed = Consts.allisonSpeed; //RESTORE ALLISON SPEED
										allisonScreamAudio.gameObject.SetActive (false); //RESTORE ALLISON SOUND
										allisonLight.color = new Color (1, 1, 1, 1); //RESTORE ALLISON LIGHT COLOR
										allisonLight.gameObject.SetActive (false); //RESTORE ALLISON LIGHT STATUS  
										allisonScream.gameObject.SetActive (false);
										allisonNormal.gameObject.SetActive (true);
										allisonSmile.gameObject.SetActive (false);
										allison.gameObject.SetActive (false);

										allisonWaitMaxTime = 2f;
									
										Consts.canMovePlayer = true;
										Consts.canSwitchTorch = true;
										Consts.allowClickAction = true;

										rec5Audio.PlayDelayed(0.3f);

										allisonStopMovingToLift = true;

										// The upper floors come back and the lower floors are
										// destroyed, so this swap happens only once the player has
										// left the lower area.
										if (Consts.destroyFloors) {
											floor3.gameObject.SetActive (true);
											floor3Objs.gameObject.SetActive (true);
											floor2.gameObject.SetActive (true);
											floor2Objs.gameObject.SetActive (true);
											floor1Objs1.gameObject.SetActive (true);

											spidersRoomObjs.gameObject.SetActive (true);

											Destroy (floor0);
											Destroy (floor0Objs);
											Destroy (floor_1);
											Destroy (floor_1Objs);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		//THIRD
		if (Consts.effectWalkOnWood) {
			// While walking the wood, x is pinned to 8.15 and gravity is doubled to -20; held
			// input moves the player along -z and plays the creak sound.
			if (Consts.effectPlaneWalkOnWoodEntered && !Consts.effectPlaneWalkOnWoodFinishedEntered) {
				Consts.canMovePlayer = false;
				Consts.canSwitchTorch = false;
				Physics.gravity = new Vector3 (0, -20, 0);
				PlayerController.player.transform.position = new Vector3 (8.15f, PlayerController.player.transform.position.y, PlayerController.player.transform.position.z);
				if (!Consts.torchActive) {
					PlayerController.torchAudio.Play ();
					PlayerController.switchTorchOnOff ();
				}
				if (Input.GetMouseButton (0) || Input.GetAxis("Vertical") != 0 || GvrController.IsTouching) {
					if(!walkOnWoodAudio.isPlaying && !woodFallen && !Consts.gamePaused)
						walkOnWoodAudio.Play ();

					PlayerController.player.transform.position = new Vector3 (PlayerController.player.transform.position.x, PlayerController.player.transform.position.y, PlayerController.player.transform.position.z - PlayerController.baseVelocity * 0.6f * Time.deltaTime);
				} else {
					// Pausing the creak sound instead of stopping it lets it resume from the same
					// point when the player walks again.
					walkOnWoodAudio.Pause ();
				}

				if (Consts.effectWalkedWoodBreaks && Consts.effectPlaneWalkedWoodBreaksEntered) {
					if (!woodBroken) {
						if (!woodCrackAudio.isPlaying && !Consts.gamePaused) {
							// The start time is refreshed on every frame the crack sound is not
							// yet playing, so the woodTimeStop interval of 0.01 s counts from the
							// frame it actually starts. Player gravity stays off during that
							// interval.
							woodTimeStart = Time.time;
							PlayerController.player.GetComponent<Rigidbody>().useGravity = false;

							woodCrackAudio.Play();
						}

						// The planks rotate about 250 degrees per second and slide back while x is
						// below 282.12; the fixed pose set after the interval overrides wherever
						// they reached.
						if (woodFallsR.transform.eulerAngles.x < 282.120f) {
							woodFallsR.transform.Rotate (-250f * Vector3.up * Time.deltaTime);
							woodFallsL.transform.Rotate (250f * Vector3.up * Time.deltaTime);

							woodFallsR.transform.Translate (7.5f * -Vector3.forward * Time.deltaTime); //MOVEMENT
							woodFallsL.transform.Translate (7.5f * -Vector3.forward * Time.deltaTime); //MOVEMENT
						}

						// The snap uses local positions and sets x to 282.12 on both planks.
						// Player gravity comes back and woodBroken stops this branch.
						if ((Time.time - woodTimeStart) > woodTimeStop) {
							woodFallsR.transform.localPosition = new Vector3 (-0.02107104f, -0.2149484f, -2.288161E-09f);
							woodFallsL.transform.localPosition = new Vector3 (0.008689974f, -0.2149487f, 1.259494E-09f);
							woodFallsR.transform.eulerAngles = new Vector3 (282.12f, woodFallsR.transform.eulerAngles.y, woodFallsR.transform.eulerAngles.z);
							woodFallsL.transform.eulerAngles = new Vector3 (282.12f, woodFallsL.transform.eulerAngles.y, woodFallsL.transform.eulerAngles.z);

							PlayerController.player.GetComponent<Rigidbody>().useGravity = true;

							woodBroken = true;
						}
					}
				}

				if (Consts.effectWalkedWoodFalls && Consts.effectPlaneWalkedWoodFallsEntered) {
					if (!woodFallen) {
						walkOnWoodAudio.Stop ();
						woodFallsAudio.Play ();

						// Adding Rigidbodies once hands the planks to physics so they drop;
						// woodFallen also keeps the creak sound from restarting.
						woodFallsL.AddComponent<Rigidbody> ();
						woodFallsR.AddComponent<Rigidbody> ();

						woodFallen = true;
					}
				}
			} 

			// Gives back movement and the torch and restores normal gravity once the finish
			// trigger is reached.
			if (Consts.effectWalkOnWoodFinished && Consts.effectPlaneWalkOnWoodFinishedEntered && !woodEffectFinished) {
				Consts.canMovePlayer = true;
				Consts.canSwitchTorch = true;
				Physics.gravity = new Vector3 (0, -9.81f, 0);

				woodEffectFinished = true;
			}
		}

		//FOURTH
		if (Consts.effectAllisonInShower) {
			// A 1.5 s event: the torch is turned off, allison appears in the smile pose at a fixed
			// spot with her light blinking each frame, and then everything is hidden again.
			if (Consts.effectPlaneAllisonInShowerEntered && !allisonInShowerStop) {
				if (!allisonInShowerTimeTaken) {
					allisonInShowerAudio.Play ();

					allisonWaitTime = Time.time;
					allisonWaitMaxTime = 1.5f;

					if (Consts.torchActive) {
						PlayerController.switchTorchOnOff();
					}
					Consts.canSwitchTorch = false;

					// Setting transform.right to world forward turns her so her local x axis
					// points along +z.
					allison.transform.position = new Vector3 (-2.128f, 6.213f, -3.467f);
					allison.transform.right = Vector3.forward;

					allison.gameObject.SetActive (true);
					allisonNormal.gameObject.SetActive (false);
					allisonScream.gameObject.SetActive (false);
					allisonSmile.gameObject.SetActive (true);

					allisonLight.gameObject.SetActive (true);

					allisonInShowerTimeTaken = true;
				} else if ((Time.time - allisonWaitTime) > allisonWaitMaxTime) {
					Consts.canSwitchTorch = true;
					allisonWaitMaxTime = 2f;

					allison.transform.position = new Vector3 (0, 0, 0);

					allisonNormal.gameObject.SetActive (true);
					allisonScream.gameObject.SetActive (false);
					allisonSmile.gameObject.SetActive (false);

					allisonLight.gameObject.SetActive (false);

					allison.gameObject.SetActive (false);

					allisonInShowerStop = true;
				} else {
					if (!Consts.gamePaused)
						switchAllisonLight ();
				}
			}
		}

		//FIFTH
		if (Consts.effectRotatingChair) {
			if (Consts.effectPlaneRotatingChairEntered && !rotatingChairFinished) {
				// Consts.stopChair, set elsewhere, ends the lockout. The torch is turned back on
				// with a 2 s delay if it is off, and movement returns at once.
				if (!Consts.stopChair) {
					Consts.canMovePlayer = false;
					Consts.canSwitchTorch = false;
					if (Consts.torchActive) {
						PlayerController.torchAudio.Play ();
						PlayerController.switchTorchOnOff ();
					}
				} else {
					if (!Consts.torchActive) {
						PlayerController.torchAudio.PlayDelayed (2.0f);
						PlayerController.switchTorchOnOffDelayed (2.0f);
					}
					Consts.canMovePlayer = true;
					Consts.canSwitchTorch = true;
					rotatingChairFinished = true;
				}
			}
		}

		//SIXTH
		if (Consts.effectLightSparks) {
			// Runs after the chair is stopped, or straight from the chair trigger when the chair
			// effect itself is disabled.
			if (Consts.stopChair || (!Consts.effectRotatingChair && Consts.effectPlaneRotatingChairEntered)) {
				if (!lightSparkFinished) {
					if (!lightSparkTimeTaken) {
						lightSparkStartTime = Time.time;
						lightSparkTimeTaken = true;
					}

					lightSparkPS.gameObject.SetActive (true);

					if ((Time.time - lightSparkStartTime) > lightSparkStopTime) {
						// After 1 s, Destroy is given the ParticleSystem component, so the
						// component is removed while its GameObject stays active.
						Destroy (lightSparkPS);
						lightSparkFinished = true;
					}
				}
			}
		}

		//SEVENTH
		if (Consts.effectKitchenFalls) {
			if (!kitchenFallsFinished) {
				if (Consts.effectPlaneKitchenFallsEntered && !kitchenFallsSet) {
					kitchenFallingAudio.Play ();

					// Before physics takes over, the kitchen is repositioned, stood upright and
					// turned 35 degrees about y, then given a 100 mass Rigidbody.
					kitchen.transform.position = new Vector3 (8f, 11.12f, -0.9f);
					kitchen.transform.up = Vector3.up;
					kitchen.transform.eulerAngles = new Vector3 (kitchen.transform.eulerAngles.x, kitchen.transform.eulerAngles.y + 35, kitchen.transform.eulerAngles.z);

					Rigidbody rb = kitchen.AddComponent<Rigidbody> ();

					rb.useGravity = true;
					rb.mass = 100;

					allisonWaitTime = Time.time;

					if (!Consts.torchActive) {
						PlayerController.torchAudio.Play ();
						PlayerController.switchTorchOnOff ();
					}
					Consts.canSwitchTorch = false;
					kitchenFallsSet = true;
				} 

				// Uses the shared timer, so its length is whatever allisonWaitMaxTime holds then,
				// 2 s after other sequences have reset it. Removing the Rigidbody afterwards
				// freezes the kitchen where it landed.
				if ((Time.time - allisonWaitTime) > allisonWaitMaxTime && kitchenFallsSet) {
					Consts.canSwitchTorch = true;
					PlayerController.baseVelocity = Consts.playerSpeedInternal;
					Destroy (kitchen.GetComponent<Rigidbody> ());
					kitchenFallsFinished = true;
				}
			}
		}
				
		//EIGHTH
		if (Consts.effectSpidersRoom) {
			// Until Consts.stopSpiders is set, the player is frozen with the torch off, the room
			// light is swapped for the spiders light, and upper floor objects are hidden.
			if (Consts.effectPlaneSpidersRoomEntered && !Consts.stopSpiders) {
				if (!spidersTimeTaken) {
					spidersStartTime = Time.time;
					spidersTimeTaken = true;
					Consts.canMovePlayer = false;

					if (Consts.torchActive) {
						PlayerController.torchAudio.Play ();
						PlayerController.switchTorchOnOff ();
					}
					Consts.canSwitchTorch = false;
					Consts.allowClickAction = false;

					spidersRoomLight.gameObject.SetActive (false);
					spidersLight.gameObject.SetActive (true);

					// Slot index 2 of the lamp's materials holds the bulb; the array is edited and
					// assigned back whole to change the slot.
					Material[] mats = spidersRoomLamp.GetComponent<Renderer> ().materials;
					mats [2] = lightBulbNoLight;
					spidersRoomLamp.GetComponent<Renderer> ().materials = mats;

					floor3.gameObject.SetActive (false);
					floor3Objs.gameObject.SetActive (false);
					floor2Objs.gameObject.SetActive (false);
					floor1Objs1.gameObject.SetActive (false);
					floor1Objs0.gameObject.SetActive (false);

					spidersRoomObjs.gameObject.SetActive (true);
				}

				if (!spidersWalkAudio.isPlaying && !Consts.gamePaused) {
					spidersWalkAudio.Play ();
				}
				
				// The spider sound source climbs 0.1 units per second until it is 1.5 above the
				// player, so the sound seems to rise toward the player.
				if (spidersWalkAudio.gameObject.transform.position.y < PlayerController.player.transform.position.y + 1.5f) {
					spidersWalkAudio.gameObject.transform.Translate (0.1f * Vector3.up * Time.deltaTime);
				}

				// After Consts.spidersStopTime seconds the hidden objects return and control is
				// released. The room light stays off if enough effects for the final have been
				// activated, and otherwise is restored with the lit bulb.
				if ((Time.time - spidersStartTime) > Consts.spidersStopTime) {
					floor3.gameObject.SetActive (true);
					floor3Objs.gameObject.SetActive (true);
					floor2Objs.gameObject.SetActive (true);
					floor1Objs1.gameObject.SetActive (true);
					floor1Objs0.gameObject.SetActive (true);
					Consts.stopSpiders = true;
					Consts.canSwitchTorch = true;
					Consts.canMovePlayer = true;
					Consts.allowClickAction = true;

					if (spidersWalkAudio.isPlaying && !Consts.gamePaused) {
						spidersWalkAudio.Stop ();
					}

					Material[] mats = spidersRoomLamp.GetComponent<Renderer> ().materials;

					if (Consts.numActivatedEffectsForFinal >= Consts.numActivatedEffectsForFinalMax) {
						spidersRoomLight.gameObject.SetActive (false);
						spidersLight.gameObject.SetActive (false);
						mats [2] = lightBulbNoLight;
					} else {
						spidersRoomLight.gameObject.SetActive (true);
						spidersLight.gameObject.SetActive (false);

						mats [2] = lightBulb;
					}

					spidersRoomLamp.GetComponent<Renderer> ().materials = mats;
				}
			}
		}
			
		//NINTH
		if (Consts.effectAllisonRotatesNeck && !allisonRotatesNeckStop) {
			if (Consts.effectPlaneAllisonRotatesNeckEntered && !allisonRotatesNeckSet) {
				Consts.canSwitchTorch = false;
				Consts.canMovePlayer = false;

				if (Consts.torchActive) {
					PlayerController.switchTorchOnOff ();
				}

				allison.transform.position = new Vector3 (5.26f, 1.72f, 0.296f);
				allison.transform.right = -Vector3.forward;

				allison.gameObject.SetActive (true);
				allisonNormal.gameObject.SetActive (false);
				allisonScream.gameObject.SetActive (true);
				allisonSmile.gameObject.SetActive (false);

				allisonLight.gameObject.SetActive (false);
				allisonLightTop.gameObject.SetActive (true);

				// These also arm the timed blocks below through allisonRotatesNeckTimeTaken;
				// before setup they cannot run even if the shared timer is past its marks.
				allisonWaitMaxTime = 5f;
				allisonWaitTime = Time.time;

				allisonRotatesNeckTimeTaken = true;
				allisonScream.GetComponent<Animation> ().Play ("ruota_collo");

				if (!allisonRotNeckFirstAudio.isPlaying && !Consts.gamePaused) {
					allisonRotNeckFirstAudio.Play();
				}

				allisonRotatesNeckSet = true;
			}

			// Window from two-thirds to three-quarters of the duration: the first sound is stopped
			// and the scene goes fully dark.
			if ((Time.time - allisonWaitTime) > (allisonWaitMaxTime - (allisonWaitMaxTime/3)) && (Time.time - allisonWaitTime) <= (allisonWaitMaxTime - (allisonWaitMaxTime/4)) && allisonRotatesNeckTimeTaken) {
				if (allisonRotNeckFirstAudio.isPlaying && !Consts.gamePaused) {
					allisonRotNeckFirstAudio.Stop ();
				}
				allisonLightTop.gameObject.SetActive (false);
				RenderSettings.ambientIntensity = 0;
			}

			// Past three-quarters, and on every later frame, allison is re-placed in front of the
			// camera: one unit along its forward, then 1.2 down and 0.2 back in her own axes,
			// facing the camera's direction.
			if ((Time.time - allisonWaitTime) > (allisonWaitMaxTime - (allisonWaitMaxTime/4)) && allisonRotatesNeckTimeTaken) {
				if (!allisonRotNeckScreamAudio.isPlaying && !Consts.gamePaused) {
					allisonRotNeckScreamAudio.Play ();
				}

				allisonLightTop.gameObject.SetActive (true);

				RenderSettings.ambientIntensity = Consts.ambientLightIntensity;

				allison.transform.position = Camera.main.transform.position + Camera.main.transform.forward; //MOVEMENT
				allison.transform.Translate (-1.2f * Vector3.up); //MOVEMENT
				allison.transform.Translate (-0.2f * Vector3.forward); //MOVEMENT
				allison.transform.forward = Camera.main.transform.forward;

			}

			// Past five-sixths this runs after the block above in the same frame, so its darkness
			// overrides the light that block turned on.
			if ((Time.time - allisonWaitTime) > (allisonWaitMaxTime - (allisonWaitMaxTime/6)) && allisonRotatesNeckTimeTaken) {
				allisonLightTop.gameObject.SetActive (false);

				RenderSettings.ambientIntensity = 0;
			}

			// The torch is switched back on with a 2 s delay and movement returns, while the torch
			// switch stays locked. allisonRotatesNeckStop ends the whole block.
			if ((Time.time - allisonWaitTime) > allisonWaitMaxTime && allisonRotatesNeckTimeTaken) {
				RenderSettings.ambientIntensity = Consts.ambientLightIntensity;

				PlayerController.torchAudio.PlayDelayed (2f);
				PlayerController.switchTorchOnOffDelayed (2f);

				Consts.canMovePlayer = true;
				allisonWaitMaxTime = 2f;

				allison.transform.position = new Vector3 (0, 0, 0);

				allisonNormal.gameObject.SetActive (true);
				allisonScream.gameObject.SetActive (false);
				allisonSmile.gameObject.SetActive (false);

				allisonLight.gameObject.SetActive (false);
				allisonLightTop.gameObject.SetActive (false);
				allison.gameObject.SetActive (false);
				allisonRotatesNeckStop = true;
			}
		}

		//TENTH
		if (Consts.effectSomebodyKnocking) {
			if (!somebodyKnockingFinished) {
				// Once the wardrobe is open and the camera reports the knocking plane, input is
				// locked with the torch on until Consts.doorSomebodyKnockingBlasted is set.
				if (Consts.wardrobeSomebodyKnockingOpened && CameraController.observedObject != null) {
					if (CameraController.observedObject.tag == Consts.effectPlaneSomebodyKnockingTag && !somebodyKnockingSetUp) {
						Consts.canMovePlayer = false;
						Consts.canSwitchTorch = false;

						if (!Consts.torchActive) {
							PlayerController.torchAudio.Play ();
							PlayerController.switchTorchOnOff ();
						}

						somebodyKnockingSetUp = true;
					}
				}

				if (somebodyKnockingSetUp && Consts.doorSomebodyKnockingBlasted) {
					Consts.canMovePlayer = true;
					Consts.canSwitchTorch = true;

					somebodyKnockingFinished = true;
				}
			}
		}

		//ELEVENTH
		if (Consts.effectWheelchairMovesTowardsLift) {
			if (Consts.effectPlaneCloseToOpenLiftEntered && !wheelchairFinished) {

                // One-time setup: the seated man is shown with his light at 1 and the first
                // wheelchair light is turned off.
                if (!seatedManSetUp) {
					wheelchairLight1.gameObject.SetActive (false);
					seatedMan.gameObject.SetActive (true);
					seatedManLight.intensity = 1f;
					seatedManSetUp = true;
				} 

				// Looking at the wheelchair trigger plane hides that plane, plays the effect
				// sound, starts the movement and counts one effect toward the final.
				if (CameraController.observedObject != null) {
					if (CameraController.observedObject.tag == Consts.wheelchairPlaneColliderTag) {
						CameraController.observedObject.gameObject.SetActive (false);
						wheelchairEffectAudio.Play ();
						wheelchairStartsMoving = true;
						Consts.numActivatedEffectsForFinal++;
					}
				}
					

				// Moves at wheelchairSpeed along the chair's forward axis with its collider
				// disabled, while the seated man's light grows by 3 per second.
				if (wheelchairStartsMoving) {
					wheelchair.transform.Translate((wheelchairSpeed * Time.deltaTime * Vector3.forward));
					wheelchair.GetComponent<BoxCollider> ().enabled = false;
					seatedManLight.intensity = seatedManLight.intensity + 3f*Time.deltaTime;
					// Lights are keyed on the chair's z: below -11 all are off, between -8.2 and
					// -7.6 only light 2, between -4.4 and -3.8 only light 3, and everywhere else
					// all are off. Passing z = 1.75 turns light 1 on.
					if (wheelchair.transform.position.z < -11f) {
						wheelchairLight1.gameObject.SetActive (false);
						wheelchairLight2.gameObject.SetActive (false);
						wheelchairLight3.gameObject.SetActive (false);
					} else if (wheelchair.transform.position.z > -8.2f && wheelchair.transform.position.z < -7.6f) {
						wheelchairLight1.gameObject.SetActive (false);
						wheelchairLight2.gameObject.SetActive (true);
						wheelchairLight3.gameObject.SetActive (false);
					} else if (wheelchair.transform.position.z > -4.4f && wheelchair.transform.position.z < -3.8f) {
						wheelchairLight1.gameObject.SetActive (false);
						wheelchairLight2.gameObject.SetActive (false);
						wheelchairLight3.gameObject.SetActive (true);
					} else {
						wheelchairLight1.gameObject.SetActive (false);
						wheelchairLight2.gameObject.SetActive (false);
						wheelchairLight3.gameObject.SetActive (false);
					}

					// Past z 1.75 the figures are hidden and the chair gets a 20 mass Rigidbody
					// with a 4 units per second push along z, so physics takes it over.
					// wheelchairFinished makes this run once.
					if (wheelchair.transform.position.z > 1.75f) {
						wheelchairLight1.gameObject.SetActive (true);
						seatedMan.gameObject.SetActive (false);
						hangedMan.gameObject.SetActive (false);
						Rigidbody rb = wheelchair.AddComponent<Rigidbody> ();
						rb.useGravity = true;
						rb.mass = 20;
						rb.velocity = new Vector3 (0.2f, rb.velocity.y, 4);
						wheelchair.GetComponent<BoxCollider> ().enabled = true;
						liftwellWaterAudio.gameObject.SetActive (false);
						wheelchairFinished = true;
					}
				} 
			}
		}
			
		if (Consts.effectBigFinal) {
			// Runs only after Consts.numActivatedEffectsForFinalMax effects have been activated.
			if (Consts.numActivatedEffectsForFinal >= Consts.numActivatedEffectsForFinalMax) {
				// Because && binds tighter than ||, once diaryStartsMoving is set this block runs
				// every frame whatever the camera reports.
				if ((CameraController.observedObject != null) && CameraController.observedObject.tag == Consts.diaryTag || diaryStartsMoving) {
					if (!diaryStartsMoving) {
						Consts.canMovePlayer = false;
						Consts.allowClickAction = false;
						Consts.canSwitchTorch = false;

						if (!Consts.torchActive) {
							PlayerController.torchAudio.Play ();
							PlayerController.switchTorchOnOff ();
						}

						// The diary object takes the pose of Consts.diaryChildOfObject, which is
						// then hidden, so it looks like the same book starts to move.
						diary.transform.position = Consts.diaryChildOfObject.transform.position;
						diary.transform.rotation = Consts.diaryChildOfObject.transform.rotation;

						diary.gameObject.SetActive (true);

						if (!diaryPagesBrowsingAudio.isPlaying && !Consts.gamePaused) {
							diaryPagesBrowsingAudio.Play ();
						}

						recFinalAudio.Play();

						Consts.diaryChildOfObject.gameObject.SetActive (false);

						PlayerController.player.GetComponent<Animation> ().Play ("diaryFlying");

						diaryStartsMoving = true;
					} else if (!PlayerController.player.GetComponent<Animation> ().IsPlaying ("diaryFlying")) {
						if (!diaryTimeTaken) {
							diaryTimeMax = 4f;
							diaryTimeStart = Time.time;
							diaryTimeTaken = true;
						} else if ((Time.time - diaryTimeStart) < diaryTimeMax) {
							Vector3 diaryRotPointPos = new Vector3 (diaryRotPoint.transform.position.x, diaryRotPoint.transform.position.y, diaryRotPoint.transform.position.z);

							diaryCoverBottom.transform.RotateAround (diaryRotPointPos, diaryRotPoint.transform.up, -diaryPagesRotSpeed * Time.deltaTime);
							diaryCoverTop.transform.RotateAround (diaryRotPointPos, diaryRotPoint.transform.up, -5.5f * diaryPagesRotSpeed * Time.deltaTime);

							diaryPage1.transform.RotateAround (diaryRotPointPos, diaryRotPoint.transform.up, -diaryPagesRotSpeed * Time.deltaTime);
							diaryPage2.transform.RotateAround (diaryRotPointPos, diaryRotPoint.transform.up, -diaryPagesRotSpeed * Time.deltaTime);
							diaryPage3.transform.RotateAround (diaryRotPointPos, diaryRotPoint.transform.up, -diaryPagesRotSpeed * Time.deltaTime);

							diaryRotPoint.transform.Rotate(-diaryPagesRotSpeed * 5.5f * Time.deltaTime * Vector3.up);

							// The torch narrows toward range 1.5, widens toward angle 54 and dims
							// toward intensity 1.25. Range and intensity drop by amounts scaled by
							// Time.time, not by deltaTime.
							if (!bigFinalEnvSet) {
								//FOCUS

								//torch distance
								if (torchLight.range > 1.5f) {
									torchLight.range -= Time.time * 0.001f;
								} else {
									torchLight.range = 1.5f;
								}

								//torch angle
								if (torchLight.spotAngle < 54) {
									torchLight.spotAngle += Time.deltaTime * 6;
								} else {
									torchLight.spotAngle = 54;
								}

								//torch intensity
								if (torchLight.intensity > 1.25f) {
									torchLight.intensity -= Time.time * 0.00005f;
								} else {
									torchLight.intensity = 1.25f;
								}
							}

							// At 3.92 s, four fiftieths short of the 4 s limit, the torch values
							// are fixed and the hospital and floor objects are hidden.
							// bigFinalEnvSet stops both torch blocks.
							if ((Time.time - diaryTimeStart) > diaryTimeMax - (diaryTimeMax/50) && !bigFinalEnvSet) {
								//torch distance
								torchLight.range = 1.5f;

								//torch angle
								torchLight.spotAngle = 54;

								//torch intensity
								torchLight.intensity = 1.25f;

								PlayerController.player.GetComponent<Rigidbody>().useGravity = false;

								hospital.gameObject.SetActive (false);
								floor1Objs1.gameObject.SetActive (false);
								floor1Objs0.gameObject.SetActive (false);
								floor2Objs.gameObject.SetActive (false);
								floor3Objs.gameObject.SetActive (false);
								spidersRoomObjs.gameObject.SetActive (false);

								bigFinalEnvSet = true;
							}
						} else if ((Time.time - diaryTimeStart) >= (diaryTimeMax + 3f) && (Time.time - diaryTimeStart) < (diaryTimeMax + 4f + 2.25f)) {
							if (!diaryPagesBrowsingAudio.isPlaying && !Consts.gamePaused) {
								diaryPagesBrowsingAudio.Play ();
							}

							Vector3 diaryRotPointPos = new Vector3 (diaryRotPoint.transform.position.x, diaryRotPoint.transform.position.y, diaryRotPoint.transform.position.z);

							diaryPage1.transform.RotateAround (diaryRotPointPos, diaryRotPoint.transform.up, -diaryPagesRotSpeed * 5.5f * Time.deltaTime);
						} else if ((Time.time - diaryTimeStart) >= (diaryTimeMax + 9.3f) && (Time.time - diaryTimeStart) < (diaryTimeMax + 12.5f)) {
							if (!diaryPagesBrowsingAudio.isPlaying && !Consts.gamePaused) {
								diaryPagesBrowsingAudio.Play ();
							}

							Vector3 diaryRotPointPos = new Vector3 (diaryRotPoint.transform.position.x, diaryRotPoint.transform.position.y, diaryRotPoint.transform.position.z);

							diaryPage2.transform.RotateAround (diaryRotPointPos, diaryRotPoint.transform.up, -diaryPagesRotSpeed * 5.5f * Time.deltaTime);
						} else if (!page2RotOffsetChecked && (Time.time - diaryTimeStart) >= (diaryTimeMax + 12.5f)) {
							if (diaryPage2.transform.localEulerAngles.x > diaryPage1.transform.localEulerAngles.x - 1f) {
								diaryPage2.transform.localEulerAngles = new Vector3(diaryPage1.transform.localEulerAngles.x - 3f, diaryPage2.transform.localEulerAngles.y, diaryPage2.transform.localEulerAngles.z);

								Debug.Log("Page2Angle: " + diaryPage2.transform.localEulerAngles.x);
							}

							page2RotOffsetChecked = true;
						} else if ((Time.time - diaryTimeStart) >= (diaryTimeMax + 15.6f) && (Time.time - diaryTimeStart) < (diaryTimeMax + 18.75f)) {
							if (!diaryPagesBrowsingAudio.isPlaying && !Consts.gamePaused) {
								diaryPagesBrowsingAudio.Play ();
							}

							Vector3 diaryRotPointPos = new Vector3 (diaryRotPoint.transform.position.x, diaryRotPoint.transform.position.y, diaryRotPoint.transform.position.z);

							diaryPage3.transform.RotateAround (diaryRotPointPos, diaryRotPoint.transform.up, -diaryPagesRotSpeed * 5.5f * Time.deltaTime);
						} else if (!page3RotOffsetChecked && (Time.time - diaryTimeStart) >= (diaryTimeMax + 18.75f)) {
							if (diaryPage3.transform.localEulerAngles.x > diaryPage2.transform.localEulerAngles.x - 1f) {
								diaryPage3.transform.localEulerAngles = new Vector3(diaryPage2.transform.localEulerAngles.x - 3f, diaryPage3.transform.localEulerAngles.y, diaryPage3.transform.localEulerAngles.z);

								Debug.Log("Page3Angle: " + diaryPage3.transform.localEulerAngles.x);
							}

							page3RotOffsetChecked = true;
						} else if ((Time.time - diaryTimeStart) >= (diaryTimeMax + 21.9f) && (Time.time - diaryTimeStart) < (diaryTimeMax + 22.5f)) {
							diary.transform.Translate (0.23f * Vector3.right * Time.deltaTime);
							diary.transform.Rotate (diaryPagesRotSpeed * 7f * Time.deltaTime * Vector3.forward);
						} else if ((Time.time - diaryTimeStart) >= (diaryTimeMax + 26f) && (Time.time - diaryTimeStart) < (diaryTimeMax + 35f)) {
							Material[] tempMaterials = null;

							Color tempColor;
							float divideNum = 40;
							if ((Time.time - diaryTimeStart) >= (diaryTimeMax + 34f)) {
								smallAllisonSpeed = smallAllisonSpeed + Time.deltaTime*2;

								RenderSettings.ambientIntensity -= Time.deltaTime/4;
								torchLight.intensity -= Time.deltaTime/2;

								if (smallAllison.GetComponent<Animation> ().IsPlaying ("slow")) {
									smallAllison.GetComponent<Animation> ().Stop ();
									smallAllison.GetComponent<Animation> ().Play ("fast");
								}
							}

							// First frame only: the figure's body materials are stored in
							// origColors and set to black, and the slow animation is started.
							if (!smallAllison.gameObject.activeSelf) {
								if (!bigFinalAudio.isPlaying && !Consts.gamePaused) {
									bigFinalAudio.Play ();
								}

								smallAllison.gameObject.SetActive (true);

								tempMaterials = smallAllison.transform.Find ("corpo").GetComponent<Renderer> ().materials;

								origColors = new Color[tempMaterials.Length];

								for (int i = 0; i < tempMaterials.Length; i++) {
									origColors [i] = tempMaterials [i].color;

									tempMaterials [i].color = new Color (0, 0, 0, 1);
								}

								smallAllison.transform.Find ("corpo").GetComponent<Renderer> ().materials = tempMaterials;

								smallAllison.GetComponent<Animation> ().Play ("slow");
							}

							// Movement and scale share smallAllisonSpeed: forward at a tenth of
							// it, down at 1.55 times it, and each scale axis grows by it per
							// second.
							smallAllison.transform.Translate (smallAllisonSpeed/10 * Vector3.forward * Time.deltaTime);
							smallAllison.transform.Translate (-smallAllisonSpeed * 1.55f * Vector3.up * Time.deltaTime);
							smallAllison.transform.localScale += new Vector3(smallAllisonSpeed * Time.deltaTime, smallAllisonSpeed * Time.deltaTime, smallAllisonSpeed * Time.deltaTime);

							tempMaterials = smallAllison.transform.Find ("corpo").GetComponent<Renderer> ().materials;

							// Each channel rises by deltaTime/40 until it reaches the stored
							// colour, so 9 s of fade can add at most about 0.225 per channel.
							for (int i = 0; i < tempMaterials.Length; i++) {
								tempColor = tempMaterials [i].color;

								if (tempColor.r < origColors [i].r) {
									tempColor.r += (Time.deltaTime/divideNum);
								}

								if (tempColor.g < origColors [i].g) {
									tempColor.g += (Time.deltaTime/divideNum);
								}

								if (tempColor.b < origColors [i].b) {
									tempColor.b += (Time.deltaTime/divideNum);
								}

								tempMaterials [i].color = tempColor;
							}

							smallAllison.transform.Find ("corpo").GetComponent<Renderer> ().materials = tempMaterials;
						} else if ((Time.time - diaryTimeStart) >= (diaryTimeMax + 35f)) {
							if (Consts.torchActive) {
								PlayerController.switchTorchOnOff();
							}
							RenderSettings.ambientIntensity = 0;

							SceneManager.LoadScene ("THADLevel3Credits");
						} else {
							if (diaryPagesBrowsingAudio.isPlaying && !Consts.gamePaused) {
								diaryPagesBrowsingAudio.Pause ();
							}
						}
					}
				}
			}
		}

		// Plays the first wood creak while any move input is held and pauses it otherwise.
		if (Consts.onFirstWoodWalkingAudioEntered) {
			if (Input.GetMouseButton (0) || Input.GetAxis("Vertical") != 0 || GvrController.IsTouching) {
				if (!firstWoodWalkAudio.isPlaying && !Consts.gamePaused) {
					firstWoodWalkAudio.Play ();
				}
			} else {
				if (firstWoodWalkAudio.isPlaying && !Consts.gamePaused) {
					firstWoodWalkAudio.Pause ();
				}
			}
		}

		// These ambient audio objects are enabled once when their trigger is reached and never
		// disabled here.
		if (Consts.effectPlaneCloseToLiftEntered && !closeToLiftAudio.gameObject.activeSelf && !Consts.gamePaused) {
			closeToLiftAudio.gameObject.SetActive (true);
		}

		if (Consts.effectPlaneInTheArtRoomEntered && !inTheArtRoomAudio.gameObject.activeSelf && !Consts.gamePaused) {
			inTheArtRoomAudio.gameObject.SetActive (true);
		}

		if (Consts.effectPlaneRec7RoomsEntered && !rec7AudioPlayed) {
			rec7AudioPlayed = true;
		}

		if (Consts.numActivatedEffectsForFinal == 2 && !rec8AudioPlayed && Consts.canMovePlayer && Consts.canSwitchTorch) {
			rec8AudioPlayed = true;
		}

		// rec9Audio starts once, 2 s after the effect count reaches exactly 4 while the player is
		// free, and is stopped once the count goes above 4.
		if (Consts.numActivatedEffectsForFinal == 4 && !rec9AudioPlayed && Consts.canMovePlayer && Consts.canSwitchTorch && !rec9Audio.isPlaying && !Consts.gamePaused) {
			rec9Audio.PlayDelayed(2f);
			rec9AudioPlayed = true;
		}

		if (Consts.numActivatedEffectsForFinal > 4 && rec9Audio.isPlaying) {
			rec9Audio.Stop ();
		}

		if (Consts.effectVoiceInTheBathtube) {
			if (Consts.effectPlaneVoiceInTheBathtubeEntered) {
				// Volume drops 0.06 per frame, so from 1 it reaches zero in about 17 frames and
				// the object is disabled.
				voiceInTheBathtubeAudio.volume -= 0.06f;
				if (voiceInTheBathtubeAudio.volume <= 0f) {
					voiceInTheBathtubeAudio.gameObject.SetActive (false);
				}
			} else {
				// Before its trigger, the voice plays only while z > 0 and 6 < y < 8, and is
				// paused everywhere else.
				if (PlayerController.player.transform.position.z > 0) {
					if (PlayerController.player.transform.position.y > 6) {
						if (PlayerController.player.transform.position.y < 8) {
							if (!voiceInTheBathtubeAudio.isPlaying  && !Consts.gamePaused) voiceInTheBathtubeAudio.Play ();
						} else {
							voiceInTheBathtubeAudio.Pause ();
						}
					} else {
						voiceInTheBathtubeAudio.Pause ();
					}
				} else {
					voiceInTheBathtubeAudio.Pause ();
				}
			}
		} else {
			voiceInTheBathtubeAudio.gameObject.SetActive (false);
		}

		if (cellphoneAudio.gameObject.activeSelf) {
			// Both phone sources play while 3 < y < 5. The first is silent when z > -3 or x < -1
			// and at 0.05 volume otherwise; the second keeps its own volume.
			if (PlayerController.player.transform.position.y > 3) {
				if (PlayerController.player.transform.position.y < 5) {
					if (PlayerController.player.transform.position.z > -3 || PlayerController.player.transform.position.x < -1) {
						cellphoneAudio.volume = 0f;
					} else {
						cellphoneAudio.volume = 0.05f;
					}

					if (!cellphoneAudio.isPlaying  && !Consts.gamePaused) {
						cellphoneAudio.Play ();
						cellphoneAudio1.Play ();
					}
				} else {
					cellphoneAudio.Pause ();
					cellphoneAudio1.Pause ();
				}
			} else {
				cellphoneAudio.Pause ();
				cellphoneAudio1.Pause ();
			}
		}
		if (liftwellWaterAudio.gameObject.activeSelf) {
			// The water sound plays only inside x > 6, z < 1 and 3 < y < 5; the wheelchair
			// sequence disables this object.
			if (PlayerController.player.transform.position.x > 6) {
				if (PlayerController.player.transform.position.z < 1) {
					if (PlayerController.player.transform.position.y > 3) {
						if (PlayerController.player.transform.position.y < 5) {
							if (!liftwellWaterAudio.isPlaying  && !Consts.gamePaused) liftwellWaterAudio.Play ();
						} else {
							liftwellWaterAudio.Pause ();
						}
					} else {
						liftwellWaterAudio.Pause ();
					}
				} else {
					liftwellWaterAudio.Pause ();
				}
			} else {
				liftwellWaterAudio.Pause ();
			}
		}

		// The heartbeat plays only while y is between 3 and 4.5 inclusive.
		if (PlayerController.player.transform.position.y > 4.5f || PlayerController.player.transform.position.y < 3) {
			heartBeatingAudio.Pause ();
		} else {
			if (!heartBeatingAudio.isPlaying  && !Consts.gamePaused) heartBeatingAudio.Play ();
		}
	}

	/// <summary>
	/// Flips the bulb colour between black and grey together with the elevator light object. The
	/// Material here is the referenced asset itself, so every renderer using it changes.
	/// </summary>
	void switchElevatorLight() {
		if(elevatorLightIsOn) {
			lightBulb.SetColor("_Color", new Color(0, 0, 0, 0));
			elevatorLight.gameObject.SetActive (false);

			elevatorLightIsOn = false;
		} else {
			lightBulb.SetColor("_Color", new Color(0.8f, 0.8f, 0.8f, 1));
			elevatorLight.gameObject.SetActive (true);
		
			elevatorLightIsOn = true; 
		}
	}


	/// <summary>
	/// Inverts the active state of allison's light; callers invoke it once per frame to blink it.
	/// </summary>
	void switchAllisonLight() {
		if (allisonLight.gameObject.activeSelf == false) {
			allisonLight.gameObject.SetActive (true);
		} else {
			allisonLight.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Locks movement, torch and click actions for sec seconds and then releases all three,
	/// whatever other blocks have set in the meantime.
	/// </summary>
	private IEnumerator waitForWalkTorchClickSeconds(float sec) {
		Consts.canMovePlayer = false;
		Consts.canSwitchTorch = false;
		Consts.allowClickAction = false;

		yield return new WaitForSeconds(sec);
		Consts.canMovePlayer = true;
		Consts.canSwitchTorch = true;
		Consts.allowClickAction = true;
	}
}
