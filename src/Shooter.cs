/*
 * Shows a shot effect and resolves the hit. The effect is spawned at the muzzle on every call.
 * Only the owner of the root PhotonView, or a view with no owner, casts a ray forward and reports
 * the impact point through the root's VehicleGraphics. This keeps hit handling to a single client.
 */
using UnityEngine;

public class Shooter : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
    public void Shoot()
    {
      GameObject shotEffect =  EffectsManager.SP.SpawnEffect("TankShot", transform.position);
      shotEffect.transform.parent = this.transform;
      // Parenting keeps the effect attached to the muzzle, and the local 90° yaw sets its
      // orientation relative to this transform.
      shotEffect.transform.localRotation = Quaternion.Euler(0, 90, 0);

        if (this.transform.root.GetComponent<PhotonView>())
        {
            if (this.transform.root.GetComponent<PhotonView>().isMine || this.transform.root.GetComponent<PhotonView>().owner == null)
            {
                RaycastHit hitinfo;
                if (Physics.Raycast(this.transform.position, this.transform.forward, out hitinfo))
                {
                    this.transform.root.GetComponent<VehicleGraphics>().NetworkedExplosion(hitinfo.point);
                }
            }
        }
    }



}
