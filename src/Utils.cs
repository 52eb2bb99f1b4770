/*
 * Gives menu button handlers that store a save choice under Save in PlayerPrefs, send analytics
 * events and load level_1; other handlers open the save panel, a URL, or quit.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Utils : MonoBehaviour {
	
	public GameObject savePanel;
	public GameObject loadPanel;

	// New game or last save
	public void LoadScene(bool last)
	{
		if (last)
		{
			// Continuing from the last save stores 0; starting the mission fresh stores 1.
			PlayerPrefs.SetInt("Save", 0);
			UnityEngine.Analytics.Analytics.CustomEvent(AnalyticsEvent.LOAD_LAST_SAVE);
		}
		else
		{
			PlayerPrefs.SetInt("Save", 1);
			UnityEngine.Analytics.Analytics.CustomEvent(AnalyticsEvent.LOAD_START_MISSION);
		}
		SceneManager.LoadScene("level_1");
	}

	public void PlayButton()
	{		
		StartCoroutine(PlayButtonIE());
	}
	
	IEnumerator PlayButtonIE()
	{
		// SavePoint 0 and 1 load with Save 0, and 2 loads with Save 1. Values 3 and 4 open the
		// save panel instead; any other value only hides the parent.
		switch(PlayerPrefs.GetInt("SavePoint", 0))
		{
		case 0: 
			PlayerPrefs.SetInt("Save", 0);
			loadPanel.SetActive(true);
			
			// Resets the time scale, so the loaded level does not start paused.
			Time.timeScale = 1;
			
			// Lets the loading panel that was just turned on render once before the load is
			// requested.
			yield return new WaitForEndOfFrame();
			SceneManager.LoadScene("level_1");
			
			UnityEngine.Analytics.Analytics.CustomEvent(AnalyticsEvent.NEW_GAME);
			break;
		case 1: 
			PlayerPrefs.SetInt("Save", 0);
			loadPanel.SetActive(true);
			
			Time.timeScale = 1;
			
			yield return new WaitForEndOfFrame();
			SceneManager.LoadScene("level_1");
			break;
		case 2: 
			PlayerPrefs.SetInt("Save", 1);
			loadPanel.SetActive(true);
			
			Time.timeScale = 1;
			
			yield return new WaitForEndOfFrame();
			SceneManager.LoadScene("level_1");
			break;
		case 3: 
			savePanel.SetActive(true);
			break;
		case 4: 
			savePanel.SetActive(true);
			break;
		}

		// Runs for every SavePoint value, hiding the parent panel that holds this button.
		transform.parent.gameObject.SetActive(false);

		yield return null;
	}
	
	public void OpenUrl(string url)
	{
		Application.OpenURL(url);
	}
	
	public void Analytics(string name)
	{
		UnityEngine.Analytics.Analytics.CustomEvent(name);
	}
	
	public void Quit()
	{
		Application.Quit();
	}
}
