/*
 * Plays the voice clips in array order, each after a random delay between minRND and maxRND
 * seconds, waiting for each clip to finish; OnVoice ignores calls while a sequence runs, and
 * OnDead stops it.
 */
using UnityEngine;
using System.Collections;

public class BanditVoice : MonoBehaviour {

	public AudioClip[] voices;
	public float minRND;
	public float maxRND = 5;
	private AudioSource source;
	private bool playing;

	void Start () {
		source = GetComponent<AudioSource> ();
	}

	public void OnVoice () {

		if (playing) {
			return;
		}
		
		StartCoroutine (Voices ());
	}

	void OnDead () {
		StopAllCoroutines ();
	}

	IEnumerator Voices () {

		playing = true;
		
		for (int i = 0; i < voices.Length; i++) {

			float rnd = Random.Range(minRND, maxRND);

			while (rnd > 0) {
				rnd -= Time.deltaTime;
				yield return null;
			}

			source.clip = voices[i];
			source.Play ();

			while (source.isPlaying) {
				yield return null;
			}
		}
	}
}
