/*
 * Race checkpoints are linked in a loop through nextCheckpoint. Each Start sets the next
 * checkpoint's prevCheckpoint, so every link runs both ways once all have started. Checkpoints
 * start hidden, and the local player entering one is reported to an Event_Race component on the
 * game manager. SetColor and SetAllColors show progress as gray, green or red.
 */
using UnityEngine;

public class RaceCheckpoint : MonoBehaviour {

	public bool firstCheckpoint;
	public RaceCheckpoint nextCheckpoint;
	[System.NonSerialized] public RaceCheckpoint prevCheckpoint; //this is set by the next checkpoint in the start method
	public Renderer ren;
	
	void Start() {
		SetColor(-1);
		// This needs nextCheckpoint to be assigned.
		nextCheckpoint.prevCheckpoint = this;
	}
	
	void OnDrawGizmos() {
		Gizmos.color = Color.white;
		if (firstCheckpoint) Gizmos.color = Color.green;
		
		if (GetComponent<BoxCollider>()) {
			Gizmos.matrix = transform.localToWorldMatrix;
			Gizmos.DrawWireCube(GetComponent<BoxCollider>().center,GetComponent<BoxCollider>().size);
		}
		
		if (nextCheckpoint != null) {
			Gizmos.color = Color.white;
			Gizmos.matrix = Matrix4x4.identity;
			Gizmos.DrawLine(transform.position,nextCheckpoint.transform.position);
			
			// dir points back from the next checkpoint to this one. The two rays start at the
			// midpoint and spread back toward this checkpoint, forming an arrowhead that points at
			// the next one.
			Vector3 dir = transform.position - nextCheckpoint.transform.position;
			Vector3 n1 = dir.normalized;
			Vector3 n2 = Vector3.Cross(dir,Vector3.up).normalized;
			Vector3 sp = nextCheckpoint.transform.position + dir * 0.5f;
			
			Gizmos.DrawRay(sp,(n1 + n2)*2f);
			Gizmos.DrawRay(sp,(n1 - n2)*2f);
		}
	}
	
	void OnTriggerEnter(Collider collider) {
		if(collider.gameObject == GameManager.SP.GetPlayer() && GameManager.SP.GetComponent<Event_Race>()) {
			GameManager.SP.GetComponent<Event_Race>().CheckpointEnter(this);
		}
	}
	
	public void SetColor(int color) {
		// Only -1 hides the marker; 0 is gray, 1 green and 2 red. Any other value shows it with
		// its current colour.
		if (color == -1) { ren.enabled = false; }
		else { ren.enabled = true; }
		if (color == 0) {
			ren.material.color = Color.gray;
			ren.material.SetColor("_Emission",Color.gray);
		} else if (color == 1) {
			ren.material.color = Color.green;
			ren.material.SetColor("_Emission",Color.green);
		} else if(color == 2) {
			ren.material.color = Color.red;
			ren.material.SetColor("_Emission",Color.red);
		}
	}
	
	public void SetAllColors(int color) {
		SetColor(color);
		
		// The recursion stops at a null link or when it reaches the first checkpoint, so calling
		// this on the first checkpoint colours each checkpoint in the loop once.
		if (nextCheckpoint && !nextCheckpoint.firstCheckpoint) {
			nextCheckpoint.SetAllColors(color);
		}
	}
}
