/*
 * Makes the lower cabinet door fall nine seconds after the knocking effect plane is observed, by
 * turning the door into a physics body, and at that moment may place the diary in this cabinet for
 * the finale. The diary placement uses shared Consts fields. Both cabinet scripts check
 * diaryChildOfObject for null, so whichever sets it first gets the diary.
 */
using UnityEngine;

public class Cabinet2Script : MonoBehaviour
{
    public GameObject cabinetDoorDown;

    public GameObject colliderCube;

    public GameObject diary;

    float timeMax = 9f;

    bool cabDoorDownOpened = false;

    bool timeTaken = false;

    float timeStart;

    bool bigFinalSetUp;

    // Use this for initialization
    void Start()
    {
        // The diary stays hidden unless the finale setup below shows it.
        diary.gameObject.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {
        // timeTaken saves the start time on the first frame all conditions hold, so further frames
        // of observation do not restart the count.
        if (Consts.wardrobeSomebodyKnockingOpened && CameraController.observedObject != null && CameraController.observedObject.tag == Consts.effectPlaneSomebodyKnockingTag && !timeTaken)
        {
            timeStart = Time.time;
            timeTaken = true;
        }
        // Nine seconds later the lower door drops. cabDoorDownOpened makes this happen a single
        // time.
        if (timeTaken && (Time.time - timeStart) > timeMax && !cabDoorDownOpened)
        {

            openCabinet();
            if (Consts.diaryChildOfObject == null && Consts.numActivatedEffectsForFinal >= Consts.numActivatedEffectsForFinalMax && !bigFinalSetUp)
            {
                diary.gameObject.SetActive(true);
                Consts.setDiaryHereObject = this.gameObject;
                Consts.setDiaryHereObject.GetComponent<Collider>().enabled = false;
                Consts.setDiaryHereObject.gameObject.tag = Consts.untagged;
                Consts.diaryChildOfObject = diary;
                bigFinalSetUp = true;
            }
        }

    }

    void openCabinet()
    {
        // With gravity, a mass of 20 and a sideways push of 0.5 units per second, physics carries
        // the door out; the added BoxCollider lets the new body collide.
        Rigidbody rb = cabinetDoorDown.AddComponent<Rigidbody>();
        rb.useGravity = true;
        rb.mass = 20f;
        rb.velocity = new Vector3(-0.5f, 0f, 0f);
        cabinetDoorDown.AddComponent<BoxCollider>();
        cabDoorDownOpened = true;
    }
}
