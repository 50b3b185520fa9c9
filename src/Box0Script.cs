/*
 * Opens and closes a box's two doors, each hinged at its own pivot object, starting when
 * PlayerController.clickedObject has this object's name. boxDoorMoving keeps Update calling
 * openBox or closeBox each frame until that method's test on the right door's x angle ends the
 * motion, and boxDoorOpened selects which of the two runs.
 */
using UnityEngine;

public class Box0Script : MonoBehaviour
{
	public GameObject boxDoorR;
	public GameObject boxRotPointR;
	public GameObject boxDoorL;
	public GameObject boxRotPointL;
	private bool boxDoorMoving = false;
	private bool boxDoorOpened = false;
	private float boxOpenSpeed = 120f;
	private float minOpen = 281f;
	private float maxOpen = 40f;
	/// <summary>
	/// Margin for the close test: if opening stopped with x rising just past 40, at say 41, the
	/// first closing frame reads about 39, well short of the 50 that test needs, so closing does
	/// not end at once.
	/// </summary>
	private float openingOffset = 10f;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		if ((PlayerController.clickedObject != null && PlayerController.clickedObject.name == gameObject.name) || boxDoorMoving) {
			boxDoorMoving = true;
			if (!boxDoorOpened)
				openBox ();
			else
				closeBox ();
		}
	}

	void openBox ()
	{
		Vector3 rotationPointR = new Vector3 (boxRotPointR.transform.position.x,
			                        boxRotPointR.transform.position.y, 
			                        boxRotPointR.transform.position.z);

		Vector3 rotationPointL = new Vector3 (boxRotPointL.transform.position.x,
			                        boxRotPointL.transform.position.y, 
			                        boxRotPointL.transform.position.z);

		boxDoorR.transform.RotateAround (rotationPointR, boxDoorR.transform.right, -boxOpenSpeed * Time.deltaTime);
		boxDoorL.transform.RotateAround (rotationPointL, boxDoorL.transform.right, boxOpenSpeed * Time.deltaTime);
		// localEulerAngles.x is wrapped into 0..360, so this tests for the band between 40 and
		// 281.
		if (boxDoorR.transform.localEulerAngles.x > maxOpen && boxDoorR.transform.localEulerAngles.x < minOpen) {
			boxDoorOpened = true;
			boxDoorMoving = false;
		}
	}

	void closeBox ()
	{
		Vector3 rotationPointR = new Vector3 (boxRotPointR.transform.position.x,
			                        boxRotPointR.transform.position.y, 
			                        boxRotPointR.transform.position.z);

		Vector3 rotationPointL = new Vector3 (boxRotPointL.transform.position.x,
			                        boxRotPointL.transform.position.y, 
			                        boxRotPointL.transform.position.z);

		boxDoorR.transform.RotateAround (rotationPointR, boxDoorR.transform.right, boxOpenSpeed * Time.deltaTime);
		boxDoorL.transform.RotateAround (rotationPointL, boxDoorL.transform.right, -boxOpenSpeed * Time.deltaTime);
		if (boxDoorR.transform.localEulerAngles.x < minOpen && boxDoorR.transform.localEulerAngles.x > maxOpen + openingOffset) {
			boxDoorOpened = false;
			boxDoorMoving = false;
			// An untagged box matches no entry of Consts.interactiveObjects, so CameraController
			// no longer shows the pointer over it.
			gameObject.tag = Consts.untagged;
		}
	}
}
