/*
 * Kicks the practice ball when the player's car hits it, then schedules the PracticeManager's
 * Animation for three seconds later.
 */
using UnityEngine;

public class ShootingPractice : MonoBehaviour {

    AudioSource audioS;
    Rigidbody myRigidbody;
	// Use this for initialization
	void Start () {
        audioS = GetComponent<AudioSource>();
        myRigidbody = GetComponent<Rigidbody>();
    }

    void OnCollisionEnter(Collision target)
    {
        if (target.gameObject.tag == "MyCar")
        {
            // Both forces scale with the car's speed. At 10 units per second the ball gets 75
            // along the car's forward and 4 along the car's down direction.
            myRigidbody.AddForce(target.gameObject.transform.forward * 
                target.gameObject.GetComponent<Rigidbody>().velocity.magnitude*7.5f);
            myRigidbody.AddForce(-target.gameObject.transform.up * 
                target.gameObject.GetComponent<Rigidbody>().velocity.magnitude/2.5f);
            audioS.Play();
            // Invoke calls Animation on the manager by name after 3 seconds. The manager is looked
            // up by object name on every hit.
            GameObject.Find("PracticeManager").GetComponent<PracticeManager>().Invoke("Animation", 3f);
        }
    }
}
