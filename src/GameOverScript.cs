/*
 * Reacts to the static player-death event by hiding the HUD, showing the game-over menu and
 * cursor, and restoring normal time scale. The menu buttons then forward to the GameStateMachine
 * found at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOverScript : MonoBehaviour
{
    public Button restart, mainMenu, quit;
    public GameObject HUD, menu;
    GameStateMachine gsm;

    void Start()
    {
        menu.SetActive(false);
        // A static event: OnDestroy unsubscribes, so a reloaded level leaves no stale handler.
        StatTracking.PlayerDeath += PlayerDied;
        // Needs an object named exactly GameStateMachine. Find returns null otherwise, and the
        // GetComponent call then throws.
        gsm = GameObject.Find("GameStateMachine").GetComponent<GameStateMachine>();
    }

    void OnDestroy()
    {
        StatTracking.PlayerDeath -= PlayerDied;
    }

    void PlayerDied()
    {
        HUD.gameObject.SetActive(false);
        menu.SetActive(true);
        Cursor.visible = true;
        // Time.timeScale is global, so this undoes a pause left at 0 before the menu or the next
        // scene runs.
        ResetTimeScale();
    }

    public void ResetTimeScale()
    {
        Time.timeScale = 1f;
    }

    public void MainMenuPressed()
    {
        Debug.Log("MainMenuPressed GameOverScript");
        gsm.MainMenu();
    }

    public void RestartPressed()
    {
        Debug.Log("RestartPressed GameOverScript");
        gsm.Play();
    }

    public void QuitPressed()
    {
        Debug.Log("QuitPressed GameOverScript");
        gsm.Quit();
    }
}
