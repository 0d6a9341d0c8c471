/*
 * Plays a one-shot jingle half a second after stopping the current music, either on the static
 * player-death event or when MissionSuccessMusic is called. Both paths share the AudioSource
 * fetched in Start, so the jingle replaces whatever was playing.
 */
using UnityEngine;
using System.Collections;

public class BGMScript : MonoBehaviour {
    public AudioClip gameOverSound, successSound;
    AudioSource audioSource;

    void Start () {
        // The static event keeps this handler until OnDestroy removes it.
        StatTracking.PlayerDeath += PlayerDied;
        audioSource = GetComponent<AudioSource>();
    }

    void OnDestroy () {
        StatTracking.PlayerDeath -= PlayerDied;
    }

    void Update () {
    }

    void PlayerDied()
    {
        audioSource.Stop();
        StartCoroutine(PlayGameOverSound());
    }

    IEnumerator PlayGameOverSound()
    {
        // WaitForSeconds counts scaled time, so a time scale of 0 would hold the jingle back.
        yield return new WaitForSeconds(0.5f);
        audioSource.PlayOneShot(gameOverSound);
    }

    public void MissionSuccessMusic()
    {
        audioSource.Stop();
        StartCoroutine(PlaySuccessSound());
    }

    IEnumerator PlaySuccessSound()
    {
        yield return new WaitForSeconds(0.5f);
        audioSource.PlayOneShot(successSound);
    }
}
