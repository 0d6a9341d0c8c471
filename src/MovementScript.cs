using UnityEngine.SceneManagement;
using UnityEngine;

public class MovementScript : MonoBehaviour
{
	// Movement variables
	public Vector3 currentVelocity;                 // The body's current velocity vector (magnitude is speed)
	public float acceleration = 15.0f;              // The body's rate of acceleration (in units / sec)
	public float maxSpeed = 7.5f;                   // The body's max moving speed (in units / sec)
	private Vector3 accelerationDirection;          // The direction of acceleration this frame
	private Rigidbody rBody;                        // The attached rigid body.

	// Camera stuffs.
	public Transform playerCamera;

	// Animation and audio stuffs.
	private Animator anim;                              // a reference to the animator on the character
	public float rotationSpeed = 400.0f;

        // Objectives
        public Objectives MovementObjective;
        public Objectives SprintObjective;

        // Armed
        public bool Armed;

	// Hashing for animations
	private int movingBoolHash;
	private int velocityXFloatHash;
	private int velocityZFloatHash;

	// Debugging vars
	public bool isWalking = true;
	
	// Variables for grounding raycast
	private Ray groundingRay;				// Grounding raycast object
	public float groundingDistance = 0.5f;		// How far below the player should we look to ground

	void Start ()
	{
		// We need a RigidBody.
		rBody = this.gameObject.GetComponent<Rigidbody>();
		if (rBody == null)
			Debug.LogError("Player must have rigidbody attatched");

		anim = this.gameObject.GetComponent<Animator>();
		movingBoolHash = Animator.StringToHash("Moving");
		velocityXFloatHash = Animator.StringToHash("Velocity X");
		velocityZFloatHash = Animator.StringToHash("Velocity Z");

		anim.SetBool("Armed", Armed);
		accelerationDirection = Vector3.zero;
		currentVelocity = Vector3.zero;

		groundingRay = new Ray(this.transform.position, Vector3.down);		// Create downwards grounding raycast

		anim.SetInteger(Animator.StringToHash("Weapon"), 7);
        anim.SetInteger(Animator.StringToHash("LeftWeapon"), 12);
    }

	void FixedUpdate()
	{
		// Variables.
		// Destination velocity.
		Vector3 destinationVelocity;
		// Next velocity to apply.
		Vector3 nextVelocity;

		// Rudimentary user input gathering.
		float h = Input.GetAxis("Horizontal");
		float v = Input.GetAxis("Vertical");

                // Set acceleration direction.
                accelerationDirection.x = h;
                accelerationDirection.z = v;
                // Normalized so diagonal input accelerates no faster than a single axis, e.g.
                // (1,0,1) becomes about (0.71,0,0.71).
                accelerationDirection = accelerationDirection.normalized;

                // If we're not moving, decelerate.
                if (accelerationDirection.Equals(Vector3.zero))
                    accelerationDirection = -5f * currentVelocity;

                // Compute next velocity.
                nextVelocity = NextVelocity(currentVelocity, accelerationDirection, acceleration);

                // Clamp the next velocity to our max speed.
                destinationVelocity = ClampVelocityToMaxSpeed(nextVelocity);

				// The velocity is built in the body's local frame (x sideways, z forward); this
				// turns it into world space, including any scale.
				Vector3 localSpaceVelocity = transform.TransformVector(destinationVelocity);
				// Keeps the rigidbody's own vertical speed, so gravity and falling are not
				// overwritten.
				rBody.velocity = new Vector3(localSpaceVelocity.x, rBody.velocity.y, localSpaceVelocity.z);

                // Cache velocity.
                currentVelocity = destinationVelocity;

		if (destinationVelocity.sqrMagnitude > 0)
        {
            anim.SetBool(movingBoolHash, true);
        }
        else
        {
			anim.SetBool(movingBoolHash, false);
		}

        // Divides by the run top speed rather than maxSpeed, so a full forward run gives 1 and a
        // forward walk (3.75) gives 0.5.
        Vector3 animVector = destinationVelocity / 7.5f;
        anim.SetFloat(velocityXFloatHash, animVector.x);
        anim.SetFloat(velocityZFloatHash, animVector.z);
    }

	void Update()
	{
		// The body always faces the camera's horizontal heading; zeroing y keeps it upright when
		// the camera pitches.
		Vector3 cameraForward = playerCamera.TransformDirection(Vector3.forward);
		cameraForward.y = 0;
		cameraForward = cameraForward.normalized;

		Quaternion direction = Quaternion.LookRotation(cameraForward);
		transform.rotation = direction;

		// Read before setting maxSpeed, so the Shift state from this frame applies at once.
		ListenForWalk();

		if (isWalking)
		{
			maxSpeed = 3.75f;
		} else
		{
			maxSpeed = 7.5f;
		}
	}

	Vector3 NextVelocity(Vector3 currentVelocity, Vector3 accelerationDirection, float acceleration)
	{
		// Scales by fixedDeltaTime, so this is only correct when called from FixedUpdate.
		return currentVelocity + accelerationDirection * acceleration * Time.fixedDeltaTime;
	}

	/** 
	* We clamp along the quarter-circle's circumference. 
	* 
	* If you are moving towards the camera, you are "slower" than standard movement, 
	* moving away from the camera, "faster" than standard movement. 
	* 
	* This results in the distance clamping factor alpha, ranging between 0.5 and 1.
	* 
	* Itherefore have to scale the maximum distance by that clamp factor at all times.
	*/
	Vector3 ClampVelocityToMaxSpeed(Vector3 velocity)
	{
		// Get clamping function.
		float clampingFactor = ClampFunction(Theta(velocity.x, velocity.z));

		// Compute resulting magnitude.
		float magnitude = velocity.magnitude;

		// The magnitude to output.
		float outputMagnitude = Mathf.Clamp(magnitude, 0f, maxSpeed * clampingFactor);

		// Return the resulting velocity
		return velocity.normalized * outputMagnitude;
	}

	Vector3 ScaleByClampingFactor(Vector3 velocity) {
		return velocity * ClampFunction(Theta(velocity.x, velocity.z));
	}

	/**
	* This is our clamping function (piecewise) 
	* 
	* Full speed when desired movement is straight ahead, blending down to half speed
	* towards either side. Movement towards the camera stays at half speed.
	*/
	float ClampFunction(float theta)
	{
		// Normalize theta [0, 2pi)
		theta %= 2 * Mathf.PI;
		// % keeps the sign of its left side, so negative Atan2 results must be shifted into [0,
		// 2pi).
		if (theta < 0f)
			theta += 2 * Mathf.PI;

		// Compute the output based on input theta.
		float clamp = 0;
		// Worked values: theta pi/2 (straight forward, +z) gives 1, theta 0 or pi (pure sideways)
		// gives 0.5, and pi/4 gives 0.75.
		if (theta >= 0 && theta <= Mathf.PI / 2) { // 0.5 to 1
			clamp = Mathf.Lerp(0.5f, 1f, (theta) / (Mathf.PI / 2));
		}
		else if (theta > Mathf.PI / 2 && theta <= Mathf.PI) // 1 to 0.5
		{
			clamp = Mathf.Lerp(1f, 0.5f, (theta - (Mathf.PI / 2)) / (Mathf.PI / 2));
		}
		else { // Lower half - constant 0.5
			// Any backward component lands here, so backing up is capped at half speed, e.g. 3.75
			// while running.
			clamp = 0.5f;
		}
		return clamp;
	}

	/** 
	* Returns angle between the velocity and the x-axis.
	*/
	float Theta(float x, float z)
	{
		// Argument order is (z, x), so forward (+z) is pi/2; a zero vector gives 0, the half-speed
		// sideways case.
		return Mathf.Atan2(z, x);
	}

	/**
	* Performs a grounding raycast.
	*/
	bool GroundCast(out RaycastHit hitInfo)
	{
		// Set the origin of the ray equal to the player position.
		groundingRay.origin = this.transform.position;

		// Return the results.
		return Physics.Raycast(groundingRay, out hitInfo, groundingDistance);
	}
	// detects holds to determine when walking is activated
	void ListenForWalk()
	{
		// Shift held means run; with no key pressed the body walks.
		if (Input.GetKey(KeyCode.LeftShift))
		{
			isWalking = false;
		} else
		{
			isWalking = true;
		}
	}
}
