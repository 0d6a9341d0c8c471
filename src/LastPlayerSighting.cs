using System.Collections.Generic;
using UnityEngine;

public class LastPlayerSighting : MonoBehaviour {
    //Set last position so that they won't come out of nowhere to the cameras. 
    public Vector3 position = new Vector3(1000f, 1000f, 1000f);
    public Vector3 resetPosition = new Vector3(1000f , 1000f , 1000f);
    public List<string> knownDisguises;

    /// <summary>
    /// The first entry is always the player's own starting mesh name, so the player's starting look
    /// counts as a known disguise.
    /// </summary>
    void Awake()
    {
        knownDisguises = new List<string>();
        GameObject thePlayer = GameObject.FindWithTag("Player");
        // Throws if no object is tagged "Player" or it has no SkinnedMeshRenderer child.
        knownDisguises.Add(thePlayer.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh.name);
        print("Player disguise updated: " + knownDisguises[0]);
    }
}
