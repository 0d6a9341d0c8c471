using UnityEngine;

public class ControlsTutorial : MonoBehaviour {
	
	private bool showMsg;
	private string message = string.Empty;
	private Rect textArea;
	private GUIStyle style;
	private Color textColor;
	private int w = 550;
	private int h = 100;
	
	void Awake() {
		style = new GUIStyle();
		style.alignment = TextAnchor.MiddleCenter;
		style.fontSize = 36;
		style.wordWrap = true;
		textColor = Color.white;
		// Text starts fully transparent and fades in only when a hint is shown.
		textColor.a = 0;
		// Centred horizontally using screen width at Awake; later resolution changes are not
		// applied.
		textArea = new Rect((Screen.width - w) / 2, 0, w, h);
	}
	
	void Update() {
		if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
			Cursor.visible = false;
		if (Input.GetKeyDown("escape"))
			Cursor.visible = true;
	}
	
	void OnGUI() {		
		if (showMsg) {			
			// Alpha rises or falls 0.5 per second, so a full fade takes about 2 seconds; it may
			// overshoot slightly past 1 or below 0.
			// OnGUI can run several times per frame, so the fade steps only when it draws.
			if (textColor.a <= 1 && Event.current.type == EventType.Repaint) {
				textColor.a += 0.5f * Time.deltaTime;
			}
		}
		else {			
			if (textColor.a > 0 && Event.current.type == EventType.Repaint) {
				textColor.a -= 0.5f * Time.deltaTime;
			}
		}
		style.normal.textColor = textColor;
		GUI.Label(textArea, message, style);
	}

	public void setShowMsg(bool show) {
		showMsg = show;
	}

	public void setMessage(string msg) {
		message = msg;
	}
}
