/*
 * Handles the main menu buttons. Play hides the menu, shows the loading screen, offers a Loading
 * ad and loads gameSceneName; the other buttons quit or open Google Play pages built from accName
 * and gameBundle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {

	public string gameSceneName;
	public string accName;
	public string gameBundle;
	[Space(5)]
	public GameObject menuGui;
	public GameObject loadingGui;


	public void OnBtnPlay()
	{
		menuGui.SetActive (false);
		loadingGui.SetActive (true);

		if (AdsManager.Instance)
			AdsManager.Instance.ShowAds (Location.Loading);

		SceneManager.LoadScene (gameSceneName);
	}

	public void OnBtnQuit()
	{
		Application.Quit ();
	}

	public void OnBtnMore ()
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=" + accName);
	}

	public void OnBtnRate ()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=" + gameBundle);
	}
}
