/*
 * Spins a chair and flies it away once, after the player has entered its trigger plane and looks
 * at it, while shifting its light toward green. The first active frame disables the collider and
 * starts the chairFlying animation and sound. For 10 s the chair rotates and recolors. Then the
 * light color is restored, chairFlyingAway plays and Consts.stopChair ends the effect for good.
 */
using UnityEngine;

public class RotatingChairScript : MonoBehaviour {
	public Light chairLight;
	public AudioSource chairAudio;
	bool chairMoving = false;
	float rotTimeStart;
	bool rotTimeTaken = false;
	Color origLightColor;
	float rotSpeed = 1f;
	float rotSpeedFast = 5000f;
	float incFactor = 200f;
	float rotTimeStop = 10f;

	void Start () {
		origLightColor = chairLight.color;
		chairLight.gameObject.SetActive (false);
	}
	
	void Update () {
		if (Consts.effectRotatingChair) {
			// The light turns on when the player enters the plane, even before the chair is looked
			// at.
			if (Consts.effectPlaneRotatingChairEntered && !Consts.stopChair) {
				chairLight.gameObject.SetActive (true);
			}
			if (Consts.effectPlaneRotatingChairEntered && CameraController.observedObject != null
				&& CameraController.observedObject.tag == Consts.rotChairTag && !Consts.stopChair || chairMoving) {
				chairMoving = true;
				if (!rotTimeTaken) {
					rotTimeStart = Time.time;
					GetComponent<Collider> ().enabled = false;
					GetComponent<Animation> ().Play ("chairFlying");
					chairAudio.Play ();
					rotTimeTaken = true;
				}
				if (Time.time - rotTimeStart <= rotTimeStop) {
					rotateChair ();
					changeLightColor ();
				} else {
					chairLight.color = origLightColor; // before animation stops
					GetComponent<Animation> ().Play ("chairFlyingAway");
					chairMoving = false;
					Consts.stopChair = true;
				}
			}
		}
	}

	void rotateChair() {
		// For the first 5 s the speed rises by 200 per second, capped at 5000, and then falls at
		// the same rate. For example, after 5 s the speed is about 1 + 1000 = 1001, so the second
		// half brings it back to about 1 and the cap is never reached.
		if (Time.time - rotTimeStart < (rotTimeStop / 2)) { // fast rotation
			if (rotSpeed < rotSpeedFast) {
				rotSpeed += Time.deltaTime * incFactor;
			} else {
				rotSpeed = rotSpeedFast;
			}
			transform.Rotate (-rotSpeed * Vector3.forward * Time.deltaTime, Space.Self);
		} else { // slowering down
			rotSpeed -= Time.deltaTime * incFactor;
			transform.Rotate (-rotSpeed * Vector3.forward * Time.deltaTime, Space.Self);
		}
	}

	void changeLightColor() {
		if (Time.time - rotTimeStart < (rotTimeStop / 2)) { // fast rotation
			Color newColor = chairLight.color;
			if (newColor.g < 1) {
				// Color channels are 0 to 1: green climbs about 0.33 per second up to full.
				newColor.g += Time.deltaTime / 3;
			}
			chairLight.color = newColor;
		} else { // slowering down
			Color newColor = chairLight.color;
			// Green fades back down while it is above its original value.
			if (newColor.g > origLightColor.g) {
				newColor.g -= Time.deltaTime / 3;
			}
			chairLight.color = newColor;
		}
	}
}
