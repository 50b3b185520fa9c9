using UnityEngine;

/// <summary>
/// Shatters the window after both window effect flags are set: each child piece gets a rigidbody, a
/// random push and a collider.
/// </summary>
public class WindowBrokenScript : MonoBehaviour {

    //window transforms
    private Transform[] windowPieces;

    //audio
    public AudioSource glassBreakAudio;

    private bool windowSet;
    private float timeStart;
    private float timeOut;
    private bool timeSet;

    // Use this for initialization
    private void Start () {
        // Includes this object's own transform at index 0, in hierarchy order.
        windowPieces = gameObject.GetComponentsInChildren<Transform>();
    }
	
	// Update is called once per frame
	private void Update () {
		//if window has been broken and player has entered its range
		if (Consts.effectWindowBroken && Consts.effectPlaneWindowBrokenEntered && !windowSet)
		{
            //set timer
            if (!timeSet)
            {
                timeStart = Time.time;
                timeSet = true;
            }

            //if wait time has elapsed --> break window
            if (Time.time - timeStart > timeOut)
            {
                glassBreakAudio.Play();

                //start at 1 because 0 is the father
                for (int i = 1; i < windowPieces.Length; i++)
                {
                    //add rigidbody for physics
                    Rigidbody rb = windowPieces[i].gameObject.AddComponent<Rigidbody>();
                    // Random push of 0.5 to 3 on x and -2 to 2 on z sends pieces one way along x
                    // with some spread; y starts at 0 so gravity does the falling.
                    rb.velocity = new Vector3(getNewRand(0.5f, 3), 0, getNewRand(-2, 2));

                    //add collider
                    windowPieces[i].gameObject.AddComponent<BoxCollider>();
                }
                // Latches so pieces get components only once.
                windowSet = true;
            }
        }
    }

    private float getNewRand(float min, float max)
    {
        return Random.Range(min, max);
    }
}
