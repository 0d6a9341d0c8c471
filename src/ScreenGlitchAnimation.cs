/*
 * Runs a brief screen glitch. StartAnimation arms a countdown, and while it lasts Update enables
 * the analog and digital glitch effects at fixed strengths and disables this object's collider.
 * Once it runs out, both effects are switched off and the collider and effect settings recorded in
 * Start are restored.
 */
using UnityEngine;
using Kino;
public class ScreenGlitchAnimation : MonoBehaviour, IAnimation
{
    private AnalogGlitch ag;
    private DigitalGlitch dg;

    private float time;
    /// <summary>
    /// Each StartAnimation resets the countdown to this value, giving 0.1 seconds of glitch.
    /// </summary>
    private float maxTime = .1f; //Time course is on (will be reset only if activateAnimation)
    private bool prevEnabledCollider;
    private float initIntensity;
    private float initScanLineJitter;
    private float initVerticalJump;
    private float initHorizontalShake;
    private float initColorDrift;

    void Start()
	{
        // Recorded once, so after each glitch the collider returns to this state rather than to
        // enabled.
        prevEnabledCollider = gameObject.GetComponent<Collider>().enabled;

		ag = GetComponentInChildren<AnalogGlitch> ();
		dg = GetComponentInChildren<DigitalGlitch> ();
		initIntensity = dg.intensity;
		initScanLineJitter = ag.scanLineJitter;
		initVerticalJump = ag.verticalJump;
		initHorizontalShake = ag.horizontalShake;
		initColorDrift = ag.colorDrift;
		ag.enabled = false;
		dg.enabled = false;
	}

	void Update()
    {
        if (time > 0)
        {
            time -= Time.deltaTime;
            dg.intensity = 0.5f;
            ag.scanLineJitter = 0.5f;
            ag.horizontalShake = 0.5f;
            ag.colorDrift = 0.5f;
            // Disabled on every glitch frame and restored in the else branch.
            GetComponent<Collider>().enabled = false;
            ag.enabled = true;
			dg.enabled = true;
		}
        else
        {
			ag.enabled = false;
			dg.enabled = false;
            GetComponent<Collider>().enabled = prevEnabledCollider;

            time = 0;
			dg.intensity = initIntensity;
			ag.scanLineJitter = initScanLineJitter;
			ag.verticalJump = initVerticalJump;
			ag.horizontalShake = initHorizontalShake;
			ag.colorDrift = initColorDrift;

        }
    }

	#region IAnimation implementation
    public void StartAnimation()
    {	
        time = maxTime;
    }

	public void StopAnimation()
	{
        // Zeroing time makes the next Update take the restoring branch.
        time = 0;
	}

	#endregion
}
