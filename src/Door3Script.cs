/*
 * Knocks this door down once the player is inside its trigger and the camera observes an object
 * whose name matches observableCollider's. The trigger callbacks set colliderEntered and the
 * door's tag. Update then hides the observed object, plays the bats sound, counts the effect
 * toward the finale and gives the door a Rigidbody.
 */
using UnityEngine;

public class Door3Script : MonoBehaviour {

    public AudioSource blastingBatsAudio;
 
    public Collider observableCollider;

    bool pushDoor =false;

    bool door3Fallen;

    bool colliderEntered;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (colliderEntered && CameraController.observedObject != null && CameraController.observedObject.name == observableCollider.name)
        {
            CameraController.observedObject.SetActive(false);
            pushDoor = true;
        }

        // door3Fallen makes this happen once, even though pushDoor stays true.
        if (pushDoor && !door3Fallen)
        {
            blastingBatsAudio.Play();
            Consts.numActivatedEffectsForFinal++;
            Consts.doorBatsFallen = true;
            Rigidbody rb = this.gameObject.AddComponent<Rigidbody>();
            rb.velocity = new Vector3(-0.4f, 0, 0);
            rb.useGravity = true;
            rb.mass = 20f;
            this.gameObject.tag = Consts.untagged;

            door3Fallen = true;
        }

    }

    public void OnTriggerEnter(Collider other)
    {
        // After the door has been pushed, entering the trigger no longer re-tags it.
        if (other.tag == Consts.playerTag && !pushDoor)
        {
            colliderEntered = true;
            this.gameObject.tag = Consts.door0Tag;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.tag == Consts.playerTag)
        {
            colliderEntered = false;
            this.gameObject.tag = Consts.untagged;
        }
    }


}
