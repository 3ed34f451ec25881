/*
 * Scores a ball entering the home goal if its Shooting component still allows scoring: it plays
 * the goal sound, calls the canvas controller's Goal, shows a green "$500" HUD text, and half a
 * second later calls HomeGoal. Clearing canScore stops the same ball scoring again during the 2.5
 * seconds before it is destroyed.
 */
using UnityEngine;

public class HomeGoalScoredTrigger : MonoBehaviour 
{

    #region Variables
    CanvasController canvasController;
    AudioSource GoalSound;
    bl_HUDText HUDRoot;

    #endregion

    // Use this for initialization
    void Start()
    {
        canvasController = GameObject.Find("CanvasController").GetComponent<CanvasController>();
        GoalSound = GetComponentInChildren<AudioSource>();
        HUDRoot = bl_UHTUtils.GetHUDText;
		}

    void OnTriggerEnter(Collider target)
    {
		if (target.gameObject.tag == "Ball" && target.gameObject.GetComponent<Shooting>().canScore == true)
        {
            GoalSound.Play();
            canvasController.Goal();
			HUDTextInfo t = new HUDTextInfo(this.transform, string.Format("${0}", "500"));
			t.Size = Random.Range(30, 50);
			t.Color = Color.green;
			t.AnimationSpeed = 0.2f;
			t.VerticalPositionOffset = 1f;
			HUDRoot.NewText(t);
            // Invoke looks the method up by name, so renaming DelayedGoal needs this string
            // changed too.
            Invoke("DelayedGoal", 0.5f);
			Destroy(target.gameObject, 2.5f);		
			target.gameObject.GetComponent<Shooting>().canScore = false;
		}
    }

    void DelayedGoal()
    {
        canvasController.HomeGoal();
    }
}
