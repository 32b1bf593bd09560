/*
 * Drives a heartbeat vibration on the first gamepad and layered looping music, both stronger as a
 * distance shrinks. BeginRumble runs once until init is cleared. It starts the HeartRumble
 * coroutine when a controller is connected and starts four sound layers, three of them at zero
 * volume. The coroutine writes motor levels into LT and RT, and Update sends them to the pad each
 * frame after choosing beat strength and timing from intense. SetBeatIntensity maps a distance to
 * intense and to music layers, and StopRumble zeroes the motors and ends the coroutine's loop.
 */
using UnityEngine;
using System.Collections;
using XInputDotNetPure;

[AddComponentMenu("Input/ControllerRumble")]
public class ControllerRumble: MonoBehaviour
{
    public enum Intensity
    {
        Low,
        Med,
        High,
        HolyShit,
        STOP
    }

    public Intensity intense;

    private float LT = 0;
    private float RT = 0;
    private int delay = 0;
    private float beatRate = 0.3f;
    private float beatDelay = 0.15f;
    private float startEndDelay = 0.5f;
    private bool initialized;

    public bool init
    {
        get { return initialized; }
        set { initialized = value; }
    }

    public void BeginRumble()
    {
		if(!initialized)
		{
            delay = 0;
	    	if(ControlsManager.Instance.IsControllerConnected)
	        {
	            StartCoroutine(HeartRumble());
	        }
	        SoundManager.Instance.Play("Layer1", true);
	        SoundManager.Instance.PlayWithVolume("Layer2", 0, true);
	        SoundManager.Instance.PlayWithVolume("Layer3", 0, true);
	        SoundManager.Instance.PlayWithVolume("Layer4", 0, true);

	        initialized = true;
		}
    }

    IEnumerator HeartRumble()
    {
        // delay only cycles 0, 1, 2 and is reset at 2, so this repeats until StopRumble sets it to
        // 4. The check is reached only between beats, so the current beat finishes first.
        while (delay < 3)
        {
            if (delay == 2)
            {
                delay = 0;
            }
            // One beat is a pause, the right motor at beatRate, then the left, then both off and a
            // pause. With Low that is 0.5 + 0.15 + 0.15 + 0.5 = 1.3 s.
            yield return new WaitForSeconds(startEndDelay);
            LT = 0;
            RT = beatRate;
            yield return new WaitForSeconds(beatDelay);
            LT = beatRate;
            RT = 0;
            yield return new WaitForSeconds(beatDelay);
            LT = 0;
            RT = 0;
            yield return new WaitForSeconds(startEndDelay);
            delay++;
        }
    }

    void Update()
    {
        if (ControlsManager.Instance == null)
        {
            return;
        }

		if(!ControlsManager.Instance.IsControllerConnected)
		{
			return;
		}
		
        // The coroutine reads these fields at each step, so a new intense changes the beat from
        // its next step. STOP only zeroes beatRate and keeps the previous timings.
        switch (intense)
        {
            case Intensity.Low:
                beatRate = 0.3f;
                startEndDelay = 0.5f;
                beatDelay = 0.15f;
                break;
            case Intensity.Med:
                beatRate = 0.5f;
                startEndDelay = 0.4f;
                beatDelay = 0.15f;
                break;
            case Intensity.High:
                beatRate = 0.85f;
                startEndDelay = 0.25f;
                beatDelay = 0.1f;
                break;
            case Intensity.HolyShit:
                beatRate = 0.95f;
                startEndDelay = 0.06f;
                beatDelay = 0.1f;
                break;
            case Intensity.STOP:
                beatRate = 0;
                break;
            default:
                break;
        }

        SetVibration(LT, RT);
    }

    void SetVibration(float lt, float rt)
    {
        GamePad.SetVibration(PlayerIndex.One, lt, rt);
    }

    public void SetIntensity(int index)
    {
        intense = (Intensity)index;
    }

    public void SetBeatIntensity(float magnitude)
    {
        // Distances of 40 or more change nothing. Exactly 15, 25 or 35 fall through to the last
        // branch, giving Low with the upper layers faded out.
        if (magnitude < 40)
        {
            if (magnitude < 15)
            {
                SetIntensity(3);
                SoundManager.Instance.FadeIn("Layer4", 0.05f);
            }

            else if (magnitude > 15 && magnitude < 25)
            {
                SetIntensity(2);
                SoundManager.Instance.FadeIn("Layer3", 0.05f);
                SoundManager.Instance.FadeOut("Layer2", 0.05f);
                SoundManager.Instance.FadeOut("Layer4", 0.05f);
            }

            else if (magnitude > 25 && magnitude < 35)
            {
                SetIntensity(1);
                SoundManager.Instance.FadeIn("Layer2", 0.05f);
                SoundManager.Instance.FadeOut("Layer3", 0.05f);
                SoundManager.Instance.FadeOut("Layer4", 0.05f);
            }

            else
            {
                SetIntensity(0);
                SoundManager.Instance.FadeOut("Layer2", 0.05f);
                SoundManager.Instance.FadeOut("Layer3", 0.05f);
                SoundManager.Instance.FadeOut("Layer4", 0.05f);
            }
        }
    }

    public void StopRumble()
    {
        SetIntensity(4);
        LT = 0;
        RT = 0;
        SetVibration(LT, RT);

        delay = 4;
    }

    void OnDestroy()
    {
        // Zeroing the motors before halting the coroutines leaves the pad still.
        StopRumble();
        StopCoroutine("HeartRumble");
        StopAllCoroutines();
    }
}
