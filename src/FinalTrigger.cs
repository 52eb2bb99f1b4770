/*
 * Ends the level when the player enters the trigger. If any listed enemy is alive, it only shows a
 * panel, which is hidden again on exit. Otherwise it hides the deactive objects, turns off the
 * crosshair and runs Final. Final shows the black overlay and waits one second. It then stops the
 * in-game music, plays the fly-up clip at the camera and activates the active objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CoverShooter;

public class FinalTrigger : MonoBehaviour {
    public CharacterMotor[] enemies;
    public GameObject[] active;
    public GameObject[] deactive;
    public ThirdPersonCamera cross;
    public GameObject panel;
    public GameObject black;
    public AudioClip clipFlyUp;

	void OnTriggerEnter( Collider other ){
        if ( other.tag == "Player" )
        {
            // An empty enemies array counts as all dead.
            foreach ( CharacterMotor e in enemies )
                if ( e.IsAlive )
                {
                    panel.SetActive( true );
                    return;
                }

            foreach( GameObject o in deactive )
                o.SetActive( false );

            cross.IsCrosshairEnabled = false;
            StartCoroutine( Final() );
        }
	}

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
            panel.SetActive(false);
    }

    IEnumerator Final()
    {
        black.SetActive( true );
        // Scaled-time wait, so it stalls while Time.timeScale is 0.
        yield return new WaitForSeconds( 1f );
        AudioManager.instance.inGameMusic.Stop();
        AudioSource.PlayClipAtPoint(clipFlyUp, Object.FindObjectOfType<ThirdPersonCamera>().transform.position);

        foreach ( GameObject a in active )
            a.SetActive( true );
    }
}
