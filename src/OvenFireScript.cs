/*
 * Blasts an oven door off and starts a fire when the player looks at the oven while its effect and
 * trigger-plane flags are set. Opening gives the door a Rigidbody with an initial velocity, shows
 * the fire, turns the torch off and blocks switching it. After 8 s the fire sinks at a quarter
 * unit per second. Once it is 0.5 below its start, the torch sound and a torch toggle are
 * scheduled one second later and the fire is destroyed.
 */
using UnityEngine;

public class OvenFireScript : MonoBehaviour {
	public GameObject ovenDoor;
	public GameObject ovenDoorRotPoint;
	public ParticleSystem fire;
	public AudioSource doorBlastingAudio;
	bool doorMoving = false;
	bool doorOpened = false;
	float startFireTime;
	float fireOrigPos;
	bool stopFireEffect = false;
	float stopFireTime = 8f;

	void Start () {
		fireOrigPos = fire.transform.position.y;
		fire.gameObject.SetActive (false);
	}

	void Update () {
		if (CameraController.observedObject != null && CameraController.observedObject.tag == Consts.oven0Tag && Consts.effectOvenFire && Consts.effectPlaneOvenFireEntered || doorMoving) {
			if (!doorOpened) {
				openOvenDoor ();
			}
		}
		// stopFireEffect stops this block from running again, and from touching the destroyed fire
		// object on later frames.
		if (doorOpened && !stopFireEffect && Time.time - startFireTime > stopFireTime) {
			fire.transform.Translate (-Vector3.up * (Time.deltaTime / 4), Space.World);
			if (fire.transform.position.y < fireOrigPos - 0.5f) {
				PlayerController.torchAudio.PlayDelayed (1.0f);
				PlayerController.switchTorchOnOffDelayed (1.0f);
				Destroy (fire.gameObject);
				stopFireEffect = true;
			}
		}
	}

	void openOvenDoor() {
		if (!doorBlastingAudio.isPlaying && !Consts.gamePaused) {
			doorBlastingAudio.Play ();
		}
		// This runs once because doorOpened is set below, so only one Rigidbody is ever added.
		Rigidbody rb = ovenDoor.gameObject.AddComponent<Rigidbody> ();
		rb.velocity = new Vector3 (4, 0.5f, 0);
		rb.useGravity = true;
		rb.mass = 10;
		doorOpened = true;
		fire.gameObject.SetActive (true);
		if (Consts.torchActive) {
			PlayerController.switchTorchOnOff ();
		}
		Consts.canSwitchTorch = false;
		startFireTime = Time.time;
	}
}
