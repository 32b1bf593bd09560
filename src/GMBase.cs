using UnityEngine;

/// <summary>
/// Base of the GameManager: level names shared by the screens, the quit combo and level loading.
/// Each level is a scene whose root object is named after it.
/// </summary>
[AddComponentMenu("Utils/Management/GMBase")]
public class GMBase : MonoBehaviour
{
	#region Variables
	public static string MENU = "Menu";
	public static string END = "End";

	public bool canQuit;
	public bool skipMenuIntro;
	public string Version;

	string loadedLevel;
	#endregion

	#region builtinfunctioncalls
	/// <summary>
	/// MenuController calls this again on each menu load, so it is safe to repeat.
	/// </summary>
	public virtual void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	protected virtual void Update()
	{
		if (canQuit && ControlsManager.Instance.ControllerQuit())
		{
			QuitToMainMenu();
		}
	}
	#endregion

	#region Level Functions
	protected virtual void QuitToMainMenu()
	{
		canQuit = false;
		SoundManager.Instance.ClearAllSources();
		LoadAndDelete(MENU, loadedLevel);
	}

	/// <summary>
	/// Loads levelToLoad next to the current scenes and destroys the root object named levelToDelete.
	/// </summary>
	public void LoadAndDelete(string levelToLoad, string levelToDelete)
	{
		Application.LoadLevelAdditive(levelToLoad);
		Delete(levelToDelete);
		loadedLevel = levelToLoad;
	}

	public void DeleteAll()
	{
		Delete(loadedLevel);
	}

	void Delete(string levelName)
	{
		GameObject level = GameObject.Find(levelName);
		if (level != null)
		{
			Destroy(level);
		}
	}

	public void SetMenuButtonState(UIButton button, bool state)
	{
		if (button != null)
		{
			button.controlIsEnabled = state;
		}
	}
	#endregion
}
