using UnityEngine;

public class MouseInputScript : MonoBehaviour
{
    public GameObject marker;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 mousePos = Input.mousePosition;

        // Looked up by tag every frame; an object tagged Input Indicator must exist, or this
        // throws.
        GameObject indicator = GameObject.FindGameObjectWithTag("Input Indicator");
        RectTransform indicatorTransform = indicator.GetComponent<RectTransform>();
        // Screen pixels are used directly, so the indicator lines up only if its anchor sits at
        // the canvas's lower-left corner.
        indicatorTransform.anchoredPosition = new Vector2(mousePos.x, mousePos.y);

        marker.transform.position = ScreenToWorld(mousePos);
    }

    Vector3 ScreenToWorld(Vector3 mousePos)
    {
        return Camera.main.ScreenToWorldPoint(mousePos);
    }
}
