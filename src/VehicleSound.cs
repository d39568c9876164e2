/*
 * Plays a vehicle's engine, skid, boost, horn, suspension and stunt ticker sounds, all created
 * through AudioManager under one parent transform. Start picks that parent (the main camera for
 * the local or ownerless vehicle, the vehicle itself otherwise) and starts the engine loops.
 * Update handles horn input and distance culling for remote vehicles, then OldFUpdate shapes
 * engine volume and pitch from a simulated RPM and starts or destroys the other loops each frame.
 * Horn also fires vehicle-specific effects and runs on every client through a Photon RPC when the
 * vehicle has an owner.
 */
using UnityEngine;

public class VehicleSound : Photon.MonoBehaviour {
	
	VehiclePhysics physics;
	VehicleStunting stunting;
	AudioSource driveSound;
	AudioSource idleSound;
	AudioSource skidSound;
	AudioSource boostSound;
	AudioSource hornSound;
	AudioSource suspensionSound;
	AudioSource tickerSound;
	
	public AudioClip driveSoundClip;
	public AudioClip idleSoundClip;
	public AudioClip[] skidSoundClips;
	public AudioClip boostSoundClip;
	public AudioClip hornSoundClip;
		
	float engineAccelInAir = 100;
	float engineRPM;
	float engineFriction = 0.5f;
	float timeLeftTillHorn;
	float timeBetweenHorns = 0.5f;
	float minVehicleDrivePitch = 0.75f;
	float maxVehicleDrivePitch = 2f;
	
	/// <summary>
	/// When true the horn is a looping sound that each Horn call toggles on or off instead of a
	/// repeated one-shot.
	/// </summary>
	public bool loopHornSound = false;
	
    float engineVolume = 0.25f;
	float skidVolume = 0.2f;
	float boostVolume = 0.35f;
	float hornVolume = 0.4f;
	float suspensionVolume = 0.4f;
	float tickerVolume = 0.35f;
	
	Transform parentObject;
	
	int prevScore = 0;
	int lastAudioCull = -1;
	Transform cameraTrans;
	bool soundCulled = false;
	bool isMySound = false;

	void Awake(){
		if(GameManager.SP != null){
			GameManager.SP.CheckMyViewID(this.gameObject);
		}
	}
	
	
	void Start() {
		physics = gameObject.GetComponent<VehiclePhysics>();
		stunting = gameObject.GetComponent<VehicleStunting>();
		cameraTrans = Camera.main.transform;
		
		// The cooldown matches the clip length so a one-shot horn is not restarted before it ends.
		timeBetweenHorns = hornSoundClip.length;
		
		isMySound = (photonView.isMine || photonView.owner == null);
		if(isMySound){
			parentObject = Camera.main.transform;
		}
		else{
			parentObject = this.transform;
		}
		// Destroys every child object holding an AudioSource below the chosen parent, keeping any
		// source on the parent itself, before this component's loops are added there.
		foreach(AudioSource source in parentObject.GetComponentsInChildren<AudioSource>()){
			if(source.transform != parentObject){
				Destroy(source.gameObject);
			}
		}
		driveSound = AudioManager.SP.PlaySound(driveSoundClip, parentObject, true, engineVolume,false,1);
		// The idle loop is skipped on low-end devices and Android, so idleSound can stay null and
		// every later use checks it.
		if(!GameUtils.IsLowEndDevice() && Application.platform != RuntimePlatform.Android) {
			idleSound = AudioManager.SP.PlaySound(idleSoundClip, parentObject, true, engineVolume,false,1);
			if(!PlayerManager.SP.enableSFX){
				idleSound.volume = 0;
			}
		}
		
		if(!PlayerManager.SP.enableSFX){
			driveSound.volume = 0;
		}
	}
	
	public void MuteAllButHorn(){
		engineVolume = 0;
		skidVolume = 0;
		boostVolume = 0;
		suspensionVolume = 0;
		tickerVolume = 0;
	}
	
	void Update() {
		
		timeLeftTillHorn -= Time.deltaTime;
		//mobile horn sound
		if(GameUtils.AreWeInGame()==false && PlayerManager.SP.GetCarInfo().unlocked){
			if((MainMenu.SP!=null && MainMenu.SP.popUpState != PopUpState.None)
				|| (ShopGUI.SP != null && ShopGUI.SP.isVisible)
				|| (OptionsGUI.SP != null && OptionsGUI.SP.optionsOpen)
				|| (Application.loadedLevel == 1 && MainMenu.SP.state == MainMenuState.LevelSelect)){}
			else {
				if(!GameUtils.IsMobile()) {
					if (Input.GetKeyDown(KeyCode.Mouse0)){
						Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
						RaycastHit hit;
						if(Physics.Raycast(ray,out hit))
							if(hit.transform==transform)
								Horn();
					}
				}
				else{
					foreach(Touch t in Input.touches){
						if(t.phase == TouchPhase.Began){
							Ray ray = Camera.main.ScreenPointToRay(t.position);
							RaycastHit hit;
							if(Physics.Raycast(ray,out hit))
								if(hit.transform==transform)
									Horn();
						}
					}
				}
			}
		}
		
		//regular keyboard horn
		if (photonView != null){ 
			if(photonView.isMine || photonView.owner == null){
				// Keyboard and joystick horn works only for the vehicle this client controls;
				// DoHorn decides whether to go through the network.
				if (Input.GetKeyDown(KeyCode.H) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.JoystickButton13)) {
					DoHorn();
				}
			}
			// Remote vehicles are rechecked at most about every five seconds; a check at Time.time
			// 12.7 stores 12, so the next runs once Time.time exceeds 17.
			if(!isMySound && lastAudioCull < Time.time - 5){
				lastAudioCull = (int)Time.time;
				float dist = Vector3.Distance(cameraTrans.position,transform.position);
				// Sounds stay on within 125 units on mobile and 200 elsewhere; soundCulled makes
				// the sources toggle only when that state flips.
				bool soundShouldShow = dist < (GameUtils.IsMobile() ? 125 : 200);
				if(!soundShouldShow && !soundCulled){
					soundCulled = true;
					if(driveSound){
						driveSound.enabled = false; 
					}
					if(idleSound){
						idleSound.enabled = false; 
					}
					if(skidSound){
						skidSound.enabled = false; 
					}
					if(boostSound){
						boostSound.enabled = false; 
					}
					if(hornSound){
						hornSound.enabled = false; 
					}
					if(tickerSound){
						tickerSound.enabled = false; 
					}
				}
				else if(soundShouldShow && soundCulled){
					soundCulled = false;
					if(driveSound){
						driveSound.enabled = true; 
					}
					if(idleSound){
						idleSound.enabled = true; 
					}
					if(skidSound){
						skidSound.enabled = true; 
					}
					if(boostSound){
						boostSound.enabled = true; 
					}
					if(hornSound){
						hornSound.enabled = true; 
					}
					if(tickerSound){
						tickerSound.enabled = true; 
					}
				}
			}
			OldFUpdate();
		}
	}
	
	public void DoHorn(){
		// Offline or ownerless vehicles honk locally; otherwise the RPC reaches all clients,
		// including this one.
		if(!photonView || photonView.owner == null)
			Horn();
		else
			photonView.RPC("Horn", PhotonTargets.All);
	}
	
	void OldFUpdate() {
		if (soundCulled)
			return;
		if(PlayerManager.SP == null){
			Debug.LogError("DEV NULL OldFUpdate PlayerManager");
			return;
		}
		if(physics == null){
			Debug.LogError("DEV NULL OldFUpdate physics");
			return;
		}
		if(physics.chassis == null){
			Debug.LogError("DEV NULL OldFUpdate physics.chassis");
			return;
		}
		if(physics.input	== null){
			Debug.LogError("DEV NULL OldFUpdate physics.input");
			return;
		}
		if(stunting == null){
			Debug.LogError("DEV NULL OldFUpdate stunting");
			return;
		}
		if(PlayerManager.SP == null){
			Debug.LogError("DEV NULL OldFUpdate PlayerManager");
			return;
		}
		
		if (PlayerManager.SP.enableSFX) {
			if(driveSound != null) driveSound.mute = false;
			if(idleSound != null) idleSound.mute = false;
			if(skidSound != null) skidSound.mute = false;
			if(boostSound != null) boostSound.mute = false;
			if(hornSound != null) hornSound.mute = false;
			if(tickerSound != null) tickerSound.mute = false;
			
			if (physics.chassis.onGround) {							
				// On the ground RPM eases toward the rigidbody speed at rate 5 per second; RPM 10
				// at speed 20 rises by 2.5 in a 0.05 s frame.
				engineRPM -= (engineRPM - rigidbody.velocity.magnitude) * Time.deltaTime * 5;
			}
			else {
				// In the air RPM follows thrust input instead, gaining 100 per second at thrust
				// input 1 and losing half of itself per second, so it settles near 200.
				engineRPM += engineAccelInAir * physics.input.thrustInput * Time.deltaTime;
				engineRPM -= (engineRPM * engineFriction) * Time.deltaTime;
			}
			
			if (physics.chassis.onGround) {
				// Idle fades out as |RPM| goes 0 to 15 and drive fades in over 0 to 5, both scaled
				// by engineVolume; RPM 3 gives idle 0.8 and drive 0.6 times engineVolume.
				if(idleSound != null) idleSound.volume = Mathf.Lerp(1, 0, Mathf.InverseLerp(0, 15, Mathf.Abs(engineRPM))) * engineVolume;
				if(driveSound != null) driveSound.volume = Mathf.Lerp(0, 1, Mathf.InverseLerp(0, 5, Mathf.Abs(engineRPM))) * engineVolume;
			}
			else {
				if(idleSound != null) idleSound.volume -= idleSound.volume * Time.deltaTime * engineVolume;
				if(driveSound != null) driveSound.volume -= (driveSound.volume - engineVolume) * Time.deltaTime;
			}
			
			if(driveSound != null){
				// Pitch spans 0.75 to 2 over |RPM| 0 to 100; RPM 50 gives 1.375.
				driveSound.pitch = Mathf.Lerp(minVehicleDrivePitch, maxVehicleDrivePitch, Mathf.InverseLerp(0, 100, Mathf.Abs(engineRPM)));
			}
			
			// Only one of the two loops is muted in a frame, idle first; sources unmuted at the
			// top of the frame are muted again here when quiet.
			if (idleSound != null && idleSound.volume <= 0.01f) {
				idleSound.mute = true;
			}
			else if (driveSound != null && driveSound.volume <= 0.02f) {
				driveSound.mute = true;
			}
			
			if (physics.chassis.skidding) {
				if (skidSound == null){
					// A skid loop with a random clip starts when skidding begins and is destroyed
					// when it ends; the destroyed source then compares equal to null, so a new one
					// can start.
					skidSound = AudioManager.SP.PlaySound(skidSoundClips[Random.Range(0, skidSoundClips.Length)], parentObject, true, skidVolume,false,1);
				}
			}
			else if (skidSound != null) {
				Destroy(skidSound.gameObject);
			}
			
			if (physics.input.boostInput) {
				if (boostSound == null){
					boostSound = AudioManager.SP.PlaySound(boostSoundClip, parentObject, true, boostVolume,false,1);
					boostSound.time += 0.25f;
				}
			}
			else if (boostSound != null) {
				Destroy(boostSound.gameObject);
			}
			
			//ticker sounds for stunts!
			if(stunting.enabled){
				int score = stunting.currentSequence.score;
				int comboScore = 0;
				if(stunting.currentCombo != null){
					comboScore = stunting.currentCombo.score;
				}
				// A rising sequence score starts the looping ticker, replacing a one-shot ticker
				// still held; once the score stops rising and stunting ends or the combo score is
				// 0, the loop is swapped for a single tick.
				if(score > prevScore){
					if(tickerSound == null || (tickerSound != null && !tickerSound.loop)){
						if(tickerSound != null){
							Destroy(tickerSound.gameObject);	
						}
						tickerSound = AudioManager.SP.PlaySound("ticker-loop",parentObject,true,tickerVolume,false,1);
					}
				}
				else {
					if(tickerSound != null && tickerSound.loop){
						if(!stunting.isStunting || comboScore == 0){
							Destroy(tickerSound.gameObject);
							tickerSound = AudioManager.SP.PlaySound("ticker-single",parentObject,false,tickerVolume,true,1);
						}
					}
				}
				prevScore = stunting.currentSequence.score;
			}
		}
		else {
			if(driveSound != null) driveSound.mute = true;
			if(idleSound != null) idleSound.mute = true;
			if(skidSound != null) skidSound.mute = true;
			if(boostSound != null) boostSound.mute = true;
			if(hornSound != null) hornSound.mute = true;
			if(tickerSound != null) tickerSound.mute = true;
		}
	}
	
	public void PlaySuspensionSound(){
		// Random.Range(1,3) picks one of two clips; nothing plays while a suspension sound is held
		// or outside a game.
		if(suspensionSound == null && AudioManager.SP != null && GameUtils.AreWeInGame()){
			suspensionSound = AudioManager.SP.PlaySound("car-suspension-0"+Random.Range(1,3),parentObject,false,suspensionVolume,true,1);
		}
	}
	
	[RPC]	
	void Horn() {
		// Non-looping horn: effects fire only once the cooldown has run out; looping horn: effects
		// fire on every call, including the call that stops it.
		if(!loopHornSound && timeLeftTillHorn <= 0) {
			TriggerOtherHornEffects();
		}
		else if(loopHornSound){
			TriggerOtherHornEffects();
		}
		// Creates the horn source on first use, looping if loopHornSound, and later replays the
		// clip as a one-shot; the cooldown resets only when a sound actually plays.
		if(!loopHornSound || hornSound == null){
			if (PlayerManager.SP.enableSFX && timeLeftTillHorn <= 0) {
				if (hornSound == null){
					hornSound = AudioManager.SP.PlaySound(hornSoundClip, parentObject, loopHornSound, hornVolume,false,1);
				}
				else {
					hornSound.PlayOneShot (hornSound.clip);
				}
				timeLeftTillHorn = timeBetweenHorns;
				AddHornCount();				
			}
		}
		else {
			// With a looping horn already created each call toggles it; a disabled, culled source
			// is not played but still counts.
			if(!hornSound.isPlaying){
				if(hornSound.enabled){
					hornSound.Play();
				}
				AddHornCount();
			}
			else {
				hornSound.Stop();
			}
		}
	}
	
	void AddHornCount(){
		// Counts horns only for the local player's vehicle and reports the 100-horn achievement on
		// each count.
		if(GameManager.SP && gameObject == GameManager.SP.GetPlayer()){
			PlayerManager.SP.totalHorns++;
			Achievements.SP.CheckAchievement(Achievement.HONK_100_TIMES,PlayerManager.SP.totalHorns >= 100);
		}
	}
	
	void TriggerOtherHornEffects(){
		//if name contains tank then shoot a missile xD
		if(gameObject.name.Contains("tank")){
			foreach(Shooter shooter in GetComponentsInChildren<Shooter>()){
				shooter.Shoot();
			}
		}
		//if name contains pimp then toggle bounce
		else if(gameObject.name.Contains("pimp")){
			foreach(Wheel wheel in GetComponentsInChildren<Wheel>()){
				if(wheel.wheelTurnAngle != 0){
					if(wheel.suspensionGangstaAmount == 0){
						wheel.suspensionGangstaSpeed = 10;
						wheel.suspensionGangstaAmount = 0.5f;
					}
					else {
						wheel.suspensionGangstaAmount = 0;
						wheel.suspensionGangstaSpeed = 0;
					}
				}
			}
		}
		//toggle lights to get visual cue
		GetComponent<VehicleGraphics>().toggleLights = !GetComponent<VehicleGraphics>().toggleLights;
	}
}
