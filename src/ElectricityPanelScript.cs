/*
 * Runs a two-step panel: clicking it swings its cover open, clicking again turns the lever, and
 * the finished lever turns the lights on and swaps the doors. Update sends clicks and ongoing
 * motion to openPanel, rotateLever or closePanel according to the moving and done flags.
 * rotateLever sets Consts.generalLightsOn, which drives the blinking window light in Update.
 */
using UnityEngine;

public class ElectricityPanelScript : MonoBehaviour
{
    public GameObject door1door;
    public GameObject door1doorWithoutNoReturn;
    public GameObject panelDoorUp;
    public GameObject panelRotPoint;
    public GameObject lever;
    public GameObject leverRotPoint;
    public GameObject lightCylinder1;
    public GameObject lightCylinder2;
    public GameObject lightCylinder3;
    public GameObject lightCylinder4;
    public Light backDoorLight;
    public Light windowLight;
    public Material lightBulb;
    public Material greenColor;
    public AudioSource openingAudio;
    public AudioSource leverAudio;
    public AudioSource electricityOnAudio;
    private float panelOpenSpeed = 110f;
    private float maxOpen = 230f;
    private float leverRotSpeed = 110f;
    private float maxRotate = 280f;
    private float minOpen;
    private float blinkingTime;
    private float blinkingMaxTime = 10f;
    private bool panelDoorUpMoving;
    private bool panelDoorUpOpened;
    private bool leverRotated;
    private bool leverRotating;
    // Use this for initialization
    void Start()
    {
        backDoorLight.gameObject.SetActive(false);
        windowLight.gameObject.SetActive(false);
        // lightBulb is a material, so this black colour shows on every renderer that uses it until
        // rotateLever brightens it.
        lightBulb.SetColor("_Color", new Color(0f, 0f, 0f, 0f));
        electricityOnAudio.gameObject.SetActive(false);
        door1door.gameObject.SetActive(false);
        // Only one of the two door objects is active at a time, and rotateLever swaps them.
        door1doorWithoutNoReturn.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if ((PlayerController.clickedObject != null && PlayerController.clickedObject.tag == Consts.electricityPanelTag) || panelDoorUpMoving || leverRotating)
        {
            // Cover not yet open: open it. Cover open and lever not turned: turn the lever.
            // closePanel runs only after the lever has been turned and this branch is entered
            // again.
            if (!panelDoorUpOpened || leverRotated)
            {
                panelDoorUpMoving = true;
                if (!panelDoorUpOpened)
                {
                    if (!openingAudio.isPlaying && !Consts.gamePaused)
                    {
                        openingAudio.Play();
                    }
                    openPanel();
                }
                else
                {
                    closePanel();
                }
            }
            else
            {
                // Set so the lever keeps turning on later frames without a click; rotateLever
                // clears it.
                leverRotating = true;
                if (!leverRotated)
                {
                    if (!leverAudio.isPlaying && !Consts.gamePaused)
                    {
                        leverAudio.Play();
                    }
                    rotateLever();
                }
            }
        }
        if (Consts.generalLightsOn && !Consts.gamePaused)
        {
            // Seconds into the current ten-second cycle, measured from blinkingTime, which
            // rotateLever first sets and which is reset here each time the cycle runs out.
            float time = Time.time - blinkingTime;
            if (time > blinkingMaxTime)
            {
                blinkingTime = Time.time;
            }
            else if ((time >= 1f && time <= 3f) || (time >= 5f && time <= 6f) || time > 8f)
            {
                // Within 1–3 s, 5–6 s and after 8 s the light is toggled every frame, so it
                // flickers; at 4 s, for example, the else branch keeps it off.
                if (windowLight.gameObject.activeSelf == false)
                {
                    windowLight.gameObject.SetActive(true);
                }
                else
                {
                    windowLight.gameObject.SetActive(false);
                }
            }
            else
            {
                windowLight.gameObject.SetActive(false);
            }
        }
    }

    void openPanel()
    {
        Vector3 rotPoint = new Vector3(panelRotPoint.transform.position.x, panelRotPoint.transform.position.y, panelRotPoint.transform.position.z);
        panelDoorUp.transform.RotateAround(rotPoint, panelDoorUp.transform.forward, -panelOpenSpeed * Time.deltaTime);
        // From 0 the angle wraps to about 359 and drops below 230 after a 130-degree turn, about
        // 1.2 s at 110 degrees per second.
        if (panelDoorUp.transform.localEulerAngles.y < maxOpen)
        {
            panelDoorUpOpened = true;
            panelDoorUpMoving = false;
        }
    }

    void rotateLever()
    {
        Vector3 rotPoint = new Vector3(leverRotPoint.transform.position.x, leverRotPoint.transform.position.y, leverRotPoint.transform.position.z);
        lever.transform.RotateAround(rotPoint, lever.transform.right, -leverRotSpeed * Time.deltaTime);
        // Same wrap: from 0 the lever finishes after turning about 80 degrees, in under a second.
        // Everything below runs once, since the caller only comes here while leverRotated is
        // false.
        if (lever.transform.localEulerAngles.x < maxRotate)
        {
            leverRotating = false;
            leverRotated = true;
            // Retagging this object means clicks on it no longer match electricityPanelTag.
            gameObject.tag = Consts.untagged;
            lightBulb.SetColor("_Color", new Color(0.8f, 0.8f, 0.8f, 1f));
            backDoorLight.gameObject.SetActive(true);
            blinkingTime = Time.time;
            lightCylinder1.GetComponent<Renderer>().material = greenColor;
            lightCylinder2.GetComponent<Renderer>().material = greenColor;
            lightCylinder3.GetComponent<Renderer>().material = greenColor;
            lightCylinder4.GetComponent<Renderer>().material = greenColor;
            electricityOnAudio.gameObject.SetActive(true);
            door1door.gameObject.SetActive(true);
            door1doorWithoutNoReturn.gameObject.SetActive(false);
            Consts.generalLightsOn = true;
            RenderSettings.ambientIntensity += 0.4f;
            // If the torch is lit, it is turned off with its sound, and canSwitchTorch then stops
            // it from being turned on again.
            if (Consts.torchActive)
            {
                PlayerController.torchAudio.Play();
                PlayerController.switchTorchOnOff();
            }
            Consts.canSwitchTorch = false;
        }
    }

    void closePanel()
    {
        Vector3 rotPoint = new Vector3(panelRotPoint.transform.position.x, panelRotPoint.transform.position.y, panelRotPoint.transform.position.z);
        panelDoorUp.transform.RotateAround(rotPoint, panelDoorUp.transform.forward, panelOpenSpeed * Time.deltaTime);
        // Closed once the angle has wrapped past 0 into 0..130 (360 - maxOpen, the turn made while
        // opening); the angle it starts from, just under maxOpen, lies outside that span.
        if (panelDoorUp.transform.localEulerAngles.y >= minOpen && panelDoorUp.transform.localEulerAngles.y < 360f - maxOpen)
        {
            panelDoorUpOpened = false;
            panelDoorUpMoving = false;
        }
    }
}
