/*
 * Fills a radial Image with the player's health fraction. Its colour is blended from lowColor to
 * medColor up to midPoint, and from medColor to fullColor above it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class HealthCircleHUD : MonoBehaviour {
    public StatTracking stats;
    public Color fullColor = Color.green;
    public Color medColor = Color.yellow;
    public Color lowColor = Color.red;
    public float midPoint = 0.5f;
    public float initialAmount; 
    Image dial;


    // Use this for initialization
    void Start () {
        dial = gameObject.GetComponent<Image>();
        dial.type = Image.Type.Filled;
        dial.fillAmount = initialAmount;
        // This colour is for the first frame only. Update replaces it with the three-stop blend.
        dial.color = Color.Lerp(fullColor, lowColor, (1f - initialAmount));
    }
    
    // Update is called once per frame
    void Update () {
        // Multiplying by 1f forces floating-point division, in case Health and MaxHealth are
        // integers.
        float percentage = (stats.Health * 1f) / stats.MaxHealth;

        if (percentage > midPoint) {
            // With midPoint at 0.5, a fraction of 0.75 gives t = 0.25/0.5 = 0.5, halfway from
            // medColor to fullColor. A fraction of 0.25 gives t = 2 × 0.25 = 0.5 between lowColor
            // and medColor.
            dial.color = Color.Lerp(medColor, fullColor, ((percentage - midPoint) / (1f - midPoint)));
        } else {
            dial.color = Color.Lerp(lowColor, medColor, ((1f/midPoint) * percentage));
        }

        dial.fillAmount = percentage;
    }
}
