/*
 * Builds and holds the manager that owns every player's controls and merges their input into
 * shared queries. InstanceBase finds or instantiates the manager object on first use, and Awake
 * also registers itself there. Start instantiates one PlayerControls child per player index. The
 * button queries OR together every player's press, and the axis queries take the last player in
 * list order with a non-zero value. Update counts right and middle mouse clicks for
 * EmergencyMouse.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Utils/Input/ControlsBase")]
public class ControlsBase : MonoBehaviour 
{
	#region Variables
	/// <summary>
	/// Written by both InstanceBase and Awake; Awake overwrites it, so the manager that woke last
	/// is the one returned.
	/// </summary>
	private static ControlsBase mBaseInstance;
	/// <summary>
	/// Start creates one player for each index from 1 to MAX_PLAYERS. player1 to player4 read list
	/// slots 0 to 3, so a smaller value makes the higher accessors throw.
	/// </summary>
	int MAX_PLAYERS = 4;
	List<PlayerControls> mPlayers = new List<PlayerControls>();
	bool controllerConnected = false;
	/// <summary>
	/// Raised by right clicks and cleared by a middle click in Update; EmergencyMouse reads it.
	/// </summary>
	int mouseClicks = 0;
	#endregion
	#region Properties
	public static ControlsBase InstanceBase
	{
		get
		{
			// Lookup runs only while no instance is cached: first by the object name, and failing
			// that by instantiating the prefab and giving it that name, so later lookups by name
			// find it.
			if (mBaseInstance == null)
			{
				GameObject temp = GameObject.Find("_ControlsManager");
				
				if(temp == null)
				{
					GameObject controlsPrefab = Instantiate(ObjectManager.LoadResource("Prefabs/", "ControlsManager")) as GameObject;
					controlsPrefab.name = "_ControlsManager";
					mBaseInstance = controlsPrefab.GetComponent<ControlsBase>();
				}
				else
				{
					mBaseInstance = temp.GetComponent<ControlsBase>();
				}
			}
			
			return mBaseInstance;
		}
	}
	public bool IsControllerConnected
	{
		get { return controllerConnected; }
		set { controllerConnected = value; }
	}
	#region Players
	public List<PlayerControls> players
	{
		get { return mPlayers; }
	}
	/// <summary>
	/// Valid only after Start has filled the list; before that, each of these accessors throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public PlayerControls player1
	{
		get { return mPlayers[0]; }
	}
	public PlayerControls player2
	{
		get { return mPlayers[1]; }
	}
	public PlayerControls player3
	{
		get { return mPlayers[2]; }
	}
	public PlayerControls player4
	{
		get { return mPlayers[3]; }
	}
	#endregion
	#endregion
	#region Awake Functions
	public virtual void Awake()
	{
		mBaseInstance = this;
		
		// Checked once at wake-up; a joystick plugged in later does not change the flag.
		if(Input.GetJoystickNames().Length > 0)
		{
			IsControllerConnected = true;
		}
	}
	void Start()
	{
		// Indices start at 1 because InputBase reads playerKeys[index - 1] and PlayerControlsBase
		// casts index - 1 to PlayerIndex.
		for(int i = 1; i <= MAX_PLAYERS; ++i)
		{
			mPlayers.Add(AddInput(i));
		}
	}
	PlayerControls AddInput(int index)
	{
		GameObject obj = Instantiate(ObjectManager.LoadResource("Prefabs/", "PlayerControls"), Vector3.zero, 
		                                                           Quaternion.identity) as GameObject;
		obj.name = "_Player" + index.ToString();
		obj.transform.parent = this.transform;
		
		PlayerControls player = obj.GetComponent<PlayerControls>();
		// Set right after Instantiate. Unity runs the component's Start later, so the index is in
		// place when Start picks a gamepad.
		player.index = index;
		return player;
	}
	#endregion
	#region General Functions
	public bool ControllerQuit()
	{
		if(QuitSequence())
		{
			return true;
		}
		return false;
	}
	bool QuitSequence()
	{
		// Returns on the first non-null entry, so only that player's triggers and Select are
		// tested.
		for (int i = 0; i < mPlayers.Count; ++i)
		{
			if (mPlayers[i] != null)
			{
				return (mPlayers[i].LT() >= 1.0f && mPlayers[i].RT() >= 1.0f && mPlayers[i].GetSelect());
			}
		}
		return false;
	}
	public bool EmergencyMouse()
	{
		// True from the tenth right click until a middle click resets the count, and it logs a
		// warning on every call while true.
		if(mouseClicks >= 10)
		{
			Debug.LogWarning("EMERGENCY MOUSE IS ACTIVE");
			return true;
		}
		return false;
	}
	#endregion
	#region Controls
	void Update()
	{
		if(Input.GetMouseButtonDown(1))
		{
			mouseClicks++;
		}
		
		if(Input.GetMouseButtonDown(2))
		{
			mouseClicks = 0;
		}
	}
	public bool GetA_Select()
	{
		bool bResult = false;
		// The loop does not stop early, so every player's press edge is tracked, and a press from
		// any player counts.
		for(int i = 0; i < mPlayers.Count; ++i)
		{
			if(mPlayers[i] != null)
			{
				bResult = mPlayers[i].GetA_Select() || bResult;
			}
		}
		
		return bResult;
	}
	public bool GetB_Select()
	{
		bool bResult = false;
		for(int i = 0; i < mPlayers.Count; ++i)
		{
			if(mPlayers[i] != null)
			{
				bResult = mPlayers[i].GetB_Select() || bResult;
			}
		}
		
		return bResult;
	}
	#endregion
	#region Axis
	public float LS_X()
	{
		float result = 0;
		// The last non-zero player wins: player 1 at 0.5 and player 3 at -0.2 gives -0.2. If every
		// player reads 0, the result is 0.
		for(int i = 0; i < mPlayers.Count; ++i)
		{
			if(mPlayers[i] != null && mPlayers[i].LS_X() != 0)
			{
				result = mPlayers[i].LS_X();
			}
		}
		
		return result;
	}
	public float LS_Y()
	{
		float result = 0;
		// Same last-non-zero rule as LS_X.
		for(int i = 0; i < mPlayers.Count; ++i)
		{
			if(mPlayers[i] != null && mPlayers[i].LS_Y() != 0)
			{
				result = mPlayers[i].LS_Y();
			}
		}
		
		return result;
	}
	public float RS_X()
	{
		float result = 0;
		for(int i = 0; i < mPlayers.Count; ++i)
		{
			if(mPlayers[i] != null && mPlayers[i].RS_X() != 0)
			{
				result = mPlayers[i].RS_X();
			}
		}
		
		return result;
	}
	public float RS_Y()
	{
		float result = 0;
		for(int i = 0; i < mPlayers.Count; ++i)
		{
			if(mPlayers[i] != null && mPlayers[i].RS_Y() != 0)
			{
				result = mPlayers[i].RS_Y();
			}
		}
		
		return result;
	}
	public float DP_X()
	{
		float result = 0;
		for(int i = 0; i < mPlayers.Count; ++i)
		{
			if(mPlayers[i] != null && mPlayers[i].DP_X() != 0)
			{
				result = mPlayers[i].DP_X();
			}
		}
		
		return result;
	}
	public float DP_Y()
	{
		float result = 0;
		for(int i = 0; i < mPlayers.Count; ++i)
		{
			if(mPlayers[i] != null && mPlayers[i].DP_Y() != 0)
			{
				result = mPlayers[i].DP_Y();
			}
		}
		
		return result;
	}
	#endregion
	#region OnDestroy Functions
	void OnDestroy()
	{
		StopAllCoroutines();
	}
	#endregion
	#region keys
	[System.Serializable]
	public class PlayerKeys
	{
		public KeyCode btn_a;
		public KeyCode btn_b;
		public KeyCode btn_x;
		public KeyCode btn_y;
		public KeyCode btn_start;
		public KeyCode btn_select;
		public KeyCode btn_lb;
		public KeyCode btn_rb;
		public KeyCode btn_ls;
		public KeyCode btn_rs;
	}
	/// <summary>
	/// Keyboard bindings per player. InputBase reads entry index - 1 when no controller is flagged,
	/// so it needs one entry per player index in use.
	/// </summary>
	public PlayerKeys[] playerKeys;
	#endregion
}
