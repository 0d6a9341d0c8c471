/*
 * Runs an in-game pause menu: Escape flips the Paused property, whose setter calls SetPaused to
 * hide the HUD, stop time, show every child panel and the cursor, and fill in the objectives list,
 * or to undo all of that. Left-side buttons choose which right-side panel is shown, volume
 * handlers write the shared Volume values and mirror them into sliders and labels, and video
 * handlers change Screen or QualitySettings and then rebuild the dropdowns. After StatTracking
 * raises PlayerDeath, SetPaused stops changing anything.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0219

public class PauseMenuManager : MonoBehaviour {

    // Objects
    public GameObject HUD;
    public GameStateMachine GSM;
    public LevelStateMachine LSM;
    public AudioSource hoverSound;

    // Backgrounds
    [Header("Right Side Transforms")]
    public Transform mapRight;
    public Transform objectivesRight;
    public Transform audioRight;
    public Transform videoRight;
    public Transform exitRight;

    // Left side Buttons
    [Header("Left Side Buttons")]
    public Button resumeButton;
    public Button restartButton;
    public Button mapButton;
    public Button audioButton;
    public Button videoButton;
    public Button exitButton;

    // Exit right side
    [Header("Exit Right Side")]
    public Button toMainMenuButton;
    public Button toDesktopButton;

    // Objectives right side
    [Header("Objective Right Side")]
    public Text objectivesText;
    public string allObjectivesCompletedText = "Now make your way to the abandoned hut to make your escape!";
    public ObjectivesChecker objectivesChecker;

    // Audio object lists
    [Header("Audio Right Side")]
    public Slider masterVolumeSlider;
    public Slider musicVolumeSlider;
    public Slider effectVolumeSlider;
    public Text masterValueText;
    public Text musicValueText;
    public Text effectValueText;

    // Video object lists
    [Header("Video Right Side")]
    public Dropdown resolutionPicker;
    public Button resolutionApplier;
    public Toggle fullscreenToggle;
    public Dropdown VSYNCdropdown;

    private bool isPaused;
    private bool disablePause;

    // Properties
    public bool Paused {
        get {
            return isPaused;
        }
        // The setter is private, so every change made through the property runs SetPaused; only
        // the application focus and pause callbacks write the field directly.
        private set {
            isPaused = value;
            SetPaused();
        }
    }
    /// <summary>
    /// Used by ChangeResolution as an index into Screen.resolutions, so it must be below that
    /// array's length.
    /// </summary>
    public int ResolutionChoice {get;set;}

    // Public Methods
    // Left side button methods
    public void PressedResume() {
        Paused = false;
    }

    public void PressedRestart() {
        GSM.Play();
    }

    // Volume methods
    public void ChangeMasterVolume(float f) {
        Volume.Master = f;
        masterVolumeSlider.value = f;
        // The label shows the value times 100, rounded down; for example, 0.756 displays as "75".
        masterValueText.text = Mathf.Floor(f * 100).ToString();
    }
    public void ChangeMusicVolume(float f) {
        Volume.Music = f;
        musicVolumeSlider.value = f;
        musicValueText.text = Mathf.Floor(f * 100).ToString();
    }
    public void ChangeEffectVolume(float f) {
        Volume.Effect = f;
        // Rounds the volume down to two decimals before applying it, so 0.756 becomes 0.75.
        hoverSound.volume = Mathf.Floor(f * 100) / 100;
        effectVolumeSlider.value = f;
        effectValueText.text = Mathf.Floor(f * 100).ToString();
    }

    // Video methods
    public void ChangeResolution() {
        // Keeps the current fullscreen mode and takes the refresh rate from the chosen entry.
        Screen.SetResolution(Screen.resolutions[ResolutionChoice].width, Screen.resolutions[ResolutionChoice].height, Screen.fullScreen, Screen.resolutions[ResolutionChoice].refreshRate);
    }

    public void ChangeFullscreen(bool b) {
        Screen.fullScreen = b;
        // Brings the VSYNC dropdown and the resolution list back in line with the new screen
        // state.
        RefreshVideoSettings();
    }
    public void ChangeVSYNC(int i) {
        QualitySettings.vSyncCount = i;
        RefreshVideoSettings();
    }

    // Menu methods
    public void ChangeRightSide(Transform enable) {
        // All five panels are turned off before the requested one is turned on, so the passed
        // Transform is the only one of them left active.
        mapRight.gameObject.SetActive(false);
        objectivesRight.gameObject.SetActive(false);
        audioRight.gameObject.SetActive(false);
        videoRight.gameObject.SetActive(false);
        exitRight.gameObject.SetActive(false);
        enable.gameObject.SetActive(true);
    }
    public void QuittoDesktop() {
        // With no state machine reference, the application quits directly.
        if(GSM == null) {
            Application.Quit();
            return;
        }
        GSM.Quit();
    }
    public void QuitToMainMenu() {
        GSM.MainMenu();
    }

    // Private methods
    void Start() {
        // Replaces any reference set in the Inspector with the one found by object name; Find
        // returns null when no object has that name.
        GSM = GameObject.Find("GameStateMachine").GetComponent<GameStateMachine>();
        fullscreenToggle.isOn = Screen.fullScreen;

        RefreshVideoSettings();
        InitializeVolume();

        // Goes through the setter, so play starts with the menu hidden, time at scale 1 and the
        // cursor hidden.
        Paused = false;

        // This is a static event, left in OnDestroy, and the flag is one-way. Nothing here ever
        // clears disablePause.
        StatTracking.PlayerDeath += DisablePause;
    }
    void Update() {
        if(Input.GetKeyDown(KeyCode.Escape)) {
            Paused = !Paused;
        }
    }

    void onDestroy() {
        Paused = false;
    }

    void OnDestroy() {
        StatTracking.PlayerDeath -= DisablePause;
    }

    void OnApplicationFocus (bool hasFocus){
        // Writes the field rather than the property, so losing focus marks the game as paused
        // without showing the menu or stopping time; the next Escape press toggles from that
        // value.
        isPaused = !hasFocus;
    }

    void OnApplicationPause (bool pauseStatus) {
        isPaused = pauseStatus;
    }
    void DisablePause() {
        disablePause = true;
    }

    void SetPaused() {
        // Checked first, so once the player has died, neither pausing nor resuming touches the
        // HUD, time scale or cursor, even though Paused still changes.
        if(disablePause) {
            return;
        }

        if(Paused) {
            HUD.gameObject.SetActive(false);
            Time.timeScale = 0;
            for(int i = 0; i < transform.childCount; i++) {
                transform.GetChild(i).gameObject.SetActive(true);
            }

            ChangeRightSide(mapRight);

            Cursor.visible = true;

            // When every objective is finished, the fixed message replaces the list.
            if(objectivesChecker.AllFinished()) {
                objectivesText.text = allObjectivesCompletedText;
            } else {
                objectivesText.text = GetObjectivesText(objectivesChecker);
            }
        } else {
            HUD.gameObject.SetActive(true);
            Time.timeScale = 1;
            for(int i = 0; i < transform.childCount; i++) {
                transform.GetChild(i).gameObject.SetActive(false);
            }
            Cursor.visible = false;
        }
    }

    string GetObjectivesText(ObjectivesChecker oc) {
        string ret = string.Empty;

        // Hidden objectives are skipped; each shown one adds two newlines, a check mark or a
        // blank, a tab and its text; for example, a finished A and an open B give "\n\n✓\tA\n\n
        // \tB".
        foreach(Objectives o in oc.objectivesList) {
            if(!o.displayable) {
                continue;
            }
            if(o.completed) {
                ret += "\n\n✓\t" + o.objectiveText;
            } else {
                ret += "\n\n \t" + o.objectiveText;
            }
        }

        return ret;
    }

    void InitializeVolume() {
        // Passes the stored values back through the handlers, so the sliders, labels and hover
        // sound match them from the start.
        ChangeMasterVolume(Volume.Master);
        ChangeMusicVolume(Volume.Music);
        ChangeEffectVolume(Volume.Effect);
    }

    void RefreshVideoSettings() {
        VSYNCdropdown.value = QualitySettings.vSyncCount;

        resolutionPicker.ClearOptions();

        System.Collections.Generic.List<Dropdown.OptionData> options = new System.Collections.Generic.List<Dropdown.OptionData>();

        int i = 0;
        // Stays -1 unless an entry matches the current width, height and refresh rate; a later
        // match replaces an earlier one.
        int index = -1;

        // Walks Screen.resolutions in order, so each option's position is the array index that
        // ChangeResolution reads.
        foreach(Resolution res in Screen.resolutions) {
            if(res.height == Screen.currentResolution.height) {
                if(res.refreshRate == Screen.currentResolution.refreshRate) {
                    if(res.width == Screen.currentResolution.width) {
                        index = i;
                    }
                }
            }
            i++;

            Dropdown.OptionData o = new Dropdown.OptionData();
            o.text = res.ToString();
            options.Add(o);
        }

        resolutionPicker.AddOptions(options);
        if(index == -1) {
            resolutionPicker.value = i;
        } else {
            resolutionPicker.value = index;
        }
    }
}
