using UnityEngine;

/// <summary>
/// While Aim is held, this registers with the behaviour manager, moves the camera over the shoulder
/// and turns the body to the camera's heading.
/// </summary>
public class AimBehaviour : GenericBehaviour
{
	public Texture2D crosshair;                             // Crosshair texture for this behaviour
	public float aimTurnSmoothing = 15f;                    // Speed of turn response when aiming
	public Vector3 aimPivotOffset = new Vector3(0f, 1.7f, -0.3f);  // Offset to repoint the camera when aiming
	public Vector3 aimCamOffset = new Vector3(0.8f, 0f, -1f);       // Offset to relocate the camera when aiming
	private int aimBool;
	private bool aim;                                       // Boolean to record the player aim state


	// Start is always called after any Awake functions.
	void Start()
	{
		// Create the hash for the aiming animator parameter.
		aimBool = Animator.StringToHash("Aim");

		// Subscribe this behaviour to the behaviour manager.
		behaviourManager.SubscribeBehaviour(this);
	}


	// Update is used to set features regardless the active behaviour.
	void Update()
	{
		// Activate aiming mode when the player hits the correct button.
		aim = Input.GetButton("Aim");

		// Activate or deactivate depending on the aiming state.
		if (aim)
		{
			// Inform the Behaviour Manager that the Aim behaviour is allowable now.
			behaviourManager.RegisterBehaviour(this.behaviourCode);

		} else if (behaviourManager.IsCurrentBehaviour(this.behaviourCode))
		{
			// If the player releases the aim button, reset the camera.
			camScript.ResetTargetOffsets();

			// Reset vertical and max angles from camera responsibility while on aim mode.
			camScript.ResetMaxVerticalAngle();

			// Unregister this behaviour if it was the current behaviour.
			behaviourManager.UnregisterBehaviour(this.behaviourCode);
		}
                // Make sprinting not permitted while aiming.
                    canSprint = !aim;

		// If the player aims to opposing directions press the change aim side button.
		if (aim && Input.GetButtonDown("Fire3"))
		{
			// Fire3 mirrors the camera to the other shoulder; the flip stays in place until Fire3
			// is pressed again while aiming.
			aimCamOffset.x = aimCamOffset.x * -1;
		}

		// The animator follows the raw button state, even on frames when the manager has not yet
		// made aiming current.
		anim.SetBool(aimBool, aim);
	}


	// LocalFixedUpdate overrides the virtual function of the base class.
	public override void LocalFixedUpdate()
	{
		// Set the aim target offsets.
		camScript.SetTargetOffsets(aimPivotOffset, aimCamOffset);

		// Process any aim behaviour.
		AimManagement();
	}

	// Handle aim parameters when aiming is active.
	void AimManagement()
	{
		// Aiming rotation.
		Rotating();
	}


	// Rotate the player to match correct orientation, according to camera and key pressed.
	void Rotating()
	{
		// Forward vector relative to the camera along the x-z plane.	
		Vector3 forward = behaviourManager.playerCamera.TransformDirection(Vector3.forward);
		// Flattened so the body only turns around its vertical axis.
		forward.y = 0;
		forward = forward.normalized;

		Quaternion targetRotation = Quaternion.LookRotation(forward);

		// Smoothly rotate towards the new direction.
		Quaternion newRotation = Quaternion.Slerp(rbody.rotation, targetRotation, aimTurnSmoothing * Time.deltaTime);
		// Goes through the rigidbody so the turn respects physics; with a 0.02 s step, the Slerp
		// factor 15 * 0.02 covers 30% of the remaining angle per step.
		rbody.MoveRotation(newRotation);

		// Keep track of the last aim (or lack thereof).
		behaviourManager.SetLastDirection(forward);
	}

	// Draw the crosshair when aiming.
	void OnGUI()
	{
		// Get the current pivot magnitude.
		float aimPivotMagnitude = camScript.getCurrentPivotMagnitude(aimPivotOffset);

		// Avoid drawing if the camera is not close to the max zoom.
		if (aimPivotMagnitude < 0.05f)
		{

			// Valid position on the middle of the screen.
			GUI.DrawTexture(new Rect(Screen.width / 2 - crosshair.width * 0.5f,
									 Screen.height / 2 - crosshair.height * 0.5f,
									 crosshair.width,
									 crosshair.height), crosshair);
		}
	}
}
