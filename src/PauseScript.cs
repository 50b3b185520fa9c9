using UnityEngine;

/// <summary>
/// Escape toggles a global pause: time scale goes to 0 and every AudioSource is paused or resumed.
/// </summary>
public class PauseScript : MonoBehaviour {
	//keep track of audios
	public static AudioSource[] allAudio;

	// Use this for initialization
	private void Start () {
		// Clears the static flag, which carries over across scene loads.
		Consts.gamePaused = false;
	}
	
	// Update is called once per frame
	private void Update () {
		//pause game
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (!Consts.gamePaused)
			{
				PauseScript.pauseGame();
			}
			else
			{
				PauseScript.resumeGame();
			}
		}
	}

	//pause function
	public static void pauseGame()
	{
		//check that it is not already paused
		if (!Consts.gamePaused)
		{
			Consts.gamePaused = true;

			//pause all
			Time.timeScale = 0;

			//pause audios
			allAudio = (AudioSource[])Resources.FindObjectsOfTypeAll(typeof(AudioSource));
			foreach(AudioSource audio in allAudio)
			{
				audio.Pause();
			}
		}
	}

	//resume function
	public static void resumeGame()
	{
		//check that it is paused
		if (Consts.gamePaused)
		{
			Consts.gamePaused = false;
			
			//unpause all again
			Time.timeScale = 1;

			//unpause audios
			allAudio = (AudioSource[])Resources.FindObjectsOfTypeAll(typeof(AudioSource));
			foreach(AudioSource audio in allAudio)
			{
				audio.UnPause();
			}
		}
	}
}
