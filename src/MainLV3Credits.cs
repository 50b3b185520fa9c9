using UnityEngine;

/// <summary>
/// Credits scene: a light sweeps across the title plane, then the two texts each fade in and out
/// over timeStop seconds, then variables reset and the menu loads.
/// </summary>
public class MainLV3Credits : MonoBehaviour {

	//objects
	public GameObject THADPlane;
	public GameObject developedByText;
	public GameObject thankYouText;

	//lights
	public Light THADLight;
	public Light textLight;

	//audios
	public AudioSource finalAudio;
	public AudioSource backgroundAudio;

	//move text in and out
	private float endLightPos;
	private float fadeFactor = 0.5f;
	private float timeStart;
	private bool timeSet;
	private float timeStop = 7;
	private bool THADOk;
	private bool devByOk;
	private float lightSpeed = 8;


	// Use this for initialization
	private void Start () {

		//recenter gvr
		GvrViewer.Instance.Recenter();

		//assuming that GUI camera does in fact rotate with main camera, recentering won't matter too much.

		//move up sound
		AudioListener.volume = 2f;

		//get end pos of light for thad
		endLightPos = -THADLight.gameObject.transform.localPosition.x;

		//set texts to be invisible by default
		developedByText.GetComponent<Renderer>().material.color = new Color(1,1,1,0);
		thankYouText.GetComponent<Renderer>().material.color = new Color(1,1,1,0);

		//deactivate text objects
		developedByText.gameObject.SetActive(false);
		thankYouText.gameObject.SetActive(false);

		//deactivate objects
		THADPlane.gameObject.SetActive(false);
		THADLight.gameObject.SetActive(false);
		finalAudio.gameObject.SetActive(false);
		backgroundAudio.gameObject.SetActive(false);
		textLight.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	private void Update () {
		//setting boundaries to cursor as if it was a computer game
		Cursor.lockState = CursorLockMode.Locked;
		// Locked keeps the cursor centred even though visible is set.
		Cursor.visible = true;

		//check if THAD has passed
		if (!THADOk)
		{
			//play audios only once
			if (!finalAudio.gameObject.activeSelf)
			{
				//activate and play audios
				finalAudio.gameObject.SetActive(true);
				//delayed because of initial lag
				finalAudio.PlayDelayed(0.5f);
				backgroundAudio.gameObject.SetActive(true);
				backgroundAudio.PlayDelayed(3f);
			}
		
			//make appear
			THADPlane.gameObject.SetActive(true);
			THADLight.gameObject.SetActive(true);

			//move light to make appear
			THADLight.gameObject.transform.Translate(lightSpeed * -Vector3.right * Time.deltaTime, Space.Self);

			//if last word has passed then turn everything off
			if (THADLight.gameObject.transform.localPosition.x < endLightPos * 1.3f)
			{
				//deactivate objects
				THADPlane.gameObject.SetActive(false);
				THADLight.gameObject.SetActive(false);

				//activate text light
				textLight.gameObject.SetActive(true);

				//thad successfully appeared
				THADOk = true;
			}
		}

		//Developed by + dev; appears and then hides
		if (!devByOk && THADOk)
		{
			//first time
			if (!timeSet)
			{
				developedByText.gameObject.SetActive(true);
				timeStart = Time.time;
				timeSet = true;
			}

			//if it's before half the time then become more white
			if (Time.time - timeStart <= (timeStop/2))
			{
				if (developedByText.GetComponent<Renderer>().material.color.a < 1)
				{
					Color matColor = developedByText.GetComponent<Renderer>().material.color;
					matColor.a += fadeFactor * Time.deltaTime;
					developedByText.GetComponent<Renderer>().material.color = matColor;
				}
			}
			else //when half the time or more --> fade out
			{
				Color matColor = developedByText.GetComponent<Renderer>().material.color;
				matColor.a -= fadeFactor * Time.deltaTime;
				developedByText.GetComponent<Renderer>().material.color = matColor;


				//when text has finished appearing --> hide it and show thank you text
				if (Time.time - timeStart > timeStop)
				{
					devByOk = true;

					//hide dev by object
					developedByText.gameObject.SetActive(false);

					thankYouText.gameObject.SetActive(true);
					// Restarting the timer gives the thank-you text its own 7 s cycle in the
					// branch below.
					timeStart = Time.time;
				}
			}
		}
		else if (devByOk && THADOk)
		{
			//fade out background audio
			if (backgroundAudio.volume >= 0f)
			{
				// At 1/100 per second the volume drops by only about 0.07 over the 7 s before the
				// menu loads.
				backgroundAudio.volume -= Time.deltaTime / 100f;
			}

			if (Time.time - timeStart <= (timeStop/2))
			{
				if (thankYouText.GetComponent<Renderer>().material.color.a < 1)
				{
					Color matColor = thankYouText.GetComponent<Renderer>().material.color;
					matColor.a += fadeFactor * Time.deltaTime;
					thankYouText.GetComponent<Renderer>().material.color = matColor;
				}
			}
			else //when half the time or more --> fade out
			{
				Color matColor = thankYouText.GetComponent<Renderer>().material.color;
				matColor.a -= fadeFactor * Time.deltaTime;
				thankYouText.GetComponent<Renderer>().material.color = matColor;
				
				
				//when text has finished appearing --> load menu
				if (Time.time - timeStart > timeStop)
				{
					// Reset must come before LoadScene so the menu starts from fresh static state.
					Consts.resetVariables();

					//load menu
					UnityEngine.SceneManagement.SceneManager.LoadScene("THADLevel0Menu");
				}
			}
		}
	}
}
