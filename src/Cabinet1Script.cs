/*
 * Swings a cabinet's upper door open or closed with sound on each click. The door rotates about a
 * pivot object's position, around its own forward axis, at 90 degrees per second for 1.1 seconds.
 * Only on the first opening can the cabinet take the diary: if no object holds it and the shared
 * effect count has reached its maximum, the diary is shown, a collider cube is hidden and this
 * object is untagged. Closing snaps the door to its stored position and a fixed y angle, and
 * untags the object.
 */
using UnityEngine;

public class Cabinet1Script : MonoBehaviour {

    public GameObject cabinetDoorUp;
    public GameObject cabinetRotPoint;
    public GameObject colliderCube;
    public GameObject diary;
    public AudioSource openingAudio;
    public AudioSource closingAudio;

    private bool cabDoorUpMoving = false;
    private bool cabDoorUpOpened = false;
    private float cabOpenSpeed = 90.0f;
    private float timeStart;
    private bool timeTaken = false;
    private float timeStop = 1.1f;
    private float minOpen;
    private Vector3 doorROrigPos;
    private bool setUpDiary = true;
    private bool bigFinalSetUp = false;

    // Use this for initialization
    void Start () {
        diary.gameObject.SetActive(false);
        
        doorROrigPos = cabinetDoorUp.transform.position;
    }
	
	// Update is called once per frame
	void Update () {
        if ((PlayerController.clickedObject != null &&
            PlayerController.clickedObject.name == gameObject.name && !cabDoorUpMoving) 
            || cabDoorUpMoving)
        {
            // Initialize timeStart
            if (!timeTaken)
            {
                timeStart = Time.time;
                timeTaken = true;
            }

            cabDoorUpMoving = true;
            if (!cabDoorUpOpened)
            {   
                if (!openingAudio.isPlaying && !Consts.gamePaused)
                {
                    openingAudio.Play();
                }
                openCabinet();

                // Handle diary positioning
                if (setUpDiary && Consts.diaryChildOfObject == null &&
                    Consts.numActivatedEffectsForFinal >= Consts.numActivatedEffectsForFinalMax && !bigFinalSetUp)
                {
                    diary.gameObject.SetActive(true);
                    colliderCube.gameObject.SetActive(false);
                    Consts.setDiaryHereObject = gameObject;
                    Consts.setDiaryHereObject.GetComponent<Collider>().enabled = false;
                    Consts.setDiaryHereObject.gameObject.tag = Consts.untagged; // Untag to prevent further use
                    Consts.diaryChildOfObject = diary;
                    bigFinalSetUp = true;
                }
                // setUpDiary is cleared on the very first frame of the first opening, so the diary
                // check runs on that one frame only; later openings skip it even if the counter
                // reaches its maximum later.
                setUpDiary = false; 
            }
            else
            {
                if (!closingAudio.isPlaying && !Consts.gamePaused)
                {
                    closingAudio.Play();
                }
                closeCabinet();
            }
        }
	}

    private void openCabinet()
    {
        Vector3 pointR = new Vector3(cabinetRotPoint.transform.position.x, 
            cabinetRotPoint.transform.position.y,
            cabinetRotPoint.transform.position.z);
        // Opening uses a negative angle and closeCabinet a positive one, so equal durations bring
        // the door roughly back before the final snap.
        cabinetDoorUp.transform.RotateAround(pointR, cabinetDoorUp.transform.forward, -cabOpenSpeed * Time.deltaTime);

        // At 90 deg/s for 1.1 s, the door turns about 99 degrees, depending on frame timing;
        // timeTaken is reset so the next click restarts the timer.
        if (Time.time - timeStart > timeStop)
        {
            if (openingAudio.isPlaying && !Consts.gamePaused)
            {
                openingAudio.Stop();
            }

            cabDoorUpOpened = true;
            cabDoorUpMoving = false;
            timeTaken = false;
        }
    }

    private void closeCabinet()
    {
        Vector3 pointR = new Vector3(cabinetRotPoint.transform.position.x,
            cabinetRotPoint.transform.position.y,
            cabinetRotPoint.transform.position.z);
        cabinetDoorUp.transform.RotateAround(pointR, cabinetDoorUp.transform.forward, cabOpenSpeed * Time.deltaTime);

        if (Time.time - timeStart > timeStop)
        {
            // Snapping the position and y angle removes drift from the frame-dependent rotation.
            cabinetDoorUp.transform.position = doorROrigPos;
            cabinetDoorUp.transform.localEulerAngles = new Vector3(cabinetDoorUp.transform.localEulerAngles.x,
                    minOpen,
                    cabinetDoorUp.transform.localEulerAngles.z);

            cabDoorUpOpened = false;
            cabDoorUpMoving = false;
            timeTaken = false;
            gameObject.tag = Consts.untagged;
        }
    }
}
