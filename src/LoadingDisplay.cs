using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingDisplay : MonoBehaviour
{
    public GameObject startButton;
    public GameObject loadingText;
    LevelLoader loader;

    // Start is called before the first frame update
    void Start()
    {
        loader = GameObject.Find("LevelLoader").GetComponent<LevelLoader>();
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame until the start button is shown; after that the condition is false,
        // so the swap happens only once.
        if (!startButton.activeSelf && loader.LoadProgress >= 1.0f)
        {
            loadingText.SetActive(false);
            startButton.SetActive(true);
        }
    }
}
