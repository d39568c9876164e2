using UnityEngine;

public class Tutorial : MonoBehaviour {
	
	public static TutorialState state = TutorialState.None;
	
	public static void StartTut(){
        state = TutorialState.MainMenu;
		TutorialGUI.SP.SetTutorial();
    }
    
    public static bool HasFinishedTutorial(){
        return PlayerPrefs.GetInt("finishedTutorial",0) == 1;
    }
	
	public static bool DoingTutorial(){
		return state != TutorialState.None;
	}
	
	public static void EndTutorial(){
        MINEVELAnalyticsLayer.TrackEvent("game.tutorial.finished");

        PlayerPrefs.SetInt("finishedTutorial",1);
        TutorialGUI.SP.SetTutorial();
#if UNITY_WEBPLAYER
		if(!PlatformQualitySettings.mayConnect){
			if(GameUtils.IsMobile()){
				GUIUtils.SP.ShowPopup(Language.Get("POPUP_LOWENDDEVICE_TITLE","MainMenu") ,Language.Get("POPUP_LOWENDDEVICE","MainMenu"),Language.Get("POPUP_UNDERSTOOD","MainMenu"));
			}
			else{
				GUIUtils.SP.ShowPopup( Language.Get("POPUP_MULTIPLAYERDISABLED","MainMenu") ,Language.Get("POPUP_LOWENDDEVICE","MainMenu"),Language.Get("POPUP_UNDERSTOOD","MainMenu"));
			}
		}
#endif
	}
	
	public static void NextTut(){
        MINEVELAnalyticsLayer.TrackEvent("game.tutorial.next");

        if(!HasFinishedTutorial()){
			if(state == TutorialState.Ingame){
				EndTutorial();
				state = TutorialState.None;
			}else{
            	state = state + 1;
            	TutorialGUI.SP.SetTutorial();
			}
        }
	}
}
