/*
 * Plays a brief TV flicker when the shared trigger flags are set. The first triggered frame shows
 * the black texture and starts the audio. Each unpaused frame after that swaps the light and the
 * black or noise texture. After 1.9 seconds the object deactivates itself for good.
 */
using UnityEngine;

public class TelevisionScript : MonoBehaviour {
	
	public Texture blackScreenTex;
	public Texture noiseScreenTex;

	public Light tvLight;

	public AudioSource tvAudio;

	private bool tvSet = false;


	private bool endTVeffect = false;
	private float timeStart;
	private float timeMax = 1.9f;

	// Use this for initialization
	void Start () 
    {
		this.tvLight.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
    {
		// endTVeffect stops any rerun after the object has turned itself off.
		if(Consts.effectTVSwitches && Consts.effectPlaneTVSwitchesEntered)
		if(!this.endTVeffect)
		{


            if(!this.tvSet)
			{
				GetComponent<Renderer>().material.mainTexture = this.blackScreenTex;

				this.tvLight.gameObject.SetActive(false);

                this.tvAudio.Play();

                this.timeStart = Time.time;
				this.tvSet = true;
			}
			
			// switch on/off lights on 
			if(!Consts.gamePaused)
				this.switchTVLight();
				
			// The deadline is measured from the first triggered frame and ignores pause.
			if(Time.time-this.timeStart > this.timeMax)
			{
				this.gameObject.SetActive(false);
				this.endTVeffect = true;
			}
		}

	}
	
	/// <summary>
	/// Toggles between light off with the black texture and light on with the noise texture, so the
	/// flicker rate follows the frame rate.
	/// </summary>
	private void switchTVLight()
	{
		// if lights are on
		if(this.tvLight.gameObject.activeSelf)
		{
			this.tvLight.gameObject.SetActive(false);
			GetComponent<Renderer>().material.mainTexture = this.blackScreenTex;
		}
		else
		{
			this.tvLight.gameObject.SetActive(true);
			GetComponent<Renderer>().material.mainTexture = this.noiseScreenTex;
		}
	}
}
