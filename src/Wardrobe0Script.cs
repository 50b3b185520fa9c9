using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Opens or closes both doors on a click. The click is matched by object name, so wardrobes sharing
/// a name react together.
/// </summary>
public class Wardrobe0Script : MonoBehaviour
{
	public GameObject wardrobeDoorR, wardrobeRotPointR; 
	public GameObject wardrobeDoorL, wardrobeRotPointL;
	private bool wardrobeDoorMoving;
	private bool wardrobeDoorOpened;
	private float wardrobeOpenSpeed = 100.0f, minOpen = 0.0f, maxOpen = 250.0f;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
        // Once started, wardrobeDoorMoving keeps the motion going every frame until a limit is
        // reached.
        if ((PlayerController.clickedObject != null && PlayerController.clickedObject.name == this.gameObject.name) || wardrobeDoorMoving)
		{
            wardrobeDoorMoving = true;
			if(!wardrobeDoorOpened)
				openWardrobe();
			else
				closeWardrobe();
		}
    }

	private void openWardrobe()
	{
		Vector3 posR = new Vector3(wardrobeRotPointR.transform.position.x, wardrobeRotPointR.transform.position.y, wardrobeRotPointR.transform.position.z);
		Vector3 posL = new Vector3(wardrobeRotPointL.transform.position.x, wardrobeRotPointL.transform.position.y, wardrobeRotPointL.transform.position.z);
		// The doors turn in opposite directions around their hinge points at 100 degrees per
		// second.
		wardrobeDoorR.transform.RotateAround(posR, wardrobeDoorR.transform.forward, (-wardrobeOpenSpeed)*Time.deltaTime);
		wardrobeDoorL.transform.RotateAround(posL, wardrobeDoorL.transform.forward, (wardrobeOpenSpeed)*Time.deltaTime);
		// The wardrobe counts as open while the right door's local y angle is between 230 and 250.
		if(wardrobeDoorR.transform.localEulerAngles.y<maxOpen && wardrobeDoorR.transform.localEulerAngles.y>(maxOpen-20.0f))
		{
			wardrobeDoorOpened = true;
			wardrobeDoorMoving = false;
		}
	}

	private void closeWardrobe()
	{
		Vector3 posR = new Vector3(wardrobeRotPointR.transform.position.x, wardrobeRotPointR.transform.position.y, wardrobeRotPointR.transform.position.z);
		Vector3 posL = new Vector3(wardrobeRotPointL.transform.position.x, wardrobeRotPointL.transform.position.y, wardrobeRotPointL.transform.position.z);
		wardrobeDoorR.transform.RotateAround(posR, wardrobeDoorR.transform.forward, wardrobeOpenSpeed*Time.deltaTime);
		wardrobeDoorL.transform.RotateAround(posL, wardrobeDoorL.transform.forward, (-wardrobeOpenSpeed)*Time.deltaTime);
		// Closed once the right door's angle has wrapped past 0 into 0..110 (360 - maxOpen, the
		// turn made while opening), not while it is still just under maxOpen.
		// After closing, the tag becomes Consts.untagged, so the player's tag check no longer
		// matches this wardrobe unless that tag is listed there.
		if(wardrobeDoorR.transform.localEulerAngles.y>minOpen && wardrobeDoorR.transform.localEulerAngles.y<360.0f-maxOpen)
		{
			wardrobeDoorOpened = false;
			wardrobeDoorMoving = false;
            this.gameObject.tag = Consts.untagged;
        }
	}
}
