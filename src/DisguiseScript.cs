using UnityEngine;

public class DisguiseScript : MonoBehaviour
{
    /// <summary>
    /// Puts the NPC's mesh on the player's own SkinnedMeshRenderer.
    /// </summary>
    public void TakeDisguise(GameObject npc)
    {
        GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh = npc.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh;
    }
}
