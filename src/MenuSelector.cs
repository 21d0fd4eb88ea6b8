/*
 * Menu actions: Start sets Time.timeScale back to 1, which GameManager sets to 0, LoadLevel loads
 * a scene by name, and QuitGame exits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuSelector : MonoBehaviour
{

    
    public void Start()
    {
        Time.timeScale = 1;
    }
    public void update()
    {
        // check if space has been pressed down this frame
        if (Input.GetKeyDown("space"))
        {
            Event.current.Use();
        }
    }
    public void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
