/*
 * Lets the player aim a blink by holding the right mouse button and teleport there with the Jump
 * button. While aiming, FixedUpdate casts a ray from the screen centre against obstacle colliders
 * gathered at Start. It places a marker at the nearest hit, or at full range in open space, and
 * stores the landing point. On Jump, if StatTracking allows a blink, the camera gets a warp effect
 * and the player is moved. Particles then play, the cooldown starts and the state machine enters
 * BlinkState.
 */
using UnityEngine;
using Assets.Scripts.PlayerStates;

[RequireComponent(typeof(StatTracking))]
public class BlinkScript : MonoBehaviour {

    public GameObject ground;
    public GameObject marker;

    //Where the player blinks to
    public Vector3 teleportPosition;
    public ParticleSystem startTeleportParticle;
    public ParticleSystem endTeleportParticle;

    public GameObject focusPoint;
    

    public float blinkRange;
    /// <summary>
    /// Filled once in Start with the colliders on the Obstacles layer found by an unbounded sphere
    /// around the origin, so colliders created later are never aimed at. Ones destroyed since then
    /// turn null and are skipped.
    /// </summary>
    Collider[] obstacles;

    Animator anim;
    

    private Assets.Scripts.PlayerStates.PlayerStateMachine machine; 

    public PlayerSound playerSound;

	private IAnimation animation;
	private StatTracking stats;
    public Objectives BlinkObjective;

    private bool isCasting = false;

    /// <summary>
    /// The landing point is pushed this far off the hit surface along its normal, so the player
    /// ends beside the obstacle rather than inside it.
    /// </summary>
    public float teleportBufferSize = 0.25f;

    public float warpFOV = 150f;
    public float vignetteIntensity = 0.9f;

    //Raycasting to mouse position, move marker to hit object, check for mouse press, teleport to collision point

    // Use this for initialization
    void Start () {
       

        //Obstacle layers
        obstacles = Physics.OverlapSphere(Vector3.zero, float.MaxValue, 1 << LayerMask.NameToLayer("Obstacles"));

		stats = gameObject.GetComponent<StatTracking>();
        animation = gameObject.GetComponent<IAnimation>();

   
        anim = gameObject.GetComponent<Animator>();
        machine = gameObject.GetComponent<Assets.Scripts.PlayerStates.PlayerStateMachine>();
        Debug.Log(machine == null);


    }

    void FixedUpdate()
    {
        if (isCasting)
        {
            RayCast();
        }
    }
	
	// Update is called once per frame
	void Update () {

        // The timeScale check keeps aiming off while the game is paused or slowed below 0.2.
        // Releasing the button hides the marker and stops the ray casts.
        if (Time.timeScale > 0.2f && Input.GetKey(KeyCode.Mouse1))
        {
            //Marks raycast objects
            isCasting = true;
            marker.SetActive(true);
            ListenForClick();

        }
        else { 

            isCasting = false;
            marker.SetActive(false);
        }
        // While on cooldown the end particle follows the player. It stops once a blink is allowed
        // again.
        if (stats.CanBlink)
        {
            endTeleportParticle.Stop();
        }
        else
        {
            endTeleportParticle.transform.position = this.transform.position;
        }
	}
    

    void RayCast()
    {
      


        //Raycast for objects that block the raycast path
       
          Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        RaycastHit hit;
        bool foundCollision = false;
        float nearest = float.MaxValue;
        for (int k = 0; k < obstacles.Length; k++)
        {
            Collider ob = obstacles[k];
            // Reach along the ray is blinkRange plus the camera's distance to the focus point.
            // With blinkRange 10 and the camera 4 units from it, hits up to 14 units count.
            float distance = blinkRange + (focusPoint.transform.position - ray.origin).magnitude;
            
            if (ob != null)
            {
                if(ob.Raycast(ray, out hit, distance) && hit.distance < nearest)
                {
                    nearest = hit.distance;
                    marker.SetActive(true);
                    
                    
                    Vector3 newMarkerPosition = hit.point;

                    marker.transform.position = newMarkerPosition;
                    teleportPosition = newMarkerPosition + (hit.normal * teleportBufferSize);

                    // Every obstacle is tried, so the nearest hit sets the marker.
                    foundCollision = true;
                }
            }
        }
       
       if(foundCollision == false)
        {
        // With no hit, the marker goes blinkRange past the focus point, along the line from the
        // screen centre's world point through it.
        Vector3 point = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0));

        //Camera, position of focusPoint, distance, raycasting to mouseposition
        Vector3 direction = focusPoint.transform.position - point;
        Vector3 offset = direction.normalized * blinkRange;

        marker.transform.position = offset + focusPoint.transform.position;
        teleportPosition = marker.transform.position;
        }
    }

    void ListenForClick()
    {
		
        if (Input.GetButtonDown("Jump") && stats.CanBlink && Time.timeScale > 0.2f)
        {

            Vector3 playerPosition = transform.position;
            Vector3 cameraPosition = Camera.main.transform.position;

            startTeleportParticle.transform.position = playerPosition;
            print("playerPos: " + transform.position + "   particlePos: " + startTeleportParticle.transform.position);

            Camera.main.fieldOfView = warpFOV;
            
            // The orbit camera's z offset drops by the blink length, so a 12-unit blink lowers it
            // by 12.
            Camera.main.GetComponent<ThirdPersonOrbitCam>().smoothCamOffset.z -= Vector3.Distance(playerPosition, marker.transform.position);

			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration> ().intensity = vignetteIntensity;

            startTeleportParticle.Play();

            //Move blink prefab to new position
            transform.position = teleportPosition;

            endTeleportParticle.transform.position = transform.position;
            endTeleportParticle.Play();

            //Run cooldown
            stats.StartCooldownTimer();

            //Move to "BlinkState"
             BlinkState.Instance.Enter(machine);
            
        }
    }
}
