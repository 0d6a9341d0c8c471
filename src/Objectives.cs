/*
 * One objective: its text, whether it is shown, and a completed flag that Finish sets.
 */
using UnityEngine;

public class Objectives : MonoBehaviour
{
    public string objectiveText;
    public bool displayable = true;
    public bool completed;

    public void Finish()
    {
        completed = true;
    }
}
