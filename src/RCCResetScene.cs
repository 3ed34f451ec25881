/*
 * Reloads the active scene by its build index when the R key is released, so the scene starts
 * fresh.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class RCCResetScene : MonoBehaviour {

    void Update()
    {

        if (Input.GetKeyUp (KeyCode.R)) {
            
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

        }


    }


}
