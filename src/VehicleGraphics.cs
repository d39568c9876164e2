using UnityEngine;

/// <summary>
/// The car's visual extras: the boost effect, the lights the horn toggles, and the explosion of
/// the tank's shot.
/// </summary>
public class VehicleGraphics : Photon.MonoBehaviour
{
	public GameObject boostEffect;
	public GameObject lights;
	// Effect (EffectsManager name) shown where a shot lands.
	public string explosionEffect = "Explosion";

	[System.NonSerialized]
	public bool toggleLights;

	VehiclePhysics physics;

	void Awake()
	{
		physics = GetComponent<VehiclePhysics>();
		SetBoost(false);
		if (lights != null)
		{
			lights.SetActive(false);
		}
	}

	void Update()
	{
		// A car driven elsewhere (remote copy, shady dealer) has its physics off and is set from
		// outside.
		if (physics != null && physics.enabled)
		{
			SetBoost(physics.input.boostInput);
		}
		if (lights != null && lights.activeSelf != toggleLights)
		{
			lights.SetActive(toggleLights);
		}
	}

	public void SetBoost(bool on)
	{
		if (boostEffect != null && boostEffect.activeSelf != on)
		{
			boostEffect.SetActive(on);
		}
	}

	/// <summary>
	/// Shows the explosion at point on every client. Called on the shooter's client only, which
	/// earns SHOT_PLAYER when the point lies on another player's car.
	/// </summary>
	public void NetworkedExplosion(Vector3 point)
	{
		if (photonView != null && photonView.owner != null)
		{
			photonView.RPC("Explosion", PhotonTargets.All, point);
		}
		else
		{
			Explosion(point);
		}
		if (GameManager.SP == null || gameObject != GameManager.SP.GetPlayer())
		{
			return;
		}
		foreach (GameObject car in GameObject.FindGameObjectsWithTag("Player"))
		{
			// A shot's point is on the face of the box it hit (give or take rounding).
			Bounds box = car.collider.bounds;
			if (car != gameObject && new Bounds(box.center, box.size + Vector3.one * 0.01f).Contains(point))
			{
				Achievements.SP.CheckAchievement(Achievement.SHOT_PLAYER, true);
			}
		}
	}

	[RPC]
	void Explosion(Vector3 point)
	{
		if (EffectsManager.SP != null)
		{
			EffectsManager.SP.SpawnEffect(explosionEffect, point);
		}
	}
}
