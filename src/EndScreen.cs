/*
 * Runs the end-of-game screen: reads the last level's score and hearts from PlayerPrefs, retitles
 * itself on victory, then reveals its parts one at a time before allowing input. A coroutine sets
 * show flags on a timer, and Update copies those flags onto the objects until the sequence ends.
 * Once navigation is on, the A input and the on-screen A button both lead to Retry or OK according
 * to the highlighted position, and each of these loads another scene through GameManager.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("UI/EndScreen")]
public class EndScreen : MonoBehaviour
{
	public MenuNavigation nav;
	public SpriteText titleText;

	public SpriteText scoreTitle;
	public SpriteText scoreText;
	public SpriteText heartTitle;
	public SpriteText heartText;
	public UIButton button;
	public UIButton button2;

	public UIButton aButton;
	public SpriteText retryText;

	int heartsTotal, heartsCollected;
	string level;

	bool showScore;
	bool showHearts;
	bool showButton;
	bool showButton2;
	bool finishedCoroutine;

	void Start()
	{
		nav.canUse = false;
		ObjectManager.Set_Active(aButton.gameObject, false);
		ObjectManager.Set_Active(nav.buttonHighlight.gameObject, false);

		// Get last level
		if (PlayerPrefs.HasKey("LastLevel"))
		{
			level = PlayerPrefs.GetString("LastLevel");

			// Get last score
			if (PlayerPrefs.HasKey(level + "Score"))
			{
				scoreText.Text = PlayerPrefs.GetInt(level + "Score").ToString();
			}

			// Get hearts number
			if (PlayerPrefs.HasKey(level + "-Hearts-Collected") && PlayerPrefs.HasKey(level + "-Hearts-Total"))
			{
				heartsCollected = PlayerPrefs.GetInt(level + "-Hearts-Collected");
				heartsTotal = PlayerPrefs.GetInt(level + "-Hearts-Total");
				heartText.Text = heartsCollected.ToString() + "/" + heartsTotal.ToString();
			}
		}

		if (GameManager.Instance.victory)
		{
			titleText.Text = "VICTORY";
			retryText.Text = "New Game";
		}

		// Every show flag is still false here, so this hides all the parts before the reveal
		// begins.
		ObjectManager.Set_Active(scoreTitle.gameObject, showScore);
		ObjectManager.Set_Active(scoreText.gameObject, showScore);
		ObjectManager.Set_Active(heartTitle.gameObject, showHearts);
		ObjectManager.Set_Active(heartText.gameObject, showHearts);
		ObjectManager.Set_Active(button.gameObject, showButton);
		ObjectManager.Set_Active(button2.gameObject, showButton2);

		GameManager.Instance.rumble.StopRumble();
		GameManager.Instance.rumble.init = false;
		GameManager.Instance.skipMenuIntro = true;

		SoundManager.Instance.ClearAllSources();

		StartCoroutine(ShowContentsSequentially());
	}

	/// <summary>
	/// Reveals the score at 0.5s, the hearts at 1.0s, button2 at 1.5s and button at 2.0s, then
	/// unlocks navigation at 2.2s.
	/// </summary>
	IEnumerator ShowContentsSequentially()
	{
		yield return new WaitForSeconds(0.5f);
		showScore = true;

		yield return new WaitForSeconds(0.5f);
		showHearts = true;

		yield return new WaitForSeconds(0.5f);
		showButton2 = true;

		yield return new WaitForSeconds(0.5f);
		showButton = true;

		yield return new WaitForSeconds(0.2f); // Extra emphasis

		finishedCoroutine = true;

		nav.canUse = true;
		ObjectManager.Set_Active(aButton.gameObject, true);
		GameManager.Instance.SetMenuButtonState(aButton, true);
		ObjectManager.Set_Active(nav.buttonHighlight.gameObject, true);
	}

	void Update()
	{
		// Syncing stops once the sequence is done, so the revealed objects are no longer set every
		// frame.
		if (!finishedCoroutine)
		{
			ObjectManager.Set_Active(scoreTitle.gameObject, showScore);
			ObjectManager.Set_Active(scoreText.gameObject, showScore);
			ObjectManager.Set_Active(heartTitle.gameObject, showHearts);
			ObjectManager.Set_Active(heartText.gameObject, showHearts);
			ObjectManager.Set_Active(button.gameObject, showButton);
			ObjectManager.Set_Active(button2.gameObject, showButton2);
		}

		CheckInput();
		UpdateButtons();
	}

	void CheckInput()
	{
		if (ControlsManager.Instance.GetA_Select())
		{
			if (nav.canUse)
			{
				if (nav.buttonPosition == 0)
				{
					Retry();
				}
				else if (nav.buttonPosition == 1)
				{
					OK();
				}
			}
		}
	}

	/// <summary>
	/// Keeps the on-screen A button pointed at the same method the A input would call for the
	/// highlighted position.
	/// </summary>
	void UpdateButtons()
	{
		if (nav.canUse)
		{
			if (nav.buttonPosition == 0)
			{ 
				aButton.scriptWithMethodToInvoke = this;
				aButton.methodToInvoke = "Retry";		
			}
			else if (nav.buttonPosition == 1)
			{ 
				aButton.scriptWithMethodToInvoke = this;
				aButton.methodToInvoke = "OK";			
			}
		}
	}

	void Retry()
	{
		// After a victory the run restarts from the first level; otherwise the level last played
		// is loaded again.
		if (GameManager.Instance.victory)
		{
			GameManager.Instance.LoadAndDelete(GameManager.LEVEL_1, GMBase.END);
		}
		else
		{
			GameManager.Instance.LoadAndDelete(level, GMBase.END);
		}

		// With skipMenuIntro cleared, MenuController plays its logo fade the next time it starts.
		GameManager.Instance.victory = false;
		GameManager.Instance.skipMenuIntro = false;
	}

	void OK()
	{
		GameManager.Instance.victory = false;
		GameManager.Instance.LoadAndDelete(GMBase.MENU, GMBase.END);	
	}
}
