using UnityEngine;

/// <summary>
/// Moves the highlight over the buttons, one button per push of the left stick or D-pad.
/// </summary>
[AddComponentMenu("UI/MenuNavigation")]
public class MenuNavigation : MonoBehaviour
{
	public bool canUse;
	public int buttonPosition;
	public Transform buttonHighlight;
	public Transform[] buttons;

	bool pushed;

	void Update()
	{
		if (!canUse)
		{
			return;
		}

		float y = ControlsManager.Instance.LS_Y();
		if (y == 0)
		{
			y = ControlsManager.Instance.DP_Y();
		}

		// Down moves to the next button, up to the previous; the stick must come back before the
		// next push counts.
		if (y > 0.5f || y < -0.5f)
		{
			if (!pushed)
			{
				buttonPosition = Mathf.Clamp(buttonPosition + (y < 0 ? 1 : -1), 0, buttons.Length - 1);
			}
			pushed = true;
		}
		else
		{
			pushed = false;
		}

		buttonHighlight.position = buttons[buttonPosition].position;
	}
}
