/*
 * Turns the held flags set by the OnPress_ and OnRelease_ messages into axis values that
 * PlayerController reads. Update rebuilds them from zero each frame. Later checks win, so gas
 * after brake gives forward 1 with handbraking still true, and right overrides left.
 */
using UnityEngine;

public class MobileInput : MonoBehaviour {

	public static MobileInput SP;

	public int forward;
	public int side;

	public bool useBoost;
	public bool handbraking;

	public bool left;
	public bool right;
	public bool gass;
	public bool brake;
	public bool nitro;

	void Awake()
	{
		SP = this;
	}

	void Update () 
	{
		forward = side = 0;
		useBoost = handbraking = false;
		
		if ( nitro ) 
		{
			useBoost = true;
			forward = 1;
		}

		if( brake )
		{
			handbraking = true;
			forward = -1;
		}

		if ( gass ) 
		{
			forward = 1;
		}

		if( left )
		{
			side = -1;
		}

		if( right )
		{
			side = 1;
		}
	}

	void OnPress_Left()
	{
		left = true;
	}

	void OnRelease_Left()
	{
		left = false;
	}

	void OnPress_Right()
	{
		right = true;
	}

	void OnRelease_Right()
	{
		right = false;
	}

	void OnPress_Gass()
	{
		gass = true;
	}

	void OnRelease_Gass()
	{
		gass = false;
	}

	void OnPress_Brake()
	{
		brake = true;
	}

	void OnRelease_Brake()
	{
		brake = false;
	}

	void OnPress_Nitro()
	{
		nitro = true;
	}

	void OnRelease_Nitro()
	{
		nitro = false;
	}


}
