/*
 * Gives a cactus in game scenes a one-time crash reaction. The first collision turns on gravity,
 * flings the cactus, and plays a spark effect and a crash sound at the contact point. The cactus
 * is removed four seconds later. Outside a game scene its rigidbody is removed and the script is
 * disabled.
 */
using UnityEngine;
using System.Collections;

public class Cactus : MonoBehaviour {

	bool firstCollision = true;
	
	void Awake () {
		if (!GameUtils.AreWeInGame()) {
			Destroy(rigidbody);
			 enabled = false;
		} else {
			// The body stays asleep until something touches it, so the cactus stands still.
			rigidbody.Sleep();
		}
		
		MeshRenderer ren = GetComponentInChildren<MeshRenderer>();
		ren.castShadows = true;
	}
	
	void OnCollisionEnter (Collision collision) {
		if (firstCollision && enabled) {
			firstCollision = false;
			
			rigidbody.useGravity = true;
			// Horizontal speed is multiplied by 5 and vertical speed by 10, so a velocity of (1,
			// 2, 0) becomes (5, 20, 0).
			rigidbody.velocity = new Vector3(rigidbody.velocity.x * 5, rigidbody.velocity.y * 10, rigidbody.velocity.z * 5);

			EffectsManager.SP.SpawnEffect("VehicleCollision",collision.contacts[0].point + Vector3.up*0.75f);

            AudioSource aSourc;
            // The integer Random.Range excludes its upper bound, so this picks sound 1, 2 or 3.
            aSourc = AudioManager.SP.PlaySound("car-colission-0" + Random.Range(1, 4));
            aSourc.transform.position = collision.contacts[0].point;
			
			StartCoroutine(DestroyMe());
		}
	}
	
	System.Collections.IEnumerator DestroyMe () {
		yield return new WaitForSeconds(4);
		
		Destroy(gameObject);
	}
}
