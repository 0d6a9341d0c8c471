using UnityEngine;

/// <summary>
/// Orbit camera around player; aim from mouse, pulled in toward the player when geometry blocks the
/// view.
/// </summary>
public class ThirdPersonOrbitCam : MonoBehaviour {

    public Transform player;

    public Vector3 pivotOffset = new Vector3(0.0f, 1.0f, 0.0f);
    public Vector3 camOffset = new Vector3(0.0f, 0.7f, -3.0f);
    public float smooth = 10f;

    public float horizontalAimingSpeed = 400f;      // Horizontal turn speed.
    public float verticalAimingSpeed = 400f;        // Vertical turn speed.
    public float maxVerticalAngle = 30.0f;          // Camera max clamp angle.
    public float minVerticalAngle = -60.0f;         // Camera min clamp angle.

    private float angleH;
    private float angleV;

    private Transform cam; // The transform of the camera.
    private Vector3 relCameraPos; // The current camera position relative to the player.
    private float relCameraPosMag; // The length of the relative camera position vector.

    public Vector3 smoothPivotOffset; // Camera's current pivot. The result of the lerp.
    public Vector3 smoothCamOffset; // Camera's current offset. The result of the lerp.
    private Vector3 targetPivotOffset;
    private Vector3 targetCamOffset;

    private float defaultFOV;
    private float targetFOV;

    private float targetMaxVerticalAngle;

    private float vignetteIntensity;

    void Awake() {
        cam = transform;

        // Identity rotations mean the start pose is just the offsets added to the player position.
        cam.position = player.position + Quaternion.identity * pivotOffset + Quaternion.identity * camOffset;        
        cam.rotation = Quaternion.identity;

        relCameraPos = transform.position - player.position;
        // The 0.5 margin keeps the camera-to-player ray from reaching the collider it targets.
        relCameraPosMag = relCameraPos.magnitude - 0.5f;

        smoothPivotOffset = pivotOffset;
        smoothCamOffset = camOffset;
        defaultFOV = cam.GetComponent<Camera>().fieldOfView;

        ResetTargetOffsets();
        ResetFOV();
        ResetMaxVerticalAngle();

        // Requires VignetteAndChromaticAberration on this object; the value read here is not used
        // later.
        vignetteIntensity = GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().intensity;
    }

    void LateUpdate() {
        // Input is clamped to ±1 per frame, so at 400 and 60fps one frame turns at most about 6.7
        // degrees.
        angleH += Mathf.Clamp(Input.GetAxis("Mouse X"), -1, 1) * horizontalAimingSpeed * Time.deltaTime;
        angleV += Mathf.Clamp(Input.GetAxis("Mouse Y"), -1, 1) * verticalAimingSpeed * Time.deltaTime;

        // Uses the target maximum so callers can temporarily narrow upward look.
        angleV = Mathf.Clamp(angleV, minVerticalAngle, targetMaxVerticalAngle);


        // Set camera rotation.
        Quaternion camYRotation = Quaternion.Euler(0, angleH, 0);
        Quaternion aimRotation = Quaternion.Euler(-angleV, angleH, 0);
        cam.rotation = aimRotation;

        cam.GetComponent<Camera> ().fieldOfView = Mathf.Lerp (
            cam.GetComponent<Camera> ().fieldOfView, targetFOV, Time.deltaTime);

        Vector3 baseTempPosition = player.position + camYRotation * targetPivotOffset;
        Vector3 noCollisionOffset = targetCamOffset;

        // Starts at the full distance and steps 0.5 toward the player until both rays are clear;
        // with z -3 up to 7 positions are tried. A z that is not a multiple of 0.5 never hits 0
        // exactly and may stop with none clear.
        for (float zOffset = targetCamOffset.z; zOffset <= 0; zOffset += 0.5f)
        {
            noCollisionOffset.z = zOffset;
            if (DoubleViewingPosCheck(baseTempPosition + aimRotation * noCollisionOffset, Mathf.Abs(zOffset))
                || zOffset == 0f)
            {
                break;
            }
        }

        // repostition the camera when target collides with wall
        smoothPivotOffset = Vector3.Lerp (smoothPivotOffset, targetPivotOffset, smooth * Time.deltaTime);
        // Smoothing toward the collision-free offset avoids popping when the view is blocked.
        smoothCamOffset = Vector3.Lerp (smoothCamOffset, noCollisionOffset, smooth * Time.deltaTime);

        cam.position = player.position + camYRotation * smoothPivotOffset + aimRotation * smoothCamOffset;

        // Apply effects to camera
        if (GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().intensity > 0)
        {
            GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().intensity -= 0.05f;
        }
        else {
            GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().intensity = 0;
        }
    }

    public void SetTargetOffsets(Vector3 newPivotOffset, Vector3 newCamOffset)
    {
        targetPivotOffset = newPivotOffset;
        targetCamOffset = newCamOffset;
    }

    public void ResetTargetOffsets()
    {
        targetPivotOffset = pivotOffset;
        targetCamOffset = camOffset;
    }

    public void SetYCamOffset(float y)
    {
        targetCamOffset.y = y;
    }

    public void SetFOV(float customFOV)
    {
        this.targetFOV = customFOV;
    }

    public void ResetFOV()
    {
        this.targetFOV = defaultFOV;
    }

    public void SetMaxVerticalAngle(float angle)
    {
        this.targetMaxVerticalAngle = angle;
    }

    public void ResetMaxVerticalAngle()
    {
        this.targetMaxVerticalAngle = maxVerticalAngle;
    }

    // Double check for collisions: concave objects doesn't detect hit from outside, so check from the other side.

    bool DoubleViewingPosCheck(Vector3 checkPos, float offset)
    {
        // Rays aim at mid-height of the player's capsule, which must exist.
        float playerFocusHeight = player.GetComponent<CapsuleCollider>().height * 0.5f;
        return ViewingPosCheck(checkPos, playerFocusHeight) && ReverseViewingPosCheck(checkPos, playerFocusHeight, offset);
    }

    // Check for collision from camera to player.
    bool ViewingPosCheck(Vector3 checkPos, float deltaPlayerHeight)
    {
        RaycastHit hit;

        // If a raycast from the check position to the player hits something...
        if (Physics.Raycast(checkPos, player.position + Vector3.up * deltaPlayerHeight - checkPos, out hit, relCameraPosMag))
        {
            try
            {
                // A hit on a trigger or on the player does not block the view. The collider hit is
                // read from the hit, as hit.transform may be a body that has none of its own.
                if (hit.transform != player && !hit.collider.isTrigger)                                        // ... if it is not the player...
                {
                    return false;                                                           // ... This position isn't appropriate.
                }
            }
            catch (MissingComponentException)
            {
                return false;
            }
        }
        // If we haven't hit anything or we've hit the player, this is an appropriate position.
        return true;
    }

    // Check for collision from player to camera.
    bool ReverseViewingPosCheck(Vector3 checkPos, float deltaPlayerHeight, float maxDistance)
    {
        RaycastHit hit;

        // If a raycast from the check position to the player hits something...
        if (Physics.Raycast(player.position + Vector3.up * deltaPlayerHeight, checkPos - player.position, out hit, maxDistance))
        {
            try
            {
                // ... if it is not the character...
                if (hit.transform != player && hit.transform != transform && !hit.collider.isTrigger)
                {
                    return false;                                                           // ... This position isn't appropriate.
                }
            }
            catch (MissingComponentException)
            {
                return false;
            }
        }
        // If we haven't hit anything or we've hit the character, this is an appropriate position.
        return true;
    }

    public float getCurrentPivotMagnitude(Vector3 finalPivotOffset)
    {
        // magnitude is never negative, so Abs has no effect.
        return Mathf.Abs((finalPivotOffset - smoothPivotOffset).magnitude);
    }
}
