/*
 * Makes a light flicker like fire by stepping its intensity and range through a repeating
 * four-phase cycle of random targets around their starting values. Exactly one phase flag is true
 * at a time. Each phase moves both values by a fixed 0.06 per frame, not scaled by deltaTime,
 * toward its targets. When both targets are reached, the phase hands over to the next one, mostly
 * drawing new targets with SetRand. Nothing changes while the game is paused.
 */
using UnityEngine;

public class FireLightSimulatorScript : MonoBehaviour {

    public Light fireLight;

    float startIntens;
    float startRange;
    float minIntens;
    float maxIntens;
    float minRange;
    float maxRange;

    bool dimming;
    bool brightening;
    bool dimmingAgain;
    bool brighteningToMax;

    float rnIntens;
    float rnRange;

    bool setRand = true;

    float intensSpeed = 0.06f;
    float rangeSpeed = 0.06f;

	// Use this for initialization
	void Start () {
        dimming = true;
        brightening = false;
        dimmingAgain = false;
        brighteningToMax = false;


        startIntens = fireLight.intensity;
        // Intensity varies from 93% to 105% of its start and range from 98% to 102%; with
        // intensity 2 and range 10 that is 1.86 to 2.1 and 9.8 to 10.2.
        minIntens = startIntens*0.93f;
        maxIntens = startIntens*1.05f;

        startRange = fireLight.range;
        minRange = startRange * 0.98f;
        maxRange = startRange * 1.02f;


    }

    // Update is called once per frame
    void Update()
    {

        if (!Consts.gamePaused)
        {
            if (setRand){
                // The first dimming target lies between the minimum and the starting value.
                SetRand(minIntens, startIntens, minRange, startRange);
                setRand = false;
            }

            if (dimming)
            {
                // Each value steps only while it is on the wrong side of its target, and the phase
                // ends when both have arrived. The fixed step can overshoot by up to 0.06: from
                // 2.0 toward 1.9 it goes 1.94, then 1.88.
                if (fireLight.intensity <= rnIntens  && fireLight.range <= rnRange)
                {
                    dimming = false;
                    brightening = true;
                    // The brightening target is drawn between the dimming target just reached and
                    // the maximum.
                    SetRand(rnIntens, maxIntens, rnRange, maxRange);
                }
                else
                {
                    if (fireLight.intensity > rnIntens)
                    {
                        fireLight.intensity -= intensSpeed;
                    }
                    if (fireLight.range > rnRange)
                    {
                        fireLight.range -= rangeSpeed;
                    }
                }
            }
            else if (brightening)
            {
                if (fireLight.intensity >= rnIntens && fireLight.range >= rnRange)
                {
                    brightening = false;
                    dimmingAgain = true;
                    // The second dimming target is drawn between the minimum and the brightening
                    // target just reached.
                    SetRand(minIntens, rnIntens, minRange, rnRange);

                }
                else
                {
                    if (fireLight.intensity < rnIntens)
                    {
                        fireLight.intensity += intensSpeed;
                    }
                    if (fireLight.range < rnRange)
                    {
                        fireLight.range += rangeSpeed;
                    }
                }
            }

            else if (dimmingAgain)
            {
                if (fireLight.intensity <= rnIntens && fireLight.range <= rnRange)
                {
                    dimmingAgain = false;
                    brighteningToMax = true;

                }
                else
                {
                    if (fireLight.intensity > rnIntens)
                    {
                       fireLight.intensity -= intensSpeed;
                    }
                    if (fireLight.range > rnRange)
                    {
                       fireLight.range -= rangeSpeed;
                    }
                }

            }


           else if (brighteningToMax)
            {
                // This phase heads for the fixed maxima instead of random targets and may end up
                // to one step above them.
                if (fireLight.intensity >= maxIntens && fireLight.range >= maxRange)
                {
                    brighteningToMax = false;
                    dimming = true;
                    // Setting setRand makes the next cycle start with fresh targets.
                    setRand = true;
                }
                else
                {
                    if (fireLight.intensity < maxIntens)
                    {
                        fireLight.intensity += intensSpeed;
                    }
                    if (fireLight.range < maxRange)
                    {
                        fireLight.range += rangeSpeed;
                    }
                }

            }
        }
    }

    void SetRand(float minI, float maxI, float minR, float maxR)
    {
        // With float arguments, Random.Range can return either end of the range.
        rnIntens = Random.Range(minI, maxI);
        rnRange = Random.Range(minR, maxR);
    }
}
