/*
 * Levels a car's four stats from driving experience and applies them to its physics. FixedUpdate
 * grows one counter per stat from how the car is driven, turns the counters into clamped levels,
 * and when a level differs from its previous value adds the difference as a fraction of the stat's
 * original value; each step the counters are also written back to the selected car's CarInfo.
 * Start records those original values, applies the base-mass penalty, then waits for player data
 * to load the saved counters. Non-local networked vehicles disable the component.
 */
using UnityEngine;
using System.Collections;

// Handles Vehicle Stat upgrades - topspeed, Acceleration, Boost, Handling
public class VehicleStatsModifier : Photon.MonoBehaviour {
	
	public int baseVehicleMass = 0;
	public int topspeed = 0;
	public int acceleration = 0;
	public int handling = 0;
	public int boost = 0;
	int prevTopspeed = 0;
	int prevAccel = 0;
	int prevHandling = 0;
	int prevBoost = 0;
	
	VehiclePhysics physics;
	VehicleGraphics graphics;
	PlayerController controller;
	
	//original stat values
	float origThrust;
	float origFriction;
	float origBoost;
	float origMaxBoost;
	float origSkidThreshold;
	float origGriplessTurnAccel;
	float origTurnFriction;
	float origTurnAccel;
	float origMaxTurnSpeed;
	float origStopSkidVel;
	float origStopSkidAccel;
	
	float topSpeedCounter = 0;
	float accelCounter = 0;
	float handlingCounter = 0;
	float boostCounter = 0;
	
	float prevVelocity = 0;
	
	void Start(){
		physics = GetComponent<VehiclePhysics>();
		graphics = GetComponent<VehicleGraphics>();
		controller = GetComponent<PlayerController>();
				
		if(physics == null || graphics == null || controller == null ||(!photonView.isMine && photonView.owner != null)){
			enabled = false;
			return;
		}
		
		origThrust = physics.chassis.thrustForce;
		// Stored as forward plus air friction, and UpdateAccel scales forward friction by that
		// sum.
		origFriction = physics.chassis.forwardFriction + physics.chassis.airFriction;
		origBoost = physics.chassis.boostForce;
		origMaxBoost = controller.maxBoost;
		origSkidThreshold = physics.chassis.sidewaysVelocityToSkid;
		origGriplessTurnAccel = physics.stunting.griplessTurnAccel;
		origTurnFriction = physics.stunting.turnFriction;
		origTurnAccel = physics.steering.turnAccel;
		origMaxTurnSpeed = physics.steering.maxTurnSpeed;
		origStopSkidAccel = physics.chassis.sidewaysAccelToStopSkid;
		origStopSkidVel = physics.chassis.sidewaysVelocityToStopSkid;
		
		ApplyBaseStats();
		StartCoroutine(LoadVehicleStats());
	}
	
	void FixedUpdate(){
		
		//if game is not ready then return
		if(!GameUtils.AreWeInGame()){
			return;
		}
		
		//calculate topspeed counter
		float maxVelocity = physics.chassis.thrustForce / (physics.chassis.airFriction + physics.chassis.forwardFriction);		
		if (rigidbody.velocity.magnitude > maxVelocity * 0.85f && physics.chassis.onGround) { 
			// Every counter doubles while the XP boost is active.
			topSpeedCounter += rigidbody.velocity.magnitude * Time.fixedDeltaTime * 1f * (M2HIAP.IsXPBoostActive() ? 2 : 1);	
		}
		//calculate handling counter
		if (physics.chassis.skidding) {	
			handlingCounter += rigidbody.velocity.magnitude * Time.fixedDeltaTime * 1.25f * (M2HIAP.IsXPBoostActive() ? 2 : 1);
		}
		//calculate boost counter
		if (physics.input.boostInput) {
			boostCounter += rigidbody.velocity.magnitude * Time.fixedDeltaTime * (M2HIAP.IsXPBoostActive() ? 2 : 1); 	
		}
		//calculate acceleration counter
		if(rigidbody.velocity.magnitude > prevVelocity && physics.chassis.onGround){
			// Acceleration XP is twice each gain in speed since the previous step; going from 10
			// to 10.5 adds 1.
			accelCounter += ((rigidbody.velocity.magnitude - prevVelocity) * 2) * (M2HIAP.IsXPBoostActive() ? 2 : 1);
		}
		prevVelocity = rigidbody.velocity.magnitude;
		//if this car is the player, then add the distance driven for stat & goal tracking
		if(gameObject == GameManager.SP.GetPlayer()){
			float distance = rigidbody.velocity.magnitude * Time.fixedDeltaTime;
			PlayerManager.SP.totalDistance += distance;
			LevelManager.SP.AddStatDistanceDriven(distance);
		}
		//update car levels
		UpdateLevels();
		//update vehicle stats
		if(topspeed != prevTopspeed){
			UpdateTopSpeed();
			// Feedback and the level-up sound, pitched up 5% per level, fire only on even levels,
			// while stats update on every change.
			if(topspeed % 2 == 0){
				EventGUI.SP.ShowFeedback(Language.Get("LEVEL_UP_TOPSPEED", "Game") + " " + topspeed + "/10",Color.white,1.5f);
				AudioManager.SP.PlaySound("lvl-up",Camera.main.transform,false,1,true,1+topspeed*0.05f);
			}
			Achievements.SP.CheckMaxedOutCars();
		}
		if(acceleration != prevAccel){
			UpdateAccel();
			if(acceleration % 2 == 0){
				EventGUI.SP.ShowFeedback(Language.Get("LEVEL_UP_ACCEL", "Game")  + " " + acceleration + "/10",Color.white,1.5f);
				AudioManager.SP.PlaySound("lvl-up",Camera.main.transform,false,1,true,1+acceleration*0.05f);
			}
			Achievements.SP.CheckMaxedOutCars();
		}
		if(boost != prevBoost){
			UpdateBoost();
			if(boost % 2 == 0){
				EventGUI.SP.ShowFeedback(Language.Get("LEVEL_UP_NITRO", "Game")  + " " + boost + "/10",Color.white,1.5f);
				AudioManager.SP.PlaySound("lvl-up",Camera.main.transform,false,1,true,1+boost*0.05f);
			}
			Achievements.SP.CheckMaxedOutCars();
		}
		if(handling != prevHandling){
			UpdateHandling();
			if(handling % 2 == 0){
				EventGUI.SP.ShowFeedback(Language.Get("LEVEL_UP_HANDLING", "Game")  + " " + handling + "/10",Color.white,1.5f);
				AudioManager.SP.PlaySound("lvl-up",Camera.main.transform,false,1,true,1+handling*0.05f);
			}
			Achievements.SP.CheckMaxedOutCars();
		}
		// Prev values are updated after applying so each level change is applied once.
		UpdatePrevVars();
		SaveVehicleStats();
	}
	
	void UpdateLevels(){
		//update levels in car based on level counters
		topspeed = GameUtils.GetLevelFromCounter(topSpeedCounter,PlayerManager.XPPerLevel,PlayerManager.XPMultiplyPerLevel);
		acceleration = GameUtils.GetLevelFromCounter(accelCounter,PlayerManager.XPPerLevel,PlayerManager.XPMultiplyPerLevel);
		handling = GameUtils.GetLevelFromCounter(handlingCounter,PlayerManager.XPPerLevel,PlayerManager.XPMultiplyPerLevel);
		boost = GameUtils.GetLevelFromCounter(boostCounter,PlayerManager.XPPerLevel,PlayerManager.XPMultiplyPerLevel);
		//clamp all the levels
		topspeed = Mathf.Clamp(topspeed, 0, GameUtils.maxLevel);
		acceleration = Mathf.Clamp(acceleration, 0, GameUtils.maxLevel);
		handling = Mathf.Clamp(handling, 0, GameUtils.maxLevel);
		boost = Mathf.Clamp(boost, 0, GameUtils.maxLevel);
	}
	
	void UpdatePrevVars(){
		prevTopspeed = topspeed;
		prevAccel = acceleration;
		prevHandling = handling;
		prevBoost = boost;
	}
	
	//overwrite base stat values
	void UpdateTopSpeed(){
		// Each level adds 1% of the original thrust: (1 * 0.001) * 10 = 0.01; a drop in level
		// subtracts the same.
		float maxDiff = 10.0f;
		float levelDiff = (topspeed - prevTopspeed)*0.001f;
		float addtlStatModifier = levelDiff * maxDiff;
		
		physics.chassis.thrustForce += addtlStatModifier * origThrust;
	}
	
	void UpdateAccel(){
		float maxDiff = 10.0f;
		float levelDiff = (acceleration - prevAccel)*0.001f;
		float addtlStatModifier = levelDiff * maxDiff;
		
		// Acceleration also raises thrust by 1% per level, and forward friction by 1% of the
		// original forward plus air friction.
		physics.chassis.thrustForce += addtlStatModifier * origThrust;
		physics.chassis.forwardFriction += addtlStatModifier * origFriction;
	}
	
	void UpdateBoost(){
		float maxDiff = 20.0f;
		float levelDiff = (boost - prevBoost)*0.001f;
		float addtlStatModifier = levelDiff * maxDiff;
		
		// Per level, boost force grows 2% and max boost 3% of their originals.
		physics.chassis.boostForce += addtlStatModifier * origBoost;
		
		maxDiff = 30.0f;
		addtlStatModifier = levelDiff * maxDiff;
		
		controller.maxBoost += addtlStatModifier * origMaxBoost;
	}
	
	void UpdateHandling(){
		float levelDiff = (handling - prevHandling)*0.001f;
		
		// Per level each handling value grows by its original times 0.001 times its own factor,
		// e.g. 4% for gripless turn acceleration and 1.25% for the skid threshold.
		physics.chassis.sidewaysVelocityToSkid += origSkidThreshold * levelDiff * 12.5f;
		physics.stunting.griplessTurnAccel += origGriplessTurnAccel * levelDiff * 40;
		physics.stunting.turnFriction += origTurnFriction * levelDiff * 30;
		physics.steering.turnAccel += origTurnAccel * levelDiff * 30;
		physics.steering.maxTurnSpeed += origMaxTurnSpeed * levelDiff * 20;
		physics.chassis.sidewaysVelocityToStopSkid += origStopSkidVel * levelDiff * 17.5f;
		physics.chassis.sidewaysAccelToStopSkid += origStopSkidAccel * levelDiff * 17.5f;
	}
	
	void ApplyBaseStats(){
		// Treats accel and handling as if at level baseVehicleMass so the updates apply a negative
		// difference; mass 5 cuts thrust and forward friction by 5% and each handling value by
		// 0.005 times its factor.
		prevAccel = baseVehicleMass;
		prevHandling = baseVehicleMass;
		
		UpdateAccel();
		UpdateHandling();
		UpdateTopSpeed();
		UpdateBoost();
		
		// Resets so later differences are measured from level 0.
		prevAccel = 0;
		prevHandling = 0;
	}
	
	IEnumerator LoadVehicleStats(){
		// Polls once per frame until player data has loaded.
		while(!PlayerManager.SP.hasLoadedInfo){
			yield return 0;
		}
		CarInfo info = PlayerManager.SP.cars[PlayerManager.SP.selectedCar];
		topSpeedCounter = info.topSpeedCounter;
		accelCounter = info.accelCounter;
		boostCounter = info.boostCounter;
		handlingCounter = info.handlingCounter;
		
		// Applies the saved levels as differences from the current prev values, then records them
		// so FixedUpdate does not apply them again.
		UpdateLevels();
		UpdateTopSpeed();
		UpdateAccel();
		UpdateBoost();
		UpdateHandling();
		
		UpdatePrevVars();
	}
	
	public void SaveVehicleStats(){
		// Copies the counters, not the levels, into the selected car's CarInfo; FixedUpdate calls
		// it every step in a game.
		CarInfo info = PlayerManager.SP.cars[PlayerManager.SP.selectedCar];
		info.topSpeedCounter = topSpeedCounter;
		info.accelCounter = accelCounter;
		info.boostCounter = boostCounter;
		info.handlingCounter = handlingCounter;
	}
}
