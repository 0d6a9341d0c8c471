using UnityEngine;

public class CameraScript : MonoBehaviour {

    //Target for the camera to focus on
    public Transform focusPoint;

    //Model rotates w/ mouse x axis, camera rotates w/ mouse y axis
    public Transform modelTransform;


    /// <summary>
    /// Horizontal mouse turns the model; vertical moves the camera within the bounds.
    /// </summary>
    public float rotationSpeed = 200.0f;
    public float speed = 50.0f;

    public float upperBound = 3f;
    public float lowerBound = -3f;

    public bool inverted = true;

    // Use this for initialization
    void Start()
    {
        
    }
    
    // Update is called once per frame
    void LateUpdate()
    {
        float horizontal = Input.GetAxis("Mouse X") * rotationSpeed * Time.deltaTime;
        float vertical = Input.GetAxis("Mouse Y") * speed * Time.deltaTime;
        vertical = inverted ? vertical : -vertical;

        Vector3 position = transform.localPosition;
        // Clamped to [lowerBound, upperBound]: at y 2.8 a move of +0.5 gives 3, not 3.3.
        if((transform.localPosition.y + vertical) > upperBound)
        {
            position.y = upperBound;
        }
        else
        {
            if((transform.localPosition.y + vertical) < lowerBound)
            {
                position.y = lowerBound;
            }
            else
            {
                position.y += vertical;
            }
        }
        transform.localPosition = position;
        modelTransform.Rotate(0, horizontal, 0);

        // LookAt runs after moving so the camera always faces the focus point.
        transform.LookAt(focusPoint);
    }
}
