/*
 * Pushes a menu ball with random or aimed forces, and shows its two trails only while it moves
 * fast. Start caches the Rigidbody, AudioSource and SphereCollider, so neither shot method can
 * work until Start has run. Each shot also gives the collider the ballmat physics material.
 */
using UnityEngine;

public class MenuShooting : MonoBehaviour {

    private Rigidbody myRigidbody;
    /// <summary>
    /// Update reads trail[0] and trail[1], so this array needs at least two entries.
    /// </summary>
    public TrailRenderer[] trail;
    private SphereCollider colliderBall;
    public PhysicMaterial ballmat;
    private AudioSource audioS;

	// Use this for initialization
	void Start () {
        myRigidbody = GetComponent<Rigidbody>();
        audioS = GetComponent<AudioSource>();
        colliderBall = GetComponent<SphereCollider>();
	}
	
	// Update is called once per frame
	void Update () {
        // Above 10 units per second the trails draw. Below that they are hidden and cleared, so an
        // old streak does not reappear when the ball speeds up again.
        if (myRigidbody.velocity.magnitude > 10)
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
        }
	}

    public void ShotRandomDirection(Vector3 inputPos)
    {
        // Integer Random.Range leaves out its upper bound, so forward is 20 to 49, up is 10 to 19
        // and right is -25 to 34. Forward is then scaled by 5, so a roll of 20 gives 100.
        int forwardRandom = Random.Range(20, 50);
        int upRandom = Random.Range(10,20);
        int rightRandom = Random.Range(-25,35);
        Vector3 forwardSpeed = transform.forward*forwardRandom*5;
        Vector3 upSpeed = transform.up * upRandom;
        Vector3 rightSpeed = transform.right * rightRandom;
        // All three pushes use the default Force mode at the same point, so an inputPos away from
        // the centre also adds spin.
        myRigidbody.AddForceAtPosition(forwardSpeed, inputPos);
        myRigidbody.AddForceAtPosition(upSpeed, inputPos);
        myRigidbody.AddForceAtPosition(rightSpeed, inputPos);
        colliderBall.material = ballmat;
    }

    public void ShotNormalDirection(Vector3 inputPos)
    {
        // Averages the direction away from inputPos with two units of forward. For example, an
        // offset of (0,0,1) and a forward of (0,0,1) give (0,0,3)/3 = (0,0,1), which is then
        // applied as an impulse scaled by 8.
        Vector3 shotDirection = transform.position-inputPos;
        shotDirection = (shotDirection + transform.forward * 2) / 3;
        myRigidbody.AddForceAtPosition(shotDirection * 8, inputPos,ForceMode.Impulse);
        colliderBall.material = ballmat; audioS.Play();
    }
}
