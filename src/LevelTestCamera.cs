using UnityEngine;

public class LevelTestCamera : MonoBehaviour {

    float speed = 1f;
    float rotationSpeed = 60f;

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Debug fly camera: arrow/WASD axes rotate and Space moves forward.
	/// </summary>
	void FixedUpdate () {
        float horizontal = Input.GetAxis("Horizontal") * rotationSpeed * Time.fixedDeltaTime;
        float vertical = Input.GetAxis("Vertical") * rotationSpeed * Time.fixedDeltaTime;
        transform.Rotate(-1f * vertical, horizontal, 0);
        if (Input.GetKey(KeyCode.Space))
        {
            // Translate defaults to local space, so local forward is the camera's own forward;
            // speed is per physics step.
            transform.Translate(speed * Vector3.forward);
        }
    }
}
