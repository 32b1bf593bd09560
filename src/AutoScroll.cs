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

	// Back to the top; the panel being hidden is what stops the scrolling.
	public void Reset()
	{
		list.ScrollPosition = 0f;
	}
}
