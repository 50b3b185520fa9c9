/*
 * Flickers a window light, and material slot 2 of this renderer, while general lights are on, the
 * game is not paused and the player's height is between 6 and 8.5. When the chair or sparks
 * conditions stop allowing it, the bulb is switched off and stays off permanently.
 */
using UnityEngine;

public class BlinkingLightFloor2Script : MonoBehaviour {

    public Material lightBulbOn;
    public Material lightBulbOff;
    public Light windowLight;

    private Material[] mats;
    private float blinkingTime = 0.0f;
    private float blinkingMaxTime = 10.0f;
    private bool lightIsBroken = false;


    // Use this for initialization
    void Start () {
        windowLight.gameObject.SetActive(false);

        mats = GetComponent<Renderer>().materials;
        mats[2] = lightBulbOff;
        GetComponent<Renderer>().materials = mats;
    }
	
	// Update is called once per frame
	void Update () {
        if (Consts.generalLightsOn && !lightIsBroken && !Consts.gamePaused &&
            PlayerController.player.transform.position.y > 6.0f && PlayerController.player.transform.position.y < 8.5f)
        {
            // When this test fails, the else branch sets lightIsBroken, so the light stays off for
            // the rest of the scene.
            if ((Consts.effectRotatingChair && !Consts.stopChair) ||
                (!Consts.effectRotatingChair && !Consts.effectPlaneRotatingChairEntered) ||
                !Consts.effectLightSparks)
            {
                // Start blinking after a maximum period
                float blink = Time.time - blinkingTime;
                // A 10 s cycle: within 1–3 s, 5–6 s and past 8 s the light toggles every frame,
                // and otherwise it is off. For example, blink=2.0 flickers, blink=4.0 is dark, and
                // past 10 the cycle restarts.
                if (blink > blinkingMaxTime)
                {
                    blinkingTime = Time.time;
                }
                else if ((blink >= 1.0f && blink <= 3.0f) || (blink >= 5.0f && blink <= 6.0f) || blink > 8.0f)
                {
                    if (!windowLight.gameObject.activeSelf)
                    {
                        windowLight.gameObject.SetActive(true);
                        mats[2] = lightBulbOn;
                    }
                    else
                    {
                        windowLight.gameObject.SetActive(false);
                        mats[2] = lightBulbOff;
                    }
                }
                else
                {
                    windowLight.gameObject.SetActive(false);
                    mats[2] = lightBulbOff;
                }

                // The edited array must be assigned back to the renderer for the material swap to
                // appear.
                GetComponent<Renderer>().materials = mats;
            }
            else
            {
                mats[2] = lightBulbOff;
                GetComponent<Renderer>().materials = mats;
                windowLight.gameObject.SetActive(false);
                lightIsBroken = true;
            }
        }
    }
}
