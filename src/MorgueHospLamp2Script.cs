/*
 * Spins a lamp fan and makes its spotlight flicker while the morgue lamp effect flag is set. The
 * fan rotation is not gated by the pause flag. While unpaused, the light is enabled only inside a
 * region of the room (y below -1, z below 1.5, x below -2). For the first two seconds of every
 * ten-second cycle, its intensity toggles each frame between full and half.
 */
using UnityEngine;

public class MorgueHospLamp2Script : MonoBehaviour {
	public GameObject fan;
	public Light spotLight;
	public AudioSource lampAudio;
	float lightOrigIntensity;
	float lightStartTime;
	float fanSpeed = 50.0f;
	float lightMaxTime = 10.0f;

	void Start () {
		lightOrigIntensity = spotLight.intensity;
		lightStartTime = Time.time;
		lampAudio.Play ();
	}

	void Update () {
		if (Consts.effectMorgueHospLampFanAndBlink) {
			fan.transform.Rotate (Vector3.forward * fanSpeed * Time.deltaTime, Space.Self);
			if (!Consts.gamePaused) {
				if (PlayerController.player.transform.position.y < -1.0f
					&& PlayerController.player.transform.position.z < 1.5f && PlayerController.player.transform.position.x < -2.0f) {
					spotLight.gameObject.SetActive (true);
				} else {
					spotLight.gameObject.SetActive (false);
				}

				// The cycle restarts after more than 10 s. The difference computed before the
				// reset is still used this frame, so that frame falls into the else branch and
				// holds full intensity.
				float timeDiffForLight = Time.time - lightStartTime;
				if (timeDiffForLight > lightMaxTime) {
					lightStartTime = Time.time;
				}
					
				if (timeDiffForLight > 0.0f && timeDiffForLight < 2.0f) {
					if (spotLight.gameObject.activeSelf) {
						if (spotLight.intensity == lightOrigIntensity) {
							spotLight.intensity = lightOrigIntensity / 2;
						} else {
							spotLight.intensity = lightOrigIntensity;
						}
					}
				} else {
					if (spotLight.gameObject.activeSelf) {
						spotLight.intensity = lightOrigIntensity;
					}
				}
			}
		}
	}
}
