using UnityEngine;

/// <summary>
/// Looking into the open wardrobe flickers the torch for 0.6 s, then the figure disappears and the
/// torch is left off.
/// </summary>
public class AllisonInTheBigRoomScript : MonoBehaviour {

    public GameObject allisonBody;

    private bool effectPlaying = false;
    private bool effectFinished = false;
    private bool timeTaken = false;
    private float timeStart;
    private float timeMax = 0.6f;

    // Use this for initialization
    void Start () {
		gameObject.SetActive(true);
        allisonBody.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
        if (Consts.effectAllisonInTheBigRoom && !effectFinished)
        {
            // Change the GameObject when the wardrobe door opens
            if (Consts.bigRoomWardrobeOpened && !allisonBody.gameObject.activeSelf)
            {
                allisonBody.gameObject.SetActive(true);
            }
            // If the player looks at the object while the door is open, start
            // the effect
            if (Consts.bigRoomWardrobeOpened && CameraController.observedObject != null &&
                CameraController.observedObject.name == gameObject.name || effectPlaying)
            {
                effectPlaying = true;

                // Initialize the first time taken
                if (!timeTaken)
                {
                    timeStart = Time.time;
                    timeTaken = true;
                }

                // Check time limit
                if (Time.time - timeStart < timeMax)
                {
                    // Toggled every frame, so the torch flickers at frame rate.
                    PlayerController.switchTorchOnOff();
                }
                else
                {
                    // Clean the scene
                    if (Consts.torchActive)
                    {
                        // Ends with the torch off whatever state the per-frame toggling left it
                        // in.
                        PlayerController.switchTorchOnOff();
                    }
                    gameObject.SetActive(false);
                    effectFinished = true;
                }
            }
        }
	}
}
