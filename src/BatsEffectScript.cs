/*
 * Runs the bat swarm once, after the bats door has fallen. It forces the torch on and locks
 * switching, then shows every child bat and starts each one's flying clip at a random moment
 * within 0.8 seconds. Next it blends each bat into its own numbered movement clip and destroys all
 * of them 1 second later, which hands torch control back.
 */
using UnityEngine;

public class BatsEffectScript : MonoBehaviour
{
    private struct Bat
    {
        public GameObject bat;
        public bool animStarted;
        public float waitForAnimTime;
    };
    private Bat[] allBats;
    private int dim;
    private int index = -1;
    private float timeStart;
    private bool timeTaken = false;
    private float timeBeginFlying = 0.8f;
    private float timeMaxFlying = 1.0f;
    private bool batsSetUp = false;
    private bool stopEffect = false;

    // Use this for initialization
    void Start()
	{
		dim = transform.childCount;
        allBats = new Bat[dim];
		foreach (Transform child in transform)
		{
            // index starts at -1, so the pre-increment fills slots 0..dim-1 in child order, and
            // that order decides which "bat" + i + "Movement" clip each bat blends to later.
            allBats[++index].bat = child.gameObject;
            allBats[index].bat.gameObject.SetActive(false);
            allBats[index].animStarted = false;
        }
    }


    void Update()
    {
        if (Consts.effectBats && Consts.doorBatsFallen && !stopEffect)
		{
            if (!timeTaken)
            {
                // Show the torch
                if (!Consts.torchActive)
                {
                    PlayerController.torchAudio.Play();
                    PlayerController.switchTorchOnOff();
                }
                Consts.canSwitchTorch = false;

                timeStart = Time.time;
                timeTaken = true;
                for (int i = 0; i < dim; ++i)
                {
                    allBats[i].bat.gameObject.SetActive(true);
                    // A random stagger in [0, 0.8] s, so the bats do not all take off in the same
                    // frame.
                    allBats[i].waitForAnimTime = Random.Range(0.0f, timeBeginFlying);
                }
            }
            else if (Time.time - timeStart <= timeBeginFlying && !batsSetUp)
            {
                for (int i = 0; i < dim; ++i)
                {
                    // Setup the still initialised objects
                    if (Time.time - timeStart > allBats[i].waitForAnimTime &&
                        !allBats[i].bat.GetComponent<Animation>().isPlaying)
                    {
                        allBats[i].bat.GetComponent<Animation>().Play("batFlying1");
                    }
                }
            }
            else
            {
                // This branch is reached after 0.8 s. timeStart is reset here, so the 1 s flying
                // window counts from this moment and not from the fall.
                if (!batsSetUp)
                {
                    batsSetUp = true;
                    timeStart = Time.time;
                }
                // Setup the still initialised objects
                for (int i = 0; i < dim; ++i)
                {
                    if (!allBats[i].animStarted)
                    {
                        allBats[i].bat.GetComponent<Animation>().Blend("bat" + i + "Movement", 0.5f, 0.1f);
                        allBats[i].animStarted = true;
                    }
                }
                // Clean up
                if (batsSetUp && Time.time - timeStart > timeMaxFlying)
                {
                    Consts.canSwitchTorch = true;

                    for (int i = 0; i < dim; ++i)
                    {
                        Destroy(allBats[i].bat);
                    }

                    // stopEffect keeps later frames from reaching the destroyed bats.
                    stopEffect = true;
                }
            }
        }
    }
}
