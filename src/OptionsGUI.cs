/*
 * Runs the options popup. While the panel is open, Update copies the sound checkboxes and the name
 * field into PlayerManager, and closing saves the settings and syncs the Photon player name.
 * Language and server popups call OnLanguageChange and OnServerChange. A language switch reloads
 * the current level and then refreshes every label, and a region switch drops the current Photon
 * connection. Static helpers swap every label to a dynamic font for non-Latin languages.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class OptionsGUI : MonoBehaviour {
	
	public GameObject optionsPanel;
	public GameObject languageSelector;
	public GameObject serverSelector;
	bool firstUpdate;
	
	public UICheckbox sfxCheckbox;
	public UICheckbox musicCheckbox;
	public UIInput playerNameInput;
	
	public UIPopupList languageList;
	public UIPopupList serverList;
	
	public bool optionsOpen = false;

	public GameObject restoreIAPbutton;

	static UIFont nonLatinFont;
	
	void Awake() {
		SP = this;
		// Fills the language popup from the available language codes, shown as display names.
		SetLanguages();
	}
	
	public void OpenOptionsPopUp() {
		optionsOpen = true;
		// Both change handlers treat an empty selection by writing the current value back into the
		// popup.
		serverList.selection = string.Empty;
		languageList.selection = string.Empty;
		
		playerNameInput.text = PlayerManager.SP.playerName;
		
		optionsPanel.SetActive(true);
		languageSelector.SetActive(true);
		serverSelector.SetActive(true);
		
		sfxCheckbox.isChecked = PlayerManager.SP.enableSFX;
		musicCheckbox.isChecked = PlayerManager.SP.enableMusic;

		bool showRestoreIAP = Application.platform == RuntimePlatform.OSXPlayer;

		//check if any iap havent been verified
		if (PlayerPrefs.GetString("bID"+0,"-1") != "-1" || PlayerPrefs.GetString("bID"+0,"-1") != "-1") {
			showRestoreIAP = false;
		}
		showRestoreIAP = false;

		restoreIAPbutton.SetActive(showRestoreIAP);
	}
	
	public void OnPress_CloseOptions() {
		optionsOpen = false;
		optionsPanel.gameObject.SetActive(false);
		languageSelector.gameObject.SetActive(false);
		serverSelector.gameObject.SetActive(false);
		//set requested name in photon class
		if (PhotonNetwork.playerName != PlayerManager.SP.playerName) {
			PhotonNetwork.playerName = PlayerManager.SP.playerName;
		}
		// Level index 1 is where MainMenu's popup state is reset.
		if (Application.loadedLevel == 1) {
			MainMenu.SP.popUpState = PopUpState.None;
		}
		// Saves the checkbox and name values that Update copied while the panel was open.
		PlayerManager.SP.SaveInfo();
	}
	
	void Update () {
		if (firstUpdate) {
			sfxCheckbox.isChecked = PlayerManager.SP.enableSFX;
			musicCheckbox.isChecked = PlayerManager.SP.enableMusic;
		}
		
		if (optionsPanel.gameObject.activeInHierarchy) {
			PlayerManager.SP.enableSFX = sfxCheckbox.isChecked;
			PlayerManager.SP.enableMusic = musicCheckbox.isChecked;
			
			//we have to have atleast 2 chars
			if (playerNameInput.text.Length > 1) {
				PlayerManager.SP.playerName = playerNameInput.text;
			}
		}
		firstUpdate = false;
	}
	
	/// <summary>
	/// Runs as a coroutine. An empty value restores the current language's label, and choosing the
	/// current language does nothing. An unknown code is logged, but the options still close and
	/// the level still reloads.
	/// </summary>
	public System.Collections.IEnumerator OnLanguageChange(string newL) {
		if (newL == string.Empty) {
			languageList.selection = LangCodeToFull(Language.CurrentLanguage().ToString());
			yield break;
		}
		string langCode = LangFullToCode(newL);
		if(Language.CurrentLanguage().ToString() == langCode) {
			yield break;
		}
		List<string> langs = new List<string>(Language.GetLanguages());
		if(langs.Contains(langCode)) {			
			Language.SwitchLanguage(langCode);
		} else {
			Debug.LogError("Error tried switching to lang: " + newL + " but we dont have this!");
		}
		yield return 0; //wait for one frame, so that newLang gets initialized
		OnPress_CloseOptions();
		// Reloading the current level rebuilds the scene's text in the new language.
		Application.LoadLevel(Application.loadedLevel);
		// The reset runs two frames later so the reloaded labels exist and redraw with the new
		// language's font; it runs on the persistent GUIUtils, which the reload keeps.
		GUIUtils.SP.StartCoroutine(DelayedOptionsReset());
	}
	
	System.Collections.IEnumerator DelayedOptionsReset() {
		yield return 0;
		yield return 0;
		//pure evil! doing this to make the uilabels let go of the old font!
		UILabel[] labels = FindObjectsOfType(typeof(UILabel)) as UILabel[];
		foreach(UILabel lab in labels) {
			string txt = lab.text;
			lab.text = string.Empty;
			lab.text = txt;
		}
	}
	
	public void OnServerChange(string newS) {
		if (newS == string.Empty) {
			serverList.selection = PingCloudRegions.closestRegion.ToString();
			return;
		}
		
		CloudServerRegion previousRegion = PingCloudRegions.closestRegion;
		
		// Only "EU", "Japan" and "Asia" are recognised; any other string selects US.
		if (newS == "EU") {
			PingCloudRegions.closestRegion = CloudServerRegion.EU;
		} else if (newS == "Japan" || newS == "Asia") {
			PingCloudRegions.closestRegion = CloudServerRegion.Japan;
		} else {
			PingCloudRegions.closestRegion = CloudServerRegion.US;
		}
		
		// Nothing happens unless the region changed. When connected, this client disconnects, and
		// inside a game it continues locally through GoLocal.
		if (previousRegion != PingCloudRegions.closestRegion) {
			PingCloudRegions.OverrideRegion(PingCloudRegions.closestRegion);
			
			if (PhotonNetwork.connected) {
				PhotonNetwork.Disconnect();
				
				if (GameUtils.AreWeInGame()) {
					StartCoroutine(GameManager.SP.GoLocal());
				}
			}
		}
	}
	
	void SetLanguages() {
		string[] langs = Language.GetLanguages();
		languageList.items.Clear();
		for(int i = 0; i < langs.Length; i++) {
			languageList.items.Add(LangCodeToFull(langs[i]));			
		}
	}
	
	string LangCodeToFull(string code) {
		// Unknown codes display as "English", and unknown display names map back to "EN".
		if(GetLangData().ContainsKey(code)) {
			return GetLangData()[code];
		} else {
			return "English";
		}
	}
	
	string LangFullToCode(string fullName) {
		foreach(KeyValuePair<string,string> entry in GetLangData()) {
			if(entry.Value == fullName) {
				return entry.Key;
			}
		}
		return "EN";
	}
	
	Dictionary<string,string> GetLangData() {
		// A new dictionary is built on every call, and the keys must match the codes from
		// Language.GetLanguages and CurrentLanguage().ToString().
		Dictionary<string,string> langDic = new Dictionary<string, string>();
		langDic.Add("AR","العربية");
		langDic.Add("ZH","中国的");
		langDic.Add("DE","Deutsch");
		langDic.Add("ES","Español");
		langDic.Add("FR","Français");
		langDic.Add("ID","Indonesia");
		langDic.Add("IT","Italiano");
		langDic.Add("JA","日本人");
		langDic.Add("NL","Nederlands");
		langDic.Add("PL","Polski");
		langDic.Add("PT","Português");
		langDic.Add("PT_BR","Português brasileiro");
		langDic.Add("RU","Pусский");
		langDic.Add("SV","Svensk");
		langDic.Add("TR","Türk");
		langDic.Add("UK","Ukrayins\'ka");
		langDic.Add("EN","English");
		return langDic;
	}
	
	public static bool IsNonLatinFont() {
		// UK, JA, ZH, RU and AR use the dynamic font; every other language keeps its own.
		return (Language.CurrentLanguage() == LanguageCode.UK || 
			Language.CurrentLanguage() == LanguageCode.JA  ||
			Language.CurrentLanguage() == LanguageCode.ZH  ||
			Language.CurrentLanguage() == LanguageCode.RU  ||
			Language.CurrentLanguage() == LanguageCode.AR );
	}
	
	public static UIFont GetNonLatinFont() {
		// The font is loaded once and cached in a static field. If the resource is missing, the
		// result stays null and loading is retried on the next call.
		if( nonLatinFont == null) {
			nonLatinFont = Resources.Load("Arial50BoldDynamic",typeof(UIFont)) as UIFont;
		} 
		return nonLatinFont;
	}
	
	public static void SetNonLatinFonts() {
		if (IsNonLatinFont()) {
			// Every UILabel in the loaded scenes gets the font, so call this after the labels
			// exist.
			UILabel[] labels = FindObjectsOfType(typeof(UILabel)) as UILabel[];
			foreach(UILabel lab in labels) {
				lab.font = GetNonLatinFont();
			}
		}
	}
	
	public static OptionsGUI SP = null;

}
