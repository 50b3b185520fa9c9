/*
 * Swings a morgue door open once, when both the morgue-opens effect flag and its trigger-plane
 * flag are set, and plays the opening sound once if the game is not paused. Because && binds
 * tighter than ||, doorMoving latches the motion so it continues after the flags change.
 */
using UnityEngine;

public class MorgueScript : MonoBehaviour {
	public GameObject morgueDoor;
	public GameObject morgueRotPoint;
	public AudioSource openingAudio;
	bool doorMoving = false;
	bool doorOpened = false;
	bool openingAudioPlayed = false;
	float doorOpenSpeed = 10.0f;
	float maxOpen = 320f;

	void Start () {
	}
	
	void Update () {
		if (!doorOpened) {
			if (Consts.effectMorgueOpens && Consts.effectPlaneMorgueOpensEntered || doorMoving) {
				doorMoving = true;
				if (!doorOpened) {
					if (!openingAudio.isPlaying && !openingAudioPlayed && !Consts.gamePaused) {
						openingAudio.Play ();
						openingAudioPlayed = true;
					}
					openMorgueDoor ();
				}
			}
		}
	}

	void openMorgueDoor() {
		Vector3 rotPoint = new Vector3 (morgueRotPoint.transform.position.x, morgueRotPoint.transform.position.y, morgueRotPoint.transform.position.z);
		morgueDoor.transform.RotateAround (rotPoint, morgueDoor.transform.forward, -doorOpenSpeed * Time.deltaTime);
		// Opening ends on the first frame the local y Euler angle reads below 320. After that
		// doorOpened stays true and Update does nothing more.
		if (morgueDoor.transform.localEulerAngles.y < maxOpen) {
			doorOpened = true;
			doorMoving = false;
		}
	}
}
