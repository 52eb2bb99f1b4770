/*
 * On Awake, logs the assigned object's effective and own active states.
 */
using UnityEngine;

public class ActiveOr : MonoBehaviour {

	public GameObject go;

	void Awake () {
		Debug.Log(go.activeInHierarchy);
		Debug.Log(go.activeSelf);
	}
}
