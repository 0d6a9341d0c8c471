using UnityEngine;

/// <summary>
/// Kept across loads; shows the main menu at start and hands the menu buttons on to the current
/// state.
/// </summary>
public class GameStateMachine : MonoBehaviour
{
    public const int FirstLevel = 1;

    public IGameState CurrentState { get; set; }
    public LevelLoader levelLoader;

    /// <summary>
    /// The level number; its scene is "Level" followed by the number.
    /// </summary>
    public int Level { get; set; }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Level = FirstLevel;
    }

    void Start()
    {
        levelLoader = GameObject.Find("LevelLoader").GetComponent<LevelLoader>();
        levelLoader.Load("MainMenu");
        CurrentState = new StartState(this);
    }

    void Update()
    {
        CurrentState.Update();
    }

    public void MainMenu()
    {
        CurrentState.MainMenu();
    }

    public void Play()
    {
        CurrentState.Play();
    }

    public void Quit()
    {
        CurrentState.Quit();
    }

    public void NewGame()
    {
        Level = FirstLevel;
        Play();
    }
}
