using UnityEngine;

// All of the waypoints are placed in an array here for get from waypoint 1 going to waypoint 2, 1 after each other.
[AddComponentMenu("Level/WaypointManager")]
public class Waypointmanager : MonoBehaviour 
{
	// Waypoint array of GameObjects
	public GameObject[] waypoints = new GameObject[4];
}
