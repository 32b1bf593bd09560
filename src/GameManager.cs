/*
 * Holds the game-wide manager that other scripts reach through Instance: level names and
 * references to the rumble, menu, current level controller and win tracker. Instance resolves
 * through the cached field, then an object named _GameManager, then a new copy of the GameManager
 * prefab. Quitting to the menu also clears the rumble's init flag, so BeginRumble can start it
 * again.
 */
using UnityEngine;
using System;

/// <summary>
/// Contains change level info and level string names
/// </summary>
[AddComponentMenu("Utils/Management/GameManager")]
public class GameManager : GMBase
{
    #region builtinfunctioncalls

    public static string LEVEL_1 = "maze";
    public static string LEVEL_2 = "maze2";
    public static string LEVEL_3 = "maze3";
	public static string LEVEL_4 = "maze4";
    public static string LEVEL_5 = "maze5";
    public static string LEVEL_6 = "maze6";
	
	public ControllerRumble rumble;
	
	public MenuController controller;
    private static GameManager mInstance;

    public LevelController levelController;
    public Winpoints win;
    public bool victory;
	
    public static GameManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject GM = GameObject.Find("_GameManager");
                if (GM == null)
                {
                    GameObject manager = (GameObject)GameObject.Instantiate(ObjectManager.LoadResource("Prefabs/", "GameManager"));
                    manager.name = "_GameManager"; 
                    mInstance = manager.GetComponent<GameManager>();
                }
                else
                {
                    mInstance = GM.GetComponent<GameManager>();
                }
            }
            return mInstance;
            
        }
    }

    void Start()
    {
        Version = "1.1.0";
    }

    protected override void Update()
    {
        base.Update();
    }
    #endregion
    
    protected override void QuitToMainMenu()
    {
        base.QuitToMainMenu();
		rumble.init = false;
        rumble.StopRumble();
    }
    void OnDestroy()
    {
        // Other scripts test levelController against null, so clearing it stops them from using
        // the old level before DeleteAll runs.
        levelController = null;
        win = null;
        DeleteAll();
    }
}
