/*
 * Slams an open door shut when the player enters the spiders-room effect plane and opens it again
 * once stopSpiders is set; both happen only while the spiders-room effect is on. The door starts
 * open at a local y angle of minOpen. Each move rotates the door around a pivot for a fixed time
 * and then snaps it to an exact pose.
 */
using UnityEngine;

public class DoorSpidersScript : MonoBehaviour {

    public GameObject door0door;

    public GameObject door0RotPoint;

    public AudioSource openingAudio;

    public AudioSource closingAudio;

    float doorOpenSpeed = 30f;
    float timeStart;
    float timeStop = 0.73f;
    float doorCloseSpeed = 150f;
    float minOpen = 110f;

    bool timeTaken = false;
    bool doorMoving = false;
    bool doorOpened = true;

    Vector3 doorOrigPos;

    // Use this for initialization
    void Start () {
        doorOrigPos = door0door.transform.position;
    }
	
	// Update is called once per frame
	void Update () {
        if (Consts.effectSpidersRoom)
        {
            // There are three cases. The door closes when the plane is entered and the door is
            // open, opens when stopSpiders is set and the door is shut, or keeps going while a
            // move runs. Because stopSpiders blocks the first case, the door does not close again
            // after reopening.
            if ((Consts.effectPlaneSpidersRoomEntered && doorOpened && !Consts.stopSpiders && !doorMoving) || (Consts.stopSpiders && !doorOpened && !doorMoving) || doorMoving)
            {

                if (!timeTaken)
                {
                    timeStart = Time.time;
                    timeTaken = true;
                }
                doorMoving = true;
                if (!doorOpened)
                {

                    if (!openingAudio.isPlaying && !Consts.gamePaused)
                    {
                        openingAudio.Play();
                    }
                    openDoor();

                }
                else
                {
                    if (!closingAudio.isPlaying && !Consts.gamePaused)
                    { closingAudio.PlayDelayed(0.6f); }
                    closeDoor();

                }
            }
        }
    }

    void openDoor()
    {
        Vector3 rotPoint = new Vector3(door0RotPoint.transform.position.x, door0RotPoint.transform.position.y, door0RotPoint.transform.position.z);
        door0door.transform.RotateAround(rotPoint, door0door.transform.forward, doorOpenSpeed * Time.deltaTime);


        // Opening uses five times timeStop: 30 degrees per second for 3.65 s is about 110 degrees,
        // which matches minOpen.
        if ((Time.time - timeStart) > (timeStop * 5))
        {
            // Restoring the saved position also undoes the 0.02 z shift that closeDoor applies.
            door0door.transform.position = doorOrigPos;
            door0door.transform.localEulerAngles = new Vector3(door0door.transform.localEulerAngles.x, minOpen, door0door.transform.localEulerAngles.z);
            doorOpened = true;
            doorMoving = false;
            timeTaken = false;
        }
    }

    void closeDoor()
    {
        Vector3 rotPoint = new Vector3(door0RotPoint.transform.position.x, door0RotPoint.transform.position.y, door0RotPoint.transform.position.z);
        // 150 degrees per second for 0.73 s is about 110 degrees, the same swing as the opening.
        door0door.transform.RotateAround(rotPoint, door0door.transform.forward, -doorCloseSpeed * Time.deltaTime);

        if ((Time.time - timeStart) > timeStop)
        {
            door0door.transform.position = new Vector3(door0door.transform.position.x, door0door.transform.position.y, door0door.transform.position.z + 0.02f);
            door0door.transform.localEulerAngles = new Vector3(door0door.transform.localEulerAngles.x, 0f, door0door.transform.localEulerAngles.z);
            doorOpened = false;
            doorMoving = false;
            timeTaken = false;
        }

    }

}
