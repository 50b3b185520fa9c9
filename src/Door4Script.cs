/*
 * Runs a door that the player can click open. Once the knocking effect plane has been observed,
 * the door shuts, plays an animation and is then blasted away as a physics body. Update checks for
 * observation, drives opening and closing through openDoor and closeDoor, starts the animation and
 * finally adds the Rigidbody; effectFinished then stops all of it. Opening and closing end when
 * the door's local y angle falls inside a 20-degree window, not after a fixed time.
 */
using UnityEngine;

public class Door4Script : MonoBehaviour
{

    public GameObject door0door;

    public GameObject door0RotPoint;

    public AudioSource openingAudio;
    public AudioSource effectAudio;

    float doorOpenSpeed = 30f;
    float doorCloseSpeed = 100f;
    float maxOpen = 260f;
    float minOpen = 0f;

    bool door0Moving = false;
    bool door0Opened = false;

    bool doorObserved;

    bool animStarted;

    bool effectFinished;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!effectFinished)
        {
            if (!doorObserved && Consts.wardrobeSomebodyKnockingOpened && CameraController.observedObject != null && CameraController.observedObject.tag == Consts.effectPlaneSomebodyKnockingTag)
            {
                // doorObserved guards this block, so the finale count goes up only once.
                Consts.numActivatedEffectsForFinal++;
                CameraController.observedObject.SetActive(false);
                doorObserved = true;
            }

            // openDoor never clears door0Moving, so after one click this block runs on every
            // frame. Once the door is open, it closes by itself as soon as doorObserved is set.
            if (PlayerController.clickedObject != null && PlayerController.clickedObject.name == this.gameObject.name || door0Moving)
            {
                door0Moving = true;
                if (!door0Opened)
                {
                    if (!openingAudio.isPlaying && !Consts.gamePaused)
                    {
                        openingAudio.Play();
                    }
                    
                    openDoor();
                }
                else if (doorObserved)
                {
                
                    if (!effectAudio.isPlaying && !Consts.gamePaused)
                    {
                        effectAudio.Play();
                    }
                    closeDoor();

                }
            }

            // The animation starts once the door is shut after observation, or if it was never
            // opened; not while it is still swinging.
            if (doorObserved && !door0Opened && !door0Moving && !animStarted)
            {
                this.GetComponent<Animation>().Play();
                animStarted = true;
            }

            if (animStarted && !this.GetComponent<Animation>().isPlaying)
            {
                Rigidbody rb = this.gameObject.AddComponent<Rigidbody>();
                rb.useGravity = true;
                rb.mass = 30f;
                rb.velocity = new Vector3(-1.5f, 0.2f, -5f);
                // Ignoring collisions between the door and the player lets the flying door pass
                // the player without hitting them.
                Physics.IgnoreCollision(GetComponent<BoxCollider>(), PlayerController.player.GetComponent<Collider>());
                Consts.doorSomebodyKnockingBlasted = true;
                effectAudio.gameObject.transform.position = new Vector3(3.581f, 4f, -5.788f);
                effectFinished = true;
            }
        }

    }

    void openDoor()
    {
        Vector3 rotPoint = new Vector3(door0RotPoint.transform.position.x, door0RotPoint.transform.position.y, door0RotPoint.transform.position.z);
        door0door.transform.RotateAround(rotPoint, door0door.transform.forward, -doorOpenSpeed * Time.deltaTime);

        // Opening is done when the angle lies in (240, 260]. A window is used instead of an exact
        // value because each frame turns the door by 30 × deltaTime degrees.
        if (door0door.transform.localEulerAngles.y <= maxOpen)
        {
            if (door0door.transform.localEulerAngles.y > (maxOpen-20))
            {
                if (openingAudio.isPlaying && !Consts.gamePaused)
                {
                    openingAudio.Stop();
                }
                door0Opened = true;
                this.gameObject.tag = Consts.untagged;
            }
        }
    }

    void closeDoor()
    {
        Vector3 rotPoint = new Vector3(door0RotPoint.transform.position.x, door0RotPoint.transform.position.y, door0RotPoint.transform.position.z);
        // Closing turns at 100 degrees per second and ends when the angle is in [0, 20). It only
        // sets the flags and leaves the door at whatever angle it reached.
        door0door.transform.RotateAround(rotPoint, door0door.transform.forward, doorCloseSpeed * Time.deltaTime);

        if (door0door.transform.localEulerAngles.y >= minOpen)
        {
            if (door0door.transform.localEulerAngles.y < (minOpen + 20))
            {
                door0Opened = false;
                door0Moving = false;

            }
        }

    }

}
