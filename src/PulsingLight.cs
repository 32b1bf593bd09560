/*
 * Makes a light's intensity swing around a range and can switch it off after a set count.
 * StopPulsing(int) arms the count, which Update advances and then acts on.
 */
using UnityEngine;

[AddComponentMenu("Level/PulsingLight")]
public class PulsingLight : MonoBehaviour
{
	public Light source;
	public bool stopAtTime = false;
	public float speed = 0.05f;
	public float minIntensity = 0.1f;
	public float maxIntensity = 2.0f;
	public bool canUpdate = true;

	float updateSpeed = 0f;
	int timeToFinish = 0;
	int timeLength = 0;

	void Start()
	{
		updateSpeed = speed;
	}

	void Update()
	{
		// A length of 0 switches the light off on the next frame.
		if (timeToFinish >= timeLength && stopAtTime)
		{
			StopPulsing();
			stopAtTime = false;
		}

		if (source != null && canUpdate)
		{
			// updateSpeed is a rate of change: past either bound it is nudged back by speed each
			// frame, so intensity overshoots and turns round gradually rather than bouncing.
			if (source.intensity > maxIntensity) 
			{
				updateSpeed -= speed;
			}
			else if (source.intensity < minIntensity)
			{
				updateSpeed += speed;
				// Only counted while stopAtTime is set; StopPulsing(int) starts the count again.
				if (stopAtTime) { ++timeToFinish; }
			}

			source.intensity += updateSpeed;
		}
	}

	// Control whether light can be updated
	public void StartPulsing()
	{
		canUpdate = true;
		source.enabled = true;
	}
	
	public void StopPulsing()
	{
		canUpdate = false;
		source.enabled = false;
	}

	public void StopPulsing(int length)
	{
		stopAtTime = true;
		timeLength = length;
		timeToFinish = 0;
	}
}
