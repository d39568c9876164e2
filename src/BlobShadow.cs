using UnityEngine;

/// <summary>
/// A shadow blob kept on the ground under its target, facing the target's way; it hides when the
/// target is high up or over nothing, and goes when the target does.
/// </summary>
public class BlobShadow : MonoBehaviour
{
	public Transform targetParent;
	public float heightAboveGround = 0.05f;
	public float maxHeight = 20;

	void LateUpdate()
	{
		if (targetParent == null)
		{
			Destroy(gameObject);
			return;
		}
		RaycastHit hit;
		bool found = Physics.Raycast(targetParent.position, Vector3.down, out hit, maxHeight);
		if (found)
		{
			transform.position = hit.point + hit.normal * heightAboveGround;
			Vector3 forward = Vector3.Cross(targetParent.right, hit.normal);
			if (forward.sqrMagnitude > 0.01f)
			{
				transform.rotation = Quaternion.LookRotation(forward, hit.normal);
			}
		}
		if (renderer != null)
		{
			renderer.enabled = found;
		}
	}
}
