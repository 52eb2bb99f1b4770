/*
 * A hit plays a sound. Death swaps in the broken glass, drops the beam and destroys the column.
 */
using UnityEngine;

public class GlassColumn : MonoBehaviour
{
    public AudioClip glassHit;
    public GameObject brokenGl;
    public DropBeam db;
    AudioSource source;

    bool dead;

    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    void OnHit()
    {
        source.PlayOneShot(glassHit);
    }

    void OnDead(bool money)
    {
        // Stops a second OnDead from dropping the beam twice.
        if ( dead )
            return;
        else
            dead = true;

        // Reparenting lets the broken glass outlive the column. It is removed after 10 seconds.
        brokenGl.transform.parent = transform.parent;
        brokenGl.SetActive( true );

        db.Drop(money);
        Destroy( brokenGl, 10f );
        Destroy(gameObject);
    }
}
