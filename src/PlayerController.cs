/*
 * Drives the local or unowned vehicle each fixed step. It writes keyboard, joystick and
 * MobileInput values into VehiclePhysics input, but only while control is allowed. It also runs
 * the boost meter and respawns a car that looks stuck. Remote copies only get a floating name
 * label in Start.
 */
using UnityEngine;

public class PlayerController : Photon.MonoBehaviour
{
	VehiclePhysics player;
	
	bool inControl;
	bool canTilt;
	
	[System.NonSerialized]
	public bool disableBoost;
	
	float boostNotUsedTime;
	
	[System.NonSerialized]
	public float boostLeft = 100;
	
	[System.NonSerialized]
	public float maxBoost = 100;
	
	float boostRefillRate = 0.3f;
	
	float resetCounter;
	
	float maxVelocityThisSecond;
	float forwardInputThisSecond;
	float backwardInputThisSecond;
	
	void Awake()
	{
		player = gameObject.GetComponent<VehiclePhysics>();
		
		inControl = false;
		
		// Blob shadows on capable mobile devices, skipped for remote cars on Android.
		if( GameUtils.IsMobile() && !GameUtils.IsLowEndDevice() && GameUtils.AreWeInGame() )
		{
			if ( photonView.isMine || photonView.owner == null || Application.platform != RuntimePlatform.Android ) 
			{
				GameObject shadow = (GameObject)Instantiate( Resources.Load( "BlobShadow" ) );
				shadow.GetComponent<BlobShadow>().targetParent = transform;
			}
		}
	}

	// Use this for initialization
	void Start () 
	{
		if( !photonView.isMine && photonView.owner != null )
		{
			GameObject nameText = (GameObject)Instantiate( Resources.Load( "PlayerNameText" ) );
			nameText.GetComponentInChildren<UILabel>().text = photonView.owner.name;
			nameText.transform.parent = GameGUI.SP.playerNamesContainer.transform;
			nameText.transform.localPosition = Vector3.zero;
			nameText.transform.localRotation = Quaternion.identity;
			nameText.GetComponent<PlayerNameTextFollow>().SetTarget( transform, photonView.owner );
		}
	}
	
	void FixedUpdate() 
	{
		if( photonView.isMine || photonView.owner == null )
		{
			// An open menu freezes the car with the handbrake on and skips the boost and stuck
			// checks.
			if( GameGUI.showingMenu )
			{
				player.input.thrustInput = 0;
				player.input.steeringInput = 0;
				player.input.handbrakeInput = true;
				player.input.boostInput = false;

				return;
			}

			/////////////////////////////////////// PROCESS NEEDED INPUTS FOR DRIVING
			
			bool useBoost = ( Input.GetKey(KeyCode.LeftControl) 
			|| Input.GetKey(KeyCode.LeftCommand) 
			|| Input.GetKey(KeyCode.RightControl) 
			|| Input.GetKey(KeyCode.RightCommand) 
			|| Input.GetKey(KeyCode.RightShift) 
			|| Input.GetKey(KeyCode.LeftShift) 
			|| Input.GetKey(KeyCode.JoystickButton14)
			|| MobileInput.SP.useBoost);
			
			if( inControl )
			{
				// Sources are summed, so thrust can exceed the range -1 to 1 when several are
				// held.
				player.input.thrustInput = Input.GetAxisRaw("Vertical") + MobileInput.SP.forward + ( Input.GetKey(KeyCode.JoystickButton9) ? 1 : 0 )+ ( Input.GetKey(KeyCode.JoystickButton8) ? -1 : 0);
				player.input.steeringInput = Input.GetAxisRaw("Horizontal") + MobileInput.SP.side;
				player.input.handbrakeInput = Input.GetKey(KeyCode.Space) || MobileInput.SP.handbraking || Input.GetKey(KeyCode.JoystickButton15);

				//Allow retarding
				if( MobileInput.SP.handbraking && player.chassis.forwardVelocity <= 0.1f && player.chassis.onGround )
				{
					player.input.thrustInput = -1;
					player.input.handbrakeInput = false;
				}
				
				// Tilt control
				if( !player.chassis.onGround )
				{
					// Once airborne with thrust opposing motion or released, canTilt stays latched
					// until landing, so holding forward from take-off does not tilt.
					if( Mathf.Sign(player.chassis.forwardVelocity) != Mathf.Sign( player.input.thrustInput ) || player.input.thrustInput == 0 )
					{
						canTilt = true;
					}
					
					if( canTilt )
					{
						player.input.tiltInput = Input.GetAxisRaw("Vertical") + -MobileInput.SP.forward;
					}
				}
				else
				{
					canTilt = false;
					player.input.tiltInput = 0f;
				}
				
				if( Input.GetKey(KeyCode.Return) )
				{
					EventManager.SP.SkipEvent();
				}
				
				if ( useBoost && boostLeft > 0 && !disableBoost) 
				{
					// Drains 0.5 per step, so a full meter of 100 lasts 200 steps.
					boostLeft -= 0.5f;
					
					if( boostLeft < 0 )
					{
						boostLeft = 0;
					}
					
					boostNotUsedTime = 0;
					player.input.boostInput = true;
				}
				else
				{
					player.input.boostInput = false;
				}
				
				if( disableBoost )  // boost is disabled, no boosting for you
				{
					boostLeft = 0;
				}
			} 
			//In control
			
			// BOOST UPDATE
			if( !useBoost || !inControl )
			{
				boostNotUsedTime += Time.fixedDeltaTime;
				
				if( boostNotUsedTime > 0.1f )
				{
					// After 0.1 s without boost, refills boostRefillRate * maxBoost * 0.01, which
					// is 0.3 per step with the defaults.
					boostLeft += boostRefillRate * maxBoost * 0.01f;
				}
			}
			
			boostLeft = Mathf.Clamp( boostLeft, 0, maxBoost );
			GameGUI.SP.SetBoostBar( boostLeft/maxBoost );

			// RESPAWN INASCESIBLE CAR UPDATE
			
			resetCounter += Time.fixedDeltaTime;
			if( GetComponent<Rigidbody>().velocity.magnitude > maxVelocityThisSecond )
			{
				maxVelocityThisSecond = GetComponent<Rigidbody>().velocity.magnitude;
			}
			
			if( player.input.thrustInput > 0.5f )
			{
				forwardInputThisSecond += Time.fixedDeltaTime;
			}
			
			if( player.input.thrustInput < -0.5f )
			{
				backwardInputThisSecond += Time.fixedDeltaTime;
			}
			
			// Every 3 seconds the car respawns if it stayed under speed 4 despite more than 0.5 s
			// each of forward and reverse input, totalling over 1.5 s.
			if(  resetCounter >= 3 )
			{
				resetCounter -= 3;
				
				if( maxVelocityThisSecond < 4 && forwardInputThisSecond > 0.5f && backwardInputThisSecond > 0.5f && forwardInputThisSecond + backwardInputThisSecond > 1.5f )
				{
					GameManager.SP.Rerespawnvehicle();
				}
				
				maxVelocityThisSecond = 0;
				forwardInputThisSecond = 0;
				backwardInputThisSecond = 0;
			}
		}
	}
	
	public void AllowControl()
	{
		inControl = true;
	}

	/// <summary>
	/// Leaves neutral inputs with the handbrake on.
	/// </summary>
	public void RemoveControl()
	{
		inControl = false;
		player.input.thrustInput = 0f;
		player.input.steeringInput = 0f;
		player.input.boostInput = false;
		player.input.handbrakeInput = true;
		player.input.tiltInput = 0f;
	}
	
	public bool HasControl()
	{
		return inControl;
	}
}
