/*
 * Plays attack, footstep, hit and death clips as one-shots through a single AudioSource. Because
 * PlayOneShot is used, overlapping calls layer their sounds rather than cutting each other off.
 */
using UnityEngine;

public class EnemySound : MonoBehaviour {

    public AudioClip attackSound;
    public AudioClip footstepSound;
    public AudioClip hitSound;
    public AudioClip deathSound;
    public AudioSource audioSource;	// Reference to the audio source used to play the sounds.

    void Start() {

    }

    void Update() {

    }
    public void FootStepSound()
    {
        audioSource.PlayOneShot(footstepSound);
    }
    public void AttackSound()
    {
        audioSource.PlayOneShot(attackSound);
    }
    public void HitSound()
    {
        audioSource.PlayOneShot(hitSound);
    }
    public void DeathSound()
    {
        audioSource.PlayOneShot(deathSound);
    }
}
