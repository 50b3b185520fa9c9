/*
 * Each frame, finds the object under the view by raycast and shows the pointer only when that
 * object carries a tag in Consts.interactiveObjects and the player is near it. It also keeps the
 * torch and pointer setter facing where the main camera looks, and outside VR it turns this object
 * by mouse input. observedObject and defFOV are public statics readable from any script, and Start
 * also copies the scene's ambient intensity into Consts.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{

	public GameObject pointerSetter;
	public GameObject pointer;
	public Light torch;
	private float moveVertical = 0, moveHorizontal = 0;
	private int internCoeffX = 25; // if changing value in VR mode, make also the same change in VR, both X and Y
	private int internCoeffY = 15;

	public static float defFOV;

	public static GameObject observedObject = null;

	private float minimumY = -60F;
	private float maximumY = 80F;


	// Use this for initialization
	void Start ()
	{
		Consts.ambientLightIntensity = RenderSettings.ambientIntensity;
		defFOV = Camera.main.fieldOfView;
	}
	
	// Update is called once per frame
	void Update ()
	{	
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = true;

		pointer.gameObject.SetActive (false);
		// The pointer and observedObject are cleared first, so a frame where the raycast throws or
		// finds nothing leaves both empty.
		observedObject = null;

		try {
			observedObject = RayCasting.GetClickedGameObject ();
			if (Consts.allowClickAction && canObjBeClicked (observedObject))
				pointer.gameObject.SetActive (true);
		} catch (System.Exception) {
			observedObject = null;
		}
		if (!Consts.gamePaused) {
			torch.gameObject.transform.forward = Camera.main.transform.forward;
			pointerSetter.gameObject.transform.forward = Camera.main.transform.forward;
		}
		if (!Consts.activeVR && !Consts.gamePaused) {
			// Mouse deltas are scaled and summed, so a Mouse Y of 0.4 adds 6 degrees. Total pitch
			// is clamped to -60..80 while yaw grows without limit, and pitch is negated because a
			// positive x rotation tilts the view downward.
			moveVertical += Input.GetAxis ("Mouse Y") * internCoeffY;
			moveVertical = Mathf.Clamp (moveVertical, minimumY, maximumY);
			moveHorizontal += Input.GetAxis ("Mouse X") * internCoeffX;
			transform.localEulerAngles = new Vector3 (-moveVertical, moveHorizontal, 0);
		}
	}

	bool canObjBeClicked (GameObject obj)
	{
		if (obj == null)
			return false;
		for (int ii = 0; ii < Consts.numObjects; ii++) {
			if (obj.tag == Consts.interactiveObjects [ii]) {
				if (distanceOk (obj)) {
					return true;
				}
			}
		}
		return false;
	}

	bool distanceOk (GameObject obj)
	{
		// The player must lie strictly inside an axis-aligned cube of half-size objInteractMaxDist
		// around the object. At 2 units, a corner point about 3.46 units away still passes.
		if (PlayerController.player.transform.position.x < obj.transform.position.x + Consts.objInteractMaxDist) {
			if (PlayerController.player.transform.position.x > obj.transform.position.x - Consts.objInteractMaxDist) {
				if (PlayerController.player.transform.position.y < obj.transform.position.y + Consts.objInteractMaxDist) {
					if (PlayerController.player.transform.position.y > obj.transform.position.y - Consts.objInteractMaxDist) {
						if (PlayerController.player.transform.position.z < obj.transform.position.z + Consts.objInteractMaxDist) {
							if (PlayerController.player.transform.position.z > obj.transform.position.z - Consts.objInteractMaxDist) {
								return true;
							}
						}
					}
				}
			}
		}
		return false;
	}
}
