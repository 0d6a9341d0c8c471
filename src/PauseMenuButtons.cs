using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseMenuButtons : MonoBehaviour
{
    public Button mainMenuButton;
    public Button quitButton;
    public Button resumeButton;
    GameStateMachine gsm;
    /// <summary>
    /// Assigned in the inspector, unlike gsm, which is found by name at Start.
    /// </summary>
    public LevelStateMachine lsm;

    // Start is called before the first frame update
    void Start()
    {
        gsm = GameObject.Find("GameStateMachine").GetComponent<GameStateMachine>();

        mainMenuButton.onClick.AddListener(delegate { gsm.MainMenu(); });
        quitButton.onClick.AddListener(delegate { gsm.Quit(); });
        // Resume calls Pause, so Pause has to toggle the level out of the paused state.
        resumeButton.onClick.AddListener(delegate { lsm.Pause(); });
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
