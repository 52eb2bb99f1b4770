/*
 * Fades a white UI image toward opaque. After showLogoDelay seconds it fades back out, then loads
 * nextLevelName if one is set.
 */
using UnityEngine;

public class ScreenFader : MonoBehaviour {

		UnityEngine.UI.Image image;

	Color32 colorTransparent = new Color32 (255, 255, 255, 0);
	Color32 colorOpaque = new Color32 (255, 255, 255, 255);
	public string nextLevelName;
	public float fadeSpeed = 1.5f;
	public float showLogoDelay = 5;
	bool up = true;

	void Awake ()
	{
		image = GetComponent<UnityEngine.UI.Image> ();
		image.color = colorTransparent;

		Invoke("ShowLogo",showLogoDelay);
	}

	void ShowLogo()
	{
		up = false;
	}
		
	void Update ()
	{
		if (up)
		{
			image.color = Color.Lerp (image.color, colorOpaque, fadeSpeed * Time.deltaTime);
		}
		else
		{
			image.color = Color.Lerp (image.color, colorTransparent, fadeSpeed * Time.deltaTime);

			// Lerp only approaches its target: at fadeSpeed 1.5 and 60 fps it removes 2.5% of the
			// remaining alpha per frame, so the load waits for alpha 0.01 or less, not 0.
			if(image.color.a <= 0.01f && nextLevelName != null && !nextLevelName.Equals(string.Empty))
				Application.LoadLevel(nextLevelName);
		}

	}
}
