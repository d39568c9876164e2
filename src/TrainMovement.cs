/*
 * Slides a train from a spawn marker toward a kill marker, then puts it back at the spawn once it
 * comes within 15 units of the kill marker. Clients that own the Photon view, or have no view or
 * no owner, start it moving. The owner broadcasts each reset by RPC to all clients.
 */
using System.Linq;
using UnityEngine;

public class TrainMovement : Photon.MonoBehaviour {

	public float trainVelocityFactor;
	public GameObject TrainSpawn;
	public GameObject TrainKill;

	public bool moving;

	// Use this for initialization
	void Start ()
	{
		this.transform.position = this.TrainSpawn.transform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (this.photonView == null || this.photonView.isMine || photonView.owner==null)
		{
			this.moving = true;
		}

		if (this.moving)
		{
			Vector3 dist = this.TrainKill.transform.position - this.transform.position;
			if (dist.magnitude < 15f)
			{
				if (this.photonView != null)
				{
					if (this.photonView.isMine)
					{
						this.photonView.RPC("ResetAndGo",PhotonTargets.All);
					} 
					else if (photonView.owner == null)
					{
						this.ResetAndGo();
					}
				}
				else
				{
					this.ResetAndGo();
				}
			}
		}

	}

	void FixedUpdate()
	{
		if (this.moving)
		{
			Vector3 dir = this.TrainKill.transform.position - this.TrainSpawn.transform.position;
			// The direction is normalized, so the train moves trainVelocityFactor units per second
			// however far apart the two markers are.
			this.transform.position += (dir.normalized * (this.trainVelocityFactor * Time.deltaTime));
		}
	}

	[RPC]
	private void ResetAndGo()
	{
		this.transform.position = this.TrainSpawn.transform.position;
		moving = true;
	}

}
