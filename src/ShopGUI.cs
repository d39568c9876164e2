/*
 * Runs the shop window as a singleton that hides itself in Awake. Opening it logs an analytics
 * event, shows the cash tab and refreshes the balance. It also shows the ad notice unless ad
 * removal was bought and hides the bundle and booster entries on OSXPlayer. SwitchPanel keeps
 * exactly one of the three tabs active and records it in panelState.
 */
using UnityEngine;

public class ShopGUI : MonoBehaviour {
	
	public static ShopGUI SP;
	
	public GameObject adTextGO;
	
	public UIPanel mainPanel;
	public UILabel cashText;
	
	public UIPanel boosterPanel;
	public UIPanel cashPanel;
	public UIPanel bundlesPanel;

	public GameObject bundlesGO;
	public GameObject boosterGO;
	
	public PanelState panelState = new PanelState();
	public enum PanelState{cash, booster, bundles }
	
	public bool isVisible {
		get {
			return mainPanel.gameObject.activeInHierarchy;
		}
	}

	void Awake() {
		SP = this;
		mainPanel.gameObject.SetActive(false);
	}
	
	public void OpenShopWindow() {
		MINEVELAnalyticsLayer.TrackEvent("business.store.entered");
		mainPanel.gameObject.SetActive(true);
		SwitchPanel(PanelState.cash);
		UpdateCash();
		
		adTextGO.SetActive(!M2HIAP.hasBoughtAdRemove);

		if (Application.platform == RuntimePlatform.OSXPlayer) {
			bundlesGO.SetActive(false);
			boosterGO.SetActive(false);
		}
	}
	
	public void CloseShopWindow() {
		MINEVELAnalyticsLayer.TrackEvent("business.store.closed");
		// Hiding goes through GUIUtils.Deactivate rather than SetActive.
		GUIUtils.SP.Deactivate(mainPanel.gameObject, 0);
	}
	
	public void UpdateCash() {
		// "N0" gives whole numbers with group separators, so 12345 shows as "12,345" in English
		// cultures.
		cashText.text = PlayerManager.SP.cash.ToString("N0");
	}
	
	public void SwitchPanel(PanelState panel) {
		cashPanel.gameObject.SetActive(panel == PanelState.cash);
		boosterPanel.gameObject.SetActive(panel == PanelState.booster);
		bundlesPanel.gameObject.SetActive(panel == PanelState.bundles);
		
		panelState = panel;
	}
}
