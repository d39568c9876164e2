/*
 * Singleton receiving share callbacks by method name. Confirmed shares unlock the special social
 * media car. These include a dialog URL containing "post_id", any non-null request result, a
 * successful tweet sheet, any item share, or a Facebook or Twitter activity type. After a Twitter
 * login, DoTwitterShare runs 2 seconds later; both share methods only log. A static helper returns
 * a store page link for Google Play or Amazon builds, and a general link otherwise.
 */
using UnityEngine;

public class SocialManager : MonoBehaviour {
	
	public static SocialManager SP;
	
	void Awake(){
		SP = this;
		
	}

	/// <summary>
	/// Logs an analytics event, then makes the first social media car purchasable and flags it as
	/// just unlocked. It saves the profile and respawns the garage car if a garage exists. The
	/// break stops after the first match.
	/// </summary>
	void UnlockNewsVan(){
		
		MINEVELAnalyticsLayer.TrackEvent("game.socialmedia", "newsvanunlocked", "newsvanunlocked");
		
		foreach(CarInfo carInfo in PlayerManager.SP.cars){
			if(carInfo.specialUnlockType == CarSpecialUnlockType.socialmedia){
				carInfo.canBePurchased = true;
				carInfo.wasJustUnlocked = true;
				
				PlayerManager.SP.SaveInfo();
				
				if(Garage.SP != null){
					Garage.SP.SpawnCar();
				}
				
				break;
			}
		}		
	}
	

	
	void OnEnable(){
		
	}
	
	void OnDisable(){
		
	}
	
	void dialogCompletedWithUrlEvent(string url)
	{
		Debug.Log("dialogCompletedWithUrlEvent " + url);
		
		if(url.Contains("post_id")){
			UnlockNewsVan();
		}
		
	}
	
	
	void twitterLoginSucceeded(string username)
	{
		Debug.Log("twitterLoginSucceeded");
		
		// Invoke calls DoTwitterShare by name, so renaming that method breaks this call.
		Invoke("DoTwitterShare",2);
	}
	
	
	void requestDidFinishEvent( object result )
	{
		Debug.Log("requestDidFinishEvent " + result);
		
		if(result != null){
			UnlockNewsVan();
		}
		
	}
	
	void tweetSheetCompletedEvent( bool didSucceed )
	{
		Debug.Log("tweetSheetCompletedEvent " + didSucceed);
		
		if(didSucceed){
			UnlockNewsVan();
		}
	}
	
	public static string GetLinkToThisPlatformDownload(){
		
		if(GameUtils.buildSettings.IsGooglePlay()){
			return "https://play.google.com/store/apps/details?id=com.example.racinggame.google";
		}
		if(GameUtils.buildSettings.IsAmazon()){
			return "http://www.amazon.com/gp/mas/dl/android?p=com.example.racinggame.amazon";
		}
		
		return "http://promo.example";
	}
	
	public void DoFacebookShare(){
		Debug.Log("DoFacebookShare");
	}
	
	public void DoTwitterShare(){
		Debug.Log("DoTwitterShare");
	}
	
	void didShareItemsEvent()
	{
		Debug.Log("didShareItemsEvent");
		UnlockNewsVan();
	}
	
	void DidShareSocialOn(string activityType){
		Debug.Log("DidShareSocialOn " + activityType);
		if(activityType.Contains("PostToFacebook") || activityType.Contains("PostToTwitter") ){
			UnlockNewsVan();
		}
	}
}
