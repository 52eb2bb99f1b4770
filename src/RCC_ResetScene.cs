/*
 * Reloads the active scene by build index when the R key is released.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RCC_ResetScene : MonoBehaviour {

	void Update () {

		// Resets the scene.
		if(Input.GetKeyUp(KeyCode.R))
			SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
		
	}

}
