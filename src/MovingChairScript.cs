/*
 * Plays a movement sound while this object moves horizontally, and pauses it once the object has
 * stayed still for more than 0.2 s. Movement means x or z shifted by more than 0.002 since the
 * previous frame; y is ignored.
 */
using UnityEngine;

public class MovingChairScript : MonoBehaviour {
	public AudioSource movingChairAudio;
	Vector3 prevPos;
	float offSet = 0.002f;
	float timeStopCounter;
	float timeStartCounter;
	bool timeStartTaken = false;
	bool timeStopTaken = false;
	float timeStopMax = 0.2f;

	void Start () {
		prevPos = transform.position;
		movingChairAudio.Stop ();
	}
	void Update () {
		Vector3 currPos = transform.position;
		if (!Consts.gamePaused) {
			if (currPos.x < prevPos.x - offSet || currPos.x > prevPos.x + offSet || currPos.z < prevPos.z - offSet || currPos.z > prevPos.z + offSet) {
				timeStopTaken = false;
				if (!timeStartTaken) {
					timeStartCounter = Time.time;
					timeStartTaken = true;
				}
				if (!movingChairAudio.isPlaying) {
					movingChairAudio.Play ();
				}
			} else {
				timeStartTaken = false;
				if (!timeStopTaken) {
					timeStopCounter = Time.time;
					timeStopTaken = true;
				}
				// timeStopCounter is stamped on the first still frame, so a stop shorter than 0.2
				// s between moves keeps the sound playing.
				if (Time.time - timeStopCounter > timeStopMax) {
					movingChairAudio.Pause ();
				}
			}
		}
		// prevPos updates even while paused, so motion during a pause is not counted on resume.
		prevPos = currPos;
	}
}
