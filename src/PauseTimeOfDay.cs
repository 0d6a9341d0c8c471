/*
 * Copies this script's playTime flag onto the TimeOfDay component on the same object at start and
 * each time PlayPause toggles it.
 */
using UnityEngine;

public class PauseTimeOfDay : MonoBehaviour {

	private AC.TimeOfDaySystemFree.TimeOfDay td;

	public bool playTime = true;

	void Start () {
		td = GetComponent<AC.TimeOfDaySystemFree.TimeOfDay>();
		td.playTime = playTime;
	}

	public void PlayPause() {
		playTime = !playTime;
		td.playTime = playTime;
	}

}
