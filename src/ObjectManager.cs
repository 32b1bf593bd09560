using UnityEngine;

/// <summary>
/// Loads resources by folder and name, and shows or hides objects.
/// </summary>
public static class ObjectManager
{
	public static Object LoadResource(string folder, string name)
	{
		return Resources.Load(folder + name);
	}

	public static void Set_Active(GameObject obj, bool state)
	{
		obj.SetActive(state);
	}
}
