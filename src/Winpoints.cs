using UnityEngine;

[AddComponentMenu("Level/Winpoints")]
public class Winpoints : MonoBehaviour
{
	public	GameObject	player;		// Player GameObject inside Winpoints collider
    public  GameObject[] robot;     // Robot GameObject inside Winpoints collider

	private float   distance;
	private int     totalpoints;
	private float   startTime;
	private string  levelName;
	
	public string nextLevelName
	{
		get { return levelName; }
	}

	void Awake()
	{
		// Put win in game managers
		GameManager.Instance.win = this;
	}

	void Start()
	{
		startTime = Time.time;
		levelName = gameObject.name;
	}

	void Update()
	{
		for (int i = 0; i < robot.Length; ++i)
		{
			// The first robot within 3 units of the player ends the game; the scene unloads at the
			// end of the frame.
			distance = (player.transform.position - robot[i].transform.position).magnitude;

		    if (distance < 3.0f)
			{
				End();
				return;
		    }
		}
	}

	public void IncrementScore(int amount)
	{
		totalpoints += amount;
	}

	void DetermineScore(float currentTime)
	{
		// 1/(1 + seconds in the level) shrinks as time passes, e.g. 3s in the level gives 0.25, so
		// 100 points adds 250.
		float modif = 1 / (1 + currentTime - startTime);

		// Time score
		int timescore = Mathf.FloorToInt(totalpoints * modif * 10);

		// Add to total
		totalpoints += timescore;

		Debug.Log("Time Score: " + timescore);
	}

	public void NextLevel()
	{
		// Determine score
		DetermineScore(Time.time);

		// Set player prefs
		SetPlayerPrefs();

		UICameraManager.Instance.LevelResults(true);
	}

	public void End()
	{
		DetermineScore(Time.time);
		SetPlayerPrefs();

		// Delete UICamera and load end
		Destroy(UICameraManager.Instance.gameObject);
		GameManager.Instance.LoadAndDelete(GMBase.END, levelName);
	}

	void SetPlayerPrefs()
	{
		// Set player prefs - number of hearts collected and total score
		int total = 0;
		int collected = 0;

		if (GameManager.Instance.levelController != null)
		{
			collected = GameManager.Instance.levelController.numHeartsCollected;
			total = GameManager.Instance.levelController.totalNumOfHearts;
		}

		// Set player prefs
		PlayerPrefs.SetString("LastLevel", levelName);
		PlayerPrefs.SetInt(levelName + "Score", totalpoints);
		PlayerPrefs.SetInt(levelName + "-Hearts-Collected", collected);
		PlayerPrefs.SetInt(levelName + "-Hearts-Total", total);
	}
}
