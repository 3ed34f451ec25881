/*
 * When a collider not tagged Ball enters, calls Shot and then Animation on the PracticeManager,
 * which is found by name on each call.
 */
using UnityEngine;

public class OutOfLine : MonoBehaviour {

    bool canRes = true;
    void OnTriggerEnter(Collider target)
    {
        if (target.tag != "Ball" && canRes)
        {
            GameObject.Find("PracticeManager").GetComponent<PracticeManager>().Shot();
            GameObject.Find("PracticeManager").GetComponent<PracticeManager>().Animation();
            canRes = false;
            // canRes blocks repeat triggers until Invoke runs Reset one second later.
            Invoke("Reset", 1f);
        }
    }

    void Reset()
    {
        canRes = true;
    }
}
