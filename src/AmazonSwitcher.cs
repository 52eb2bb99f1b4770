using UnityEngine;

/// <summary>
/// Objects flagged isAmazon appear only on the Amazon market. Unflagged objects appear otherwise,
/// including when no AdsManager exists.
/// </summary>
public class AmazonSwitcher : MonoBehaviour {

    public bool isAmazon;

	// Use this for initialization
	void Start () {

        if (AdsManager.Instance)
        {
            if (AdsManager.Instance.market == Market.Amazon)
                gameObject.SetActive(isAmazon);
            else
                gameObject.SetActive(!isAmazon);
        }
        else
            gameObject.SetActive(!isAmazon);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
