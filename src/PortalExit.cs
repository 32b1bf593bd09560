/*
 * Animates a level exit portal: spins it about its vertical axis and sends out an expanding,
 * fading ring, collapsed while the player is in the portal. StopPulsing passes a stop count to the
 * pulsing light and later disables the portal camera once the light has switched itself off.
 */
using UnityEngine;

[AddComponentMenu("Level/PortalExit")]
public class PortalExit : MonoBehaviour
{
	public Transform portal;
	public PulsingLight pLight;
	public Camera pCamera;

	public Sprite ring;
	public float pulseSpeed = 0.05f;
	public float maxWidth = 6.0f;
	float speed = 60.0f;
	float pulseAlpha = 1.0f;

	// Checking if we should set camera to false
	bool checkForFinished;

	float axis;
	float size;
	float cR, cG, cB;

	void Start()
	{
		cR = ring.color.r;
		cG = ring.color.g;
		cB = ring.color.b;
	}

	// Call from other objects to ensure pulsing stops properly
	public void StopPulsing(int length)
	{
		pLight.StopPulsing(length);
		checkForFinished = true;
	}

	void Update()
	{
		// PulsingLight clears stopAtTime when it switches itself off, and that is the moment the
		// camera is disabled.
		if (checkForFinished && !pLight.stopAtTime)
		{
			pCamera.enabled = false;
			checkForFinished = false;
		}

		if (axis >= 360.0f)
		{
			axis = 0.0f;
		}

		axis += Time.smoothDeltaTime * speed;
		portal.localEulerAngles = new Vector3(0f, axis, 0f);

		if (GameManager.Instance.levelController != null && GameManager.Instance.levelController.playerInPortal)
		{
			size = 0f;
			ring.transform.localScale = new Vector3(size, size, size);
		}
		else
		{
			// New pulse
			if (size > maxWidth)
			{
				size = 0.0f;
				pulseAlpha = 1.0f;
			}

			size += pulseSpeed;
			ring.transform.localScale = new Vector3(size, size, size);

			// Fading starts past 65% of maxWidth; with the defaults that is size 3.9, about 79
			// frames into a pulse of roughly 120.
			if (pulseAlpha > 0 && size > maxWidth*0.65f)
			{
				pulseAlpha -= pulseSpeed*0.16f;
			}

			ring.SetColor(new Color(cR, cG, cB, pulseAlpha));
		}
	}
}
