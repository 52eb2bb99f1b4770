/*
 * Shows the menu object and switches the audio to menu music.
 */
using UnityEngine;

public class GameOver : MonoBehaviour
{
    public GameObject Menu;

    public void FinalMenu()
    {
        Menu.SetActive(true);
        AudioManager.instance.PlayMenuMusic();
    }   
}
