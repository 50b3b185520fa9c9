/*
 * Toggles a bedside drawer each time it is clicked. A click starts a 0.5 second slide at 0.6 units
 * per second, with sound, opening first and closing on the next click; the diary is moved
 * alongside in world space. While opening, once the shared effect count has reached its maximum
 * and no object holds the diary, this object becomes the diary's place: the diary is shown, the
 * collider is disabled and the tag is cleared. Closing snaps the drawer back to its start position
 * and untags the object.
 */
using UnityEngine;

public class Bedside1Script : MonoBehaviour {

    private Vector3 drawerOrigPos;
    public GameObject drawer;
    public GameObject diary;
    public AudioSource openingAudio;

    private bool drawerMoving = false;
    private bool drawerOpened = false;
    private float drawerSpeed = 0.6f;
    private float timeStart;
    private bool timeTaken = false;
    private float timeStop = 0.5f;
    private bool bigFinalSetUp = false;

    // Use this for initialization
    void Start()
    {
        diary.gameObject.SetActive(false);

        drawerOrigPos = drawer.gameObject.transform.position;
    }


    // Update is called once per frame
    void Update()
    {
        // drawerMoving carries the animation across frames once it starts, so one click runs the
        // full 0.5 s, and a click during the motion changes nothing.
        if ((PlayerController.clickedObject != null && PlayerController.clickedObject.name == gameObject.name && !drawerMoving) || drawerMoving)
        {
            // Initialize timeStart
            if (!timeTaken)
            {
                timeStart = Time.time;
                timeTaken = true;
            }

            drawerMoving = true;
            if (!drawerOpened)
            {
                if (!openingAudio.isPlaying && !Consts.gamePaused)
                {
                    openingAudio.Play();
                }
                openDrawer();

                // Handle diary positioning
                if (Consts.diaryChildOfObject == null &&
                    Consts.numActivatedEffectsForFinal >= Consts.numActivatedEffectsForFinalMax && !bigFinalSetUp)
                {
                    diary.gameObject.SetActive(true);
                    // Published in Consts so other scripts can find the diary's holder;
                    // bigFinalSetUp stops this block from running a second time.
                    Consts.setDiaryHereObject = gameObject;
                    Consts.setDiaryHereObject.GetComponent<Collider>().enabled = false;
                    Consts.setDiaryHereObject.gameObject.tag = Consts.untagged; // Untag to prevent further use
                    Consts.diaryChildOfObject = diary;
                    bigFinalSetUp = true;
                }
            }
            else
            {
                if (!openingAudio.isPlaying && !Consts.gamePaused)
                {
                    openingAudio.Play();
                }
                closeDrawer();
            }
        }
    }

    private void openDrawer()
    {
        drawer.transform.Translate(-Vector3.right * drawerSpeed * Time.deltaTime, Space.Self);
        diary.transform.Translate(-Vector3.forward * drawerSpeed * Time.deltaTime, Space.World);

        // With 0.6 units/s for 0.5 s, the drawer travels about 0.3 units, varying with frame
        // timing. timeTaken is reset so the next click gets a fresh start time.
        if (Time.time - timeStart > timeStop)
        {
            if (openingAudio.isPlaying && !Consts.gamePaused)
            {
                openingAudio.Stop();
            }

            drawerOpened = true;
            drawerMoving = false;
            timeTaken = false;
        }
    }

    private void closeDrawer()
    {
        drawer.transform.Translate(Vector3.right * drawerSpeed * Time.deltaTime, Space.Self);
        diary.transform.Translate(Vector3.forward * drawerSpeed * Time.deltaTime, Space.World);

        // On timeout the drawer is snapped to drawerOrigPos, which removes drift left by
        // frame-dependent travel; the diary gets no such reset.
        if (Time.time - timeStart > timeStop)
        {
            if (openingAudio.isPlaying && !Consts.gamePaused)
            {
                openingAudio.Stop();
            }
            // Put back the drawer to its start position
            drawer.transform.position = drawerOrigPos;
            drawerOpened = false;
            drawerMoving = false;
            timeTaken = false;
            gameObject.tag = Consts.untagged;
        }
    }
}
