/*
 * Shows the credits screen: fills the auto-scrolling list with scene containers found by name,
 * sets the version label, and on B resets the scroll and returns to the main menu.
 */
using UnityEngine;

[AddComponentMenu("UI/CreditsPanel")]
public class CreditsPanel : MonoBehaviour
{
	public AutoScroll scroll;
	public SpriteText version;
	public GameObject backButton;

	UIScrollList list;
	int length = 10;

	void Start()
	{
		ObjectManager.Set_Active(backButton, false);
		GameManager.Instance.controller.SetSelectButtonMethod(null, string.Empty);
		GameManager.Instance.controller.SetBackButtonMethod(this, "Back");

		if (version != null)
		{
			version.Text = "v" + GameManager.Instance.Version;
		}

		list = scroll.list;
		list.sceneItems = new GameObject[length];

		string prefix = "Container0";

		// With length 10 every index takes the Container0 prefix, so the names run Container00 to
		// Container09; the Container prefix applies only from index 10 up.
		for (int i = 0; i < length; ++i)
		{
			prefix = (i < 10) ? "Container0" : "Container";
		
			list.sceneItems[i] = GameObject.Find(prefix + i);
			list.AddItem(GameObject.Find(prefix + i));
		}

		list.OnEnable();
		scroll.canScroll = true;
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
		scroll.Reset();
		GameManager.Instance.controller.TransitionToMainMenu();
	}
}
