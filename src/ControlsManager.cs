/*
 * Gives access to one ControlsManager. Instance returns the registered one, else the component on
 * an object named _ControlsManager, else a copy of the ControlsManager prefab renamed to that name
 * so later lookups find it. Awake runs the base setup and then registers itself.
 */
using UnityEngine;

[AddComponentMenu("Input/ControlsManager")]
public class ControlsManager : ControlsBase
{
    private static ControlsManager mInstance;

    public static ControlsManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject Controller = GameObject.Find("_ControlsManager");
                if (Controller == null)
                {
                    GameObject cm = (GameObject)GameObject.Instantiate(ObjectManager.LoadResource("Prefabs/", "ControlsManager"));
                    cm.name = "_ControlsManager";
                    mInstance = cm.GetComponent<ControlsManager>();
                }
                else
                {
                    mInstance = Controller.GetComponent<ControlsManager>();
                }
            }
            return mInstance;
        }
    }
    public override void Awake()
    {
        base.Awake();

        mInstance = this;
    }

}
