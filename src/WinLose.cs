/*
 * Checks each frame whether curse.CountPlayers reports a single player left. When it does, it
 * freezes game time, shows the banner of the first living player in p1 to p4 order, and reveals
 * the quit, restart and credit objects.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class WinLose : MonoBehaviour {
    public CurseBehaviour curse;
    public PlayerBehaviour p1;
    public PlayerBehaviour p2;
    public PlayerBehaviour p3;
    public PlayerBehaviour p4;

    public GameObject    p1win;
    public GameObject    p2win;
    public GameObject    p3win;
    public GameObject    p4win;

    public GameObject    Quit;
    public GameObject    Restart;
    public GameObject    Credit;
    
    public EventSystem evt;
    bool once = true;
  
    void Start()
    {
        Cursor.visible = false;
    }
    void Update()
    {
        if (curse.CountPlayers() == 1) {
            Time.timeScale = 0;

            if (p1.isAlive) {
                // p1 wins
                p1win.SetActive(true);
            }
            else if (p2.isAlive) {
                // p2 wins
                p2win.SetActive(true);
            }
            else if (p3.isAlive) {
                // p3 wins
                p3win.SetActive(true);
            }
            else if (p4.isAlive) {
                // p4 wins
                p4win.SetActive(true);
            }

            // Update still runs at timeScale 0, so without this flag Restart would take back focus
            // every frame and block menu navigation.
            if(once) {
                evt.SetSelectedGameObject(Restart);
                once = false;
            }
            Quit.SetActive(true);
            Restart.SetActive(true);
            Credit.SetActive(true);
        }
    }

   
}
