/*
 * Grows a ring by speed each frame from 0 past maxWidth and starts over; while the player is in
 * the portal it clears canUpdate and collapses the ring, which stays stopped until canUpdate is
 * set again.
 */
using UnityEngine;

[AddComponentMenu("UI/Pulse")]
public class Pulse : MonoBehaviour
{
	public Transform ring;

	float size;
	public float speed = 0.05f;
	public float maxWidth = 6.0f;
	public bool canUpdate = true;

	void Update()
	{
		if (GameManager.Instance.levelController != null && GameManager.Instance.levelController.playerInPortal)
		{
			canUpdate = false;
			Reset();
		}

		if (canUpdate)
		{
			if (size > maxWidth)
			{
				size = 0.0f;
			}
		
			size += speed;
			ring.transform.localScale = new Vector3(size, size, size);
		}
	}

	public void Reset()
	{
		size = 0.0f;
		ring.transform.localScale = new Vector3(size, size, size);
	}
}
