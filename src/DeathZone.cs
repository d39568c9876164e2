/*
 * When a vehicle enters the zone and is owned by this client or has no owner, it is respawned. The
 * zone then notifies King of the Crown, checks the left-level achievement, and ends the player's
 * stunt sequence with the trick multiplier reset to 1.
 */
using UnityEngine;

public class DeathZone : MonoBehaviour {
		
	void OnTriggerEnter(Collider collider) {
		if (collider.gameObject.GetComponent<VehiclePhysics>()) {
			// A null owner covers vehicles that no networked player owns, so they are still
			// respawned locally.
			if (collider.gameObject.GetComponent<PhotonView>().isMine || collider.gameObject.GetComponent<PhotonView>().owner == null) {
				GameManager.SP.Rerespawnvehicle();
				if (EventManager.SP.GetComponent<Event_KingOfTheCrown>()) {
					EventManager.SP.GetComponent<Event_KingOfTheCrown>().WeGotRespawned();
				}
				Achievements.SP.CheckAchievement(Achievement.LEFT_LEVEL, true );
				
				VehicleStunting vehicleStunt = GameManager.SP.GetPlayer().GetComponent<VehicleStunting>();
				if (vehicleStunt!=null)
				{
					vehicleStunt.EndSequence();
					vehicleStunt.trickMultiplier = 1;
				}
			}
		}
	}
}
