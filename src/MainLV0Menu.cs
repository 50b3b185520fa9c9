/*
 * Runs a timed VR intro as a chain of phases, each gated by a boolean flag that Update checks in
 * order every frame. The phases are a rising title text with a moving light, then an instructions
 * text that fades in and waits for a tap, then a gaze-held darkening of the scene, then six story
 * texts shown one after another, and finally an audio fade before the first level scene loads.
 * Start hides every piece and records the scene's ambient intensity so the darkening can be
 * undone. Each phase ends by clearing its own flag, setting the next one and, where it is timed,
 * resetting timeStart.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainLV0Menu : MonoBehaviour {

    /// <summary>
    /// Scene objects that are shown, hidden and faded through their renderer's material alpha; the
    /// story texts are shown in numeric order, one per phase.
    /// </summary>
    public GameObject THAD3dText, instructions, story3DText1, story3DText2, story3DText3, story3DText4, story3DText5, story3DText6;
    /// <summary>
    /// runningLight moves with the title, madonnaLight and textLight are dimmed during the gaze
    /// step, and textLight also lights the story texts.
    /// </summary>
    public Light runningLight, madonnaLight, textLight;
    /// <summary>
    /// Set by the first tap after the instructions have fully faded in; nothing clears it.
    /// </summary>
    private bool firstTap;
    /// <summary>
    /// fadeFactor is a per-second rate: at 0.2 an alpha goes from 0 to 1 in 5 s, while
    /// fadeFactorStoryText at 1 does it in 1 s. origAmbientLight is the ceiling the ambient light
    /// is brought back to when the gaze is lost.
    /// </summary>
    private float fadeFactor = 0.2f, origAmbientLight, fadeFactorStoryText = 1;
    /// <summary>
    /// Phase flags, checked in declaration order inside Update; instructionsSetUp latches once the
    /// fade-in is done, and startingGame latches once the darkening passes its threshold.
    /// </summary>
    private bool instructionsOk, instructionsSetUp, startingGame, loadLevel1, storyText1, storyText2, storyText3, storyText4, storyText5, storyText6;
    /// <summary>
    /// timeStart holds Time.time at the start of the current timed phase; textSpeed and lightSpeed
    /// are world units per second for the title and the running light.
    /// </summary>
    private float timeStart, textSpeed = 0.1f, lightSpeed = 0.2f;
    /// <summary>
    /// The title phase is on from the start, so the sequence begins without any input.
    /// </summary>
    private bool thadOk = true;
    /// <summary>
    /// Seconds each story text stays up; the last one runs at three quarters of this.
    /// </summary>
    private float timeMax = 7;


    // Use this for initialization
    void Start () {
        // Note if your project uses multiple scenes, this method will reload
        // every scene transition. You may want to do scene specific
        // initialization somewhere else.
        GvrViewer.Instance.Recenter();

        // Starting at 1.5, the loading phase lowers this by 0.2 per second, leaving 1.5 − 7 × 0.2
        // = 0.1 when the next scene loads.
        AudioListener.volume = 1.5f;
        // Alpha starts at 0 so the title can fade in from invisible during its phase.
        THAD3dText.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
        THAD3dText.gameObject.SetActive(false);
        runningLight.gameObject.SetActive(false);
        instructions.gameObject.SetActive(false);
        story3DText1.gameObject.SetActive(false);
        story3DText2.gameObject.SetActive(false);
        story3DText3.gameObject.SetActive(false);
        story3DText4.gameObject.SetActive(false);
        story3DText5.gameObject.SetActive(false);
        story3DText6.gameObject.SetActive(false);
        textLight.gameObject.SetActive(false);

        // Recorded before any dimming so the gaze step can brighten the ambient light back up to,
        // but not past, its scene value.
        origAmbientLight = RenderSettings.ambientIntensity;
        

       
    }
	
	// Update is called once per frame
	void Update () {
        if (thadOk)
        {
            THAD3dText.gameObject.SetActive(true);
            runningLight.gameObject.SetActive(true);
            // Both move in world space scaled by deltaTime, so their speed does not depend on
            // frame rate.
            THAD3dText.transform.Translate(textSpeed * Vector3.up * Time.deltaTime, Space.World);
            runningLight.transform.Translate(lightSpeed * -Vector3.right * Time.deltaTime, Space.World);
            // The fade is chosen by the title's local z, not its world height: above 1.5 it fades
            // in at 0.2 per second, otherwise it fades out, and below 1 the phase ends.
            if (THAD3dText.transform.localPosition.z > 1.5f)
            {
                Color a = THAD3dText.GetComponent<Renderer>().material.color;
                a.a += fadeFactor * Time.deltaTime;
                THAD3dText.GetComponent<Renderer>().material.color = a;
            }
            else
            {
                Color a = THAD3dText.GetComponent<Renderer>().material.color;
                a.a -= fadeFactor * Time.deltaTime;
                THAD3dText.GetComponent<Renderer>().material.color = a;
                // Hands over to the instructions, which start fully transparent with their light
                // at intensity 0 so that both can fade in together.
                if (THAD3dText.transform.localPosition.z < 1)
                {
                    runningLight.gameObject.SetActive(false);
                    THAD3dText.gameObject.SetActive(false);
                    instructions.gameObject.SetActive(true);
                    a = instructions.GetComponent<Renderer>().material.color;
                    a.a = 0;
                    instructions.GetComponent<Renderer>().material.color = a;
                    textLight.gameObject.SetActive(true);
                    textLight.intensity = 0;
                    instructionsOk = true;
                    thadOk = false;
                }
            }
        }
        if (instructionsOk)
        {
            
            // The instructionsSetUp guard means the fade-in is never retried, even after the gaze
            // step lowers the alpha below 1 again.
            if (instructions.GetComponent<Renderer>().material.color.a < 1 && !instructionsSetUp)
            {
                Color a = instructions.GetComponent<Renderer>().material.color;
                a.a += fadeFactor * Time.deltaTime;
                // The light rises at the same rate as the alpha, so both reach about 1 after 5 s.
                textLight.intensity += fadeFactor * Time.deltaTime;
                instructions.GetComponent<Renderer>().material.color = a;
            }
            else
            {
                instructionsSetUp = true;
                // Nothing below happens until a tap has been seen in an earlier frame.
                if (firstTap)
                {
                    // Darkening runs while the camera's observed object has the instructions'
                    // name; once startingGame is set it keeps running wherever the player looks.
                    if ((CameraControllerMenu.observedObject != null && CameraControllerMenu.observedObject.name == instructions.name) || startingGame)
                    {
                        madonnaLight.intensity -= fadeFactor * 2 * Time.deltaTime;
                        textLight.intensity -= fadeFactor * 2 * Time.deltaTime;
                        RenderSettings.ambientIntensity -= fadeFactor * Time.deltaTime;

                        // Example: from an ambient of 1.0 falling at 0.2 per second, about 4 s of
                        // steady gaze crosses 0.2, which starts the timer and latches
                        // startingGame.
                        if (RenderSettings.ambientIntensity < 0.2f && !startingGame)
                        {
                            timeStart = Time.time;
                            startingGame = true;
                        }
                        Color c = Camera.main.backgroundColor;
                        // Each colour channel drops by 1/20 per second, so a channel at 1 would
                        // take 20 s to reach 0.
                        c[0] -= Time.deltaTime / 20;
                        c[1] -= Time.deltaTime / 20;
                        c[2] -= Time.deltaTime / 20;
                        Camera.main.backgroundColor = c;

                        Color a = instructions.GetComponent<MeshRenderer>().material.color;
                        a.a -= fadeFactor * 3 * Time.deltaTime;
                        instructions.GetComponent<MeshRenderer>().material.color = a;
                        // The startingGame test keeps the default timeStart of 0 from ending this
                        // step early; the story begins timeMax − 1 = 6 s after the latch.
                        if (Time.time - timeStart > timeMax - 1 && startingGame)
                        {
                            instructions.gameObject.SetActive(false);

                            timeStart = Time.time;

                            instructionsOk = false;
                            // Because the story blocks come later in Update, the first story text
                            // is activated in this same frame.
                            storyText1 = true;
                        }

                    }
                    else if (RenderSettings.ambientIntensity < origAmbientLight)
                    {
                        madonnaLight.intensity += fadeFactor * 2 * Time.deltaTime;
                        textLight.intensity += fadeFactor * 2 * Time.deltaTime;
                        RenderSettings.ambientIntensity += fadeFactor * Time.deltaTime;

                        Color c = Camera.main.backgroundColor;
                        c[0] += Time.deltaTime / 20;
                        c[1] += Time.deltaTime / 20;
                        c[2] += Time.deltaTime / 20;
                        Camera.main.backgroundColor = c;

                        Color a = instructions.GetComponent<MeshRenderer>().material.color;
                        a.a += fadeFactor * 3 * Time.deltaTime;
                        instructions.GetComponent<MeshRenderer>().material.color = a;
                    }
                }
            }
        }
        if (storyText1)
        {
            // On the phase's first frame the text is activated at alpha 0; story one also sets the
            // text light to full, because the gaze step dimmed it.
            if (!story3DText1.gameObject.activeSelf)
            {
                textLight.intensity = 1;
                story3DText1.gameObject.SetActive(true);
                Color a = story3DText1.GetComponent<Renderer>().material.color;
                a.a = 0;
                story3DText1.GetComponent<Renderer>().material.color = a;
            }

            // With timeMax 7, the text fades in while at most 1.4 s have passed (alpha reaches 1
            // after about 1 s and stops), holds until 5.6 s, then fades out until 7 s and hands
            // over.
            if (Time.time - timeStart <= timeMax / 5)
            {
                if (story3DText1.GetComponent<Renderer>().material.color.a < 1)
                {
                    Color a = story3DText1.GetComponent<Renderer>().material.color;
                    a.a += fadeFactorStoryText * Time.deltaTime;
                    story3DText1.GetComponent<Renderer>().material.color = a;
                }
            }
            if (Time.time - timeStart >= timeMax - (timeMax / 5))
            {
                Color a = story3DText1.GetComponent<Renderer>().material.color;
                a.a -= fadeFactorStoryText * Time.deltaTime;
                story3DText1.GetComponent<Renderer>().material.color = a;

                // Resetting timeStart and setting the next flag lets the next story block start in
                // the same Update call, so no frame passes with no text shown.
                if (Time.time - timeStart > timeMax)
                {
                    story3DText1.gameObject.SetActive(false);
                    storyText1 = false;
                    storyText2 = true;
                    timeStart = Time.time;
                    
                    
                }
            }

        }
        // Same timeline as story one, without touching the text light; the blocks for texts three
        // to five follow the same pattern.
        if (storyText2)
        {
            if (!story3DText2.gameObject.activeSelf)
            {
                story3DText2.gameObject.SetActive(true);
                Color a = story3DText2.GetComponent<Renderer>().material.color;
                a.a = 0;
                story3DText2.GetComponent<Renderer>().material.color = a;
            }

            if (Time.time - timeStart <= timeMax / 5)
            {
                if (story3DText2.GetComponent<Renderer>().material.color.a < 1)
                {
                    Color a = story3DText2.GetComponent<Renderer>().material.color;
                    a.a += fadeFactorStoryText * Time.deltaTime;
                    story3DText2.GetComponent<Renderer>().material.color = a;
                }
            }
            if (Time.time - timeStart >= timeMax - (timeMax / 5))
            {
                Color a = story3DText2.GetComponent<Renderer>().material.color;
                a.a -= fadeFactorStoryText * Time.deltaTime;
                story3DText2.GetComponent<Renderer>().material.color = a;

                if (Time.time - timeStart > timeMax)
                {
                    story3DText2.gameObject.SetActive(false);
                    storyText2 = false;
                    storyText3 = true;
                    timeStart = Time.time;
                    
                }
            }

        }
        if (storyText3)
        {
            if (!story3DText3.gameObject.activeSelf)
            {
                story3DText3.gameObject.SetActive(true);
                Color a = story3DText3.GetComponent<Renderer>().material.color;
                a.a = 0;
                story3DText3.GetComponent<Renderer>().material.color = a;
            }

            if (Time.time - timeStart <= timeMax / 5)
            {
                if (story3DText3.GetComponent<Renderer>().material.color.a < 1)
                {
                    Color a = story3DText3.GetComponent<Renderer>().material.color;
                    a.a += fadeFactorStoryText * Time.deltaTime;
                    story3DText3.GetComponent<Renderer>().material.color = a;
                }
            }
            if (Time.time - timeStart >= timeMax - (timeMax / 5))
            {
                Color a = story3DText3.GetComponent<Renderer>().material.color;
                a.a -= fadeFactorStoryText * Time.deltaTime;
                story3DText3.GetComponent<Renderer>().material.color = a;

                if (Time.time - timeStart > timeMax)
                {
                    story3DText3.gameObject.SetActive(false);
                    storyText3 = false;
                    storyText4 = true;
                    timeStart = Time.time;

                }
            }
        }
        if (storyText4)
        {
            if (!story3DText4.gameObject.activeSelf)
            {
                story3DText4.gameObject.SetActive(true);
                Color a = story3DText4.GetComponent<Renderer>().material.color;
                a.a = 0;
                story3DText4.GetComponent<Renderer>().material.color = a;
            }

            if (Time.time - timeStart <= timeMax / 5)
            {
                if (story3DText4.GetComponent<Renderer>().material.color.a < 1)
                {
                    Color a = story3DText4.GetComponent<Renderer>().material.color;
                    a.a += fadeFactorStoryText * Time.deltaTime;
                    story3DText4.GetComponent<Renderer>().material.color = a;
                }
            }
            if (Time.time - timeStart >= timeMax - (timeMax / 5))
            {
                Color a = story3DText4.GetComponent<Renderer>().material.color;
                a.a -= fadeFactorStoryText * Time.deltaTime;
                story3DText4.GetComponent<Renderer>().material.color = a;

                if (Time.time - timeStart > timeMax)
                {
                    story3DText4.gameObject.SetActive(false);
                    storyText4 = false;
                    storyText5 = true;
                    timeStart = Time.time;

                }
            }
        }
        if (storyText5)
        {
            if (!story3DText5.gameObject.activeSelf)
            {
                story3DText5.gameObject.SetActive(true);
                Color a = story3DText5.GetComponent<Renderer>().material.color;
                a.a = 0;
                story3DText5.GetComponent<Renderer>().material.color = a;
            }

            if (Time.time - timeStart <= timeMax / 5)
            {
                if (story3DText5.GetComponent<Renderer>().material.color.a < 1)
                {
                    Color a = story3DText5.GetComponent<Renderer>().material.color;
                    a.a += fadeFactorStoryText * Time.deltaTime;
                    story3DText5.GetComponent<Renderer>().material.color = a;
                }
            }

            if (Time.time - timeStart >= timeMax - (timeMax / 5))
            {
                Color a = story3DText5.GetComponent<Renderer>().material.color;
                a.a -= fadeFactorStoryText * Time.deltaTime;
                story3DText5.GetComponent<Renderer>().material.color = a;

                if (Time.time - timeStart > timeMax)
                {
                    story3DText5.gameObject.SetActive(false);
                    storyText5 = false;
                    storyText6 = true;
                    timeStart = Time.time;

                }
            }
        }

        if (storyText6)
        {
            if (!story3DText6.gameObject.activeSelf)
            {
                // Runs once, on this phase's first frame: 7 / 4 × 3 = 5.25 s, so the fade-in
                // window is 1.05 s and the fade-out starts at 4.2 s.
                timeMax = timeMax / 4 * 3;
                story3DText6.gameObject.SetActive(true);
                Color a = story3DText6.GetComponent<Renderer>().material.color;
                a.a = 0;
                story3DText6.GetComponent<Renderer>().material.color = a;
            }

            if (Time.time - timeStart <= timeMax / 5)
            {
                if (story3DText6.GetComponent<Renderer>().material.color.a < 1)
                {
                    Color a = story3DText6.GetComponent<Renderer>().material.color;
                    a.a += fadeFactorStoryText * Time.deltaTime;
                    story3DText6.GetComponent<Renderer>().material.color = a;
                }
            }
            if (Time.time - timeStart >= timeMax - (timeMax / 5))
            {
                Color a = story3DText6.GetComponent<Renderer>().material.color;
                a.a -= fadeFactorStoryText * Time.deltaTime;
                // The text light fades with the last text, also at 1 per second.
                textLight.intensity -= fadeFactorStoryText * Time.deltaTime;
                story3DText6.GetComponent<Renderer>().material.color = a;

                if (Time.time - timeStart > timeMax )
                {
                    // Restores timeMax to 5.25 / 3 × 4 = 7, which the loading phase uses as its
                    // wait.
                    timeMax = timeMax / 3 * 4;
                    story3DText6.gameObject.SetActive(false);
                    storyText6 = false;
                    loadLevel1 = true;
                    timeStart = Time.time;

                }
            }
        }

        if (loadLevel1)
        {
            // The volume falls by 0.2 per second for as long as this phase waits.
            AudioListener.volume -= Time.deltaTime / 5;

            if (Time.time - timeStart >= timeMax)
            {
                // Loads by scene name, so that name must be in the build's scene list.
                SceneManager.LoadScene("THADLevel1");
            }
        }
        // This is checked last in Update, so a tap only reaches the instructions step on the next
        // frame; taps before the instructions finish fading in are ignored.
        if (!firstTap && instructionsSetUp)
        {
            // Mouse button 0, the controller's Button A when Consts.controllerEnabled is set, or
            // the Gvr controller's app button each count as the tap.
            if (Input.GetMouseButtonDown(0) ||
                   ((Consts.controllerEnabled && Input.GetButtonDown("Button A")) || GvrController.AppButtonDown))
            {
                firstTap = true;
            }
        }
    }
}
