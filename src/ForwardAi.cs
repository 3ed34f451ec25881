using UnityEngine;

public class ForwardAi : MonoBehaviour {

	public bool enemystriker;
	public bool mystriker;
	public bool canControl;
	public float speed = 10f;

	Rigidbody myRigidbody;

	void Awake ()
	{
		myRigidbody = GetComponent<Rigidbody> ();
	}

	/// <summary>
	/// Once the whistle gives it control, a striker drives along the flat direction to the ball.
	/// </summary>
	void FixedUpdate ()
	{
		if (!canControl || !(enemystriker || mystriker))
			return;
		GameObject ball = GameObject.FindGameObjectWithTag ("Ball");
		if (ball == null)
			return;

		Vector3 dir = ball.transform.position - transform.position;
		dir.y = 0;
		myRigidbody.velocity = Vector3.Normalize (dir) * speed + Vector3.up * myRigidbody.velocity.y;
	}

	public void DisableAudioSources ()
	{
		foreach (AudioSource source in GetComponentsInChildren<AudioSource> ())
			source.enabled = false;
	}
}
