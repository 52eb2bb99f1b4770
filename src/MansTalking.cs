/*
 * On an OnVoice call, hides the talking object if it is active.
 */
using UnityEngine;
using CoverShooter;

public class MansTalking : MonoBehaviour
{
    public GameObject talking;

    public void OnVoice()
    {
        if ( talking.activeSelf )
            talking.SetActive( false );
    }
}
