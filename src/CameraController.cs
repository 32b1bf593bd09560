/*
 * Keeps one camera controller reachable through Instance and moves the assigned camera over
 * whatever transform is passed to Follow. Follow records the target's x and z with the camera's
 * own height. Each Update while following moves the camera there and stops once it is within 0.1
 * of the end on x.
 */
using UnityEngine;

[AddComponentMenu("Level/CameraController")]
public class CameraController : MonoBehaviour
{
	private static CameraController mInstance;
     public Camera cam;
    private Transform start;
    private Transform end;
    private Vector3 endPosition;
    private Vector3 startPosition;

    private bool following;

/// <summary>
/// Moves the camera to follow the player.
/// If there is no camera controller in the scene one gets created on an empty gameobject.
/// </summary>
    public static CameraController Instance
	{
		get
		{
			// Awake normally registers the scene's controller first. Otherwise a new empty object
			// named CameraController is created to carry one.
			if(mInstance == null)
			{
				GameObject newGo = new GameObject();
                newGo.AddComponent<CameraController>();
                newGo.name = "CameraController"; 
				mInstance = newGo.GetComponent<CameraController>();
			}
			return mInstance;
		}
	}
	
	void Awake()
	{
		mInstance = this;
	}

    void Update()
    {
        if (following)
        {
            // Follow sets start and end to the same point, so the lerp lands on it whatever the
            // factor. The factor is 1.5 times the smoothed frame time, e.g. 0.03 at 0.02 s.
            cam.transform.localPosition = Vector3.Lerp(startPosition, endPosition, Time.smoothDeltaTime * 1.5f); 
            
            if (cam.transform.localPosition.x >= endPosition.x - 0.1f)
            {
                cam.transform.localPosition = endPosition;
                following = false;
            }
        }
    }
	
	public void Follow(Transform t)
	{
		startPosition = new Vector3(t.localPosition.x, cam.transform.localPosition.y, t.localPosition.z);
        endPosition = new Vector3(t.localPosition.x, cam.transform.localPosition.y, t.localPosition.z);
        following = true;
	}

    public void StopFollow()
    {
        following = false;
    }
}
