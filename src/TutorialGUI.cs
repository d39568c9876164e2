/*
 * Shows the NGUI tutorial window for the current Tutorial.state: the main window for the menu,
 * garage and level select steps, and a separate end window with a background. Each shown window is
 * positioned, filled with localized text, and faded in from alpha 0 over 0.1 s. The title reads
 * "step / last", where the last step is the Ingame value.
 */
using UnityEngine;

//#NGUI Window for tutorial

public class TutorialGUI : MonoBehaviour {
    
    public static TutorialGUI SP;
	
	public UILabel tutTitle;	
	public UILabel tutText;	
	public UILabel tutACtion;
    public GameObject tutWindow;
	
	public GameObject endWindowBG;
	public GameObject endWindoww;
	public UILabel endtutTitle;	
	public UILabel endtutText;	
	public UILabel endtutACtion;
    
    void Awake(){
        SP = this;
    }
    
    /// <summary>
    /// Advances through Tutorial.NextTut, then calls Tutorial.EndTutorial. That records the
    /// tutorial as finished in PlayerPrefs and calls SetTutorial again for the current state.
    /// </summary>
    public void GoNextTut(){
		Tutorial.NextTut();
		Tutorial.EndTutorial();
    }
    
    public void SetTutorial(){
		
		// Horizontal shift from the aspect ratio relative to 1.6. At 16:9 (about 1.78) it is 145,
		// so the main menu window sits at -942. At 4:3 it is -218, so that window sits at -579.
		int posX = (int)(((float)Screen.width / (float)Screen.height-1.6f)*820.0f);

        switch(Tutorial.state){
            case TutorialState.None : 
                tutWindow.SetActive(false);
				endWindowBG.SetActive(false);
				endWindoww.gameObject.SetActive(false);
                break;
            case TutorialState.MainMenu :
				ChangeTutorialWindow(-797 - posX , 7516 , Language.Get("TUTORIAL_MAINMENU","Tutorial"), Language.Get("TUTORIAL_MAINMENU_ACTION","Tutorial"), tutWindow);
                break;
            case TutorialState.Garage :
                ChangeTutorialWindow(-803 - posX , 8101 , Language.Get("TUTORIAL_GARAGE","Tutorial"), Language.Get("TUTORIAL_GARAGE_ACTION","Tutorial"), tutWindow);
                break;
			case TutorialState.GarageBought :
                ChangeTutorialWindow(-803 - posX , 8101 , Language.Get("TUTORIAL_GARAGEBOUGHT","Tutorial"), Language.Get("TUTORIAL_GARAGEBOUGHT_ACTION","Tutorial"), tutWindow);
                break;
            case TutorialState.LevelSelect :
                ChangeTutorialWindow(-802 - posX , 8080 , Language.Get("TUTORIAL_LEVELSELECT","Tutorial"), Language.Get("TUTORIAL_LEVELSELECT_ACTION","Tutorial"), tutWindow);
                break;
			case TutorialState.Ingame :
				// Ingame hides only the main window; the end window is shown later through
				// InvokeEnd and EndScreen.
				tutWindow.SetActive(false);
                break;
        }
    }
	
	public void ChangeTutorialWindow(int posX, int posY, string text, string action, GameObject window){
		window.SetActive(true);
		window.GetComponent<UIPanel>().alpha = 0;
		// The z is always taken from tutWindow, even when the end window is being placed.
		window.transform.localPosition = new Vector3(posX, posY, tutWindow.transform.localPosition.z);		
		
		if(window != endWindoww){
			tutTitle.text = Language.Get("TUTORIAL_TITLE","Tutorial") + " " + (int)Tutorial.state + "/" + ((int)TutorialState.Ingame);
			tutText.text = text;		
			tutACtion.text = action;
		} else {
			endtutTitle.text = Language.Get("TUTORIAL_TITLE","Tutorial") + " " + (int)Tutorial.state + "/" + ((int)TutorialState.Ingame);
			endtutText.text = text;		
			endtutACtion.text = action;
		}
		
		
		
		TweenAlpha.Begin(window, 0.1f, 1);		
	}
	
	public void EndScreen(){
		ChangeTutorialWindow(0,7691,Language.Get("TUTORIAL_INGAME","Tutorial"),Language.Get("TUTORIAL_INGAME_ACTION","Tutorial"),endWindoww);
		endWindowBG.SetActive(true);
	}
	
	public void InvokeEnd(){
		// Invoke finds EndScreen by name and runs it 0.75 s later.
		Invoke("EndScreen",0.75f);
	}
	
	public void EndTutorial(){
		tutWindow.gameObject.SetActive(false);
		endWindowBG.gameObject.SetActive(false);
		endWindoww.gameObject.SetActive(false);
	}

}
