// Stand-in for the Unity engine: NavMeshAgent, which drives its transform straight to the destination (no navmesh).
namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float acceleration = 8f;
		public float angularSpeed = 120f;
		public float radius = 0.5f;
		public float baseOffset;
		Vector3 target;
		bool hasDestination;

		public Vector3 destination
		{
			get { return hasDestination ? target : transform.position; }
			set { SetDestination (value); }
		}

		public bool SetDestination (Vector3 target)
		{
			this.target = target;
			hasDestination = true;
			return true;
		}

		/// <summary>
		/// Starts at full speed and turns instantly, where Unity's agent uses acceleration and
		/// angularSpeed.
		/// </summary>
		void Update ()
		{
			if (!hasDestination)
				return;
			Vector3 to = target - transform.position;
			float step = speed * Time.deltaTime;
			if (to.magnitude <= step) {
				transform.position = target;
				return;
			}
			Vector3 flat = new Vector3 (to.x, 0f, to.z);
			if (flat.sqrMagnitude > 0.0001f)
				transform.rotation = Quaternion.LookRotation (flat);
			transform.position += to.normalized * step;
		}
	}
}
