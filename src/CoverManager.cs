using UnityEngine;
using CoverShooter;

public class CoverManager : MonoBehaviour
{
    public static CoverManager Instance;

    public Cover[] cover;
	// Use this for initialization
	void Awake ()
    {
        Instance = this;

        // Collects the active Cover components once, in Awake. Covers enabled or created later are
        // not included.
        cover = FindObjectsOfType(typeof(Cover)) as Cover[];
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
