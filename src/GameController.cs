/*
 * Scene-wide holder of control and button objects, reached through the static Instance that Awake
 * assigns.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public GameObject carControls;
    public GameObject tpsControls;
    public GameObject buttonGetInOutCar;
    public GameObject buttonPause;
    public static GameController Instance;

    void Awake()
    {
        Instance = this;
    }
}
