/*
 * Shows the between-level results for the level last stored in PlayerPrefs and moves on to the
 * next level when confirmed. Awake loads score and hearts, Start writes the texts and hides every
 * part, and a timed coroutine reveals score, hearts and button while Update mirrors the show
 * flags. Both the A input and the on-screen A button call OnOK.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("UI/LevelResults")]
public class LevelResults : MonoBehaviour
{
	public SpriteText scoreTitle;
	public SpriteText scoreText;
	public SpriteText heartTitle;
	public SpriteText heartText;
	public UIButton button;
	public UIButton aButton;

	int score, heartsTotal, heartsCollected;
	string level;

	bool showScore, showHearts;
	bool showButton;
	bool finishedCoroutine;

	void Awake()
	{
		ObjectManager.Set_Active(aButton.gameObject, false);

		// Get last level
		if (PlayerPrefs.HasKey("LastLevel"))
		{
			level = PlayerPrefs.GetString("LastLevel");

			// Get last score
			if (PlayerPrefs.HasKey(level + "Score"))
			{
				score = PlayerPrefs.GetInt(level + "Score");
			}
		
			// Get hearts number
			if (PlayerPrefs.HasKey(level + "-Hearts-Collected"))
			{
				heartsCollected = PlayerPrefs.GetInt(level + "-Hearts-Collected");
			}
			
			if (PlayerPrefs.HasKey(level + "-Hearts-Total"))
			{
				heartsTotal = PlayerPrefs.GetInt(level + "-Hearts-Total");
			}
		}
	}

	void Start()
	{
		scoreText.Text = score.ToString();
		heartText.Text = heartsCollected.ToString() + "/" + heartsTotal.ToString();

		ObjectManager.Set_Active(scoreTitle.gameObject, showScore);
		ObjectManager.Set_Active(scoreText.gameObject, showScore);
		ObjectManager.Set_Active(heartTitle.gameObject, showHearts);
		ObjectManager.Set_Active(heartText.gameObject, showHearts);
		ObjectManager.Set_Active(button.gameObject, showButton);
	
		StartCoroutine(ShowContentsSequentially());
	}

	/// <summary>
	/// The score appears at 0.5s, the hearts at 1.0s, and the button with its A prompt at 1.5s;
	/// syncing stops at 1.7s.
	/// </summary>
	IEnumerator ShowContentsSequentially()
	{
		yield return new WaitForSeconds(0.5f);
		showScore = true;

		yield return new WaitForSeconds(0.5f);
		showHearts = true;

		yield return new WaitForSeconds(0.5f);
		showButton = true;
		ObjectManager.Set_Active(aButton.gameObject, true);
		GameManager.Instance.SetMenuButtonState(aButton, true);

		yield return new WaitForSeconds(0.2f); // Extra emphasis

		finishedCoroutine = true;
	}

	void Update()
	{
		if (!finishedCoroutine)
		{
			ObjectManager.Set_Active(scoreTitle.gameObject, showScore);
			ObjectManager.Set_Active(scoreText.gameObject, showScore);
			ObjectManager.Set_Active(heartTitle.gameObject, showHearts);
			ObjectManager.Set_Active(heartText.gameObject, showHearts);
			ObjectManager.Set_Active(button.gameObject, showButton);
		}

		// Binds the on-screen A button on the first frame its method name is still empty.
		if (aButton.methodToInvoke == string.Empty)
		{
			aButton.scriptWithMethodToInvoke = this;
			aButton.methodToInvoke = "OnOK";
		}

		if (ControlsManager.Instance.GetA_Select())
		{
			OnOK();
		}
	}

	void OnOK()
	{
		// Has the UI camera manager destroy the results object it created, then loads the level
		// named by the level controller.
		UICameraManager.Instance.LevelResults(false);
		GameManager.Instance.LoadAndDelete(GameManager.Instance.levelController.nextLevel, GameManager.Instance.win.nextLevelName);
	}
}
