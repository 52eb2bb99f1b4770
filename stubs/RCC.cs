// Stand-in for the RCC car kit: a small working replacement with only the members the scripts call,
// written from those callers.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float maxspeed;
    public Rigidbody rigid;

    void Awake()
    {
        rigid = GetComponent<Rigidbody>();
    }
}

/// <summary>Seats the player in the car (its root becomes the car's child) and puts it out.</summary>
public class RCC_EnterExitCar : MonoBehaviour
{
    public bool isPlayerIn;
    GameObject mesh, player;

    public void Act2(GameObject meshOfPlayer)
    {
        mesh = meshOfPlayer;
        mesh.SetActive(false);
    }

    public void Act(GameObject rootOfPlayer)
    {
        player = rootOfPlayer;
        player.transform.parent = transform;
        player.transform.position = transform.position;
        isPlayerIn = true;
    }

    public void DeadExit()
    {
        if (mesh)
            mesh.SetActive(true);
        player.transform.parent = null;
        isPlayerIn = false;
    }
}

public class RCC_EnterExitPlayer : MonoBehaviour
{
    public GameObject meshOfPlayer;
    public GameObject rootOfPlayer;
}

/// <summary>A pedal: pressing from the touch's OnPointerDown until its OnPointerUp.</summary>
public class RCC_UIController : MonoBehaviour
{
    public bool pressing;

    public void OnPointerDown()
    {
        pressing = true;
    }

    public void OnPointerUp()
    {
        pressing = false;
    }
}
