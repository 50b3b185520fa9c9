/*
 * Swings a door open about a pivot once Consts.effectLoadLevel2 and
 * Consts.effectPlaneLoadLevel2Entered are both set, playing a sound while it opens, and swings it
 * back after effectLoadLevel2 clears. door0Moving keeps the motion running across frames, and
 * door0Opened picks the direction.
 */
using UnityEngine;

public class Door1Script : MonoBehaviour
{
    public GameObject door0door;
    public GameObject door0RotPoint;
    public AudioSource doorOpeningAudio;
    private float door0OpenSpeed = 12f;
    private float maxOpen = 240f;
    private float minOpen;
    private bool door0Moving;
    private bool door0Opened;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if ((Consts.effectLoadLevel2 && Consts.effectPlaneLoadLevel2Entered) || door0Moving)
        {
            // Set here so the door keeps turning after the trigger flags clear; only openDoor and
            // closeDoor reset it.
            door0Moving = true;
            if (!door0Opened)
            {
                if (!doorOpeningAudio.isPlaying)
                {
                    doorOpeningAudio.Play();
                }
                openDoor();
            }
            else
            {
                // While effectLoadLevel2 stays true, closeDoor does nothing, so the open door
                // waits with door0Moving still set.
                closeDoor();
            }
        }
    }

    void openDoor()
    {
        Vector3 rotPoint = new Vector3(door0RotPoint.transform.position.x, door0RotPoint.transform.position.y, door0RotPoint.transform.position.z);
        door0door.transform.RotateAround(rotPoint, door0door.transform.forward, -door0OpenSpeed * Time.deltaTime);
        // Starting at 0, the first negative step wraps the angle to about 359; at 12 degrees per
        // second it falls below 240 after a 120-degree turn, roughly ten seconds.
        if (door0door.transform.localEulerAngles.y < maxOpen)
        {
            door0Opened = true;
            door0Moving = false;
        }
    }

    void closeDoor()
    {
        if (!Consts.effectLoadLevel2)
        {
            Vector3 rotPoint = new Vector3(door0RotPoint.transform.position.x, door0RotPoint.transform.position.y, door0RotPoint.transform.position.z);
            door0door.transform.RotateAround(rotPoint, door0door.transform.forward, door0OpenSpeed * Time.deltaTime);
            // Closed once the angle has wrapped past 0 into 0..120 (360 - maxOpen, the turn made
            // while opening); the angle it starts from, just under maxOpen, lies outside that span.
            if (door0door.transform.localEulerAngles.y >= minOpen && door0door.transform.localEulerAngles.y < 360f - maxOpen)
            {
                door0Opened = false;
                door0Moving = false;
            }
        }
    }
}
