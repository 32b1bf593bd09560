using UnityEngine;

/// <summary>
/// Scrolls a list toward its end at speed per second while canScroll is set.
/// </summary>
[AddComponentMenu("UI/AutoScroll")]
public class AutoScroll : MonoBehaviour
{
	public UIScrollList list;
	public bool canScroll;
	public float speed = 0.05f;

	void Update()
	{
		if (canScroll)
		{
			list.ScrollPosition += speed * Time.deltaTime;
		}
	}

	public void Reset()
	{
		canScroll = false;
		list.ScrollPosition = 0f;
	}
}
