/*
 * Store badges hide themselves on mobile, lose two of their badges on the macOS player, and open a
 * store page when pressed.
 */
using UnityEngine;

public class MobileBadges : MonoBehaviour
{

  public MobileBadges() {
  }

	// Use this for initialization
	void Start () {
	
		if (GameUtils.IsMobile()) {
			gameObject.SetActive(false);
		}
		
			// Still runs after deactivation on mobile, since Start continues past
			// SetActive(false).
			if (Application.platform == RuntimePlatform.OSXPlayer) {
				Destroy(transform.FindChild("amazonBadge").gameObject);
				Destroy(transform.FindChild("googleBadge").gameObject);
			}
		
	
	}
	void OnPress_Amazon() {
		GameUtils.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=YOUR_AMAZON_PACKAGE_ID");
	}
	void OnPress_Google() {
		GameUtils.OpenURL("https://play.google.com/store/apps/details?id=YOUR_GOOGLE_PACKAGE_ID");
	}
	void OnPress_iPhone() {
		GameUtils.OpenURL("https://itunes.apple.com/us/app/YOUR_APP_NAME/idYOUR_APP_ID?ls=1&mt=8");
	}
}
