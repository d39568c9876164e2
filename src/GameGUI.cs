/*
 * Drives the in-race HUD and pause menu: the nitro bar, the stunt multiplier, stunt score labels,
 * cash, player and car level displays, the level-completion summary, fade panels and the
 * shady-dealer popup. Awake stores the instance in the static SP and sets up the layout for the
 * platform, shop availability and loaded scene. Start and Update wait for
 * PlayerManager.SP.hasLoadedInfo before reading player data. Other code pushes values in through
 * SetBoostBar, SetMultiplier, UpdateStuntText and AddCashFeedback. The static showingMenu flag is
 * raised by OpenMenu and SetShadyDealerPopup and cleared when those panels close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameGUI : MonoBehaviour {
	public static GameGUI SP = null;

	public UISprite[] multiplierTexts;
	public UISprite multiplierX;
	public UISprite multiplierBackground;
	public UIFilledSprite multiplierBar;

	/// <summary>
	/// Nitro amount from the previous SetBoostBar call, used to tell whether nitro is draining or
	/// refilling.
	/// </summary>
	float prevNitro = 0;
	public UIFilledSprite nitroBar;
	public UISprite nitroFire;

	public UILabel stuntText;
	public UILabel stuntTextSmall;
	public UILabel stuntComboScore;
	public UILabel stuntSequenceScore;
	public UILabel carProgressText;
	public UILabel playerLevelText;
	public UISlider carProgressBar;
	public UISlider playerLevelProgressBar;
	public UILabel cashText;
	public GameObject playerNamesContainer;
	public UIPanel FadePanel;
	public UISprite FadePlane;
	public UILabel IntroText;
	public UIPanel ingamePanel;
	public UIPanel menu;
	public UIPanel menuBG;
	public UIPanel options;
	public UIPanel fadeOut;
	public UIPanel fadeOutGarage;
	public UILabel menuPingText;
	public UIPanel mobileButtons;

	public Transform multiplierObject;
	public Transform nitroObject;
	public UICheckbox sfxCheckbox;
	public UICheckbox musicCheckbox;
	public UIInput playerNameInput;
	public Transform cashAddedContainer;
	public Transform cashAddedPrefab;
	public Transform cashIndicator;
    public GameObject cashButton;

	public UIPanel shadyDealerPanel;
	public UISprite shadyCarSprite;

	public UILabel completionScore;
	public UILabel completionRingsFound;
	public UILabel completionEvents;
	public UILabel completeThis;
	public GameObject levelProgress;

	public UIImageButton nextLevelButton;
	public UIImageButton garageButton;
	public UILabel garageNewCarsText;
	/// <summary>
	/// Highest count of newly unlocked cars passed to ShowGarageButton; NonSerialized keeps it out
	/// of the inspector and scene data.
	/// </summary>
	[NonSerialized]
	public int garageNewCarsToUnlock = 0;

    public static bool showingMenu;

	/// <summary>
	/// -1 marks "not read yet", so Update treats the first reading as a baseline and announces no
	/// level-up for it.
	/// </summary>
	private int prevPlayerLevel = -1;
	private int prevCarLevel = -1;

    void Awake() {
		SP = this;
		showingMenu = false;

		if (GameUtils.IsMobile()) {
		} else {
			DisableMobileButtons();
		}

        // The fade plane starts fully opaque, so the scene begins covered until a fade such as
        // FadeToGame reveals it.
        FadePlane.alpha = 1;

        // Both end-of-level buttons start hidden; ShowGarageButton and ShowNextLevelButton reveal
        // them later.
        garageButton.gameObject.SetActive(false);
        nextLevelButton.gameObject.SetActive(false);

		if (Screen.fullScreen) {
			Screen.showCursor = false;
		}

		// Without a shop the cash button is destroyed and the cash indicator is moved and given a
		// different background sprite and size to fill its place.
		if(!GameUtils.HasShop()) {
			Destroy(cashButton);
			cashIndicator.localPosition = new Vector3(-78.45438f, cashIndicator.localPosition.y, cashIndicator.localPosition.z);
			cashIndicator.Find("Sprite (cashBackground)").GetComponent<UISprite>().spriteName = "cash_background";
			cashIndicator.Find("Sprite (cashBackground)").transform.localScale = new Vector3(507, 130, 1);
		}

		// Picks the shady dealer's car sprite from the loaded scene index: 4 gives jeep, 5 pimp, 6
		// snowplow and any other index tank.
		if (Application.loadedLevel == 4) {
			shadyCarSprite.spriteName = "jeep";
		} else if (Application.loadedLevel == 5) {
			shadyCarSprite.spriteName = "pimp";
		} else if (Application.loadedLevel == 6) {
			shadyCarSprite.spriteName = "snowplow";
		} else {
			shadyCarSprite.spriteName = "tank";
		}
	}

	private void SetLevelProgress() {
		// World index is the scene index minus 3, so scene 4 reads the LevelManager arrays at
		// index 1.
		int worldIndex = Application.loadedLevel - 3;
		float p = LevelManager.SP.GetLevelProgress(worldIndex);

		// The three goal rows are filled in only while the world is below full progress; otherwise
		// the whole progress block is hidden.
		if (p < 1f) {
			int target, achieved;
			target = LevelManager.SP.totalGapsPerLevel[worldIndex];
			achieved = LevelManager.SP.gapsHitPerLevel[worldIndex];
			completionRingsFound.text = achieved + "/" + target;
			float fulfilled = ((float)achieved) / target;
			// Colours a row from yellow toward green as it passes halfway. At 0.75 done, r =
			// (int)(255 * 0.25 * 2) = 127 and g = 255; at 1.0, r = 0. At or below 0.5 the label
			// keeps its existing colour.
			int r = fulfilled <= 0.5f ? 255 : (int)(255.0f * (1.0f - fulfilled) * 2.0f);
			int g = fulfilled <= 0.5f ? (int)(fulfilled * 2.0f * 255.0f) : 255;
			if (fulfilled > 0.5f) {
				completionRingsFound.color = new Color(r / 255f, g / 255f, 0, 1);
			}

			target = LevelManager.SP.GetLevelTargetEventsWon(worldIndex);
			achieved = LevelManager.SP.eventsWon[worldIndex];
			completionEvents.text = achieved + "/" + target;
			fulfilled = ((float)achieved) / target;
			r = fulfilled <= 0.5f ? 255 : (int)(255.0f * (1.0f - fulfilled) * 2.0f);
			g = fulfilled <= 0.5f ? (int)(fulfilled * 2.0f * 255.0f) : 255;
			if (fulfilled > 0.5f) {
				completionEvents.color = new Color(r / 255f, g / 255f, 0, 1);
			}

			target = LevelManager.SP.GetLevelTargetScore(worldIndex);
			achieved = LevelManager.SP.totalScore[worldIndex];
			completionScore.text = achieved.ToString("N0") + "/" + target.ToString("N0");
			fulfilled = ((float)achieved) / target;
			r = fulfilled <= 0.5f ? 255 : (int)(255.0f * (1.0f - fulfilled) * 2.0f);
			g = fulfilled <= 0.5f ? (int)(fulfilled * 2.0f * 255.0f) : 255;
			if (fulfilled > 0.5f) {
				completionScore.color = new Color(r / 255f, g / 255f, 0, 1);
			}

			// The "complete this" prompt appears only when a further world exists after this one.
			if (worldIndex + 1 < LevelManager.numLevels) {
				completeThis.text = Language.Get("LEVEL_COMPLETETHIS", "MainMenu");
			} else {
				completeThis.text = string.Empty;
			}
		} else {
			levelProgress.SetActive(false);
		}
	}

	/// <summary>
	/// Runs as a coroutine, yielding one frame at a time until player data has loaded, then counts
	/// cars that are both just unlocked and new and shows the garage button with that count.
	/// </summary>
	IEnumerator Start() {
        while(!PlayerManager.SP.hasLoadedInfo)
            yield return 0;
        int newCars = 0;
        foreach(CarInfo inf in PlayerManager.SP.cars)
            if (inf.wasJustUnlocked && inf.isNew)
                newCars++;
        if (newCars > 0)
            SP.ShowGarageButton(newCars);
    }

	void Update () {
        if (PlayerManager.SP.hasLoadedInfo) {
            int pLevel = PlayerManager.SP.GetPlayerLevel();
            // Announces a level-up only when the level rises after the baseline. The sound's pitch
            // grows by 0.005 per level, so level 20 plays at 1.1.
            if (pLevel > prevPlayerLevel && prevPlayerLevel != -1) {
                EventGUI.SP.ShowFeedback(Language.Get("LEVEL_UP", "Game") + " " + pLevel, new Color(1.0f, 0.9f, 0), 5);
                AudioManager.SP.PlaySound("lvl-up", Camera.main.transform, false, 1f, true, 1f + ((float)pLevel) * 0.005f);
                // The new level is published as the "plevel" custom player property only when
                // inside a Photon room and connected.
                if (PhotonNetwork.room != null) {
                    ExitGames.Client.Photon.Hashtable hashTable = new ExitGames.Client.Photon.Hashtable();
                    hashTable["plevel"] = PlayerManager.SP.GetPlayerLevel();
                    if (PhotonNetwork.connected) {
                        PhotonNetwork.SetPlayerCustomProperties(hashTable);
                    }
                }
                PlayerManager.SP.CheckIfWeUnlockedNewCars();
                PlayerManager.SP.CheckIfWeCanBuyNewCars();
            }
            prevPlayerLevel = pLevel;

            // Car level is a 0–1 value shown as a whole number from 0 to 10 by truncation, so 0.37
            // displays as 3.
            int cLevel = (int)(GameUtils.GetCarLevel() * 10);
            if (cLevel > prevCarLevel && prevCarLevel != -1) {
                EventGUI.SP.ShowFeedback(Language.Get("LEVEL_UP_CAR", "Game") + " " + cLevel, new Color(1.0f, 0.9f, 0), 5);
                // Reaching exactly 1 shows the maxed message and its own sound instead of the
                // usual level-up sound.
                if (GameUtils.GetCarLevel() == 1f) {
                    EventGUI.SP.ShowFeedback(Language.Get("CAR_MAXED", "Game"), Color.white, 5);
                    AudioManager.SP.PlaySound("lvl-max");
                } else {
                    AudioManager.SP.PlaySound("lvl-up", Camera.main.transform, false, 1f, true, 1f + ((float)cLevel) * 0.005f);
                }
            }
            prevCarLevel = cLevel;

            cashText.text = PlayerManager.SP.cash.ToString("N0");
            playerLevelText.text = Language.Get("PLAYER_LEVEL", "Game") + ": " + PlayerManager.SP.GetPlayerLevel();
            carProgressText.text = Language.Get("CAR_PROGRESS", "Game") + ": " + cLevel;

            if (GameManager.SP.GetPlayer()) {
                // The bar shows progress within the current tenth: 0.37 gives about 0.7. At level
                // 10 the fraction is 0, so it is forced to 1 to show a full bar.
                float fLevel = (GameUtils.GetCarLevel() * 10) % 1.0f;
                if (cLevel == 10)
                    fLevel = 1;
                carProgressBar.sliderValue = fLevel;
            }
            // The fractional part of the player level fills the player progress bar.
            playerLevelProgressBar.sliderValue = PlayerManager.SP.GetPlayerLevelFloat() - PlayerManager.SP.GetPlayerLevel();
		}
	}

	public void DisableMobileButtons() {
		mobileButtons.gameObject.SetActive(false);
		multiplierObject.transform.localPosition = new Vector3(multiplierObject.transform.localPosition.x, 175.3572f, multiplierObject.transform.localPosition.x);
		nitroObject.transform.localPosition = new Vector3(-85, 54, nitroObject.transform.localPosition.x);
	}

	public void SetIntroText(string text_key) {
		IntroText.text = Language.Get(text_key, "Game");
	}

	/// <summary>
	/// Waits 2 seconds, then eases the fade panel to transparent over 2 seconds. The panel is
	/// deactivated at 2.1 seconds so the tween can finish first. During the tutorial, TutorialGUI's
	/// InvokeEnd is called.
	/// </summary>
	public IEnumerator FadeToGame() {
		yield return new WaitForSeconds(2.0f);
		TweenAlpha t = TweenAlpha.Begin(FadePanel.gameObject, 2f, 0.0f);
		t.method = UITweener.Method.EaseInOut;
		GUIUtils.SP.Deactivate(FadePanel.gameObject, 2.1f);
		if (Tutorial.DoingTutorial()) {
			TutorialGUI.SP.InvokeEnd();
		}
	}

	public void StartFadeOut() {
		fadeOut.gameObject.SetActive(true);
	}

	public void SetBoostBar(float amount) {
		// The flame alpha moves 30% toward 1 each call while nitro is draining and 30% toward 0
		// otherwise, so it fades in and out smoothly.
		if(amount < prevNitro) {
			nitroFire.alpha -= (nitroFire.alpha - 1f) * 0.3f;
		} else {
			nitroFire.alpha -= nitroFire.alpha * 0.3f;
		}
		// The 0.01 added to the fill amount keeps a sliver of the bar visible at zero nitro.
		nitroBar.fillAmount = amount + 0.01f;

		Vector3 bg_pos = nitroBar.transform.localPosition;
		Vector3 bg_size = nitroBar.transform.localScale;
		// Places the flame at the bar's fill edge, taking the bar's scale as its height plus a
		// fixed 100 offset. For a bar 200 high at 0.51 fill, the flame sits 2 above the bar's y
		// plus 100.
		float realY = bg_pos.y + (nitroBar.fillAmount - 0.5f) * bg_size.y + 100;

		Vector3 fire_pos = nitroFire.transform.localPosition;
		fire_pos.y = realY;
		nitroFire.transform.localPosition = fire_pos;

		prevNitro = amount;
	}

	public void SetMultiplier(float multiplier) {
		// Below x2 the multiplier widgets fade out, but only if the background is at full alpha;
		// this keeps the fade from restarting every call.
		if (multiplier < 2) {
			if (multiplierBackground.alpha == 1.0f) {
				multiplierBar.fillAmount = 0;
                GUIUtils.AlphaTween(multiplierBar, 0f, 0.5f, UITweener.Method.EaseOut);
                GUIUtils.AlphaTween(multiplierX, 0f, 0.5f, UITweener.Method.EaseOut);
                GUIUtils.AlphaTween(multiplierBackground, 0f, 0.5f, UITweener.Method.EaseOut);
				for (int i = 0; i < multiplierTexts.Length; i++) {
					GUIUtils.AlphaTween(multiplierTexts[i], 0f, 0.5f, UITweener.Method.EaseOut);
				}
			}
		} else {
			// A disabled background means the widgets were hidden, so they are faded back in.
			if (!multiplierBackground.enabled) {
                GUIUtils.AlphaTween(multiplierBar, 1f, 0.5f, UITweener.Method.EaseOut);
                GUIUtils.AlphaTween(multiplierX, 1f, 0.5f, UITweener.Method.EaseOut);
                GUIUtils.AlphaTween(multiplierBackground, 1f, 0.5f, UITweener.Method.EaseOut);
				for (int i = 0; i < multiplierTexts.Length; i++) {
					GUIUtils.AlphaTween(multiplierTexts[i], 1f, 0.5f, UITweener.Method.EaseOut);
				}
			}
			multiplierX.enabled = true;
			multiplierBackground.enabled = true;
			multiplierBar.enabled = true;
			// The whole part of the multiplier selects the label: 3.4 gives index 3, which enables
			// multiplierTexts[2] alone.
			int index = (int)multiplier;
			for (int i = 0; i < multiplierTexts.Length; i++) {
				multiplierTexts[i].enabled = false;
				if (i + 1 == index) {
					multiplierTexts[i].enabled = true;
				}
			}

			// The bar eases 25% of the way toward the fractional part each call, so 3.4 aims at
			// 0.4. At index 5 it eases toward full instead.
			float fm = multiplier - index;
			if (index != 5) {
				multiplierBar.fillAmount -= (multiplierBar.fillAmount - fm) * 0.25f;
			} else {
				multiplierBar.fillAmount -= (multiplierBar.fillAmount - 1) * 0.25f;
			}
		}
	}

	public void UpdateStuntText(int comboScore, int sequenceScore, string firstLine, string otherLines) {
		// A zero score clears its label rather than showing 0.
		if(comboScore == 0) {
			stuntComboScore.text = string.Empty;
		} else {
			stuntComboScore.text = comboScore.ToString("N0");
		}
		if(sequenceScore == 0) {
			stuntSequenceScore.text = string.Empty;
		} else {
			stuntSequenceScore.text = sequenceScore.ToString("N0");
		}
		stuntText.text = firstLine;
		stuntTextSmall.text = otherLines;
	}

	public void PopStuntText() {
		// Resetting the tween before playing it restarts the pop animation even if the previous
		// one is still running.
		stuntText.GetComponent<TweenScale>().Reset();
		stuntText.GetComponent<TweenScale>().Play(true);
	}


	// MENU DEFINATION
	public void OpenMenu() {
		if (!Screen.showCursor) {
			Screen.showCursor = true;
		}
		// Raising showingMenu and hiding the HUD and mobile buttons lets the menu take over the
		// screen.
		showingMenu = true;
		ingamePanel.gameObject.SetActive(false);
		mobileButtons.gameObject.SetActive(false);
		menuBG.gameObject.SetActive(true);
		menu.gameObject.SetActive(true);
		SetLevelProgress();
		// The connection line is chosen in order: ping when connected online, then blocked, then
		// not allowed to connect, then disconnected.
		if (PhotonNetwork.connected && !PhotonNetwork.offlineMode) {
			menuPingText.text = Language.Get("MENU_CONNECT_CON", "Game") + " " + PhotonNetwork.GetPing();
		} else if (PlatformQualitySettings.connectBlocked) {
			menuPingText.text = Language.Get("MENU_CONNECT_BLOCK", "Game");
		} else if (!PlatformQualitySettings.mayConnect) {
			menuPingText.text = Language.Get("MENU_CONNECT_NOT", "Game");
		} else {
			menuPingText.text = Language.Get("MENU_CONNECT_DISC", "Game");
		}
	}
	
	public void CloseMenu() {
		showingMenu = false;
		menuBG.gameObject.SetActive(false);
		menu.gameObject.SetActive(false);
		ingamePanel.gameObject.SetActive(true);
        // Mobile buttons are turned on and then turned off again on non-mobile platforms, where
        // DisableMobileButtons also moves the multiplier and nitro widgets.
        mobileButtons.gameObject.SetActive(true);
        if (GameUtils.IsMobile()) {
        } else {
            DisableMobileButtons();
        }
    }

	public void CloseOptions() {
		menu.gameObject.SetActive(true);
		options.gameObject.SetActive(false);
		// Saves the options, then copies the player name to Photon only when it has changed.
		PlayerManager.SP.SaveInfo();
		if (PhotonNetwork.playerName != PlayerManager.SP.playerName) {
			PhotonNetwork.playerName = PlayerManager.SP.playerName;
		}
	}

	public void AddCashFeedback(int amount) {
		// Each call spawns a new "+amount" label under the container at its origin with a scale of
		// 50.
		Transform cashAdded = (Transform)Instantiate(cashAddedPrefab);
		cashAdded.parent = cashAddedContainer;
		cashAdded.transform.localPosition = Vector3.zero;
		cashAdded.transform.localRotation = Quaternion.identity;
		cashAdded.transform.localScale = Vector3.one * 50;

		cashAdded.GetComponent<UILabel>().text = "+" + amount.ToString("N0");
	}

	public void ShowNextLevelButton() {
		nextLevelButton.gameObject.SetActive(true);
	}

	public void ShowGarageButton(int numNewCars) {
		garageButton.gameObject.SetActive(true);
		// The badge keeps the larger of the stored and new counts, so a smaller later call never
		// lowers it.
		garageNewCarsToUnlock = numNewCars > garageNewCarsToUnlock ? numNewCars : garageNewCarsToUnlock;
		garageNewCarsText.text = garageNewCarsToUnlock.ToString();
	}

	public void SetShadyDealerPopup(bool active) {
		Debug.Log("OPEN POPUP");
		shadyDealerPanel.gameObject.SetActive(active);
		ingamePanel.gameObject.SetActive(!active);
		mobileButtons.gameObject.SetActive(!active);
		// The popup shares the showingMenu flag with the pause menu.
		showingMenu = active;
	}

	void ShadyNoPressed() {
		SetShadyDealerPopup(false);
	}

	void ShadyYesPressed() {
		SetShadyDealerPopup(false);
		// When shouldWinShadyDealer is set, the race starts directly. Otherwise a second yes/no
		// popup is shown that passes the choice to ShadyDealerStart.SP.ShadyButtonClicked.
		if (ShadyDealerStart.shouldWinShadyDealer) {
			ShadyDealerStart.SP.StartRace();
		} else {
			GUIUtils.SP.ShowPopupYesNo(Language.Get("SHADY_EVENT_TEXT", "Game"), Language.Get("SHADY_IAP", "Game"), Language.Get("SHADY_YES", "Game"), Language.Get("SHADY_NO", "Game"), ShadyDealerStart.SP.ShadyButtonClicked);
		}
	}
}
