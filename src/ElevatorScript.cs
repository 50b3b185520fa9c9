/*
 * Drives an elevator with a ground-floor call panel, an inner button that carries the car and the
 * player up to the third floor, and sliding doors that wait, sense the player and close by
 * themselves. Update chooses the action from the clicked tag and from the flags doorsOpened,
 * doorsMoving, goingUpAction, goUpToThird and ArrivedUp. openLiftDoors and closeLiftDoors move the
 * car's inner doors together with the floor doors passed in. doorsMoving stays set while the doors
 * are open, so closeLiftDoors runs every frame and its timer decides when closing starts.
 */
using UnityEngine;
using System.Collections;

public class ElevatorScript : MonoBehaviour {

    public GameObject liftDoorR;
    public GameObject liftDoorL;

    public GameObject liftDoor_1R;
    public GameObject liftDoor_1L;

    public GameObject liftDoor3R;
    public GameObject liftDoor3L;

    public AudioSource liftDoorsAudio;

    public AudioSource liftGoingUpAudio;

    public Light elevetatorLight;

    float origPosRightX;
    float origPosLeftX;
    float extdoorRightOrigPosX;
    float extdoorLeftOrigPosX;

    float openSpeed = 0.3f;
    float upSpeed = 1f;
    float ThirdFloorElevHeight = 10.6f;
    float openMaxOffset = 0.8f;
    float photocellOffset = 0.4f;

    bool goUpToThird;
    bool goingUpAction;
    bool ArrivedUp;
    bool doorsOpened;
    bool doorsMoving;

    float openedTime;

    float closeDoorsTime = 4f;

    bool allisonLiftEffectActivated;
    // Use this for initialization
    void Start()
    {
        origPosRightX = liftDoorR.transform.position.x;
        origPosLeftX = liftDoorL.transform.position.x;
        extdoorRightOrigPosX = liftDoor_1R.transform.position.x;
        extdoorLeftOrigPosX = liftDoor_1L.transform.position.x;
    }

    // Update is called once per frame
    void Update()
    {
        // By precedence, the light is on while the doors move, or while the player stands past z 1
        // and x 6 with the doors shut and player movement allowed.
        if (doorsMoving || PlayerController.player.transform.position.z > 1 && PlayerController.player.transform.position.x > 6 && !doorsOpened && Consts.canMovePlayer)
        {
            elevetatorLight.gameObject.SetActive(true);
        }
        else
        {
            elevetatorLight.gameObject.SetActive(false);
        }

        if (Consts.canMoveLiftDoors)
        {
            // Reads as (panel click with doors shut and idle) || (doors moving and not bound for
            // the third floor), so one click keeps the ground doors cycling until they are shut
            // again.
            if (PlayerController.clickedObject != null && PlayerController.clickedObject.tag == Consts.elevPanel_1Tag && !doorsOpened && !doorsMoving || doorsMoving && !goUpToThird)  //  LOGIC PANEL
            {
                doorsMoving = true;
                if (!doorsOpened)
                {
                    openLiftDoors(liftDoor_1R, liftDoor_1L);

                }
                else
                {
                    closeLiftDoors(liftDoor_1R, liftDoor_1L);
                }
            }

            if ((PlayerController.clickedObject != null && ((PlayerController.clickedObject).tag == (Consts.elevInternTag)) && !doorsOpened && !doorsMoving && !goingUpAction && Consts.canMovePlayer) || goingUpAction || (doorsMoving && goUpToThird))
            {
                if (!ArrivedUp) // GO UP
                {
                    goingUpAction = true;
                    goUpToThird = true;
                    if (!doorsMoving)
                    {
                        if (!liftGoingUpAudio.isPlaying && !Consts.gamePaused)
                        {
                            liftGoingUpAudio.Play();
                            // Each time the ride sound starts, clicks are blocked for 15 seconds.
                            StartCoroutine(waitForClickSeconds(15));
                        }
                        // The car and the player move up by the same world-space step, so the
                        // player rides along. At 1 unit per second, a car starting at y 0 would
                        // take about 10.6 s to reach the third floor.
                        transform.Translate(upSpeed * Vector3.up * Time.deltaTime, Space.World);
                        PlayerController.player.transform.Translate(upSpeed * Vector3.up * Time.deltaTime, Space.World);
                        


                        if (this.transform.position.y >= ThirdFloorElevHeight)
                        {
                            // On arrival, doorsMoving makes the following frames open the
                            // third-floor doors through the ArrivedUp branch.
                            doorsMoving = true;
                            ArrivedUp = true;
                        }

                    }
                    else
                    {
                        doorsMoving = true;
                        if (!doorsOpened)
                        {
                            openLiftDoors(liftDoor3R, liftDoor3L);

                        }
                        else
                        {
                            closeLiftDoors(liftDoor3R, liftDoor3L);
                        }
                    }
                }
                else // OPEN DOORS
                {
                    doorsMoving = true;
                    if (!doorsOpened)
                    {
                        openLiftDoors(liftDoor3R, liftDoor3L);

                    }
                    else
                    {
                        closeLiftDoors(liftDoor3R, liftDoor3L);
                    }
                }
            }



        }
    }

    void openLiftDoors(GameObject doorR, GameObject doorL)
    {
        if (!liftDoorsAudio.isPlaying && !Consts.gamePaused)
        {
            liftDoorsAudio.Play();
        }
        liftDoorR.transform.Translate(openSpeed * Vector3.right * Time.deltaTime, Space.World);
        liftDoorL.transform.Translate(openSpeed * -Vector3.right * Time.deltaTime, Space.World);
        doorR.transform.Translate(openSpeed * Vector3.right * Time.deltaTime, Space.World);
        doorL.transform.Translate(openSpeed * -Vector3.right * Time.deltaTime, Space.World);
        // The right door's x is compared with the inner right door's starting x plus 0.8. At 0.3
        // units per second the doors open in about 2.7 s.
        if (doorR.transform.position.x >= origPosRightX + openMaxOffset)
        {
            doorsOpened = true;
            // openedTime starts the wait that closeLiftDoors measures against closeDoorsTime.
            openedTime = Time.time;
            if (liftDoorsAudio.isPlaying && !Consts.gamePaused)
            {
                liftDoorsAudio.Stop();
            }
        }
    }

    void closeLiftDoors(GameObject doorR, GameObject doorL)
    {
        // For the first 4 s after opening, the doors only wait.
        if ((Time.time - openedTime) < closeDoorsTime)
        {
 
            if (Consts.effectAllisonMovesTowardsLift && Consts.effectPlaneAllisonMovesTowardsLiftEntered && !allisonLiftEffectActivated)
            {
                // openedTime is reset on every frame while the Allison effect is armed but not yet
                // triggered, which keeps the doors open until the camera looks at the first floor
                // or at Allison.
                openedTime = Time.time;
                if (CameraController.observedObject != null)
                    if ((CameraController.observedObject).tag == Consts.floor_1Tag || (CameraController.observedObject).tag == Consts.allisonTag)
                    {
                        allisonLiftEffectActivated = true;
                        Consts.allisonMovesTowardsLift = true;

                    }
            }
          

        }
        else
        if (PlayerController.player.transform.position.z < (doorR.transform.position.z + (3 * photocellOffset)) && PlayerController.player.transform.position.z > (doorR.transform.position.z - photocellOffset) && (!Consts.allisonMovesTowardsLift || ArrivedUp))
        {
            // The photocell band runs from doorR's z minus 0.4 to plus 1.2. Clearing doorsOpened
            // sends the next frame back through openLiftDoors, which finds the door already past
            // its limit, marks it open again and restarts the 4-second wait.
            if (liftDoorsAudio.isPlaying && !Consts.gamePaused)
            {
                liftDoorsAudio.Stop();
            }
            openedTime = Time.time;
            doorsOpened = false;
        }
        else
        {
            if (!liftDoorsAudio.isPlaying && !Consts.gamePaused)
            {
                liftDoorsAudio.Play();
            }
            liftDoorR.transform.Translate(openSpeed * -Vector3.right * Time.deltaTime, Space.World);
            liftDoorL.transform.Translate(openSpeed * Vector3.right * Time.deltaTime, Space.World);
            doorR.transform.Translate(openSpeed * -Vector3.right * Time.deltaTime, Space.World);
            doorL.transform.Translate(openSpeed * Vector3.right * Time.deltaTime, Space.World);
            // Only the inner right door is tested. Once it reaches its start, all four doors are
            // snapped to their saved x so the frame steps leave no gap.
            if (liftDoorR.transform.position.x <= origPosRightX)
            {
                liftDoorR.transform.position = new Vector3(origPosRightX, liftDoorR.transform.position.y, liftDoorR.transform.position.z);
                liftDoorL.transform.position = new Vector3(origPosLeftX, liftDoorL.transform.position.y, liftDoorL.transform.position.z);
                doorR.transform.position = new Vector3(extdoorRightOrigPosX, doorR.transform.position.y, doorR.transform.position.z);
                doorL.transform.position = new Vector3(extdoorLeftOrigPosX, doorL.transform.position.y, doorL.transform.position.z);
                doorsMoving = false;
                doorsOpened = false;
                if (liftDoorsAudio.isPlaying && !Consts.gamePaused)
                {
                    liftDoorsAudio.Stop();
                }
                openedTime = Time.time;
                if (goUpToThird)
                {
                    // Clearing goingUpAction after the third-floor doors shut lets the inner
                    // button be clicked again.
                    goingUpAction = false;
                }

            }
        }
    }
    IEnumerator waitForClickSeconds(float sec)
    {
        // Several of these coroutines can overlap, and whichever finishes first sets
        // allowClickAction back to true.
        Consts.allowClickAction = false;
        yield return new WaitForSeconds(sec);
        Consts.allowClickAction = true;
    }

}
