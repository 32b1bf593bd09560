/*
 * Shows the controls screen: hides its own back button and device text, then points the shared B
 * button and the B input at Back, which returns to the main menu.
 */
using UnityEngine;

[AddComponentMenu("UI/ControlsPanel")]
public class ControlsPanel : MonoBehaviour
{
	public GameObject backButton;
	public GameObject deviceText, otherText;

	void Start()
	{
		ObjectManager.Set_Active(backButton, false);
		ObjectManager.Set_Active(deviceText, false);
		GameManager.Instance.controller.SetSelectButtonMethod(null, string.Empty);
		GameManager.Instance.controller.SetBackButtonMethod(this, "Back");
	}

	void Update()
	{
		if (ControlsManager.Instance.GetB_Select())
		{
			Back();
		}
	}

	void Back()
	{
		GameManager.Instance.controller.TransitionToMainMenu();
	}
}
