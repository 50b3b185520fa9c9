/*
 * Opens and closes a two-door box with sound, once the shower plane has been entered. A click
 * rotates both doors in opposite directions around their pivot objects at 120 degrees per second
 * for 1.1 seconds, and the next click rotates them back. Until the first close or the diary setup,
 * Update re-applies box0Tag every frame. Closing resets both doors' positions and x angles to
 * fixed values and untags the box. While opening, it can also take the diary, following the shared
 * Consts counters.
 */
using UnityEngine;

public class Box1Script : MonoBehaviour
{

    public GameObject boxDoorR;
    public GameObject boxDoorL;
    public GameObject boxRotPointR;
    public GameObject boxRotPointL;
    public GameObject diary;
    public AudioSource openingAudio;
    public AudioSource closingAudio;

    private bool boxDoorMoving = false;
    private bool boxDoorOpened = false;
    private float boxOpenSpeed = 120.0f;
    private float timeStart;
    private bool timeTaken = false;
    private float timeStop = 1.1f;
    private bool boxOk = false;
    private float minOpenR = 281.0f;
    private float minOpenL = 285.0f;
    private Vector3 doorROrigPos;
    private Vector3 doorLOrigPos;
    private bool bigFinalSetUp = false;

    // Use this for initialization
    void Start()
    {
        diary.gameObject.SetActive(false);
        // The box starts untagged and gets box0Tag from Update only after the shower plane is
        // entered.
        gameObject.tag = Consts.untagged;

        doorROrigPos = boxDoorR.transform.position;
        doorLOrigPos = boxDoorL.transform.position;
    }


    // Update is called once per frame
    void Update()
    {
        if (Consts.effectPlaneAllisonInShowerEntered && !boxOk && !bigFinalSetUp)
        {
            // boxOk and bigFinalSetUp stop the tag from being put back after the close or the
            // diary has untagged it.
            gameObject.tag = Consts.box0Tag;
        }

        // Clicks are accepted only after the shower plane flag is set; once boxDoorMoving is true,
        // the animation continues with no further clicks.
        if ((PlayerController.clickedObject != null && PlayerController.clickedObject.name == gameObject.name &&
            Consts.effectPlaneAllisonInShowerEntered && !boxDoorMoving) || boxDoorMoving)
        {
            // Initialize timeStart
            if (!timeTaken)
            {
                timeStart = Time.time;
                timeTaken = true;
            }

            boxDoorMoving = true;
            if (!boxDoorOpened)
            {
                if (!openingAudio.isPlaying && !Consts.gamePaused)
                {
                    openingAudio.Play();
                }
                openBox();

                // Handle diary positioning
                if (Consts.diaryChildOfObject == null &&
                    Consts.numActivatedEffectsForFinal >= Consts.numActivatedEffectsForFinalMax && !bigFinalSetUp)
                {
                    diary.gameObject.SetActive(true);
                    // The diary is handed over only when no object holds it and the effect counter
                    // has reached its maximum. Setting bigFinalSetUp also stops Update from
                    // tagging the box again.
                    Consts.setDiaryHereObject = gameObject;
                    Consts.setDiaryHereObject.GetComponent<Collider>().enabled = false;
                    Consts.setDiaryHereObject.gameObject.tag = Consts.untagged; // Untag to prevent further use
                    Consts.diaryChildOfObject = diary;
                    bigFinalSetUp = true;
                }
            }
            else
            {
                if (!closingAudio.isPlaying && !Consts.gamePaused)
                {
                    closingAudio.Play();
                }
                closeBox();
            }
        }
    }

    private void openBox()
    {
        // RotateAround turns each door about its own right axis through its pivot point, R by a
        // negative angle and L by a positive one, so the two doors swing in opposite directions.
        Vector3 pointR = new Vector3(boxRotPointR.transform.position.x,
        boxRotPointR.transform.position.y,
        boxRotPointR.transform.position.z);
        Vector3 pointL = new Vector3(boxRotPointL.transform.position.x,
        boxRotPointL.transform.position.y,
        boxRotPointL.transform.position.z);
        boxDoorR.transform.RotateAround(pointR, boxDoorR.transform.right, -boxOpenSpeed * Time.deltaTime);
        boxDoorL.transform.RotateAround(pointL, boxDoorL.transform.right, +boxOpenSpeed * Time.deltaTime);

        // At 120 deg/s for 1.1 s, each door turns about 132 degrees, depending on frame timing.
        if (Time.time - timeStart > timeStop)
        {
            if (openingAudio.isPlaying && !Consts.gamePaused)
            {
                openingAudio.Stop();
            }

            boxDoorOpened = true;
            boxDoorMoving = false;
            timeTaken = false;
        }
    }

    private void closeBox()
    {
        Vector3 pointR = new Vector3(boxRotPointR.transform.position.x,
            boxRotPointR.transform.position.y,
            boxRotPointR.transform.position.z);
        Vector3 pointL = new Vector3(boxRotPointL.transform.position.x,
        boxRotPointL.transform.position.y,
        boxRotPointL.transform.position.z);
        boxDoorR.transform.RotateAround(pointR, boxDoorR.transform.right, +boxOpenSpeed * Time.deltaTime);
        boxDoorL.transform.RotateAround(pointL, boxDoorL.transform.right, -boxOpenSpeed * Time.deltaTime);

        if (Time.time - timeStart > timeStop)
        {
            // Put back to origin position
            boxDoorR.transform.position = doorROrigPos;
            boxDoorL.transform.position = doorLOrigPos;
            // The fixed x angles 281 and 285 replace whatever angle the frame-dependent rotation
            // left, while y and z are kept.
            boxDoorR.transform.localEulerAngles = new Vector3(minOpenR,
                boxDoorR.transform.localEulerAngles.y,
                boxDoorR.transform.localEulerAngles.z);
            boxDoorL.transform.localEulerAngles = new Vector3(minOpenL,
                boxDoorL.transform.localEulerAngles.y,
                boxDoorL.transform.localEulerAngles.z);

            if (closingAudio.isPlaying && !Consts.gamePaused)
            {
                closingAudio.Stop();
            }

            boxDoorOpened = false;
            boxDoorMoving = false;
            timeTaken = false;
            gameObject.tag = Consts.untagged;
            // boxOk stops Update from restoring box0Tag, so the box stays untagged after its first
            // close.
            boxOk = true;
        }
    }
}
