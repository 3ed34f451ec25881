using UnityEngine;

public class MenuManager : MonoBehaviour {

	public GameObject[] panels;

	/// <summary>
	/// Takes the price off the saved money, so a negative price adds to it.
	/// </summary>
	public void UpdateMoney(int price)
	{
		PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money", 0) - price);
	}

	/// <summary>
	/// Shows the menu panel with this number and hides the others.
	/// </summary>
	public void SwitchStatus(int status)
	{
		for (int i = 0; i < panels.Length; i++)
			panels [i].SetActive (i == status);
	}
}
