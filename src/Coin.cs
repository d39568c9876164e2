/*
 * Drops a spinning coin to the ground with damped bounces and removes it when any vehicle touches
 * it. SetCoinType sets the kind, size and look, and it relies on Awake having stored the model and
 * base scale first. Only the local player's touch plays the pickup sound and credits the coin to
 * an Event_Collect component on the game manager.
 */
using UnityEngine;

public class Coin : Photon.MonoBehaviour {
	
	CoinType coinType = new CoinType();
	
	Transform model;
	
	float fallingVelocity;
	
	bool falling = true;
	
	float groundHeight;
	
	float baseScale;
	public Texture[] coinTextures;
	
	void Awake() {
		baseScale = transform.localScale.x;
		model = transform.GetChild(0);
		model.Rotate(0,Random.Range(0,360),0);
	}
	
	void Start() {
		RaycastHit hit = new RaycastHit();
		if(Physics.Raycast(transform.position,Vector3.down,out hit)) {
			groundHeight = hit.point.y;
		}
		// The model's half-height is added so the coin rests on its lower edge rather than on its
		// centre.
		groundHeight += model.renderer.bounds.extents.y;
	}
	
	public void SetCoinType(CoinType type) {
		coinType = type;
		
		// A zero type means a random one: 75% yellow, 18.75% blue (0.25 × 0.75) and 6.25% red
		// (0.25 × 0.25).
		if (coinType == 0) {
			coinType = CoinType.Yellow;
			
			if (Random.value < 0.25f) {
				if (Random.value < 0.25f) {
					coinType = CoinType.Red;
				} else {
					coinType = CoinType.Blue;
				}
			}
		}
		
		if (coinType == CoinType.Blue) {
			transform.localScale = Vector3.one * baseScale * 1.25f;
		} else if(coinType == CoinType.Red) {
			transform.localScale = Vector3.one * baseScale * 1.75f;
		} else {
			transform.localScale = Vector3.one * baseScale;
		}
		SetMaterial();
	}
	
	/// <summary>
	/// Material slot 0 takes the tint and slot 1 takes a texture from coinTextures, indexed 0
	/// yellow, 1 blue, 2 red, so the array needs at least three entries.
	/// </summary>
	void SetMaterial() {
		if(coinType == CoinType.Red) {
			model.renderer.materials[0].color = Color.red;
			model.renderer.materials[1].mainTexture = coinTextures[2];
		} else if(coinType == CoinType.Blue) {
			model.renderer.materials[0].color = Color.blue;
			model.renderer.materials[1].mainTexture = coinTextures[1];
		} else {
			model.renderer.materials[0].color = new Color(1f,0.957f,0.207f);
			model.renderer.materials[1].mainTexture = coinTextures[0];
		}
	}
	
	void FixedUpdate() {
		if (!GameUtils.IsLowEndDevice() && Application.platform != RuntimePlatform.Android) {
			if(coinType == CoinType.Yellow) {
				// Rarer coins spin slower: 7.5, 5 or 2.5 degrees per physics step.
				model.Rotate(0,7.5f,0);
			} else if(coinType == CoinType.Blue) {
				model.Rotate(0,5f,0);
			} else if(coinType == CoinType.Red) {
				model.Rotate(0,2.5f,0);
			}
		}
		
		if(falling) {
			// Speed grows by 70 units per second squared, less a drag of 10% of the current speed
			// per second.
			fallingVelocity += 70 * Time.fixedDeltaTime; 
			fallingVelocity -= fallingVelocity * 0.1f * Time.fixedDeltaTime;
			transform.position += Vector3.down * fallingVelocity * Time.fixedDeltaTime;
			if(transform.position.y < groundHeight) {
				transform.position = new Vector3(transform.position.x,groundHeight,transform.position.z);
				// On hitting the ground the speed flips sign and keeps 40%, so the coin bounces
				// back up. A hit at 30 gives -12, which is under 20, so falling stops.
				fallingVelocity = -fallingVelocity*0.4f;
				if(GameUtils.IsLowEndDevice() || Mathf.Abs(fallingVelocity) < 20) {
					falling = false;
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider collider) {
		if(collider.gameObject.GetComponent<VehiclePhysics>()) {
			// Any vehicle removes the coin, not only the local player.
			RemoveMe();
			if(collider.gameObject == GameManager.SP.GetPlayer()) {
                AudioManager.SP.PlaySound("coin-pickup");
				if(GameManager.SP.GetComponent<Event_Collect>()) {
					GameManager.SP.GetComponent<Event_Collect>().GrabCoin(coinType);
				}
			}
		}
	}
	
	void RemoveMe() {
		EffectsManager.SP.SpawnEffect("Coingrab",transform.position);
		Destroy(this.gameObject);
	}
}
