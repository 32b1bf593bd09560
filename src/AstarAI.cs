using UnityEngine;
using System.Collections.Generic;
using Pathfinding;

[AddComponentMenu("Level/AstarAI")]
public class AstarAI : MonoBehaviour {
	public GameObject negxwall;
	public GameObject xwall;
	public GameObject negzwall;
	public GameObject zwall;
	
	public GameObject Player;
	public bool inrange;	
	
 	public float speed = 400f;
 	
 	/// <summary>
 	/// The tag name. Change this to make it search a different tag for waypoints.
 	/// </summary>
	public string TagName;
	
 	private Seeker seeker;
 	private CharacterController controller;
 	private Path path;
 	private float speedmod = 1;
 	private float distance = 35f;
 	private float timedelay = 1f;
 	public int aofp;
 	private int whichpath;
 	private float magnitude;
 	private float nexttime;
	private float randomx;
	private float randomz;
	private float randommod;
	private Vector3 tempPlayerTarget;
	private Vector3 targetPosition;
	private Vector3 previousTarget;
	private Vector3 old;
	
	private int currentWaypoint = 0;
	private int RandomPath = 0;
 	private int CurrentWay = 0;
 	private int lastway = 0;
 	private float nextWaypointDistance = 3;
 	private List <GameObject> waypoints = new List<GameObject>();
 	
 	/// <summary>
 	/// This function finds all the waypoints with the tag set in the editor belonging to the gameobject
 	/// The lists of waypoints will be added to the lsit in the levelcontroller so it knows where to put 
 	/// the hearts.
 	/// </summary>
 	public void Start () {
  		// Get the seeker and controller components
		seeker = GetComponent<Seeker>();
		controller = GetComponent<CharacterController>();
		
		// Find the waypoint
		GameObject[] wp = GameObject.FindGameObjectsWithTag(TagName);
	    // Every object tagged TagName becomes a waypoint. At least one is needed, as is a Player
	    // reference.
	    for(int i = 0; i < wp.Length; i++)
	    {
	    	waypoints.Add(wp[i]);
	    }
	    
	    // Add the waypoints and populate the level;
	    if(GameManager.Instance.levelController != null)
	    {
		    // Each AI hands over its list. Hearts are spawned only by the call made once numOfAI
		    // lists have arrived.
		    GameManager.Instance.levelController.AddWaypoints(waypoints);
		    GameManager.Instance.levelController.PopulateHearts();
	    }
	    
	    // Get the first path;
		GetRandomPath ();
		targetPosition = waypoints[RandomPath].transform.position;	
		
		// To tell it where to go;
		seeker.StartPath (transform.position, targetPosition, OnPathComplete);
 	}
 	
  	/// <summary>
  	/// A failed path is dropped, and the AI keeps following the previous one. Index 0 restarts
  	/// along the new path.
  	/// </summary>
  	private void OnPathComplete (Path p) {
 		if (!p.error) {
 			path = p;
 
 			currentWaypoint = 0;
 		}
 	}
 
 /// <summary>
 /// Fixed update. Use this for movement it isnt affected by the frame rate never use time.deltatime
 /// use fixedDeltaTime. If you change the fixed timestep then you will have to change
 /// the speed number again as it affects the out come
 /// Speedmod is just a number that gets put onto the speed base speed * speedmod
 /// I made it a float so it uses a fraction of a sec and if the enemies goes past the player it goes faster just
 /// to make it a bit more scary.
 /// We put enough waypoints so that we can just give a generic random destination as a waypoint
 /// this helps a lot with performance because we aren't using the astarpath in runtime.
 /// The Scripts consist of a random path and a range following path. if the player is in the range
 /// if the player is the random path its own. at the end of its path or in the range of the player
 /// it will switch to range or random.
 /// </summary>
 	public void FixedUpdate () {
 		// Enemies freeze once the player is in the portal.
 		if(GameManager.Instance.levelController != null && GameManager.Instance.levelController.playerInPortal)
		{
			return;
		}
 		
 		// Nothing moves until the first path returns.
 		if (path == null)
 		{
            return;
        }
 		magnitude = (transform.position - Player.transform.position).magnitude;
 		
 		if(magnitude < distance)
 		{
 			inrange = true;
 			tempPlayerTarget = Player.transform.position;
 			// Chase speed rises as the player gets closer. At 35 units it is 1 + 1/9 ≈ 1.11, and
 			// at 7 units it is 1 + 5/9 ≈ 1.56.
 			speedmod = 1 + (distance/magnitude)/9;
 		}
 		else
 		{
 			inrange = false;
 			speedmod = 1;
 		}
 			
 		// Get position of current waypoint
 		if (currentWaypoint >= path.vectorPath.Count) {
 			
 			// Out of range, the AI wanders to a linked waypoint. In range, it keeps re-targeting
 			// the player.
 			if(!inrange)
 			{
 				// Ok we came to our final destination - next one
 				NextPath();
 				targetPosition = waypoints[RandomPath].transform.position;	
				seeker.StartPath (transform.position, targetPosition, OnPathComplete);
 			}
 			else
 			{
 				Rangein();
 				// previousTarget keeps the target from before the last Rangein call, so Rangein can
 				// skip a repeated path request.
 				previousTarget = old;
 			}
 			return;
 		}
 		
 		if(inrange)
 		{
 				Rangein();
				previousTarget = old;
 		}
 		
 		// delta is the direction of travel
 		Vector3 dir = (path.vectorPath[currentWaypoint] - transform.position).normalized;
 		// SimpleMove takes units per second and adds gravity. With speed 400 and a 0.02 s fixed
 		// step, this is 8 units/s before speedmod.
 		dir *= speedmod*speed*Time.fixedDeltaTime;
 		controller.SimpleMove (dir);
 		
 		// move on to the next point of the path once close enough to the current one
 		if (Vector3.Distance (transform.position,path.vectorPath[currentWaypoint]) < nextWaypointDistance) {
 			currentWaypoint++;
 			return;
 		}
 	} 	
     /// <summary>
     /// this is just picking a random path and making sure its not the same as the current or the
     /// last.
     /// as long as there are more then 6 waypoints to one gameobject it will take a while to get
     /// the same path
     /// Also needs to update the current waypoint
     /// </summary>
 	public void GetRandomPath()
 	{
 		// Random.Range with ints excludes the max, so the whole list is offered. The pick is retried
 		// until it differs from both the current and the previous waypoint, so the list must offer
 		// a third choice.
 		RandomPath = Random.Range(0,waypoints.Count);
 		
		if (RandomPath != CurrentWay && RandomPath != lastway)
		{
			lastway = CurrentWay;
			CurrentWay = RandomPath;
			currentWaypoint = RandomPath;
			return;
		}
		else
		{
			GetRandomPath();
		}
 	}
 	/// <summary>
 	/// Range in is the closer the player gets the faster they chase the player unless they run
 	/// faster then them then then on the speed thing the speedmod changes.
 	/// there is a delay so it doesn't just move straight towards the player
 	/// it randomly targets an area around the player (I taper it though so they get more accurate 
 	/// the closer they get and it doesn't go outside the walls.
 	/// </summary>
	
 	public void Rangein()
 	{
 		// Re-targets at most once per delay. Within 8 units the next call is allowed at once, and
 		// the player position itself is the target. Further away, the target is offset by up to
 		// magnitude/2 either way on x and z and clamped between the wall objects. At 20 units that is
 		// up to 10 units off, with a 20/35 × 1 ≈ 0.57 s wait.
 		if(Time.time >= nexttime)
 		{
 		old = targetPosition;
 		targetPosition = tempPlayerTarget;
 		if(targetPosition != previousTarget)
		{
			if(magnitude <= 8)
			{
				nexttime = Time.time;
			}
			else
			{
				randommod = magnitude/2;
				randomx = tempPlayerTarget.x + UnityEngine.Random.Range(-randommod,randommod);
			
				if(randomx > xwall.transform.position.x)
				{
					randomx = xwall.transform.position.x;
				}
				
				if(randomx < negxwall.transform.position.x)
				{
					randomx = negxwall.transform.position.x;
				}
				
				randomz = tempPlayerTarget.z + UnityEngine.Random.Range(-randommod,randommod);
				
				if (randomz > zwall.transform.position.z)
				{
					randomz = zwall.transform.position.z;
				}
				
				if (randomz < negzwall.transform.position.z)
				{
					randomz = negzwall.transform.position.z;
				}
				
				targetPosition = new Vector3(randomx,0,randomz);	
				nexttime = ((magnitude/distance)*timedelay) + Time.time;
			}	
			
			seeker.StartPath (transform.position, targetPosition, OnPathComplete);
 		}
		}
 	}
 	
 	/// <summary>
 	/// Next path of random path so it moves from waypoint to waypoint.
 	/// It picks one of the waypoints linked to the current waypoint and looks it up
 	/// in the list of waypoints that share the tag.
 	/// </summary>
 	public void NextPath()
 	{
 		// Picks one link of the current waypoint and finds it in this AI's list by name. The last
 		// name match wins, so names should be unique. The pick repeats if it lands on the current
 		// or previous waypoint; a dead end, with one link, turns back.
 		Waypointmanager wp = waypoints[RandomPath].GetComponent<Waypointmanager>();
 		aofp = wp.waypoints.Length;
 		whichpath = UnityEngine.Random.Range(0,aofp);
		for(int i = 0; i < waypoints.Count; i++)
	    {
	    	if(waypoints[i].name.Equals(wp.waypoints[whichpath].name))
	    	{
	    		RandomPath = i;
	    	}
		}
		
		if (RandomPath != CurrentWay && (RandomPath != lastway || aofp == 1))
		{
			lastway = CurrentWay;
			CurrentWay = RandomPath;
			currentWaypoint = RandomPath;
			return;
		}
		// check the change in way to make sure its not returning back and following itself (if there 
		// are enough waypoints for that to be a problem). it just picks another if it does.
		else
		{
			NextPath();
		}
 	}
}
