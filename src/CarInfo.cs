using UnityEngine;

/// <summary>
/// Plain data for one car; counters are its stat values.
/// </summary>
public class CarInfo 
{
	
	///Basics
	public int carNR;
	public bool unlocked;
	public int cost = 1000;
	public int levelNeeded = 1;
	public bool canBePurchased;	//Check if only unlockable by events
	
	
	//The values of the car
	public float topSpeedCounter;
	public float accelCounter;
	public float handlingCounter;
	public float boostCounter;
	
	/// Special unlockable
	public CarSpecialUnlockType specialUnlockType;
	
	/// GUI things.
	public bool wasJustUnlocked = true;
	
	
	
	public bool lockedOnWeb = false;
	
	public bool isNew{
        get {
        // New means still locked, still flagged, within the player's level, a normal unlock and
        // not locked on this platform.
        return !unlocked && wasJustUnlocked && this.levelNeeded <= PlayerManager.SP.GetPlayerLevel() && !(specialUnlockType != CarSpecialUnlockType.none) && (lockedOnWeb == false || !Application.isWebPlayer);}
		//1 Car is not unlocked
		//2 It was just unlocked, and thus is still new.
		//3 You have enough level to unlock it
		//4 It is a normal unlockable car
		//5 The car is not locked on web, or we are not on the web
	}
	
	public int buyMaxLevelCost{
		get{
			float upgradeLevel = GameUtils.GetCarLevel(this);
			// Cost is twice the base price scaled by the upgrade level still missing, rounded up
			// to 500. Example: cost 1000 at level 0.3 gives 1400, then 1500.
			int newCost = (int)(this.cost*2*(1f-upgradeLevel));
			//Round up 500
			newCost = (int)Mathf.Ceil(newCost/500.0f) * 500;
			return newCost;
		}
	}
	
}
