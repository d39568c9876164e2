/*
 * Runs the garage screen: stat sliders, weight class, car name, a badge for newly unlocked cars,
 * and the buy, select and max-level controls. Awake stores the instance in SP and trims the layout
 * during the tutorial. Start waits for player data, then collects cars flagged as just unlocked
 * and new. SetUnlockInfo is called per displayed car. It decides from level, purchase, platform
 * and special-unlock rules which controls and status text to show, and clears each new car's flag
 * once it has been displayed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GarageGUI : MonoBehaviour {
	public static GarageGUI SP;
	public UILabel carstats;
	public UILabel baseStats;
	public GameObject unlockButton;
	public UILabel unlockButtonText;
	public GameObject selectCar;
	public UILabel cashText;
	public UILabel levelNeededText;
	public UIPanel fadeOutPlay;
	public UIPanel fadeOutBack;
	public UISlider carProgressBar;
	public UILabel carLevelLabel;
	public UILabel topSpeedText;
	public UILabel accelerationText;
	public UILabel nitroText;
	public UILabel handlingText;
	public UISlider nitroSlider;
	public UISlider handlingSlider;
	public UISlider accelSlider;
	public UISlider speedSlider;
	public GameObject leftArrow;
	public UILabel carName;
	/// <summary>
	/// Cars found newly unlocked at Start; SetUnlockInfo clears their wasJustUnlocked flag once
	/// each has been displayed.
	/// </summary>
	private List<CarInfo> newCars = new List<CarInfo>();
	public Transform newText;
	public UILabel tmpStatus;
	public Transform cashIndicator;
    public GameObject cashButton;
	public GameObject mobileBadges;
	public GameObject socialMediaInfo;

	public GameObject maxCarButton;
	public UILabel maxCostLabel;

    public UILabel newCarsLabel;
    public UILabel newCarsLabelLeft;

    public GameObject[] tutObjects;
    public GameObject tutBuybutton;
    public GameObject tutSelectbutton;

	void Awake() {
		SP = this;
		if (Tutorial.DoingTutorial()) {
			tutBuybutton.GetComponent<TweenScale>().enabled = true;
			tutSelectbutton.GetComponent<TweenScale>().enabled = true;
			foreach (GameObject go in tutObjects)
				go.SetActive(false);
		}
	}

	IEnumerator Start () {
        while(!PlayerManager.SP.hasLoadedInfo)
            yield return 0;

        UpdateCash();
        // The cash button is removed when there is no shop or during the tutorial, and the cash
        // indicator is moved into its place.
        if(!GameUtils.HasShop() || Tutorial.DoingTutorial()) {
			Destroy(cashButton);
			cashIndicator.localPosition = new Vector3(-258.5024f, cashIndicator.localPosition.y, cashIndicator.localPosition.z);
		}
		foreach(CarInfo inf in PlayerManager.SP.cars) {
			if(inf.wasJustUnlocked && inf.isNew) {
				newCars.Add(inf);
			}
		}
		SetNewCars();
	}

	/// <summary>
	/// Counts still-flagged new cars whose number is below or above the selected car, for the left
	/// and right arrow badges; the selected car itself is counted on neither side. A badge's parent
	/// is hidden when its count is zero.
	/// </summary>
	private void SetNewCars() {
		int left=0, right=0;
		foreach(CarInfo inf in newCars) {
			if (!inf.wasJustUnlocked)
				continue;
			if (inf.carNR < PlayerManager.SP.selectedCar) {
				left++;
			} else if (inf.carNR > PlayerManager.SP.selectedCar) {
				right ++;
			}
		}
		newCarsLabel.transform.parent.gameObject.SetActive(right > 0);
		if(right>0) {
			newCarsLabel.text = right+" ";
		}
		newCarsLabelLeft.transform.parent.gameObject.SetActive(left > 0);
		if(left>0) {
			newCarsLabelLeft.text = left+" ";
		}
	}
	
	public void SetCarStats(float carLevel, int topspeed, int accel, int nitro, int handling) {
		if(carProgressBar!=null) {
			carLevelLabel.text = Language.Get("LVL_SHORT", "MainMenu") + " " + (int)(carLevel*10);
			// Maps a car level of 0.1–1 onto the slider: 0.1 gives 0, 0.55 gives 0.5, and 1 gives
			// 1.
			carProgressBar.sliderValue = (carLevel - 0.1f)/0.9f;
			topSpeedText.text = Language.Get("LVL_SHORT", "MainMenu") + " " + topspeed;
			accelerationText.text = Language.Get("LVL_SHORT", "MainMenu") + " " + accel;
			nitroText.text = Language.Get("LVL_SHORT", "MainMenu") + " " + nitro;
			handlingText.text = Language.Get("LVL_SHORT", "MainMenu") + " " + handling;
			// Stats from 1 to 10 map onto 0–1, so 1 gives 0 and 10 gives 1; dividing by 9f keeps
			// the division in floats.
			handlingSlider.sliderValue = (handling - 1)/9f;
			nitroSlider.sliderValue = (nitro - 1)/9f;
			accelSlider.sliderValue = (accel - 1)/9f;
			speedSlider.sliderValue = (topspeed - 1)/9f;
		} else {
			Debug.LogError("Missing assignments!");
		}
	}
	
	public void SetBaseStats(int mass) {
		// Mass below 3 is light, 3 to 5 is medium, and 6 or more is heavy.
		if (mass < 3) {
			baseStats.text = Language.Get("GARAGE_LIGHT", "Garage");
		} else if (mass < 6) {
			baseStats.text = Language.Get("GARAGE_MEDIUM", "Garage");
		} else {
			baseStats.text = Language.Get("GARAGE_HEAVY", "Garage");
		}
	}

	public void SetVehicleName(string name) {
		carName.text = name;
	}

	public void SetUnlockInfo(CarInfo info) {
		if(Tutorial.DoingTutorial()){
			leftArrow.SetActive(PlayerManager.SP.selectedCar != 0);
		}

		socialMediaInfo.SetActive(false);
		// The badge count is refreshed before this car's flag is cleared, so the car still counts
		// if it is not the selected one. The NEW tag is placed past the printed name width scaled
		// by 50.
		if(newCars.Contains(info)) {
			SetNewCars();
			info.wasJustUnlocked = false;
			newText.gameObject.SetActive(true);
			newText.localPosition = new Vector3(carName.transform.localPosition.x + carName.font.CalculatePrintedSize(carName.text, true, UIFont.SymbolStyle.None).x * 50, carName.transform.localPosition.y-20, carName.transform.localPosition.z);
		} else {
			newText.gameObject.SetActive(false);
		}
		bool specialUnlock = info.specialUnlockType != CarSpecialUnlockType.none;
		bool platformLock = Application.isWebPlayer && info.lockedOnWeb;
		// Car number 5 is locked on the web player unless Branding.IsA10Site returns true.
		bool carA10Lock = info.carNR == 5 && (Application.isWebPlayer && !Branding.IsA10Site());

		int playerLevel = PlayerManager.SP.GetPlayerLevel();
		// canBePurchased makes a car available on its own. Otherwise it needs no special unlock,
		// the required player level, and neither web lock.
		bool isAvailable = info.canBePurchased || (!specialUnlock && playerLevel >= info.levelNeeded && !platformLock && !carA10Lock);
		bool youHaveIt = isAvailable && info.unlocked;
		if(youHaveIt) {
			// The select button slides to x 0 for an owned, available car and to x 750 otherwise.
			TweenPosition.Begin(selectCar, 0.25f, new Vector3(0, selectCar.transform.localPosition.y, 0)).method = UITweener.Method.EaseOut;
		} else {
			TweenPosition.Begin(selectCar, 0.25f, new Vector3(750, selectCar.transform.localPosition.y, 0)).method = UITweener.Method.EaseOut;
		}

		if(isAvailable && !info.unlocked) {
			unlockButton.gameObject.SetActive(true);
			unlockButtonText.text = GameUtils.GetColoredMoneyString(info.cost);
			tmpStatus.text = string.Empty;
		} else {
			unlockButton.gameObject.SetActive(false);
		}
		// The max-level button shows only for an owned car below full level outside the tutorial.
		// Its price colour depends on whether current cash covers it.
		maxCarButton.SetActive(youHaveIt && GameUtils.GetCarLevel() < 1f && !Tutorial.DoingTutorial());
		if (GameUtils.GetCarLevel() < 1f) {
			maxCostLabel.text = (info.buyMaxLevelCost <= PlayerManager.SP.cash ? "[10E31A]" : "[ff4b35]") + "$" + info.buyMaxLevelCost.ToString("N0");
		}

		mobileBadges.SetActive(false);
		// Only one status message is shown, chosen in order: the car-5 lock, platform lock,
		// special unlock, then the player levels still missing.
		if(carA10Lock) {
			tmpStatus.text = Language.Get("GARAGE_PLATFORMLOCKA10", "Garage");
		} else if(platformLock) {
			mobileBadges.SetActive(true);
			tmpStatus.text = Language.Get("GARAGE_PLATFORMLOCK", "Garage");
		}else if(specialUnlock && !info.canBePurchased) {
            if (info.specialUnlockType == CarSpecialUnlockType.socialmedia) {
                tmpStatus.text = string.Empty;
                socialMediaInfo.SetActive(true);
            } else {
				tmpStatus.text = Language.Get("GARAGE_UNLOCKSHADY", "Garage");
			}
		} else if(!isAvailable) {
			int levelsToGo = info.levelNeeded - PlayerManager.SP.GetPlayerLevel();
			tmpStatus.text = Language.Get("GARAGE_NEEDLEVEL3", "Garage") + " " + info.levelNeeded + " " + Language.Get("GARAGE_NEEDLEVEL4", "Garage") + " " + levelsToGo + " " + Language.Get("GARAGE_NEEDLEVEL5", "Garage");
		}
		// An owned, available car always ends with empty status text, whatever was set above.
		if(info.unlocked && isAvailable) {
			tmpStatus.text = string.Empty;
		}
	}

	void Update () {
		// In standalone builds and the editor, F11 toggles the first camera found among this
		// object's children.
		if (GameUtils.IsStandalone() || Application.isEditor) {
			if (Input.GetKeyDown(KeyCode.F11)) {
				Camera c = GetComponentInChildren<Camera>();
				c.enabled = !c.enabled;
			}
		}
	}

    public void UpdateCash() {
        cashText.text = PlayerManager.SP.cash.ToString("N0");
    }
}
