/*
 * Tracks dead NPCs and pick-ups inside this object's trigger and lets the player use the nearest
 * one with E. The trigger callbacks keep a list of colliders in range. Each frame, Update shows
 * the pick-up or NPC prompt for the closest one and listens for the key. Using a dead NPC takes
 * its disguise, puts the player's state machine into DisguisedState and hides the body. Using a
 * pick-up opens it, finishes its objective and retags it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DetectItemsScript : MonoBehaviour
{
    public Text itemText;
    public Text NPCText;

    private bool canPickUp;
    private GameObject currentPickUp;
    /// <summary>
    /// Holds Collider entries. GetClosest and its callers cast items back to Collider.
    /// </summary>
    private ArrayList objectsInVicinity;
    private DisguiseScript ds;

    // Use this for initialization
    void Start()
    {
        itemText.gameObject.SetActive(false);
        NPCText.gameObject.SetActive(false);
        canPickUp = false;
        objectsInVicinity = new ArrayList();
        ds = gameObject.GetComponent<DisguiseScript>();
    }

    // Update is called once per frame
    void Update()
    {
        if (objectsInVicinity.Count > 0)
        {
            DisplayText();
            canPickUp = true;
            ListenForKey();
        }
        else
        {
            DisableText();
            canPickUp = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Pick Up"))
        {
            objectsInVicinity.Add(other);
            Debug.Log("pick up entered");
        }
        else if (other.gameObject.CompareTag("NPC"))
        {

            NPCHealth npc = other.gameObject.GetComponent<NPCHealth>();
            // Only dead NPCs can give a disguise; one dying while already inside the trigger is
            // added by OnTriggerStay.
            if (npc.isDead)
            {
                if(!objectsInVicinity.Contains(other))
                    objectsInVicinity.Add(other);
                Debug.Log("NPC entered");
            }
            
        }

        Debug.Log("Objects in vicinity: " + objectsInVicinity.Count);
    }

    void OnTriggerStay(Collider other)
    {
        // This runs every physics step for each collider inside the trigger, so the Contains check
        // stops one dead NPC from filling the list.
        if (other.gameObject.CompareTag("NPC") && other.gameObject.GetComponent<NPCHealth>().isDead && !objectsInVicinity.Contains(other))
        {
            objectsInVicinity.Add(other);
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Removed whatever its tag. Removing a collider that was never added leaves the list
        // unchanged.
        objectsInVicinity.Remove(other);

        if (other.gameObject.CompareTag("Pick Up"))
        {
            Debug.Log("pick up exited");
        }
        else if (other.gameObject.CompareTag("NPC"))
        {
            Debug.Log("NPC exited");
        }
        Debug.Log("Objects in vicinity: " + objectsInVicinity.Count);
    }

    void ListenForKey()
    {
        if (Input.GetKeyDown(KeyCode.E) && canPickUp)
        {
            // GetClosest needs a non-empty list, which Update checks before calling here.
            Collider closestObject = GetClosest(objectsInVicinity);
            if (closestObject.gameObject.CompareTag("NPC"))
            {
                ds.TakeDisguise(closestObject.gameObject);
                Assets.Scripts.PlayerStates.PlayerStateMachine machine = this.gameObject.GetComponent<Assets.Scripts.PlayerStates.PlayerStateMachine>();
                Assets.Scripts.PlayerStates.DisguisedState.Instance.Enter(machine);


                closestObject.gameObject.SetActive(false);
            }
            else if (closestObject.gameObject.CompareTag("Pick Up"))
            {
                OpenAnimation oa = closestObject.GetComponent<OpenAnimation>();
                oa.Open();

                Objectives obj = closestObject.GetComponent<Objectives>();
                obj.Finish();

                // With the new tag, a later OnTriggerEnter ignores this object.
                closestObject.tag = "Used Pick Up";

            }
            // The used entry leaves the list at once, so the prompt moves to the next nearest item
            // on the next frame.
            objectsInVicinity.Remove(closestObject);
        }
    }

    void DisplayText()
    {
        Collider closestObject = GetClosest(objectsInVicinity);
        if (closestObject.gameObject.CompareTag("Pick Up"))
        {
            itemText.gameObject.SetActive(true);
            NPCText.gameObject.SetActive(false);
        }
        else{
            itemText.gameObject.SetActive(false);
            NPCText.gameObject.SetActive(true);
        }
    }

    void DisableText()
    {
        itemText.gameObject.SetActive(false);
        NPCText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Requires a non-empty list, since objects[0] is read first. Ties keep the earlier entry
    /// because the comparison is strict: with items at 3, 1.5 and 1.5 units, the first 1.5 wins.
    /// </summary>
    Collider GetClosest(ArrayList objects)
    {
        Collider closest = (Collider)objects[0];
        float closestDistance = Mathf.Infinity;

        foreach (object o in objects)
        {
            Collider c = (Collider)o;
            float dist = Vector3.Distance(c.transform.position, transform.position);
            if(dist < closestDistance)
            {
                closestDistance = dist;
                closest = c;
            }
        }
        return closest;
    }

    /// <summary>
    /// Orders objects by distance to a base transform. Only a pair of GameObjects is measured; any
    /// other pair counts as equal.
    /// </summary>
    private class NearbyObjectCompare : IComparer
    {
        Transform basePoint;
        public NearbyObjectCompare(Transform t)
        {
            basePoint = t;
        }
        
        public int Compare(object x, object y)
        {
            if (x is GameObject && y is GameObject)
            {
                GameObject a = (GameObject)x;
                GameObject b = (GameObject)y;
                float da = Vector3.Distance(a.transform.position, basePoint.position);
                float db = Vector3.Distance(b.transform.position, basePoint.position);

                // The difference is rounded away from zero to an int. So 2.4 against 1.0 gives 1,
                // a gap of 1.5 gives 2, and gaps under 0.5 count as equal.
                return (int)System.Math.Round((double)(da - db), System.MidpointRounding.AwayFromZero);
            }
            return 0;
        }
    }
}
