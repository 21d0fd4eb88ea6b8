/*
 * Shows a given player's win screen and sets Time.timeScale to 0 to freeze scaled time.
 * RestartGame reloads the active scene and QuitGame exits the application.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public GameObject p1winScreen;
    public GameObject p2winScreen;
    public GameObject p3winScreen;
    public GameObject p4winScreen;

    public void p1winGame()
    {
        p1winScreen.SetActive(true);
        // While the scale is 0, coroutines waiting on WaitForSeconds stall as well.
        Time.timeScale = 0;
    }
    public void p2winGame()
    {
        p2winScreen.SetActive(true);
        Time.timeScale = 0;
    }
    public void p3winGame()
    {
        p3winScreen.SetActive(true);
        Time.timeScale = 0;
    }
    public void p4winGame()
    {
        p4winScreen.SetActive(true);
        Time.timeScale = 0;
    }

    public void RestartGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
