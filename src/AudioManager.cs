/*
 * Plays music and one-shot sounds through the instance stored in a static field on Awake. Update
 * keeps background music going: when neither the menu nor the in-game source is playing, it plays
 * the next clip of musics on the in-game source and saves the following index to PlayerPrefs. A
 * later session therefore resumes the rotation where it stopped. Menu switches stop one source and
 * fade the other in by coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioClip[] musics;
    public AudioClip station;
    public AudioClip fail;

    public AudioSource menuMusic;
    public AudioSource inGameMusic;
    public AudioSource reload;
    public AudioSource click;

    public int curMusic;

    void Awake()
    {
        instance = this;
        // This is the index of the next track, restored from the saved key. It must stay below
        // musics.Length.
        curMusic = PlayerPrefs.GetInt( "Mus", 0 );
    }
	
	// Update is called once per frame
	void Update ()
    {
        if ( !menuMusic.isPlaying && !inGameMusic.isPlaying )
        {
            inGameMusic.clip = musics[curMusic];
            inGameMusic.Play();
            // Wraps to 0 after the last clip. With 3 clips, playing index 2 stores 0.
            curMusic++;
            if ( curMusic == musics.Length )
                curMusic = 0;
            PlayerPrefs.SetInt( "Mus", curMusic );
        }
	}

    public void StationMenu()
    {
        reload.PlayOneShot(station);
    }

    public void Click()
    {
        click.Play();
    }

    public void PlayReload()
    {
        if ( !reload.isPlaying )
            reload.Play();
    }

    public void PlayMenuMusic()
    {
        inGameMusic.Stop();
        // Each frame adds 0.02 from silence, so about 46 frames pass before the volume exceeds 0.9
        // and snaps to 1.
        StartCoroutine(SmoothVolumeStart(menuMusic, null));
    }

    public void ExitMenu()
    {
        menuMusic.Stop();
        StartCoroutine(SmoothVolumeStart(inGameMusic, null));
    }

    public void GameFail()
    {
        // Lowers the volume without stopping the source, so isPlaying stays true and Update does
        // not start another track while the fail clip plays.
        inGameMusic.volume = 0;
        reload.PlayOneShot(fail);
    }

    public IEnumerator MusicSmooth()
    {
        inGameMusic.volume = 0;
        // Uses unscaled time, so the wait still ends while Time.timeScale is 0. After it, the
        // music fades in without restarting.
        yield return new WaitForSecondsRealtime( 4f );
        
        while ( inGameMusic.volume <= 0.9f )
        {
            inGameMusic.volume += 0.02f;
            yield return null;
        }

        inGameMusic.volume = 1;
    }

    IEnumerator SmoothVolumeStart( AudioSource source, AudioClip clip )
    {
        if ( clip != null )
            source.clip = clip;
        source.volume = 0;
        source.Play();

        while (source.volume <= 0.9f)
        {
            source.volume += 0.02f;
            yield return null;
        }
        source.volume = 1;
    }

    /// <summary>
    /// Distinct sources crossfade: the first fades out and stops, then the second fades in. For the
    /// same source, it fades out, swaps in the clip and fades back in.
    /// </summary>
    IEnumerator SmoothVolume( AudioSource first, AudioSource second, AudioClip clip )
    {
        if ( first != second )
        {
            first.volume = 1f;
            second.volume = 0f;
            first.Play();

            while ( first.volume >= 0.1f )
            {
                first.volume -= 0.02f;
                yield return null;
            }
            first.volume = 0;
            first.Stop();
            second.Play();

            while ( second.volume <= 0.9f )
            {
                second.volume += 0.02f;
                yield return null;
            }
            second.volume = 1;
        }
        else
        {
            first.volume = 1f;

            while ( first.volume >= 0.1f )
            {
                first.volume -= 0.02f;
                yield return null;
            }
            first.volume = 0;
            first.clip = clip;
            first.Play();

            while ( first.volume <= 0.9f )
            {
                first.volume += 0.02f;
                yield return null;
            }
            first.volume = 1;
        }

    }
}
