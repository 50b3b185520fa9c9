/*
 * Opens a door once when this object is clicked, then slams it shut after the broken-window effect
 * fires; after that the script does nothing more. Both moves rotate the door around a pivot object
 * for a fixed time and share timeStart and timeTaken. openDoor clears timeTaken when it finishes,
 * so the close records its own start.
 */
using UnityEngine;

public class Door2Script : MonoBehaviour
{

    public GameObject door2door;

    public GameObject door2RotPoint;

    public AudioSource openingAudio;
    public AudioSource closingAudio;

    float door2OpenSpeed = 30f;
    float timeStart;
    float timeStop = 5f;
    float minOpen = 0f;

    bool timeTaken = false;
    bool door2Moving = false;
    bool door2Opened = false;
    bool doorActive = true;


    Vector3 doorOrigPos;

    // Use this for initialization
    void Start()
    {
        doorOrigPos = door2door.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (doorActive)
        {
            // Precedence makes this (click on this object while idle) || still moving. Once
            // door2Opened is set the opening branch is skipped, so further clicks have no effect.
            if (PlayerController.clickedObject != null && PlayerController.clickedObject.name == this.gameObject.name && !door2Moving || door2Moving)
            {

                if (!timeTaken)
                {
                    timeStart = Time.time;
                    timeTaken = true;
                }
                door2Moving = true;
                if (!door2Opened)
                {

                    if (!openingAudio.isPlaying && !Consts.gamePaused)
                    {
                        openingAudio.Play();
                    }
                    openDoor();

                }

            }
            // This requires door2Opened, so the slam waits until the opening has fully finished.
            if (Consts.effectWindowBroken && Consts.effectPlaneWindowBrokenEntered && door2Opened)
            {
                if (!timeTaken)
                {
                    timeStart = Time.time;
                    timeTaken = true;
                }
                if (!closingAudio.isPlaying && !Consts.gamePaused)
                {
                    closingAudio.PlayDelayed(0.5f);
                }

                closeDoor();
            }
        }
    }

    void openDoor()
    {
        Vector3 rotPoint = new Vector3(door2RotPoint.transform.position.x, door2RotPoint.transform.position.y, door2RotPoint.transform.position.z);
        // At 30 degrees per second over timeStop of 5 s the door turns about 150 degrees.
        door2door.transform.RotateAround(rotPoint, door2door.transform.forward, -door2OpenSpeed * Time.deltaTime);

        if ((Time.time - timeStart) > timeStop)
        {
            if (openingAudio.isPlaying && !Consts.gamePaused)
            {
                openingAudio.Stop();
            }
            door2Opened = true;
            door2Moving = false;
            timeTaken = false;
            door2door.gameObject.tag = Consts.untagged;

        }
    }


    void closeDoor()
    {
        Vector3 rotPoint = new Vector3(door2RotPoint.transform.position.x, door2RotPoint.transform.position.y, door2RotPoint.transform.position.z);
        // Closing runs seven times faster for a seventh of the time: 210 degrees per second for
        // about 0.71 s, again about 150 degrees, so the door ends near its start before the snap
        // below.
        door2door.transform.RotateAround(rotPoint, door2door.transform.forward, door2OpenSpeed * 7 * Time.deltaTime);

        if ((Time.time - timeStart) > timeStop/7)
        {
            door2door.transform.position = doorOrigPos;
            door2door.transform.localEulerAngles = new Vector3(door2door.transform.localEulerAngles.x, minOpen, door2door.transform.localEulerAngles.z);
            door2Opened = false;
            door2Moving = false;
            timeTaken = false;
            // With doorActive false, Update skips everything from now on, so the door cannot be
            // opened again.
            doorActive = false;
        }



    }

}
