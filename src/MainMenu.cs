/*
 * Loads the next scene in build order, or asks the application to quit, which has no effect in the
 * editor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {

	
	public void PlayGame ()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

	public void QuitGame () {
		Debug.Log("Quit");
		Application.Quit();
	}
}
