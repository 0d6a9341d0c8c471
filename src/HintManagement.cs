/*
 * One-shot hint trigger. When the player enters, it passes its message to the parent's
 * ControlsTutorial and shows it. When the player leaves, it hides the message and destroys itself.
 */
using UnityEngine;

public class HintManagement : MonoBehaviour
{
	public string message = string.Empty;
	GameObject player;
	bool used;
	ControlsTutorial manager;
	
	void Awake() {
		player = GameObject.FindGameObjectWithTag("Player");
		// The parent must carry a ControlsTutorial component.
		manager = transform.parent.GetComponent<ControlsTutorial>();
	 }

	void OnTriggerEnter(Collider other) {
		if (other.gameObject == player && !used) {
			manager.setShowMsg(true);
			manager.setMessage(message);
			used = true;
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (other.gameObject == player) {
			manager.setShowMsg(false);
			Destroy(gameObject);
		}
	}
}
