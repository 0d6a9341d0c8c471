/*
 * When the player enters the trigger, this kills them through StatTracking. It then disables the
 * box collider for 60 frames, so the trigger cannot fire again right away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KillPlane : MonoBehaviour {
    public StatTracking stats;
    BoxCollider hitbox;

	// Use this for initialization
	void Start () {
        hitbox = GetComponent<BoxCollider>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            hitbox.enabled = false;
            stats.Kill();
            StartCoroutine(PauseCollision());
        }
    }

    IEnumerator PauseCollision()
    {
        // The loop counts frames, not seconds. i runs from 0 to 59 and yields once per step.
        for (int i = 0; i != 60f; i++)
        {
            yield return null;
        }
        hitbox.enabled = true;
    }
}
