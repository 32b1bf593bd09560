/*
 * Owns the UI camera and the overlays shown on it, the hearts counter and the level results panel.
 * Instance finds or creates the shared manager, and each overlay is instantiated from Resources
 * under this object and destroyed when hidden.
 */
using UnityEngine;

[AddComponentMenu("UI/UICameraManager")]
public class UICameraManager : MonoBehaviour
{
	static UICameraManager mInstance;
	public Camera cam;

	LevelResults results;

	bool isLastLevel = false;
	public bool showingResults = false;
	bool showingHearts = false;
	NumberOfHearts hearts;

	public static UICameraManager Instance
	{
		get 
		{
			if (mInstance == null)
			{
				GameObject go = GameObject.Find("_UICamera");
				// With no camera in the scene, one is built from the UICamera prefab and renamed
				// so later lookups find it.
				if (go == null)
				{
					GameObject newGo = Instantiate(ObjectManager.LoadResource("Prefabs/", "UICamera")) as GameObject;
					newGo.name = "_UICamera";
					mInstance = newGo.GetComponent<UICameraManager>();
				}
				else
				{
					mInstance = go.GetComponent<UICameraManager>();
				}
			}
			return mInstance;
		}
	}

	void Awake()
	{
		mInstance = this;
	}

	public void Control(bool enable)
	{
		cam.enabled = enable;
	}

	public void ShowHeartsCollected(bool show)
	{
		if (show && showingHearts && hearts != null)
		{
			Destroy(hearts.gameObject);
			hearts = null;
			showingHearts = false;
		}

		// While results are showing the camera stays on, so hiding the hearts cannot blank the
		// results.
		if (!showingResults)
		{
			Control(show);
		}
		
		if (show)
		{
			showingHearts = true;
			GameObject newGo = Instantiate(ObjectManager.LoadResource("Prefabs/", "NumberOfHearts")) as GameObject;

			newGo.transform.parent = gameObject.transform;
			newGo.transform.localPosition = Vector3.zero;
			hearts = newGo.GetComponent<NumberOfHearts>();
		}
		else
		{
			if (hearts != null)
			{
				Destroy(hearts.gameObject);
				hearts = null;
				showingHearts = false;
			}
		}
	}

	public void LevelResults(bool create)
	{
		// On the final level no results appear: victory is set, and Winpoints.End destroys this
		// camera and loads the end screen; isLastLevel makes every later call return early.
		if (GameManager.Instance.levelController.nextLevel == "End")
		{
			isLastLevel = true;
			GameManager.Instance.victory = true;
			GameManager.Instance.win.End();
		}

		if (isLastLevel)
		{
			return;
		}

		Control(create);
		if (!create)
		{
			Destroy(results.gameObject);
			results = null;
			showingResults = false;
		}
		else
		{
			showingResults = true;
			GameObject newGo = Instantiate(ObjectManager.LoadResource("Prefabs/", "LevelResults")) as GameObject;

			newGo.transform.parent = gameObject.transform;
			newGo.transform.localPosition = Vector3.zero;
			results = newGo.GetComponent<LevelResults>();
		}
	}
}
