/*
 * Opens and closes a pair of cabinet doors that turn in opposite directions about their own
 * pivots, starting when PlayerController.clickedObject has this object's name. cabDoorUpMoving
 * keeps the motion running each frame, and cabDoorUpOpened picks openCabinet or closeCabinet. Both
 * methods end by reading only the right door's y angle, and the left door turns by the same amount
 * each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CabinetDouble0Script : MonoBehaviour
{
	public GameObject cabinetDoorUpR;
	public GameObject cabinetRotPointR;
	public GameObject cabinetDoorUpL;
	public GameObject cabinetRotPointL;
	private bool cabDoorUpMoving = false;
	private bool cabDoorUpOpened = false;
	/// <summary>
	/// Degrees per second. At 60 frames per second each door turns about 1.67 degrees a frame.
	/// </summary>
	private float cabOpenSpeed = 100f;
	private float minOpen = 0f;
	private float maxOpen = 250f;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		if ((PlayerController.clickedObject != null && PlayerController.clickedObject.name == gameObject.name) || cabDoorUpMoving) {
			cabDoorUpMoving = true;
			if (!cabDoorUpOpened)
				openCabinet ();
			else
				closeCabinet ();
		}
	}

	void openCabinet ()
	{
		Vector3 rotationPointR = new Vector3 (cabinetRotPointR.transform.position.x,
			                         cabinetRotPointR.transform.position.y, 
			                         cabinetRotPointR.transform.position.z);

		Vector3 rotationPointL = new Vector3 (cabinetRotPointL.transform.position.x,
			                         cabinetRotPointL.transform.position.y, 
			                         cabinetRotPointL.transform.position.z);

		cabinetDoorUpR.transform.RotateAround (rotationPointR, cabinetDoorUpR.transform.forward, -cabOpenSpeed * Time.deltaTime);
		cabinetDoorUpL.transform.RotateAround (rotationPointL, cabinetDoorUpL.transform.forward, cabOpenSpeed * Time.deltaTime);
		// The test comes after the rotation, so a door starting at y 0 reads about 358.3 after one
		// frame at 60 frames per second and keeps going. Only after some 110 degrees of turning
		// does the wrapped angle fall under 250.
		if (cabinetDoorUpR.transform.localEulerAngles.y < maxOpen) {
			cabDoorUpOpened = true;
			cabDoorUpMoving = false;
		}
	}

	void closeCabinet ()
	{
		Vector3 rotationPointR = new Vector3 (cabinetRotPointR.transform.position.x,
			                         cabinetRotPointR.transform.position.y, 
			                         cabinetRotPointR.transform.position.z);

		Vector3 rotationPointL = new Vector3 (cabinetRotPointL.transform.position.x,
			                         cabinetRotPointL.transform.position.y, 
			                         cabinetRotPointL.transform.position.z);

		cabinetDoorUpR.transform.RotateAround (rotationPointR, cabinetDoorUpR.transform.forward, cabOpenSpeed * Time.deltaTime);
		cabinetDoorUpL.transform.RotateAround (rotationPointL, cabinetDoorUpL.transform.forward, -cabOpenSpeed * Time.deltaTime);

		// Closing ends once the wrapped y angle has passed through 0 again, i.e. is back in
		// 0..110 (360 - maxOpen, the turn made while opening); the angle it starts from, just
		// under maxOpen, lies outside that span.
		if (cabinetDoorUpR.transform.localEulerAngles.y >= minOpen && cabinetDoorUpR.transform.localEulerAngles.y < 360f - maxOpen) {
			cabDoorUpOpened = false;
			cabDoorUpMoving = false;
			// Untagging takes the cabinet out of the CameraController pointer check.
			gameObject.tag = Consts.untagged;
		}
	}
}
