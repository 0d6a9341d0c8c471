/*
 * Fires the "Open" trigger on this object's Animator.
 */
using UnityEngine;

public class OpenAnimation : MonoBehaviour
{
    public void Open()
    {
        GetComponent<Animator>().SetTrigger("Open");
    }
}
