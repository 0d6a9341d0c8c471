/*
 * Reports whether every listed objective is completed; an empty list counts as all finished.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectivesChecker : MonoBehaviour
{
    public List<Objectives> objectivesList = new List<Objectives>();

    public bool AllFinished()
    {
        return objectivesList.TrueForAll(o => o.completed);
    }
}
