// Stand-in for the Photon multiplayer client: Photon.MonoBehaviour, a behaviour with photonView
namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView
		{
			get { return PhotonView.Get(this); }
		}
	}
}
