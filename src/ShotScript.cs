/*
 * Calls the PracticeManager's Shot on the first collision with a Ball only. canShot then stays
 * false, so later hits are ignored.
 */
using UnityEngine;

public class ShotScript : MonoBehaviour {

    /// <summary>
    /// Public, but Start overwrites it with a lookup of the PracticeManager object by name.
    /// </summary>
    public PracticeManager manager;
    public bool canShot = true;

    // Use this for initialization
    void Start () {
        manager = GameObject.Find("PracticeManager").GetComponent<PracticeManager>();
        canShot = true;
    }
	
    void OnCollisionEnter(Collision target)
    {
        if (target.gameObject.tag == "Ball"&&canShot)
        {
            manager.Shot();
            canShot = false;
        }
    }
}
