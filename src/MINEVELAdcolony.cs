/*
 * Wraps AdColony rewarded videos. Awake registers the finish and reward callbacks, HaveVideo and
 * StartVideo check for and play a video in zoneID, and a successful reward grants its amount as
 * cash and saves it.
 */
using UnityEngine;

public class MINEVELAdcolony : MonoBehaviour {
	public static MINEVELAdcolony SP;
	string zoneID = string.Empty;
	
	
	public void Awake () {
		SP = this;
		AdColony.OnVideoFinished =  new AdColony.VideoFinishedDelegate(OnVideoFinished);
		AdColony.OnV4VCResult = new AdColony.V4VCResultDelegate(OnV4VCResult);
	}
	
	public bool HaveVideo()
	{
		return AdColony.IsV4VCAvailable(zoneID);
	}
	public void StartVideo()
	{
		// Plays with no pre-video offer popup but with AdColony's post-video popup.
		PlayV4VCAd(zoneID, false, true);
	}
	
	public int GetRewardAmount( )
	{
		Debug.Log(AdColony.GetV4VCAmount()+" and REWAAAA "+AdColony.GetV4VCAmount(zoneID ));
		return AdColony.GetV4VCAmount(zoneID);
	}
	
	
	
	//AD COLONY 
	void PlayV4VCAd(string zoneID, bool prePopup, bool postPopup)
    {
        if (AdColony.IsV4VCAvailable(zoneID))
        {
            Debug.Log("Play AdColony V4VC Ad");

            if (prePopup)
            {
                AdColony.OfferV4VC(postPopup, zoneID);
            }
            else
            {
                AdColony.ShowV4VC(postPopup, zoneID);
            }
        }
        else
        {
            Debug.Log("V4VC Ad Not Available");
        }
    }
	void OnVideoFinished() {
		Debug.Log ("On Video Finished");	
	}
    void OnV4VCResult(bool success, string name, int amount)
    {

        if (success)
        {
            Debug.Log("V4VC SUCCESS: name = " + name + ", amount = " + amount);
           
		// The amount comes from the reward callback, not from GetRewardAmount.
		PlayerManager.SP.GiveCash(amount);
		PlayerManager.SP.SaveInfo();
			
			
	        }
        else
        {
            Debug.LogWarning("V4VC FAILED!");
        }
    }
}
