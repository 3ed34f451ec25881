/*
 * When a Ball-tagged object collides with this wall, runs the PracticeManager's Animation and
 * destroys the ball one second later. It does the same job as NoobTrigger, but reacts to a
 * physical collision instead of a trigger.
 */
using UnityEngine;

public class WallCollider : MonoBehaviour {

    PracticeManager manager;

    // Use this for initialization
    void Start () {
        manager = GameObject.Find("PracticeManager").GetComponent<PracticeManager>();
    }

    void OnCollisionEnter(Collision target)
    {
        if (target.gameObject.tag == "Ball")
        {
            manager.Animation();
            Destroy(target.gameObject, 1f);
        }
    }
}
