using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Level/LevelController")]
public class LevelController : MonoBehaviour
{
	/// <summary>
	/// This is only used by the game manager it will change to the next level
	/// with this string
	/// </summary>
	public string nextLevel;
	
	/// <summary>
	/// This is to parent the hearts to. the gameobject is the same as the script is 
	/// attached to. it should be easier because its the same object as has all the scripts
	/// assigned to it.
	/// </summary>
	
	public Transform parent;  
    public int totalNumOfHearts;
    public int numHeartsCollected;
    public bool playerInPortal;
    public GameObject[] teleporters;

    public List<GameObject> waypoints = new List<GameObject>();
    public List<GameObject> hearts = new List<GameObject>();
    private GameObject[] walls;
    PortalExit pExit; 

    public float portalPositionY = 1.33f;
    private bool portalSpawned;
    private int heartNum;
	
	// the amount of ai in the game
	// this just checks how many lists have been added by the ai
	// when the num of lists = amount of ai the hearts get added.
	public int numOfAI = 1;
	private int waypointListsAdded = 0;

    /// <summary>
    /// Registers in Awake, so the AI Start calls, which run after all Awakes, find it.
    /// </summary>
    void Awake()
    {
        GameManager.Instance.levelController = this;
    }

    void Start()
    {
        walls = GameObject.FindGameObjectsWithTag("Wall");
    }
/// <summary>
/// Populates the hearts and adds them to the list to use when need be. some of the parts
/// are here for the future when there are different types of ai that walk over the waypoints
/// and "eat" them / remove them.
/// </summary>
    public void PopulateHearts()
    {
    	// Only the call made after the last AI's AddWaypoints spawns hearts, and earlier calls
    	// return here. With numOfAI set above the AI count, no hearts appear.
    	if(waypointListsAdded != numOfAI)
    	{
    		return;
    	}

        // Places one heart per non-null waypoint, at y 0.1. The running heartNum gives each heart
        // a unique name, which RemoveHeart matches on.
        for (int i = 0; i < waypoints.Count; i++)
        {
            if (waypoints[i] != null)
            {
                GameObject heartToAdd = (GameObject)GameObject.Instantiate(ObjectManager.LoadResource("Prefabs/", "Heart"));
				Vector3 wpPos = waypoints[i].transform.position;
                heartToAdd.transform.position = new Vector3(wpPos.x, 0.1f, wpPos.z);
                heartToAdd.transform.parent = parent;
                heartToAdd.name = "Heart_" + heartNum.ToString();
                hearts.Add(heartToAdd);
                totalNumOfHearts++;
                heartNum++;
            }
        }
    }
    /// <summary>
    /// this is what the AI scrips use to send a list of waypoints
    /// </summary>
    /// <param name="wpToAdd"></param>
    public void AddWaypoints(List<GameObject> wpToAdd)
    {
        for (int i = 0; i < wpToAdd.Count; i++)
        {
            waypoints.Add(wpToAdd[i]); 
        }
        waypointListsAdded++;
    }
    /// <summary>
    /// Used when a heart the player collected tags each of them when collected. They are then
    /// removed from the list and destroyed. 
    /// </summary>
    /// <param name="heartToRemove"></param>
    public void RemoveHeart(GameObject heartToRemove)
    {
        // Matches by name, removes the entry, destroys the collided heart and adds 500 to the
        // score. The loop keeps going after a removal and skips the next entry, which relies on
        // names being unique.
        for (int i = 0; i < hearts.Count; i++)
        {
            if (hearts[i] != null && hearts[i].name == heartToRemove.name)
            {
                hearts[i] = null;
                hearts.RemoveAt(i);
                Destroy(heartToRemove);
                GameManager.Instance.win.IncrementScore(500);
            }
        }
    }
/// <summary>
/// Basically checks to see if more than half the hearts are collected. if they are then it calls show
/// exit to instantiate the exit portal gameobject.
/// </summary>
    public void CheckCollectedHearts()
    {
        // Checked before portalSpawned, so a level without Wall-tagged objects logs on every
        // heart.
        if (walls == null || walls.Length <= 0)
        {
            Debug.LogError("There are no walls to spawn the portal! Did you use the 'Wall' tag?");
            return;
        }

        if (portalSpawned)
        {
            return;
        }

        // Integer half, and the count must pass it: 9 hearts need 5, 10 need 6.
        int totalHalf = totalNumOfHearts / 2;      

        if (numHeartsCollected > totalHalf)
        {
            ShowExit();
            // to help test to make sure spawning works.
            Debug.Log("Required hearts collected");
            
        }
    }
/// <summary>
/// Randomly picks a wall in the list the targets got added to.
/// it then sticks the portal on the side of the wall.
/// </summary>
    void ShowExit()
    {
        GameObject entranceWall = null;

        // Range with ints excludes the max, so the pick is any of the walls.
        int wallCount = walls.Length;

        if (wallCount > 0)
        {
            int randomWall = UnityEngine.Random.Range(0, wallCount);
            entranceWall = walls[randomWall];
        }

        if (entranceWall != null)
        {
            Vector3 entranceRotation = entranceWall.transform.eulerAngles;
            Vector3 wallpos = entranceWall.transform.position;
            Vector3 wallscale = entranceWall.transform.localScale;
            float xaxis = 0;
            float zaxis = 0;
            
            // Walls with a y rotation above 0 (0 to 360) get the portal half their z scale along
            // x. Others get it half their z scale along -z, so a wall 4 deep gives an offset of 2.
            if(entranceRotation.y > 0)
            {
            	xaxis = wallscale.z/2;
            }
            else
            {
                zaxis = -(wallscale.z / 2); 
            }

            GameObject portal = (GameObject)GameObject.Instantiate(ObjectManager.LoadResource("Prefabs/", "Portal"));
            // cant make the portal rotate by y axis because for some reason it rotates to its own axis 
            // probably due to the 3d shadow.
            portal.transform.eulerAngles = new Vector3(90f,-entranceRotation.y,0);
     
			portal.transform.position = new Vector3(wallpos.x + xaxis, portalPositionY, wallpos.z + zaxis);
            portal.transform.parent = gameObject.transform;

            pExit = portal.GetComponentInChildren<PortalExit>();

            if (pExit != null)
            {
                pExit.StopPulsing(4);
            }
            
        }

        portalSpawned = true;
    }

    /// <summary>
    /// This teleports the player. i dont teleport the hearts or the enemies as they are here
    /// </summary>
    /// <param name="hit"></param>
    /// <param name="player"></param>
    public void TeleportPlayer(Collider hit, Transform player)
    {
        GameObject rightTele = null;
        GameObject leftTele = null;

        for (int i = 0; i < teleporters.Length; i++)
        {
            // teleporters must include objects named exactly RightTeleport and LeftTeleport.
            if (teleporters[i].name == "RightTeleport")
            {
                rightTele = teleporters[i];
            }
            else if (teleporters[i].name == "LeftTeleport")
            {
                leftTele = teleporters[i];
            }
        }

        Vector3 telePos = Vector3.zero;
        Vector3 telePlayer = Vector3.zero;
        float axis = 0;

        // Any trigger not named LeftTeleport counts as the right one. The player lands beside the
        // opposite teleporter, shifted inward by the width of the trigger entered, and keeps their
        // y.
        if (hit.name == "LeftTeleport")
        {
            telePos = rightTele.transform.localPosition;
            axis = hit.bounds.size.x;
        }
        else
        {
            telePos = leftTele.transform.localPosition;
            axis = -hit.bounds.size.x;
        }

        telePlayer = new Vector3(telePos.x - axis, player.localPosition.y, telePos.z);
        player.localPosition = telePlayer;
    }
}
