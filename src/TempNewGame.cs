/*
 * Makes a click on this object's Button call NewGame on the GameStateMachine component of the
 * scene object named GameStateMachine.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempNewGame : MonoBehaviour
{
    GameStateMachine sm;

    // Start is called before the first frame update
    void Start()
    {
        sm = GameObject.Find("GameStateMachine").GetComponent<GameStateMachine>();

        Button button = this.gameObject.GetComponent<Button>();
        button.onClick.AddListener(StartLevel);
    }

    /// <summary>
    /// Relies on sm, which is set only in Start.
    /// </summary>
    public void StartLevel()
    {
        sm.NewGame();
    }
}
