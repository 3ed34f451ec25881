/*
 * When a Ball-tagged object enters this trigger, runs the PracticeManager's Animation and destroys
 * the ball one second later. Start finds the manager by object name.
 */
using UnityEngine;

public class NoobTrigger : MonoBehaviour {

    PracticeManager manager;

    // Use this for initialization
    void Start () {
        manager = GameObject.Find("PracticeManager").GetComponent<PracticeManager>();
    }
	
    void OnTriggerEnter(Collider target)
    {
        if (target.tag == "Ball")
        {
            manager.Animation();
            Destroy(target.gameObject, 1f);
        }
        
    }
}
