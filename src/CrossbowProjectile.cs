using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrossbowProjectile : MonoBehaviour
{
    public GameObject projectile;
    public float vertAngle;
    public float speed = 40f;

    Queue<GameObject> firedProjectiles = new Queue<GameObject>();
    public float destroyTimer = 5f;
    public float pistolDamage = 10f;

    public void Fire (Transform player)
    {
        transform.LookAt(player);
        GameObject obj = Instantiate(projectile) ;
        // The vertical force grows with distance, e.g. 20 m with vertAngle 0.5 gives a factor of
        // 4; a vertAngle of 0 divides by zero.
        float distance = Vector3.Distance(transform.position, player.position) / (vertAngle*10);
        obj.transform.position = this.transform.position;
        obj.transform.eulerAngles = transform.eulerAngles;
        
        Rigidbody rb = obj.GetComponent<Rigidbody>();
        Vector3 force = new Vector3 (transform.forward.x, transform.forward.y*distance, transform.forward.z);
        rb.AddForce(force * speed);
        firedProjectiles.Enqueue(obj);
        
        // Each call starts one timed cleanup, and each cleanup takes the oldest projectile, the one
        // it was started for.
        StartCoroutine("CleanUp", destroyTimer);
    }

    public void FirePistol (Transform player)
    {
        // The shot hurts when the ray towards the player reaches the Player layer.
        if (Physics.Raycast (transform.position, player.position - transform.position, 100, 1 << LayerMask.NameToLayer("Player")))
                
                player.gameObject.GetComponent<StatTracking>().TakeDamage(pistolDamage);
        
        print("Gun shot");
    }
        
    // Cleanup method to get rid of old projectiles with a max time
    IEnumerator CleanUp (float maxTime)
    {
        yield return new WaitForSeconds (maxTime);
        Destroy (firedProjectiles.Dequeue());
    }


    // for debug
    void OnCollisionEnter(Collision collision)
    {
        print (transform.name + " hit " + collision.transform.name);
    }
}
