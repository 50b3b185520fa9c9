/*
 * Toggles a bedside drawer with sound, but clicks count only after Consts.stopSpiders has been
 * set. Each click starts a 0.5 second slide at 0.6 units per second, opening first and closing on
 * the next click, and the diary is translated along world x to follow. On the opening path, once
 * the shared effect count has reached its maximum and no object holds the diary, this object takes
 * the diary: the diary is shown, the collider is disabled and the tag is cleared. Closing snaps
 * the drawer back and untags the object.
 */
using UnityEngine;

public class BedsideSpidersScript : MonoBehaviour
{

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
        // The stopSpiders gate applies only to starting; once drawerMoving is true, the animation
        // finishes regardless of that flag or further clicks.
        if ((PlayerController.clickedObject != null && PlayerController.clickedObject.name == gameObject.name &&
            Consts.stopSpiders && !drawerMoving) || drawerMoving)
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
                    // Records this object as the diary's location in Consts; bigFinalSetUp keeps
                    // it from happening twice.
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
        // The diary is moved rather than parented, so it needs its own translation each frame at
        // drawerSpeed; closeDrawer applies the opposite one.
        diary.transform.Translate(Vector3.right * drawerSpeed * Time.deltaTime, Space.World);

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
        diary.transform.Translate(-Vector3.right * drawerSpeed * Time.deltaTime, Space.World);

        // After 0.5 s (about 0.3 units of travel, depending on frame timing), the sound stops and
        // the state flags are reset so the next click starts the opposite move.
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
