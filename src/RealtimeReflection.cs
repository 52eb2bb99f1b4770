/*
 * Moves the attached reflection probe to the main camera mirrored through the plane y = 0, and
 * re-renders it every frame.
 */
using UnityEngine;

public class RealtimeReflection : MonoBehaviour {
	ReflectionProbe probe;


	void Awake ()
	{
		probe = GetComponent<ReflectionProbe> ();
	}


	void Update ()
	{
		probe.transform.position = new Vector3 (Camera.main.transform.position.x, -Camera.main.transform.position.y, Camera.main.transform.position.z);
		probe.RenderProbe ();
	}
}
