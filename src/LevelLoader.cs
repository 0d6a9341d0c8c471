using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Kept across loads; shows scenes, and loads a level in the background behind the loading
/// screen until FinishLoading shows it.
/// </summary>
public class LevelLoader : MonoBehaviour
{
    AsyncOperation loading;

    /// <summary>
    /// 0 to 1 while a level loads in the background, 1 once it is ready; 0 when nothing loads.
    /// </summary>
    public float LoadProgress
    {
        get { return loading == null ? 0f : Mathf.Clamp01(loading.progress / 0.9f); }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Load(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void LoadLevel(int level)
    {
        SceneManager.LoadScene("Loading");
        loading = SceneManager.LoadSceneAsync("Level" + level);
        loading.allowSceneActivation = false;
    }

    public void FinishLoading()
    {
        if (loading == null)
        {
            return;
        }
        loading.allowSceneActivation = true;
        loading = null;
    }
}
