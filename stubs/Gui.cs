// Stand-in for the UI controls library (SpriteText, Sprite, UIButton, UIScrollList, UIPanelManager):
// plain components that keep what the scripts set; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class Sprite : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);

	public void SetColor(Color c)
	{
		color = c;
	}
}

public class SpriteText : Sprite
{
	public string Text = string.Empty;
}

public class UIButton : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = string.Empty;
	public bool controlIsEnabled = true;

	// The host's press: calls the named method, public or not, while the button is shown and enabled.
	public void Press()
	{
		if (gameObject.activeInHierarchy && controlIsEnabled && scriptWithMethodToInvoke != null && methodToInvoke != string.Empty)
		{
			Engine.Call(scriptWithMethodToInvoke, methodToInvoke);
		}
	}
}

public class UIScrollList : MonoBehaviour
{
	public GameObject[] sceneItems = new GameObject[0];
	readonly List<GameObject> items = new List<GameObject>();
	float position;

	public int Count
	{
		get { return items.Count; }
	}

	// 0 is the top, 1 the end.
	public float ScrollPosition
	{
		get { return position; }
		set { position = Mathf.Clamp01(value); }
	}

	public void AddItem(GameObject item)
	{
		items.Add(item);
	}

	// Re-reads the items from sceneItems, from the top.
	public void OnEnable()
	{
		items.Clear();
		items.AddRange(sceneItems);
	}
}

public class UIPanelManager : MonoBehaviour
{
	GameObject shown;

	public void BringIn(string panelName)
	{
		BringInImmediate(panelName);
	}

	// Shows the child panel of that name and hides the one shown before.
	public void BringInImmediate(string panelName)
	{
		if (shown != null)
		{
			shown.SetActive(false);
		}
		shown = transform.Find(panelName).gameObject;
		shown.SetActive(true);
	}
}
