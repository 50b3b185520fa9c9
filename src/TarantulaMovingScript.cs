/*
 * Makes the tarantula this is attached to crawl upward while turning for five seconds once the
 * camera is observing an object tagged Consts.tarantulaMovingTag. tarantulaMoving keeps it going
 * even if the camera looks away, and effectFinished stops it from running again.
 */
using UnityEngine;

public class TarantulaMovingScript : MonoBehaviour {

	private bool tarantulaMoving = false;
	private bool timeTaken = false;
	private float timeStart;
	private bool effectFinished = false;
	 
	private float timeMax = 5f;
	private float tarantulaSpeed = 0.1f;
	private float tarantulaRotate = 10f;

	// Use this for initialization
	void Start () 
	{
	    
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Consts.effectTarantulaMoving) {
			
			// Starts on the observed tag, then continues on tarantulaMoving alone.
			if(((CameraController.observedObject != null) && (CameraController.observedObject.tag == Consts.tarantulaMovingTag) && (!this.effectFinished)) 
					|| this.tarantulaMoving) {
				
				this.tarantulaMoving = true;

				if (!this.timeTaken) {
				
					this.GetComponent<Animation> ().Play ();

					this.timeStart = Time.time;
					this.timeTaken = true;
				}

				// Moves along its own up axis and spins about its own Z axis, both per second.
				this.transform.Translate(this.tarantulaSpeed*Time.deltaTime*Vector3.up);
				this.transform.Rotate(this.tarantulaRotate*Time.deltaTime*Vector3.forward);

				if (Time.time - this.timeStart > this.timeMax) {
					
					this.GetComponent<Animation>().Stop();
					
					this.tarantulaMoving = false;
					
					this.effectFinished = true;

				}
			}
		}
	}

}
