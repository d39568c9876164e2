/*
 * Hides its object when there is no keyboard or when the last level loaded had index 2.
 */
using UnityEngine;

public class WebplayerOnly : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (!GameUtils.HasKeyboard() || GameUtils.lastLevelLoaded == 2) {
			gameObject.SetActive(false);
		}
	}
}
