using UnityEngine;
public class AudioClick: MonoBehaviour {
    AudioSource source;
    
    void Start() {
        // Cached once here, so Click() before Start() finds no source.
        source = this.GetComponent<AudioSource>();
    }
    public void Click(){
        // Play restarts the clip if it is already playing.
        source.Play();
    }
}
