/*
 * On its first trigger entry, whatever the tag, this component removes itself.
 */
using UnityEngine;

public class MusicTrig : MonoBehaviour
{
    public int ID;

    
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {

        }
        Destroy(this);
    }
}
