using UnityEngine;

/** Helper for accessing MonoBehaviours in game from templates.
  * Acts as a link between templates and game content.
  * \astarpro */
[ExecuteInEditMode]
public class UnityReferenceHelper : MonoBehaviour {
	[SerializeField]
	[HideInInspector]
	private string guid;

	public string GetGUID () {
		return guid;
	}

	public void Awake () {
		Reset ();
	}

	/// <summary>
	/// Also runs from Awake. It gives a new GUID when the field is empty, or when another helper in
	/// the scene holds the same one, as a duplicated object would.
	/// </summary>
	public void Reset () {
		if (guid == null || guid == string.Empty) {
			guid = Pathfinding.Util.Guid.NewGuid().ToString();
			Debug.Log ("Created new GUID - "+guid);
		} else {
			foreach (UnityReferenceHelper urh in FindObjectsOfType(typeof(UnityReferenceHelper)) as UnityReferenceHelper[]) {
				if (urh != this && guid == urh.guid) {
					guid = Pathfinding.Util.Guid.NewGuid().ToString();
					Debug.Log ("Created new GUID - "+guid);
					break;
				}
			}
		}
	}
}
