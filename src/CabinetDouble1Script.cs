/*
 * Swings the two upper cabinet doors open or shut around their pivot objects each time this
 * cabinet is clicked, and on the first opening may place the diary here for the finale. Update
 * records a start time on the click and calls openCabinet or closeCabinet on every frame while
 * cabDoorUpMoving is set. Each of those ends the move after timeStop seconds by clearing the
 * flags. The diary check reads and writes the same Consts fields that the other cabinet script
 * tests.
 */
using UnityEngine;

public class CabinetDouble1Script : MonoBehaviour
{

    public GameObject cabinetDoorUpR;

    public GameObject cabinetDoorUpL;

    public GameObject cabinetRotPointR;

    public GameObject cabinetRotPointL;

    public GameObject diary;

    public AudioSource openingAudio;
    public AudioSource closingAudio;

    float cabOpenSpeed = 90f;
    float timeStart;
    float timeStop = 1.1f;

    bool timeTaken = false;
    bool cabDoorUpMoving = false;
    bool cabDoorUpOpened = false;
    float minOpen = 0f;
    bool setUpDiary = true;

    Vector3 doorROrigPos;
    Vector3 doorLOrigPos;

    bool bigFinalSetUp;

    // Use this for initialization
    void Start()
    {
        diary.gameObject.SetActive(false);
        doorROrigPos = cabinetDoorUpR.transform.position;
        doorLOrigPos = cabinetDoorUpL.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // By precedence this reads (click on this cabinet while idle) || already moving, so one
        // click keeps the move going on later frames until it finishes.
        if (PlayerController.clickedObject != null && PlayerController.clickedObject.name == this.gameObject.name && !cabDoorUpMoving || cabDoorUpMoving)
        {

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


                // setUpDiary is cleared just below, so this check runs only on the first frame of
                // the first opening. If the finale count has not been reached by then, this
                // cabinet never gets the diary.
                if (setUpDiary && Consts.diaryChildOfObject == null && Consts.numActivatedEffectsForFinal >= Consts.numActivatedEffectsForFinalMax && !bigFinalSetUp)
                {
                    diary.gameObject.SetActive(true);
                    // Setting diaryChildOfObject here also makes the null check in the other
                    // cabinet script fail, so the diary is placed in one cabinet only.
                    Consts.setDiaryHereObject = this.gameObject;
                    Consts.setDiaryHereObject.GetComponent<Collider>().enabled = false;
                    Consts.setDiaryHereObject.gameObject.tag = Consts.untagged;
                    Consts.diaryChildOfObject = diary;
                    bigFinalSetUp = true;
                }

                setUpDiary = false;
            }
            else
            {
                if (!closingAudio.isPlaying && !Consts.gamePaused)
                { closingAudio.Play(); }
                    closeCabinet();
            }
        }
    }

    void openCabinet()
    {
        Vector3 rotPointR = new Vector3(cabinetRotPointR.transform.position.x, cabinetRotPointR.transform.position.y, cabinetRotPointR.transform.position.z);
        Vector3 rotPointL = new Vector3(cabinetRotPointL.transform.position.x, cabinetRotPointL.transform.position.y, cabinetRotPointL.transform.position.z);
        // The doors turn in opposite directions at 90 degrees per second; over timeStop of 1.1 s
        // that is about 99 degrees each, depending on frame timing.
        cabinetDoorUpR.transform.RotateAround(rotPointR, cabinetDoorUpR.transform.forward, -cabOpenSpeed * Time.deltaTime);
        cabinetDoorUpL.transform.RotateAround(rotPointL, cabinetDoorUpL.transform.forward, cabOpenSpeed * Time.deltaTime);

        if ((Time.time - timeStart) > timeStop)
        {
            if (openingAudio.isPlaying && !Consts.gamePaused)
            {
                openingAudio.Stop();
            }
            cabDoorUpOpened = true;
            cabDoorUpMoving = false;
            // Clearing timeTaken lets the next click record a new start time for the close.
            timeTaken = false;
        }
    }

    void closeCabinet()
    {
        Vector3 rotPointR = new Vector3(cabinetRotPointR.transform.position.x, cabinetRotPointR.transform.position.y, cabinetRotPointR.transform.position.z);
        Vector3 rotPointL = new Vector3(cabinetRotPointL.transform.position.x, cabinetRotPointL.transform.position.y, cabinetRotPointL.transform.position.z);
        cabinetDoorUpR.transform.RotateAround(rotPointR, cabinetDoorUpR.transform.forward, cabOpenSpeed * Time.deltaTime);
        cabinetDoorUpL.transform.RotateAround(rotPointL, cabinetDoorUpL.transform.forward, -cabOpenSpeed * Time.deltaTime);


        if ((Time.time - timeStart) > timeStop)
        {
            // Frame-sized rotation steps do not land exactly, so the doors are snapped back to the
            // positions saved in Start, with their local y angle set to minOpen.
            cabinetDoorUpR.transform.position = doorROrigPos;
            cabinetDoorUpL.transform.position = doorLOrigPos;
            cabinetDoorUpR.transform.localEulerAngles = new Vector3(cabinetDoorUpR.transform.localEulerAngles.x, minOpen, cabinetDoorUpR.transform.localEulerAngles.z);
            cabinetDoorUpL.transform.localEulerAngles = new Vector3(cabinetDoorUpL.transform.localEulerAngles.x, minOpen, cabinetDoorUpL.transform.localEulerAngles.z);
            cabDoorUpOpened = false;
            cabDoorUpMoving = false;
            timeTaken = false;
            this.gameObject.tag = Consts.untagged;
        }

    }




}
