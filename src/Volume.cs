using UnityEngine;

/// <summary>
/// The volume levels, kept across scenes. Master is the engine's overall volume.
/// </summary>
public static class Volume
{
    public static float Master
    {
        get { return AudioListener.volume; }
        set { AudioListener.volume = value; }
    }

    public static float Music { get; set; } = 1f;
    public static float Effect { get; set; } = 1f;
}
