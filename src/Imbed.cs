using UnityEngine;

/// <summary>
/// Sticks a projectile into whatever it first collides with by parenting it to that object.
/// </summary>
public class Imbed : MonoBehaviour {

    private bool hit = false;
    private float depth = 0.2f;

	private void OnCollisionEnter(Collision collision)
	{
        if(!hit)
        {
            ArrowStick(collision);
        }
    }

    private void ArrowStick(Collision col)
    {
        // Removing the Rigidbody and Collider after parenting keeps the projectile moving with the
        // target and stops further collisions; hit keeps a second contact in the same step out.
        hit = true;
        transform.parent = col.transform;
        Destroy(GetComponent<Rigidbody>());
        Destroy(GetComponent<Collider>());
    }
}
