/*
 * Drives a Rigidbody for testing: Update faces the mouse and turns axis input into a velocity,
 * FixedUpdate moves the body by it, and Space deals 100 damage to the enemy.
 */
using UnityEngine;

public class AIMovementTest : MonoBehaviour {
    public GameObject enemy;

    Rigidbody rb;
    Camera viewCamera;
    Vector3 velocity;
    public float moveSpeed = 6;

    // Use this for initialization
    void Start () {
        rb = GetComponent<Rigidbody>() ;
        viewCamera = Camera.main;
    }
    
    // Update is called once per frame
    void Update () {
        // LookAt mouse
        Vector3 mousePos = new Vector3 ( Input.mousePosition.x, Input.mousePosition.y, viewCamera.transform.position.y );
        // The z of mousePos, set to the camera's height, is how far in front of the camera the
        // world point lies.
        Vector3 lookposition = viewCamera.ScreenToWorldPoint(mousePos);
        transform.LookAt(lookposition + Vector3.up * transform.position.y);

        // Normalizing keeps diagonal input at moveSpeed rather than about 1.41 times it.
        Vector3 movement = new Vector3 
        { 
            x = Input.GetAxisRaw("Horizontal"), 
            y = 0, 
            z = Input.GetAxisRaw("Vertical")
        }.normalized;

        velocity = movement * moveSpeed;

        if (Input.GetKeyDown(KeyCode.Space))
        {
            enemy.GetComponent<NPCHealth> ().TakeDamage (100);
        }
    }

    void FixedUpdate () 
    {
        rb.MovePosition (rb.position + velocity * Time.fixedDeltaTime);
    }
}
