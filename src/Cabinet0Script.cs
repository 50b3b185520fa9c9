/*
 * Swings a single cabinet door about a pivot for a fixed time and plays an opening or closing
 * sound, once PlayerController.clickedObject has this object's name. timeTaken marks that
 * timeStart was stamped for the current swing. cabDoorUpMoving keeps the swing going each frame
 * until 1.1 seconds pass, and cabDoorUpOpened selects openCabinet or closeCabinet.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cabinet0Script : MonoBehaviour
{
	public GameObject cabinetDoorUp;
	public GameObject cabinetRotPoint;
	public AudioSource openingAudio;
	public AudioSource closingAudio;
	Vector3 doorROrigPos;
	private float timeStart;
	/// <summary>
	/// Swing length in seconds. At 90 degrees a second the door turns about 99 degrees, give or
	/// take one frame's worth.
	/// </summary>
	private float timeStop = 1.1f;
	private bool timeTaken = false;
	private bool cabDoorUpMoving = false;
	private bool cabDoorUpOpened = false;
	private float cabOpenSpeed = 90f;
	private float minOpen = 0f;

	// Use this for initialization
	void Start ()
	{
		doorROrigPos = cabinetDoorUp.transform.position;
	}

	// Update is called once per frame
	void Update ()
	{
		if ((PlayerController.clickedObject != null && PlayerController.clickedObject.name == gameObject.name && !cabDoorUpMoving) || cabDoorUpMoving) {
			if (!timeTaken) {
				timeStart = Time.time;
				timeTaken = true;
			}
			cabDoorUpMoving = true;
			if (!cabDoorUpOpened) {
				// The isPlaying check keeps the clip from restarting on every frame of the swing.
				if (!openingAudio.isPlaying && !Consts.gamePaused) {
					openingAudio.Play ();
				}
				openCabinet ();
			} else {
				if (!closingAudio.isPlaying && !Consts.gamePaused) {
					closingAudio.Play ();
				}
				closeCabinet ();
			}
		}
	}

	void openCabinet ()
	{
		Vector3 rotationPoint = new Vector3 (cabinetRotPoint.transform.position.x,
			                        cabinetRotPoint.transform.position.y, 
			                        cabinetRotPoint.transform.position.z);

		cabinetDoorUp.transform.RotateAround (rotationPoint, cabinetDoorUp.transform.forward, -cabOpenSpeed * Time.deltaTime);

		if (Time.time - timeStart > timeStop) {
			if (openingAudio.isPlaying && !Consts.gamePaused) {
				openingAudio.Stop ();
			}
			cabDoorUpOpened = true;
			cabDoorUpMoving = false;
			timeTaken = false;
		}
	}

	void closeCabinet ()
	{
		Vector3 rotationPoint = new Vector3 (cabinetRotPoint.transform.position.x,
			                        cabinetRotPoint.transform.position.y, 
			                        cabinetRotPoint.transform.position.z);

		cabinetDoorUp.transform.RotateAround (rotationPoint, cabinetDoorUp.transform.forward, cabOpenSpeed * Time.deltaTime);

		if (Time.time - timeStart > timeStop) {
			// Restoring the position saved in Start and a y angle of 0 clears the drift that
			// frame-length timing leaves, so each closing lands in the same place.
			cabinetDoorUp.transform.position = doorROrigPos;
			cabinetDoorUp.transform.localEulerAngles = new Vector3 (cabinetDoorUp.transform.localEulerAngles.x, minOpen, cabinetDoorUp.transform.localEulerAngles.z);
			cabDoorUpOpened = false;
			cabDoorUpMoving = false;
			timeTaken = false;
			// Untagging removes the cabinet from the pointer check in CameraController.
			gameObject.tag = Consts.untagged;
		}
	}
}
