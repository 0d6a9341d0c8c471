/*
 * Copies the LevelLoader's LoadProgress into this Image's fill each frame. It needs an object
 * named LevelLoader.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingBar : MonoBehaviour
{
    Image image;
    LevelLoader levelLoader;

    void Start()
    {
        image = GetComponent<Image>();
        levelLoader = GameObject.Find("LevelLoader").GetComponent<LevelLoader>();
    }

    void Update()
    {
        image.fillAmount = levelLoader.LoadProgress;
    }
}
