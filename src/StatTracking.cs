/*
 * Health starts at MaxHealth. TakeDamage rounds the damage, floors health at zero and calls Kill
 * at zero. The dead flag lets Kill raise the static PlayerDeath event only the first time. After
 * StartCooldownTimer, Update counts the blink cooldown down, and CanBlink becomes true once it is
 * at or below zero.
 */
using UnityEngine;

/// <summary>
/// The player's health and blink cooldown. PlayerDeath is raised once, when the player dies.
/// </summary>
public class StatTracking : MonoBehaviour
{
    public delegate void DeathAction();
    public static event DeathAction PlayerDeath;

    public int MaxHealth = 100;
    public float blinkCooldown = 2f;

    public int Health { get; private set; }

    private float cooldownTimer;
    private bool dead;

    public bool CanBlink
    {
        get { return cooldownTimer <= 0f; }
    }

    void Awake()
    {
        Health = MaxHealth;
    }

    void Update()
    {
        if (cooldownTimer > 0f)
        {
            cooldownTimer -= Time.deltaTime;
        }
    }

    public void TakeDamage(float damage)
    {
        // Halves round to even: 12.5 damage from 100 leaves 88, while 13.5 leaves 86.
        Health = Mathf.Max(0, Health - Mathf.RoundToInt(damage));
        if (Health == 0)
        {
            Kill();
        }
    }

    public void Kill()
    {
        Health = 0;
        if (dead)
        {
            return;
        }
        dead = true;
        if (PlayerDeath != null)
        {
            PlayerDeath();
        }
    }

    public void StartCooldownTimer()
    {
        cooldownTimer = blinkCooldown;
    }
}
