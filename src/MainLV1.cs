/*
 * Drives the first level through its opening sequence and effects. Start resets shared Consts
 * flags and hides the effect objects. Update begins loading the next scene in the background,
 * lights the torch after 2 seconds and locks control for a further 6, and runs the falling-wood
 * and rat effects when their planes are entered. Entering the load plane takes control away and
 * walks the player toward door1 while lights and sound fade, and crossing the door activates the
 * preloaded scene.
 */
using UnityEngine;
using System.Collections;

public class MainLV1 : MonoBehaviour {

    public GameObject pieceOfWood1;
    public GameObject pieceOfWood2;
    public GameObject pieceOfWood3;
    public GameObject rat0;

    public GameObject door1;
    public Light frontDoorLight;

    public AudioSource windAudio;
    public AudioSource pieceOfWoodFallsAudio;
    public AudioSource entranceAudio;
    public AudioSource rec1Audio;
    public AudioSource rec2Audio;

    
    /// <summary>
    /// Set by LoadLevel2 and released by ActivateLevel2; it is null until the first Update starts
    /// the load.
    /// </summary>
    private AsyncOperation loadLevel2;
    private float torchSwitchTime = 2.0f;
    private bool torchIsOn = false;
    private float torchStartTime;
    private bool torchTimeTaken = false;
    private bool piecesOfWoodSet = false;
    private bool pieceOfWoodEffectFinished = false;
    /// <summary>
    /// Fade rate passed to lightAndVolumeFadeOut; for example, torch intensity drops 0.4 per second
    /// and torch range 2 per second.
    /// </summary>
    private float fadeFactor = 0.2f;
    private bool ratAppeared = false;



	// Use this for initialization
	void Start () {
        // Set base cardboard headview pose
        GvrViewer.Instance.Recenter();
        // Set audio volume
        AudioListener.volume = 2.0f;
        // Set base speed
        PlayerController.baseVelocity = Consts.playerSpeedExternal;

        // Initialize some variables
        Consts.canMovePlayer = false;
        Consts.canSwitchTorch = false;
        Consts.torchActive = false;
        // Disable effects objects
        rat0.gameObject.SetActive(false);
        pieceOfWood1.gameObject.SetActive(false);
        pieceOfWood2.gameObject.SetActive(false);
        pieceOfWood3.gameObject.SetActive(false);
        PlayerController.torch.gameObject.SetActive(false);
        entranceAudio.gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
        // At the starting of the game
        if (!torchTimeTaken)
        {
            // Runs once, so the scene loads in the background from the first frame. torchStartTime
            // also times the 2 s torch delay.
            StartLoadingLevel2();
            torchTimeTaken = true;
            torchStartTime = Time.time;
        }
        if (!torchIsOn && Time.time - torchStartTime > torchSwitchTime)
        {
            // Show the torch
            PlayerController.torchAudio.Play();
            PlayerController.switchTorchOnOff();

            rec1Audio.PlayDelayed(2.0f);
            // The coroutine locks movement, torch and clicks for 6 s, and the recording starts 2 s
            // into that window.
            StartCoroutine(waitForWalkTorchClickSeconds(6.0f));

            torchIsOn = true;
        }

        // Falling pieces of wood quest initialization
        if (Consts.effectPieceOfWoodFalls)
		{
			if (Consts.effectPlanePieceOfWoodFallsEntered && !piecesOfWoodSet)
			{
                // Show the torch
                if (!Consts.torchActive)
                {
                    PlayerController.torchAudio.Play();
                    PlayerController.switchTorchOnOff();
                }
                // Initializations
                Consts.canSwitchTorch = false;
                // The player slows to half speed. torchStartTime is reused as this effect's clock,
                // and the block below restores speed and torch control after torchSwitchTime / 2 =
                // 1 s.
                PlayerController.baseVelocity = Consts.playerSpeedExternal / 2.0f;
                torchStartTime = Time.time;
                // Show objects
                pieceOfWood1.gameObject.SetActive(true);
                pieceOfWood2.gameObject.SetActive(true);
				pieceOfWood3.gameObject.SetActive(true);
                pieceOfWoodFallsAudio.PlayDelayed(0.15f);

				Rigidbody r1 = pieceOfWood1.AddComponent<Rigidbody>();
				Rigidbody r2 = pieceOfWood2.AddComponent<Rigidbody>();
                Rigidbody r3 = pieceOfWood3.AddComponent<Rigidbody>();
                // Each piece gets a different starting velocity, all heading along -z with
                // different sideways drift.
                r1.velocity = new Vector3(0.0f, 0.0f, -4.0f);
                r2.velocity = new Vector3(0.8f, 0.0f, -4.0f);
                r3.velocity = new Vector3(1.4f, 0.0f, -3.0f);
				piecesOfWoodSet = true;
			}
			if (piecesOfWoodSet && !pieceOfWoodEffectFinished &&
                Time.time - torchStartTime > torchSwitchTime / 2.0f)
			{
				Consts.canSwitchTorch = true;
                PlayerController.baseVelocity = Consts.playerSpeedExternal;
                pieceOfWoodEffectFinished = true;
            }
		}

        // Rat moving quest initialization
        if (Consts.effectRatMoving)
        {
            if (Consts.effectPlaneRatMovingEntered && !ratAppeared)
            {
                // Show the rat and set up its animation
                if (!rat0.gameObject.activeSelf)
                {
                    rat0.gameObject.SetActive(true);
                }
                rat0.transform.GetComponent<Animation>().Blend("ratMovement", 0.5f, 0.1f);
                ratAppeared = true;
            }
            // The rat is hidden and its animation stopped once it passes z = -14, and ratAppeared
            // keeps it from being shown again.
            if (rat0.gameObject.activeSelf)
            {
                if (rat0.transform.position.z < -14.0f)
                {
                    rat0.transform.GetComponent<Animation>().Stop();
                    rat0.gameObject.SetActive(false);
                }
            }
        }

        if (Consts.effectLoadLevel2 && Consts.effectPlaneLoadLevel2Entered)
        {
            // canMovePlayer also acts as a run-once guard: this block fires on the first frame and
            // clears it, so later frames skip it.
            if (Consts.canMovePlayer)
            {
                Consts.canMovePlayer = false;
                RenderSettings.ambientIntensity = RenderSettings.ambientIntensity - 0.4f;
                if (!Consts.torchActive)
                {
                    PlayerController.switchTorchOnOff();
                    PlayerController.torchAudio.Play();
                }
                Consts.canSwitchTorch = false;
            }
            // Until the player is 0.3 past door1's x, they are pushed along +x at one sixth of
            // base speed. At or below x = -6 this happens only while an object tagged door1Tag is
            // being looked at; above -6 it continues on its own.
            if (PlayerController.player.transform.position.x < door1.transform.position.x + 0.3f)
            {
                if (PlayerController.player.transform.position.x > -6.0f)
                {
                    PlayerController.player.transform.Translate(
                       PlayerController.baseVelocity / 6.0f * Vector3.right * Time.deltaTime, Space.World);

                    lightAndVolumeFadeOut(fadeFactor);

                    if (!entranceAudio.gameObject.activeSelf)
                    {
                        entranceAudio.gameObject.SetActive(true);
                    }
                }
                else if (CameraController.observedObject != null && CameraController.observedObject.tag == Consts.door1Tag)
                {
                    PlayerController.player.transform.Translate(
                        PlayerController.baseVelocity / 6.0f * Vector3.right * Time.deltaTime, Space.World);

                    lightAndVolumeFadeOut(fadeFactor);
                }
            }
            else
            {
                // Crossing the threshold releases the preloaded scene, and every later frame here
                // sets the same flag again.
                ActivateLevel2();
            }
        }
    }

    private void lightAndVolumeFadeOut(float factor)
    {
        // Each call lowers torch intensity, torch range, door light and wind volume at
        // factor-scaled rates per second. Ambient light and global volume fall only once the
        // player is past x = -5.5.
        PlayerController.torch.intensity = PlayerController.torch.intensity - factor * 2.0f * Time.deltaTime;
        PlayerController.torch.range = PlayerController.torch.range - factor * 10.0f * Time.deltaTime;
        frontDoorLight.intensity = frontDoorLight.intensity - factor * 2.0f * Time.deltaTime;
        windAudio.volume = windAudio.volume - factor / 2.0f * Time.deltaTime;
        if (PlayerController.player.transform.position.x > -5.50f)
        {
            RenderSettings.ambientIntensity = RenderSettings.ambientIntensity - factor * 2.0f * Time.deltaTime;
            AudioListener.volume = AudioListener.volume - factor * 2.0f * Time.deltaTime;
        }
    }
    
    /// <summary>
    /// Locks movement, torch switching and clicks, then releases all three after sec seconds of
    /// game time.
    /// </summary>
    IEnumerator waitForWalkTorchClickSeconds(float sec)
    {
        // Deny moving
        Consts.canMovePlayer = false;
        Consts.canSwitchTorch = false;
        Consts.allowClickAction = false;

        // Pause execution until time is up.
        yield return new WaitForSeconds(sec);

        // Allow everything
        Consts.canMovePlayer = true;
        Consts.canSwitchTorch = true;
        Consts.allowClickAction = true;
    }
    
    public void StartLoadingLevel2()
    {
        // The coroutine is started by its string name, which must match the LoadLevel2 method
        // exactly.
        StartCoroutine("LoadLevel2");
    }

    IEnumerator LoadLevel2()
    {
        // Load the level 2 scene
        loadLevel2 = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("THADLevel2");
        
        // With activation held back, the async load does not report done until ActivateLevel2 sets
        // allowSceneActivation, so this loop keeps yielding until then.
        loadLevel2.allowSceneActivation = false;
        while (!loadLevel2.isDone)
        {
            yield return loadLevel2;
        }
    }
    

    public void ActivateLevel2()
    {
        // StartLoadingLevel2 must have run first, because only the coroutine assigns loadLevel2.
        loadLevel2.allowSceneActivation = true;
    }
}
