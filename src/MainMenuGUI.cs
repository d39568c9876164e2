/*
 * Drives the main menu's NGUI screens. At wake it picks the panel that the tutorial state and
 * platform call for. Once player data has loaded, it refreshes cash, car level, game progress and
 * a scrolling stats ticker every frame. Other scripts reach it through the static SP reference to
 * slide between the main and level-select panels, open and close popups, start scene-loading fades
 * and fill the achievement and leaderboard lists with instantiated rows. Start and Update both
 * hold off reading player data until PlayerManager reports it loaded. While the credits popup is
 * open, some key combinations change saved and player data directly.
 */
using UnityEngine;
using System;
using System.Collections;


public class MainMenuGUI : MonoBehaviour
{
	
	
	/// <summary>
	/// Set in Awake to the waking instance, so calls through it only work once this component has
	/// woken.
	/// </summary>
	public static MainMenuGUI SP;
	
	//Panels
	public UIPanel mainPanel, levelSelectPanel, optionsPanel, leaderboardsPanel, achievementsPanel, creditsPanel, playFader, garageFader;
	public UILabel playLoadingLabel, garageLoadingLabel;
  public UIPanel welcomePanel, languageSelector, serverSelector, freeCreditsPanel, friendJoinPanel;
  public UIInput welcomeNameInput;
	
	//Level fade transition
	public UIPanel levelFadeIn;
  public TweenAlpha levelFadeInAlpha, levelFadeOutAlpha;
	
  public GameObject playButton;
	public UILabel garageBadge;
  public UILabel cashText;
	
	public UISlider carProgressBar;
	/// <summary>
	/// carText shows the car name and level, and nextCarLevel shows the level the bar leads to or
	/// the max text.
	/// </summary>
	public UILabel carText, nextCarLevel;
	
	public UILabel playerLevel;
	public UISlider playerProgressBar;
	public UILabel nextPlayerLevel;
	
	public UISlider gameProgressBar;
	public UILabel gameProgressLabel;

  public UILabel playerStats1, playerStats2;
	
  public GameObject shopButton;
  public Transform freeCashButton;
  public GameObject getVanButton;
  public UIImageButton leaderBoardsButton;
  public UISprite leaderBoardsIcon;

  
	//LEVEL SELECT
  public GameObject shopButtonLevelSelect;
  public Transform cashIndicatorLevelSelect;
  public Transform mainmenuIndicatorLevelSelect;

  public Transform[] levelNames;
	//Current mission objectives 
	public UILabel cashText2;
	public UISlider levelProgressbar;
	public UILabel levelStats;
	
	
	//POPUPS
	//ACHIEVEMENTS POPUP
	public Transform achievementsAnchor;
	public GameObject achievementEntry;
	public UILabel achievementsTitle;
	public UIFont goldFont;
	
	//LEADERBOARDS POPUP
	public Transform leaderboardsWorldAnchor,leaderboardsFriendsAnchor, leaderboardsLocalAnchor;
	public UILabel leaderBoardsTitle;
	public UIPanel leaderboardPanelFix;
	public GameObject leaderboardsEntry;
	public UIDraggablePanel leaderboardsDraggable;
  public UIInput welcomeScreenInputName, friendNameInput;
  public UILabel friendFeedBackText;
  public GameObject friendFeedback;
  public GameObject quitButton;
  public GameObject[] tutObjects;
  public GameObject tutGarageButton, tutPlayButton;
  public GameObject logo;
  public GameObject addToSite;

  public Transform mobileBranding;
  public UISprite cd2_logo, cd2_christmas_logo;
  public GameObject christmasTransform;


  public GameObject friendButton;
  public UILabel boostStatusLabel;
	//UI
	private float textScrollingSpeed = 100;
	/// <summary>
	/// Lets the first scrolling frame push the ticker back by a random part of its width, so it
	/// starts at a random point in the text.
	/// </summary>
	private bool firstUpdate = true;
	/// <summary>
	/// Whole seconds of Time.time at the last stats rebuild; -1 means the text has not been built
	/// yet.
	/// </summary>
	private int lastStatUpdate = -1;
	
	/// <summary>
	/// Both the main and level-select panels are activated here, and every level name is hidden
	/// until SelectLevel brings one in.
	/// </summary>
	void Awake() {
		SP = this ;
		
		mainPanel.gameObject.SetActive(true);
		levelSelectPanel.gameObject.SetActive(true);
		
		foreach (Transform t in levelNames) {
			t.gameObject.SetActive(false);
		}
		
		//Tutorial
		if (!Tutorial.HasFinishedTutorial() && Tutorial.state != TutorialState.LevelSelect) {
			welcomePanel.gameObject.SetActive(true);
			mainPanel.gameObject.SetActive(false);
			
      // Pulses the garage button as the tutorial's next target while the tutObjects are hidden;
      // the level-select branch does the same for the play button.
      tutGarageButton.GetComponent<TweenScale>().enabled = true;
      foreach (GameObject go in tutObjects) {
        go.SetActive(false);
      }
		} else if (Tutorial.state == TutorialState.LevelSelect) {
			TransitionToLevelSelect();
      tutPlayButton.GetComponent<TweenScale>().enabled = true;
      foreach (GameObject go in tutObjects) {
        go.SetActive(false);
      }
      logo.SetActive(false);
      friendButton.SetActive(false);
		} else {
			mainPanel.gameObject.SetActive(true);
		}

    // The friend button is hidden whenever the platform settings forbid connecting, even if an
    // earlier branch left it shown.
    if (!PlatformQualitySettings.mayConnect) {
      friendButton.SetActive(false);
    }
    // Exactly one of the two logos is active, with the winter decoration following the winter one.
    if (GameUtils.buildSettings.winterEdition) {
      cd2_logo.gameObject.SetActive(false);
      cd2_christmas_logo.gameObject.SetActive(true);
      christmasTransform.SetActive(true);
    } else {
      cd2_logo.gameObject.SetActive(true);
      cd2_christmas_logo.gameObject.SetActive(false);
      christmasTransform.SetActive(false);
    }
    // On the web player, leaderboards are greyed out and disabled, the quit and shop buttons are
    // destroyed, and the cash indicator, free-cash and van buttons move to fixed local positions.
    // Other platforms only move the mobile branding.
    if (Application.isWebPlayer) {
      addToSite.SetActive(true);
      leaderBoardsButton.isEnabled = false;
      leaderBoardsButton.target.color = new Color(0.3f, 0.3f, 0.3f);
      leaderBoardsIcon.color = new Color(0.3f,0.3f,0.3f);
      
      Destroy(quitButton);
      Destroy(shopButton);
      Destroy(shopButtonLevelSelect);

      cashIndicatorLevelSelect.localPosition = new Vector3(-232.0693f, cashIndicatorLevelSelect.localPosition.y, cashIndicatorLevelSelect.localPosition.z);
      freeCashButton.localPosition = new Vector3(-170.73f, -452.9697f, -187.1067f);
      getVanButton.transform.localPosition = new Vector3(-130.8377f, -270.1916f, -187.1179f);

    } else {
      mobileBranding.localPosition = new Vector3(-496f, -846, 0);
    }

    // In this class the boost text is built only here, so it is not refreshed while the menu stays
    // open.
    SetBoostStatus();
	}

  /// <summary>
  /// Builds one line per active boost, splitting the hours left into days and hours, so 50 hours
  /// reads as 2 days and 2 hours. With no boost active, the label is set to empty.
  /// </summary>
  void SetBoostStatus() {
    string text = string.Empty;
    if (M2HIAP.XPBoostHoursLeft() > 0) {
      int boostH = M2HIAP.XPBoostHoursLeft();
      int boostD = boostH / 24;
      boostH = boostH % 24;
      text = text + Language.Get("XPBOOSTACTIVE", "MainMenu") + " " + boostD + " " + Language.Get("DAYS", "MainMenu") + " " + boostH + " " + Language.Get("HOURS", "MainMenu") + "\n";
    }
    if (M2HIAP.CashBoostHoursLeft() > 0) {
      int boostH = M2HIAP.CashBoostHoursLeft();
      int boostD = boostH / 24;
      boostH = boostH % 24;
      text = text + Language.Get("CASHBOOSTACTIVE", "MainMenu") + " " + boostD + " " + Language.Get("DAYS", "MainMenu") + " " + boostH + " " + Language.Get("HOURS", "MainMenu") + "\n" ;
    }
    boostStatusLabel.text = text;
  }
	
	void OnEnable() {
	}
	void OnDisable() {
	}
	
	IEnumerator Start() {
	
		
		// Polls once per frame until player info has loaded, because car and level data are read
		// below.
		while(!PlayerManager.SP.hasLoadedInfo) {
			yield return 0;
		}
		
		// The van offer button shows only when the car at index 29 cannot yet be purchased, the
		// player is level 2 or higher, and the game is not running in the web player.
		if (!PlayerManager.SP.cars[29].canBePurchased && PlayerManager.SP.GetPlayerLevel() >= 2 && !Application.isWebPlayer) {
			getVanButton.SetActive(true);
		} else {
			getVanButton.SetActive(false);
		}
		
		// Counts cars that are both just unlocked and still new. The badge's parent is shown with
		// that count, or hidden when the count is zero.
		int newCars = 0;
		foreach (CarInfo inf in PlayerManager.SP.cars) {
			if(inf.wasJustUnlocked && inf.isNew) {
				 newCars++;
			}
		}
		garageBadge.transform.parent.gameObject.SetActive(newCars > 0);
		if (newCars > 0) {
			garageBadge.text = newCars + "";
		}
		// After a one-second pause, connects to Photon only if not already connected and
		// connecting is allowed, then fills the welcome name field with the stored name.
		yield return new WaitForSeconds(1);
		
		if (!PhotonNetwork.connected && PlatformQualitySettings.mayConnect) {
			GameUtils.PUNConnect();
		}
		
		welcomeNameInput.text = PlayerManager.SP.playerName;
	}
	
	void Update(){

    // All display work waits for player info, but the cheat keys below run either way.
    if (PlayerManager.SP.hasLoadedInfo) {
			// N0 formats with group separators and no decimals, so 12345 shows as 12,345 under an
			// English culture.
			cashText.text = (PlayerManager.SP.cash).ToString("N0");
			cashText2.text = (PlayerManager.SP.cash).ToString("N0");
			
			if (MainMenu.SP.spawnedVehicle!=null) {
				// Car level runs from 0 to 1 in tenths, and the bar shows progress within the
				// current tenth. For example, level 0.37 gives 3.7 % 1 = 0.7 on the bar, shown
				// level 3 and next level 4.
				float level = GameUtils.GetCarLevel();
				float progressBarDiff = (level*10)%1;
				// At level 1, 10 % 1 would empty the bar, so it is forced full. Then floor(1 * 10)
				// is 10 and the next-level label shows the max text.
				if (level == 1) {
					progressBarDiff = 1.0f;
				}
				carProgressBar.sliderValue = progressBarDiff;
				string vehicleName = GameUtils.GetVehicleName(PlayerManager.SP.selectedCar);
				
				carText.text = vehicleName+" - "+Language.Get("MAINMENU_LEVEL", "MainMenu")+" "+(int)(GameUtils.GetCarLevel()*10);
				
				if (Mathf.FloorToInt(progressBarDiff*10f) != 10 ) {
					nextCarLevel.text = ((int)(GameUtils.GetCarLevel()*10)+1)+"";
				} else {
					nextCarLevel.text = Language.Get("MAINMENU_MAX", "MainMenu");
				}
			}
			
			gameProgressBar.sliderValue = PlayerManager.SP.GetGameProgress();
			gameProgressLabel.text = ((PlayerManager.SP.GetGameProgress()*100).ToString("N0"))+"%";
			
			// Rebuilds the ticker text at most about every five seconds. Because the time is
			// truncated, a rebuild at 12.7 s allows the next one only after Time.time passes 17.
			if (lastStatUpdate == -1 || lastStatUpdate < Time.time - 5 ) {
				lastStatUpdate = (int)Time.time;
				
				int nrTotalAchievements = Achievements.SP.GetTotalAvailableAchievements();
				string stats = 
					Language.Get("STAT_CARS", "MainMenu")+": "+ PlayerManager.SP.GetNumUnlockedCars()+"/"+PlayerManager.SP.GetNumAvailableCars()+"     "+
					Language.Get("STAT_ACHIEVEMENTS", "MainMenu")+": "+Achievements.SP.GetUnlockedAchievments()+"/"+nrTotalAchievements+"     "+
					Language.Get("STAT_LEVEL", "MainMenu")+": "+PlayerManager.SP.GetPlayerLevel()+"     "+
					Language.Get("STAT_MAXEDCARS", "MainMenu")+": "+PlayerManager.SP.GetNumMaxedCars()+"/"+PlayerManager.SP.GetNumAvailableCars().ToString("N0")+"     "+
					Language.Get("STAT_GAPSFOUND", "MainMenu")+": "+LevelManager.SP.GetNumGapsHit()+"/"+LevelManager.SP.GetTotalNumGaps().ToString("N0")+"     "+
					Language.Get("STAT_TOTALCASH", "MainMenu")+": "+ PlayerManager.SP.GetTotalCashEarned().ToString("N0")+"     "+
					Language.Get("STAT_TOTALWINS", "MainMenu")+": "+PlayerManager.SP.GetLifetimeWins().ToString("N0")+"     "+
					Language.Get("STAT_TIMEPLAYED", "MainMenu")+": "+ PlayerManager.SP.GetPlayTime()+"     "+
          Language.Get("STAT_TOTALSCORE", "MainMenu")+": "+ PlayerManager.SP.GetTotalScore().ToString("N0")+"     "+
          Language.Get("STAT_TOTALKM", "MainMenu")+": "+ PlayerManager.SP.GetTotalDistance().ToString("N0")+"     "+
          Language.Get("STAT_HORNS", "MainMenu")+": "+ PlayerManager.SP.GetTotalHorns().ToString("N0")+"     "+
          Language.Get("STAT_CRASHES", "MainMenu") + ": " + PlayerManager.SP.GetTotalCrashes().ToString("N0") + "     " +
          Language.Get("STAT_TOTALMATCHES", "MainMenu") + ": " + PlayerManager.SP.GetTotalMatches().ToString("N0") + "     " +
					Language.Get("STAT_TOTALDRIFT", "MainMenu") + ": " + PlayerManager.SP.GetTotalDriftDistance().ToString("N0") + "     ";

				// Only labels currently visible receive the new text; a hidden one keeps its old
				// string.
				if (playerStats1.isVisible) {
					playerStats1.text = stats;
				}
				if (playerStats2.isVisible) {
					playerStats2.text = stats;
				}
			}
			
			
			
			// Printed width of the ticker text in local units. Both labels carry the same text, so
			// this one width spaces the two copies.
			float textWidth1 = playerStats1.font.CalculatePrintedSize(playerStats1.text, true, UIFont.SymbolStyle.Uncolored).x*playerStats1.transform.localScale.x;
			
			playerStats1.transform.localPosition -= new Vector3(Time.deltaTime*textScrollingSpeed,0,0);
			if (firstUpdate) {
				firstUpdate = false;
				playerStats1.transform.localPosition -= new Vector3(UnityEngine.Random.Range(0, textWidth1),0,0);
			}
			
			// The second copy trails the first by exactly one text width, so together they read as
			// one continuous strip.
			playerStats2.transform.localPosition = playerStats1.transform.localPosition + new Vector3(textWidth1,0,0);
			
			// Once the second copy's x drops below 10, both jump right by one width. The visible
			// strip looks the same, which makes the scroll loop endlessly.
			if (playerStats2.transform.localPosition.x < 10) {
				playerStats1.transform.localPosition += new Vector3(textWidth1,0,0);
				playerStats2.transform.localPosition += new Vector3(textWidth1,0,0);
			}
		}


    // Debug key combinations, read only while the credits popup is open.
    if (MainMenu.SP.popUpState == PopUpState.Credits) {
      // Holding Q and pressing R clears all PlayerPrefs; unlike the combinations below, this one
      // is not limited to the editor.
      if (Input.GetKey(KeyCode.Q) && Input.GetKeyDown(KeyCode.R)) {
        PlayerPrefs.DeleteAll();
        Debug.Log("CHEAT Reset playerPrefs");       
}

      // Editor only, with Q held: C gives cash, L adds to each upgrade counter of the current car,
      // K adds wins, score and gaps to the selected level, and A gives cash and unlocks and
      // upgrades every car.
      if (Application.isEditor && Input.GetKey(KeyCode.Q)) {

        if (Input.GetKeyDown(KeyCode.C)) {
          PlayerManager.SP.GiveCash(100000);
          Debug.Log("CHEAT cash");
        }
				
        if (Input.GetKeyDown(KeyCode.L)) {
          CarInfo car = PlayerManager.SP.GetCarInfo();
          car.accelCounter += 5000;
          car.handlingCounter += 5000;
          car.boostCounter += 5000;
          car.topSpeedCounter += 5000;
          Debug.Log("CHEAT carlevel");
        }

        if (Input.GetKeyDown(KeyCode.K)) {
          Debug.Log("CHEAT complete level");
          LevelManager.SP.eventsWon[PlayerManager.SP.selectedLevel] +=50;
          LevelManager.SP.totalScore[PlayerManager.SP.selectedLevel] += 500000;
          LevelManager.SP.gapsHitPerLevel[PlayerManager.SP.selectedLevel]+= 10;
        }
        if (Input.GetKeyDown(KeyCode.A)) {
          PlayerManager.SP.GiveCash(10000);
          foreach (CarInfo inf in PlayerManager.SP.cars) {
            inf.unlocked = true;
            inf.canBePurchased = true;
            inf.accelCounter += 5000;
            inf.handlingCounter += 5000;
            inf.boostCounter += 5000;
            inf.topSpeedCounter += 5000;
          }
          Debug.Log("CHEAT UNLOCK ALL");
        }
      }
    }
	}
	

	
	
	public void TransitionToLevelSelect(){
		// Places the level-select panel 1.1 screen widths to the right, then over 0.5 s slides the
		// main panel off to the left and level select to the centre, and fades the tickers by
		// playing their alpha tweens forward.
		levelSelectPanel.transform.localPosition = new Vector3(GUIUtils.GetGUIWidth() * 1.1f, 0, 0);
		
		TweenPosition.Begin(mainPanel.gameObject, 0.5f, new Vector3(-GUIUtils.GetGUIWidth() * 1.1f, 0, 0)).method = UITweener.Method.EaseInOut;
		TweenPosition.Begin(levelSelectPanel.gameObject, 0.5f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseInOut;
		
		playerStats1.GetComponent<TweenAlpha>().Play(true);
		playerStats2.GetComponent<TweenAlpha>().Play(true);

	}
	
	/// <summary>
	/// Reverses TransitionToLevelSelect by sliding both panels back and playing the ticker alpha
	/// tweens backward. Level select ends at the same off-screen spot it started from.
	/// </summary>
	public void TransitionBackToMain(){
		TweenPosition.Begin(mainPanel.gameObject, 0.5f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseInOut;
		TweenPosition.Begin(levelSelectPanel.gameObject, 0.5f, new Vector3(GUIUtils.GetGUIWidth() * 1.1f, 0, 0)).method = UITweener.Method.EaseInOut;
  

    playerStats1.GetComponent<TweenAlpha>().Play(false);
    playerStats2.GetComponent<TweenAlpha>().Play(false);

  }

	//Popups
	public void OpenLeaderboardsPopUp(){
		// These popups only toggle their panel's active state; their rows are added through
		// SetAchievement and SetLeaderboards.
		leaderboardsPanel.gameObject.SetActive(true);
	}
	public void OpenAchievementsPopUp(){
		achievementsPanel.gameObject.SetActive(true);
	}
	
	public void OpenCreditsPopUp(){
		creditsPanel.gameObject.SetActive(true);
	}
	
	public void CloseLeaderboardsPopUp(){
		leaderboardsPanel.gameObject.SetActive(false);
	}
	public void CloseAchievementsPopUp(){
		achievementsPanel.gameObject.SetActive(false);
	}
	
	public void CloseCreditsPopUp(){
		creditsPanel.gameObject.SetActive(false);
	}

  public void OpenFreeCredits() {
    freeCreditsPanel.gameObject.SetActive(true);
  }
  public void CloseFreeCredits() {
    freeCreditsPanel.gameObject.SetActive(false);
  }
	
	#region Level loading
	public void PlayFade(){
    // Does nothing if the selected level cannot be played. Otherwise it shows the fader and, on
    // the web player, a streaming percentage for that level's scene.
    if(LevelManager.SP.CanPlayLevel(PlayerManager.SP.selectedLevel)) {
      playFader.gameObject.SetActive(true);
      // The scene index assumes that the playable levels' scenes follow the garage, the very next
      // scene after this menu, in selectedLevel order, as MainMenu.PlayLevel loads them.
      StartCoroutine(SetLevelProgress(playLoadingLabel, Application.loadedLevel + 2 + PlayerManager.SP.selectedLevel));
    }
	}
	
	public void GarageFade(){
		garageFader.gameObject.SetActive(true);
		// The garage is taken to be the scene right after this one.
		StartCoroutine(SetLevelProgress(garageLoadingLabel, Application.loadedLevel + 1));
	}
	
	/// <summary>
	/// Progress is shown only on the web player, where the label's starting text is kept and the
	/// streamed percent appended each frame, so 0.42 shows as 42%. The loop never ends by itself
	/// and stops only with the coroutine or its object. On other platforms the coroutine finishes
	/// at once.
	/// </summary>
	IEnumerator SetLevelProgress(UILabel lab, int sceneNR){
		if(Application.isWebPlayer) {
			string orgText = lab.text;
			while(true){
				lab.text = orgText+" "+((int)(Application.GetStreamProgressForLevel(sceneNR)*100))+"%";
				yield return 0;
			}
		}
	}
	
	public void NextLevel(){
		levelFadeIn.gameObject.SetActive(true);
		// Resets both fade tweens to their start before enabling them, so they replay from the
		// beginning on every call.
		levelFadeOutAlpha.Reset();
		levelFadeInAlpha.Reset();
		
		levelFadeInAlpha.enabled = true;
		levelFadeOutAlpha.enabled = true;
		
	}
	public void NextLevelFadeOut(){
		Debug.Log(" NextLevelFadeOut");
	}
	#endregion
	
	#region WelcomeScreen
	public void CloseWelcome(){
    // Names shorter than two characters are ignored and the stored name kept. The tutorial then
    // starts and the welcome panel gives way to the main panel.
    if (welcomeScreenInputName.text.Length >= 2) {
      PlayerManager.SP.playerName = welcomeScreenInputName.text;
    }
    Tutorial.StartTut();
    mainPanel.gameObject.SetActive(true);
    welcomePanel.gameObject.SetActive(false);
	}
	#endregion

  #region Friend Join
  public void OpenFriendJoin() {
    // Hides any feedback left from an earlier failed search before showing the panel.
    friendFeedback.SetActive(false);
    friendJoinPanel.gameObject.SetActive(true);
  }
  public void CloseFriendJoin() {
    friendJoinPanel.gameObject.SetActive(false);
  }
  public void SetFriendNotFound(string name) {
    friendFeedback.SetActive(true);
    // Shows the searched name followed by the localized not-found text.
    friendFeedBackText.text = name + " " + Language.Get("MAINMENU_FRIENDNOTFOUND", "MainMenu");
  }
  #endregion


	#region PlayButton
	public void ShowPlayButton(){
		// Slides the play button to its local origin over 0.5 s.
		TweenPosition.Begin(playButton, 0.5f, new Vector3(0,0,0)).method = UITweener.Method.EaseInOut;
	}
	#endregion
	
	
	
	/// <summary>
	/// Bring in the selected level object. Hide the others
	/// </summary>
	/// <param name='levelToSelect'>
	/// Level to select. Goes from left to right 0,1,2,3
	/// </param>
	/// <param name='goLeft'>
	/// Go left. Else go right
	/// </param>
	public void SelectLevel(int levelToSelect, bool goLeft){
		// With goLeft, the old name slides out to -0.75 widths and the new one enters from +1
		// width; otherwise both directions are mirrored.
		float targetXPos = goLeft ? 1 : -1;
		
		//hide old objects
		foreach (Transform t in levelNames) {
			if (t.gameObject.activeSelf) {
				TweenPosition tween = TweenPosition.Begin(t.gameObject, 0.5f, new Vector3(targetXPos*-(GUIUtils.GetGUIWidth() * 0.75f), t.transform.localPosition.y, t.transform.localPosition.z));
				tween.method = UITweener.Method.EaseIn;
				// Each visible name deactivates itself when its slide-out finishes, so only the
				// new one stays active.
				tween.onFinished = delegate(UITweener tweenInfo) {
					tweenInfo.gameObject.SetActive(false);
				};
			}
		}
		//bring in new
		GameObject newObj = levelNames[levelToSelect].gameObject ;
		// levelToSelect must be a valid index into levelNames.
		newObj.SetActive(true);
		newObj.transform.localPosition = new Vector3(targetXPos*GUIUtils.GetGUIWidth(), newObj.transform.localPosition.y, newObj.transform.localPosition.z);
		TweenPosition tween2 = TweenPosition.Begin(newObj, 0.5f, new Vector3(0, newObj.transform.localPosition.y, newObj.transform.localPosition.z));
		tween2.method = UITweener.Method.EaseOut;
		// Begin reuses the object's TweenPosition, so without this reset a hide callback from an
		// earlier slide-out would deactivate the name as it arrives.
		tween2.onFinished = null;
		
		
		// Passes the same index on so the level details match the name shown.
		LevelSelectGUI.SP.ShowLevel(levelToSelect);
	}
	
	
	
	/// <summary>
	/// The integer part of level is the player level and the fraction is progress, so 12.4 shows
	/// level 12, a 0.4 bar and next level 13. Exactly 30 shows the max text instead of a next
	/// level.
	/// </summary>
	public void SetPlayerLevel(float level) {
		playerLevel.text = Language.Get("MAINMENU_YOURLEVEL", "MainMenu")+": "+ (int)level;
		playerProgressBar.sliderValue = level % 1;
		if (level != 30) {
			nextPlayerLevel.text = ((int)level + 1)+"";
		} else {
			nextPlayerLevel.text = Language.Get("MAINMENU_MAX", "MainMenu");
		}
	}
	
	
	#region Achievements
	/// <summary>
	/// Each call adds a new row under the anchor, so repeated calls stack duplicates. Rows are
	/// spaced by number: row 0 sits at y 107.46 and row 1 at -54.92.
	/// </summary>
	public void SetAchievement(string title, string earned, string preearned, bool status, int number) {
		GameObject entry = (GameObject)UnityEngine.Object.Instantiate(achievementEntry);
		entry.transform.parent = achievementsAnchor;
		// Scale is reset after parenting so the row keeps its prefab size under the anchor.
		entry.transform.localScale = new Vector3(1,1,1);
		
		entry.transform.localPosition = new Vector3(362.9366f, 107.4579f+ -162.38f*number,49.46864f);
		
		UILabel titleLabel = entry.transform.Find("title").GetComponent<UILabel>();
		titleLabel.text = title;
		
		UILabel descLabel = entry.transform.Find("desc").GetComponent<UILabel>();
		// Earned rows get white text and swap the silver cup for the gold one. Unearned rows keep
		// the prefab's colours and cup and show the pre-earned text.
		if (status == true) {
			descLabel.text = earned;
			descLabel.color = new Color(1,1,1,1);
			titleLabel.color = new Color(1,1,1,1);
			
			entry.transform.Find("SilverCup").gameObject.SetActive(false);
			entry.transform.Find("GoldCup").gameObject.SetActive(true);
		} else {
			descLabel.text = preearned;
		}
	}
	
	public void SetAchievementTitle(int unlocked, int total) {
		achievementsTitle.text = Language.Get("MAINMENU_ACHIEVEMENTS", "MainMenu")+" "+unlocked+"/"+total;
	}
	#endregion
	
	#region LeaderboardsPopup
	/// <summary>
	/// Adds one row to the anchor chosen by leaderboardType; any value other than World or Friends
	/// goes to the local list. Rows drop 0.9625687 units per number, so row 3 sits at about y
	/// -2.888.
	/// </summary>
	public void SetLeaderboards(string playerName, int number, string score, string leaderboardType) {
		
		GameObject entry = (GameObject)UnityEngine.Object.Instantiate(leaderboardsEntry);
		
		if (leaderboardType == "World") {
			entry.transform.parent = leaderboardsWorldAnchor;
		}
		else
		if (leaderboardType == "Friends") {
			entry.transform.parent = leaderboardsFriendsAnchor;
		}
		else {
			entry.transform.parent = leaderboardsLocalAnchor;
		}
		
		
		entry.transform.localScale = new Vector3(1,1,1);
		
		entry.transform.localPosition = new Vector3(0,0+ -0.9625687f*number,0);
		
		UILabel nameLabel = entry.GetComponent<LeaderboardsGUIItem>().nameLabel;
		nameLabel.text = playerName;
		
		UILabel scoreLabel = entry.GetComponent<LeaderboardsGUIItem>().scoreLabel;
		scoreLabel.text = score;


	 }
	
	/// <summary>
	/// Type of leaderboards
	/// </summary>
	/// <param name='type'>
	/// "World", "Friends", anything else is Local.
	/// </param>
	public void SwitchLeaderboards(string type) {
		// Exactly one anchor stays active, and the title matches it.
		if (type == "World") {
      leaderBoardsTitle.text = Language.Get("MAINMENU_LEADERBOARDS_WORLD", "MainMenu");
      leaderboardsWorldAnchor.gameObject.SetActive(true);
			leaderboardsFriendsAnchor.gameObject.SetActive(false);
    	leaderboardsLocalAnchor.gameObject.SetActive(false);
		} else
		if (type == "Friends") {
			leaderBoardsTitle.text = Language.Get("MAINMENU_LEADERBOARDS_FRIENDS", "MainMenu");
			leaderboardsWorldAnchor.gameObject.SetActive(false);
			leaderboardsFriendsAnchor.gameObject.SetActive(true);
    	leaderboardsLocalAnchor.gameObject.SetActive(false);
		} else {
      leaderBoardsTitle.text = Language.Get("MAINMENU_LEADERBOARDS_LOCAL", "MainMenu");
			leaderboardsWorldAnchor.gameObject.SetActive(false);
			leaderboardsFriendsAnchor.gameObject.SetActive(false);
    	leaderboardsLocalAnchor.gameObject.SetActive(true);
		}
	}
	#endregion
	
}
