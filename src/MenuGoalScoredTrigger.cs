/*
 * Handles a ball entering the goal in the menu scene: it stops the ball, flashes the net material
 * red and white, plays a sound, and passes a random amount to the menu manager's UpdateMoney as a
 * negative value. The same amount is shown as green HUD text, and Start sets the net back to
 * white.
 */
using UnityEngine;
using System.Collections;

public class MenuGoalScoredTrigger : MonoBehaviour
{
    #region Variables
    public Material net;
    bl_HUDText HUDRoot;
    MenuManager menuManager;

    #endregion

    // Use this for initialization
    void Start()
    {
        net.color = Color.white;
        HUDRoot = bl_UHTUtils.GetHUDText;
        menuManager = GameObject.Find("MenuManager").GetComponent<MenuManager>();

    }

    void OnTriggerEnter(Collider target)
    {
        if (target.gameObject.tag == "Ball")
        {
            target.GetComponent<Rigidbody>().velocity = Vector3.zero;
            StartCoroutine(Goal());
            // The integer overload excludes the upper bound, so money is 2 to 9.
            int money = Random.Range(2, 10);
            GetComponent<AudioSource>().Play();
            // With money of 5, UpdateMoney receives -5.
            menuManager.UpdateMoney(-money);
			HUDTextInfo t = new HUDTextInfo(this.transform, string.Format("${0}", money.ToString()));
			t.Size = Random.Range(15, 20);
			t.Color = Color.green;
			t.VerticalPositionOffset = 3f;
			HUDRoot.NewText(t);
        }
    }

    IEnumerator Goal()
    {
        // Six cycles of 0.1 seconds red and 0.1 seconds white make the flash last about 1.2
        // seconds and end white.
        for (int i = 0; i < 6; ++i)
        {
            net.color = Color.red;
            yield return new WaitForSeconds(0.1f);
            net.color = Color.white;
            yield return new WaitForSeconds(0.1f); 
        }
    }
}
