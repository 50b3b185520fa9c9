/*
 * Captures six cube-map screenshots from a dedicated camera, started by the c key. While
 * takingCubeMap is true, Update runs a chain of steps; each step turns the capture camera, saves
 * one image and restarts waitBeforeStarting, so steps land 2 seconds apart. The screenN flags
 * record progress. After the last image the cameras are swapped back, the pause is lifted and
 * reset restores the start state, while FixedUpdate separately moves this object from the
 * keyboard.
 */
using UnityEngine;
using System.Collections;

public class CubeMapGenerator : MonoBehaviour
{
	public Camera cubeMapMakerCamera;
	private Camera mainCamera;
	private Quaternion cubeMapCameraOrigRot;
	private bool takingCubeMap = false; 
	private bool cubeMapStarted = false; // from c until reset, through the waits that clear takingCubeMap

	/// <summary>
	/// Whichever step runs sets this, so the later checks in the same Update pass fail and only one
	/// screenshot is taken per frame. It is cleared at the end of the block.
	/// </summary>
	private bool takingScreen = false; 
	private bool screen1Taken = false;
	private bool screen2Taken = false;
	private bool screen3Taken = false;
	private bool screen4Taken = false;
	private bool screen5Taken = false;
	private bool screen6Taken = false;

	// Use this for initialization
	void Start ()
	{
		cubeMapCameraOrigRot = cubeMapMakerCamera.transform.rotation; // for camera reset
		cubeMapMakerCamera.gameObject.SetActive (false);
		mainCamera = Camera.main;
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown ("c") && !cubeMapStarted) {
			// The 3 second delay holds takingCubeMap false, so the capture starts only after the
			// wait; cubeMapStarted keeps a second c from starting another wait meanwhile.
			cubeMapStarted = true;
			StartCoroutine (waitBeforeStarting (3f));
		}
		if (takingCubeMap) {
			// Pausing stops CameraController's mouse look and torch alignment while the capture
			// camera is active, and the torch is turned off before any shot.
			Consts.gamePaused = true;
			if (Consts.torchActive) {
				PlayerController.switchTorchOnOff ();
			}
			if (mainCamera.gameObject.activeSelf) {
				mainCamera.gameObject.SetActive (false);
			}
			cubeMapMakerCamera.gameObject.SetActive (true);
			takingCubeMap = true;
			if (!screen1Taken && !takingScreen) {
				takingScreen = true;
				// The second argument is the supersize factor, so the image is saved at four times
				// the screen resolution. Screen1 uses the camera's starting rotation.
				Application.CaptureScreenshot ("Photos/CubeMap/Screen1.png", 4);
				Debug.Log ("Camera angle: " + cubeMapMakerCamera + " - Screen1 taken correctly. Press 'space' to take next screen.");
				screen1Taken = true;
				// StartCoroutine runs waitBeforeStarting up to its first yield at once, so
				// takingCubeMap is already false when this call returns. The next step can run
				// only after the 2 second wait sets it true.
				StartCoroutine (waitBeforeStarting (2f));
			}
			if (!takingScreen && screen1Taken && !screen2Taken) {
				takingScreen = true;
				// Screens 2 to 4 each add 90 degrees about world up, giving headings of 90, 180
				// and 270 from the start.
				cubeMapMakerCamera.transform.Rotate (0, 90, 0, Space.World);
				Application.CaptureScreenshot ("Photos/CubeMap/Screen2.png", 4);
				Debug.Log ("Camera angle: " + cubeMapMakerCamera + " - Screen2 taken correctly. Press 'space' to take next screen.");
				screen2Taken = true;
				StartCoroutine (waitBeforeStarting (2f));
			}
			if (!takingScreen && screen2Taken && !screen3Taken) {
				takingScreen = true;
				cubeMapMakerCamera.transform.Rotate (0, 90, 0, Space.World);
				Application.CaptureScreenshot ("Photos/CubeMap/Screen3.png", 4);
				Debug.Log ("Camera angle: " + cubeMapMakerCamera + " - Screen3 taken correctly. Press 'space' to take next screen.");
				screen3Taken = true;
				StartCoroutine (waitBeforeStarting (2f));
			}
			if (!takingScreen && screen3Taken && !screen4Taken) {
				takingScreen = true;
				cubeMapMakerCamera.transform.Rotate (0, 90, 0, Space.World);
				Application.CaptureScreenshot ("Photos/CubeMap/Screen4.png", 4);
				Debug.Log ("Camera angle: " + cubeMapMakerCamera + " - Screen4 taken correctly. Press 'space' to take next screen.");
				screen4Taken = true;
				StartCoroutine (waitBeforeStarting (2f));
			}
			if (!takingScreen && screen4Taken && !screen5Taken) {
				takingScreen = true;
				cubeMapMakerCamera.transform.Rotate (0, 90, 0, Space.World);
				// A fourth 90-degree turn brings the heading back to the start, then a 90-degree
				// turn about world z tilts the camera.
				cubeMapMakerCamera.transform.Rotate (0, 0, 90, Space.World);
				Application.CaptureScreenshot ("Photos/CubeMap/Screen5.png", 4);
				Debug.Log ("Camera angle: " + cubeMapMakerCamera + " - Screen5 taken correctly. Press 'space' to take last screen.");
				screen5Taken = true;
				StartCoroutine (waitBeforeStarting (2f));
			}
			if (!takingScreen && screen5Taken && !screen6Taken) {
				takingScreen = true;
				// Turning -180 about world z leaves the camera tilted 90 degrees the other way
				// from the start.
				cubeMapMakerCamera.transform.Rotate (0, 0, -180, Space.World);
				Application.CaptureScreenshot ("Photos/CubeMap/Screen6.png", 4);
				Debug.Log ("Camera angle: " + cubeMapMakerCamera + " - Screen6 taken correctly. CubeMap completed, press 'space' to exit.");
				screen6Taken = true;
				StartCoroutine (waitBeforeStarting (2f));
			}
			if (!takingScreen && screen6Taken) {
				Debug.Log ("CubeMap Generated!");
				reset ();
				cubeMapMakerCamera.gameObject.SetActive (false);
				mainCamera.gameObject.SetActive (true);
				Consts.gamePaused = false;
			}
			takingScreen = false;
		}
	}

	void reset ()
	{
		takingCubeMap = false; 
		cubeMapStarted = false;
		screen1Taken = false;
		screen2Taken = false;
		screen3Taken = false;
		screen4Taken = false;
		screen5Taken = false;
		screen6Taken = false;
		cubeMapMakerCamera.transform.rotation = cubeMapCameraOrigRot;
	}

	IEnumerator waitBeforeStarting (float sec)
	{
		takingCubeMap = false;
		yield return new WaitForSeconds (sec);
		takingCubeMap = true;
	}

	void FixedUpdate ()
	{
		// connect camera movement to input
		if (Input.GetKey ("up")) {
			// Only one key acts at a time, checked in the order up, down, s, w, d, a. Each moves
			// this object 1 unit per second along its local axes.
			transform.Translate (Vector3.up * Time.deltaTime);
		} else if (Input.GetKey ("down")) {
			transform.Translate (-Vector3.up * Time.deltaTime);
		} else if (Input.GetKey ("s")) {
			transform.Translate (-Vector3.right * Time.deltaTime);
		} else if (Input.GetKey ("w")) {
			transform.Translate (Vector3.right * Time.deltaTime);
		} else if (Input.GetKey ("d")) {
			transform.Translate (-Vector3.forward * Time.deltaTime);
		} else if (Input.GetKey ("a")) {
			transform.Translate (Vector3.forward * Time.deltaTime);
		}
	}
}
