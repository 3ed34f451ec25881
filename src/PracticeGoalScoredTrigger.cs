/*
 * When an object tagged "Ball" enters this trigger, the ball is stopped, the net material flashes,
 * a floating "$500" HUD text and a sound play, and 500 is added to the "MoneyEarned" pref. The new
 * total is written straight into the PracticeManager's score text, which Start must find
 * beforehand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PracticeGoalScoredTrigger : MonoBehaviour {

	public Material net;

	bl_HUDText HUDRoot;
	PracticeManager practice;

	// Use this for initialization
	void Start()
    {
		// The net Material is an asset reference, so its color change shows on every renderer
		// sharing it; it starts white.
		net.color = Color.white;
		HUDRoot = bl_UHTUtils.GetHUDText;
		practice = GameObject.Find("PracticeManager").GetComponent<PracticeManager>();
	}


	void OnTriggerEnter (Collider target) 
	{
		if (target.gameObject.tag == "Ball") {

			target.GetComponent<Rigidbody> ().velocity = Vector3.zero;
			StartCoroutine (Goal ());

			HUDTextInfo word = new HUDTextInfo(transform, string.Format("${0}", 500) );
			word.Size = Random.Range(15, 20);
			word.Color = Color.green;
			word.VerticalPositionOffset = 3f;
			HUDRoot.NewText(word);

			GetComponent<AudioSource> ().Play ();
			PlayerPrefs.SetInt ("MoneyEarned", PlayerPrefs.GetInt ("MoneyEarned", 0) + 500);
			practice.scoreText.text = "$" + PlayerPrefs.GetInt ("MoneyEarned", 0).ToString();
		}
	}


	IEnumerator Goal () 
	{	
		// Six red/white cycles of 0.2 s each give about 1.2 s of flashing, in scaled time.
		for (int i = 0; i < 6; i++) {
			net.color = Color.red;
			yield return new WaitForSeconds(0.1f);
			net.color = Color.white;
			yield return new WaitForSeconds(0.1f);
		}
	}

}
