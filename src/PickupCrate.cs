/*
 * Drops a crate straight down at 10 units per second to the ground found by a downward raycast.
 * When the local player touches it, the player gets $500, the crate is hidden and removed from
 * touch, and it is handed to EventManager.CollectPickup. An untouched crate is handed over the
 * same way after 900 seconds.
 */
using UnityEngine;

public class PickupCrate : Photon.MonoBehaviour {
	
	
	float groundHeight;
	bool falling = true;
	void Start() {
		transform.Rotate(0,Random.Range(0,360),0);
		RaycastHit hit = new RaycastHit();
		if(Physics.Raycast(transform.position,Vector3.down,out hit)) {
			// If the raycast hits nothing, groundHeight stays 0.
			groundHeight = hit.point.y;
		}
		Invoke("TimeOutCrate", 900);
	}
	
	void FixedUpdate() {
		if(falling) {
			transform.position += Vector3.down * 10 * Time.fixedDeltaTime;
			if(transform.position.y < groundHeight) {
				transform.position = new Vector3(transform.position.x, groundHeight, transform.position.z);
				falling = false;
			}
		}
	}
	
	void GetReward() {
		EventGUI.SP.ShowFeedback(Language.Get("YOU_FOUND","Game") + " $500!", new Color(1,0.85f,0), 4.0f);
		PlayerManager.SP.GiveCash(500);
		// The cash is saved at once, so the reward persists even if the session ends right after.
		PlayerManager.SP.SaveInfo();
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject == GameManager.SP.GetPlayer()) {
			LevelManager.SP.AddStatCratePickup();
			 
			GetReward();
			
			// Turning the collider off stops a second pickup while the object still exists.
			collider.enabled = false;
			Renderer[] rens = GetComponentsInChildren<Renderer>();
			foreach (Renderer ren in rens) {
				ren.enabled = false;
			}
			
			EffectsManager.SP.SpawnEffect("Coingrab",transform.position);
			AudioManager.SP.PlaySound("crate");
			
			EventManager.SP.CollectPickup(gameObject);
		}
	}
	
	
	void TimeOutCrate() {
		EventManager.SP.CollectPickup(gameObject);
	}
}
