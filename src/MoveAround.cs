using UnityEngine;
using XInputDotNetPure;

/// <summary>
/// This script is used on the player. It contains all the player input scripts that you can
/// make changes to, it also contains the sections that check inputs
/// </summary>
[AddComponentMenu("Level/MoveAround")]
public class MoveAround : MonoBehaviour
{
	/// <summary>
	/// Gets the user movex and movey. They get multiplied by the joystick to
	/// give extra speed.
	/// </summary>
    public float movex;
    public float movey;
    /// <summary>
    /// Gets the user rot and multiplies it by the right thumbstick
    /// The rot is used to rotate the torch and the head of the character
    /// its in the annoation place
    /// This is to rotate the model to overcome the 3d mesh.
    /// </summary>
    public float rot;
    /// <summary>
    /// The mag is the current distance from the player to the closest
    /// enemy. Its used for calculating the heart beat speed and intensity
    /// to the enemies are close.
    /// </summary>
    public float mag;
    /// <summary>
    /// Just a temp place to calculate the distance from the player to the enemy.
    /// put into mag to so it can use the controller rumble. Needs to work out mag with
    /// enemies.
    /// </summary>
    public float highmag;
    /// <summary>
    /// The LS_X and LS_Y are the left thumbstick values used for moving.
    /// </summary>
    private float LS_X;
    private float LS_Y;
    /// <summary>
    /// The right thumbstick values are only read when a controller is connected.
    /// </summary>
    private float RS_X;
    private float RS_Y;
    /// <summary>
    /// The player light gets its position and rotation changed with the right thumbstick.
    /// We use it the right thumbstick becuase its more intuitive as you are walking in a direction it
    /// will look the other way with the same thumbstick instaed of the second time its used to move
    /// the light. Its more natural this way. And helps to increase the game play.
    /// </summary>
    public Transform playerLight;

    public Transform[] target;
    public Pulse pulse;

    void Start()
    {
		// BeginRumble acts only once until init is cleared, and intensity starts at Low.
		GameManager.Instance.rumble.BeginRumble();
        GameManager.Instance.rumble.SetIntensity(0);
    }
/// <summary>
/// there is a section where it checks to see if you are to the exit (or as close as unity will
/// allow it to be checked.
/// it then stops the rumble.
/// </summary>
    void Update()
    {
        // In the portal, the player stops. 39 fades layers 2 to 4 out with Low, and STOP then
        // overrides the rumble.
        if (GameManager.Instance.levelController != null && GameManager.Instance.levelController.playerInPortal)
		{
            rigidbody.velocity = Vector3.zero;
            GameManager.Instance.rumble.SetBeatIntensity(39);
            GameManager.Instance.rumble.SetIntensity(4);
			return;
		}
		
        if (ControlsManager.Instance != null)
        {
            // The right stick is read only with a controller, so without one the last stick values
            // stay.
            LS_X = ControlsManager.Instance.player1.LS_X();
            LS_Y = ControlsManager.Instance.player1.LS_Y();
            if (ControlsManager.Instance.IsControllerConnected)
            {
                RS_X = ControlsManager.Instance.player1.RS_X();
                RS_Y = ControlsManager.Instance.player1.RS_Y();
            }
        }

        // CheckHeartBeat runs before mag is recomputed below, so the pulse uses last frame's
        // distance.
        CheckHeartBeat();
        CheckPosition();
        CheckRotation();
		// if else statement. if there are more then 1 elements in the array target then 
		// it goes through them to try and find the closest one. that is the only one it
		// get the heartbeat beat too. If there is only one it does the else statetment
		// and just takes that number.   
        if (target.Length > 1)
        {
            // mag 0 means no distance yet, so the first target always sets it. target needs at
            // least one entry.
            mag = 0;
            highmag = 0;
            for (int i = 0; i < target.Length; i++)
            {
                highmag = (target[i].position - gameObject.transform.position).magnitude;
                if (highmag < mag || mag == 0)
                {
                    mag = highmag;
                }
            }
        }
        else
        {
            mag = (target[0].position - gameObject.transform.position).magnitude;
        }

        GameManager.Instance.rumble.SetBeatIntensity(mag); 
    }

    void FixedUpdate()
    {
        // Runs every fixed step, so the camera keeps tracking the player.
        CameraController.Instance.Follow(gameObject.transform);
    }
    /// <summary>
    /// This just checks the left thumb stick if its near to zero the player stops
    /// if you are presssing in any direction it then changes your y and x position.
    /// </summary>
    void CheckPosition()
    {
         
		// 0.2 dead zone. Outside it, speed is stick × 12, so full tilt moves 12 units/s on x and
		// z.
		if(LS_Y > 0.2f || LS_Y < -0.2f || LS_X >= 0.2f  || LS_X <= -0.2f)
		{   
		    movex = LS_X * 12;
		    movey = LS_Y * 12;
		
		    rigidbody.velocity = new Vector3(movex, 0, movey);
		    } 
		else
		{ 
			rigidbody.velocity = Vector3.zero;
		}
	}
	/// <summary>
	/// same as the left thumb stick it checks to see if your are near zero and then leaves the
	/// rotation as it is.
	/// </summary>
    void CheckRotation()
    { 
        if (ControlsManager.Instance == null)
        {
            return;
        }

        // With a controller, the right stick sets the angle. Otherwise arrow keys set it only on
        // the frame they go down, and when several go down together Right beats Left beats Up
        // beats Down.
        if (ControlsManager.Instance.IsControllerConnected)
        {
            // Keeps the last angle while the stick is in the 0.2 dead zone. Past it, Atan2(x, y)
            // gives 0 for up and 90 for right, matching the arrow key values.
            if (RS_Y <= 0.2f && RS_Y >= -0.2f && RS_X < 0.2f && RS_X > -0.2f)
            {
                return;
            }
            // controller sends values to atan2 to get the angle from it and then converts it to be
            // used in unity its in degrees.
            rot = Mathf.Atan2(RS_X, RS_Y) * Mathf.Rad2Deg;
        }
        else
        { 
        	// if the controller isnt activated it goes to the keyboard. it just uses this weird way of
        	// inputing values. it isnt perfect but it works in the game and i've tested it to get it to
        	// work.
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                rot = 180f;
            }

            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                rot = 0f;
            }

            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                rot = 270f;
            }

            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                rot = 90f;
            }
        }
        Vector3 lightRotation = new Vector3(0, rot, 0);
        playerLight.eulerAngles = lightRotation;     
    }
    
    // check the magnitute and change the speed of the heart beat.
    void CheckHeartBeat()
    {
        // At 40 or more the pulse speed stays unchanged, and exactly 15 or 25 gets 0.1.
        if (mag < 40)
        {
            if (mag < 15)
            {
                pulse.speed = 0.5f;
            }
            else if (mag > 15 && mag < 25)
            {
                pulse.speed = 0.38f;
            }
            else if (mag > 25 && mag < 35)
            {
                pulse.speed = 0.25f;
            }
            else
            {
                pulse.speed = 0.1f;
            }
        }
    }
    /// <summary>
    /// this just checks the trigger enters. the hearts, the Portal and the teleport.
    /// the portal goes to the next level. You can see it
    /// in the level controller when it uses "playerinportal"
    /// </summary>
    /// <param name="hit"></param>

    void OnTriggerEnter(Collider hit)
    {
        // The count goes up before CheckCollectedHearts, so the threshold sees this heart.
        if (hit.tag == "Heart")
        {
            GameManager.Instance.levelController.numHeartsCollected++;
            GameManager.Instance.levelController.RemoveHeart(hit.gameObject);
            GameManager.Instance.levelController.CheckCollectedHearts();

            UICameraManager.Instance.ShowHeartsCollected(true);
        }

        if (hit.tag == "Portal")
        {
            // playerInPortal also halts the AI and this script's movement.
            GameManager.Instance.levelController.playerInPortal = true;
            GameManager.Instance.win.NextLevel();
        }

        if (hit.tag == "Teleport")
        {
            GameManager.Instance.levelController.TeleportPlayer(hit, transform);
        }
    }
}
