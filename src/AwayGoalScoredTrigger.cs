/*
 * Scores away goals when a ball whose Shooting component still allows scoring enters this trigger.
 */
using UnityEngine;

public class AwayGoalScoredTrigger : MonoBehaviour
{
    private CanvasController canvasController;
    private AudioSource goalSound;

    void Start()
    {
        canvasController = GameObject.Find("CanvasController").GetComponent<CanvasController>();
        goalSound = GetComponentInChildren<AudioSource>();
	}
	
    void OnTriggerEnter(Collider target)
    {
        if (target.gameObject.tag == "Ball" && target.gameObject.GetComponent<Shooting>().canScore)
        {
            goalSound.Play();

            canvasController.Goal();

            // Plays the sound and calls Goal at once, then calls AwayGoal half a second later.
            Invoke("DelayedGoal", 0.5f);
            Destroy(target.gameObject, 2.5f);
            // Blocks repeat scoring by this ball before it is destroyed after 2.5 seconds.
            target.gameObject.GetComponent<Shooting>().canScore = false;
        }
	}

    private void DelayedGoal()
    {
        canvasController.AwayGoal();
    }
}
