/*
 * Drives the match ball: shows its two trails above 20 units per second and, when a car hits it,
 * pushes it toward a goal. Start finds the CanvasController by name, and its awayGate and homeGate
 * give the targets. A MyCar hit aims at awayGate, and an EnemyCar hit aims at homeGate.
 */
using UnityEngine;

public class Shooting : MonoBehaviour {

    Rigidbody myRigidbody;
    CanvasController canvasController;
    public bool canScore = true;
    float weightMultiplier;
    public TrailRenderer[] trail;
    AudioSource audioS;

    // Use this for initialization
    void Start () {
        canvasController = GameObject.Find("CanvasController").GetComponent<CanvasController>();
        canScore = true;
        myRigidbody = GetComponent<Rigidbody>();
        audioS = GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {
        // With fewer than two trails assigned, Update returns early, so the indexing below never
        // runs.
        if (trail.Length <= 1)
        {
            return;
        }
        if (myRigidbody.velocity.magnitude > 20)
        {
            trail[0].enabled = true;
            trail[1].enabled = true;
        }
        else
        {
            trail[0].enabled = false;
            trail[1].enabled = false;
            trail[0].Clear();
            trail[1].Clear();
            // Leftover trails must be cleared by hand, or they stay behind where the ball slowed.
        }
    }

    void OnCollisionEnter(Collision target)
    {
        if (target.gameObject.tag == "MyCar")
        {
            // The force is the car's forward divided by 5, plus the ball-to-gate vector scaled by
            // the car's speed over 25. A car moving at 25 units per second adds the whole gate
            // vector. toGate is not normalized, so a farther gate gives a stronger push.
            Vector3 toGate = canvasController.awayGate.transform.position - transform.position;
            Vector3 force = target.gameObject.transform.forward/5 + toGate * 
                (target.gameObject.GetComponent<Rigidbody>().velocity.magnitude/25);
            myRigidbody.AddForce(force);
            audioS.Play();
        }

        else if (target.gameObject.tag == "EnemyCar")
        {
            Vector3 toGate = canvasController.homeGate.transform.position - transform.position;
            // Enemy hits use a smaller forward share (divided by 10) but a larger speed scale
            // (over 15). At 15 units per second the whole gate vector is added.
            Vector3 force = target.gameObject.transform.forward/10 + toGate * 
                (target.gameObject.GetComponent<Rigidbody>().velocity.magnitude/15);
            myRigidbody.AddForce(force);
            audioS.Play();
        }
    }
}
