/*
 * When a ball leaves this trigger, adds odds times 1000 to the practice manager's score, calls its
 * ScoreGained and Animation, then destroys the ball.
 */
using UnityEngine;

public class GoalTrigger : MonoBehaviour
{	
    #region Variables
	public PracticeManager manager;
	public float odds; //what value based on location of goal to add


    #endregion

    void Start()
    {
		manager = GameObject.Find("PracticeManager").GetComponent<PracticeManager> ();
    }

	void OnTriggerExit(Collider target)
    {
		if (target.tag == "Ball") 
		{
			// The cast truncates, so odds of 1.5 adds 1500 points.
			manager.score += (int)(odds*1000);
			manager.ScoreGained ();
			manager.Animation ();
			Destroy(target.gameObject);
		}
    }
}
