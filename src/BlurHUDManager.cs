/*
 * Tints a full-screen RawImage for timed effects. Flash holds a colour, FadeOut eases from a
 * colour back to the default, and Keep holds a colour with no timer. Update applies the active
 * effect each frame and restores the default colour once the elapsed time passes maxTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlurHUDManager: MonoBehaviour {
	public RawImage blurImage;
	public float maxTime = 10f;
    public Color defaultColor = Color.clear;
    private Color color;
    private float time;
    private int t = 1;
 
    enum EffectType {
    	FLASH,
    	FADE_OUT,
    	KEEP,
    	NULL
    }

    private EffectType type = EffectType.NULL;

    void Start() {
    	blurImage.color = defaultColor;
    	color = defaultColor;
    }
 
    void Update () {
    	switch (type) {
    	case EffectType.FLASH:
            time += Time.deltaTime; 
            blurImage.color = color;
    		break;
    	case EffectType.FADE_OUT:
            time += Time.deltaTime;
            blurImage.color = Color.Lerp(color, defaultColor, EaseFunction(time/maxTime));
    		break;
    	// KEEP never advances time, so it lasts until another effect is requested.
    	case EffectType.KEEP:
    		blurImage.color = color;
    		break;
    	case EffectType.NULL:
    	default:
    		break;
    	}

       	// This check runs whatever the effect type, so a timed-out FLASH also snaps back to the
       	// default colour.
       	if (time > maxTime) {
    		type = EffectType.NULL;
    		color = defaultColor;
    		blurImage.color = color;
    	}
    }

    float EaseFunction(float f) {
    	// Smoothstep 3f² − 2f³ eases in and out. For example, f = 0.5 gives −0.25 + 0.75 = 0.5,
    	// and f = 1 gives 1.
    	return (-2f) * f * f * f + 3 * f * f;
    }

    public void Flash(Color c) {
    	type = EffectType.FLASH;
    	color = c;
    	time = 0;
    }

    public void FadeOut(Color c) {
    	type = EffectType.FADE_OUT;
    	color = c;
        time = 0.01f;
    }

    public void Keep(Color c) {
    	type = EffectType.KEEP;
    	color = c;
        time = 0.01f;
    }
}
