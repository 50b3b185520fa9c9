/*
 * Plays a one-shot hiding move for this object. It starts once the player looks at it while
 * standing with z between -1.1 and 1.1. It waits 0.3 seconds, spins and slides sideways for 0.8
 * seconds, then deactivates itself. Entering the neck-rotation plane, read from the shared Consts
 * flags, ends it at once.
 */
using UnityEngine;

public class AllisonHidingScript : MonoBehaviour {

    private bool allisonMoving = false;
    private bool effectFinished = false;
    private bool firstTimeTaken = false;
    private bool secondTimeTaken = false;
    private float timeStart;
    private float timeMax = 0.3f; // 0.3 seconds

    // Use this for initialization
    void Start()
    {
        if (Consts.effectAllisonHiding)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

	
	// Update is called once per frame
	void Update () {
		// Disable the object since the effect has finished
        if (Consts.effectPlaneAllisonRotatesNeckEntered && !effectFinished)
        {
            gameObject.SetActive(false);
            effectFinished = true;
        }

		// Once allisonMoving is set, the effect keeps running every frame, so the player may look
		// away after it has started.
		if (Consts.effectAllisonHiding && !effectFinished)
		{
			// Start the effect when the player looks at the object
			if ((CameraController.observedObject != null &&
                CameraController.observedObject.name == gameObject.name &&
                PlayerController.player.transform.position.z < 1.1f && PlayerController.player.transform.position.z > -1.1f)
				|| allisonMoving)
			{
				allisonMoving = true;
				if (!firstTimeTaken)
				{
					timeStart = Time.time;
					firstTimeTaken = true;
				}
				// The timer has two phases: timeMax first waits 0.3 s, then timeStart is reset and
				// timeMax becomes 0.8 s for the motion. For example, a look at t=10 moves the
				// object from about t=10.3 to t=11.1.
				if (!secondTimeTaken && firstTimeTaken &&
					Time.time - timeStart > timeMax)
				{
					timeStart = Time.time;
					timeMax = 0.8f;
					secondTimeTaken = true;
				}
				if (secondTimeTaken)
				{
					if (Time.time - timeStart < timeMax)
					{
						gameObject.transform.Rotate(Time.deltaTime * 7.0f * Vector3.forward, Space.Self);
						gameObject.transform.Translate(Time.deltaTime / 5.0f * -Vector3.right, Space.Self);
					}
					else
					{
						gameObject.SetActive(false);
						effectFinished = true;
					}
				}
			}
		}
	}
}
