using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Awards gap points when the player passes airborne, or on the ground if allowed; a chained gap
/// needs its startingPoint entered first.
/// </summary>
public class GapTrigger : MonoBehaviour {

	public int gapPoints;
	public string gapName = string.Empty;
	
	List<GameObject> triggerList = new List<GameObject>();
	
	public bool canBeTriggeredOnGround;
	
	public GapTrigger startingPoint;
	
	float lastTime = -1;
	int timeBetween = 30;
	
	void Start() {
		SetGapColor(LevelManager.SP.IsGapHit(this) ? LevelManager.SP.gapDoneColor : LevelManager.SP.gapTodoColor);
	}
	
	void OnTriggerEnter(Collider collider) {
		if(collider.gameObject == GameManager.SP.GetPlayer() && GameManager.SP.GetComponent<Event_FindTheGap>()) {
			GameManager.SP.GetComponent<Event_FindTheGap>().GapHit(this);
		}
	}
	
	Dictionary<GameObject, float> aboutToTakeOff = new Dictionary<GameObject, float>();
	
	void OnTriggerStay(Collider collider) {
	 	// triggerList blocks repeated awards while the vehicle stays inside.
	 	if(collider.gameObject == GameManager.SP.GetPlayer() && collider.GetComponent<VehicleStunting>() && !triggerList.Contains(collider.gameObject) ) {
			if(collider.GetComponent<VehiclePhysics>().chassis.onGround == false || canBeTriggeredOnGround) {
				triggerList.Add(collider.gameObject);
			
				int points = gapPoints;
				
				// Repeating a gap within 30 seconds gives a quarter, e.g. 1000 becomes 250.
				if (lastTime > 0 && lastTime > Time.time - timeBetween) {
					points = (int)(points*0.25f);
				}
				
				if(startingPoint == null) {					
					// A standalone gap needs both a name and nonzero points to award anything.
					if(gapName != string.Empty && gapPoints != 0) {
						collider.GetComponent<VehicleStunting>().TriggerGap(gapName,points);
						LevelManager.SP.HitGap(this);
						lastTime = Time.time;
					}
				} else {
					if(startingPoint.triggerList.Contains(collider.gameObject)) {
						collider.GetComponent<VehicleStunting>().TriggerGap(gapName,points);
						LevelManager.SP.HitGap(this);
						lastTime = Time.time;
					}
				}
			} else {
				// Remembers when a grounded vehicle was last seen inside so a takeoff can still
				// count in FixedUpdate.
				if (!aboutToTakeOff.ContainsKey(collider.gameObject)) {
					aboutToTakeOff.Add(collider.gameObject,Time.time);
				} else {
					aboutToTakeOff[collider.gameObject] = Time.time;
				}
			}
		}
	}
	
	void FixedUpdate() {
		//Do some extra logic if we CAN NOT trigger on ground
		if (!canBeTriggeredOnGround) {			
			//make sure all the vehicles that gets triggered is off ground, mostly used for gaps
			for (int i = triggerList.Count-1; i >= 0; i--) {
				if (triggerList[i].GetComponent<VehiclePhysics>().chassis.onGround) {
					triggerList.Remove(triggerList[i]);
				}
			}
			
			//if a vehicle is currently about to take off check if we can add it to the list, slightly more lenient
			foreach (KeyValuePair<GameObject,float> pair in aboutToTakeOff) {
				if (!pair.Key.GetComponent<VehiclePhysics>().chassis.onGround) {
					// Only a vehicle seen grounded inside within the last second counts.
					if (pair.Value > Time.time - 1) {							
						triggerList.Add(pair.Key);
					}
					// Break right after Remove is required: changing the dictionary while still
					// looping over it throws.
					aboutToTakeOff.Remove(pair.Key);
					break;
				}
			}
		}
	}

	void OnTriggerExit(Collider collider) {
		//we want to potentially readd the player after being on ground if were not able to be trigged on ground
		triggerList.Remove(collider.gameObject);	
		aboutToTakeOff.Remove(collider.gameObject);
	}
	
	public void SetGapColor(Color col) {
		gameObject.GetComponentInChildren<Renderer>().material.color = col;
		gameObject.GetComponentInChildren<Renderer>().material.SetColor("_Emission",col);
	}
}
