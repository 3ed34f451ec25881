/*
 * Opens store pages built from two inspector strings: a search for the publisher's games, and the
 * details page for the package.
 */
using UnityEngine;

public class PlatformDefines : MonoBehaviour {

    public string packageName;
    public string publisherName;

	// Use this for initialization
	void Start () {
        Debug.Log("Android");
	}
	
    public void MoreGames()
    {
        Debug.Log("Android");
        Application.OpenURL("market://search?q=pub:" + publisherName);
    }

    public void RateUs()
    {
        Debug.Log("Android");
        Application.OpenURL("market://details?id=" + packageName);
        // Records that the player has rated, then asks a MenuManager on this same object to switch
        // to status 12; that component must be present.
        PlayerPrefs.SetInt("Rated", 1);
        GetComponent<MenuManager>().SwitchStatus(12);
    }
}
