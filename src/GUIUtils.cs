/*
 * Shared UI helper reached through the static SP set in Awake. It provides delayed deactivation
 * and disabling via coroutines, and alpha fades that disable the widget once they reach zero. It
 * also computes screen width at a fixed GUI height and runs one popup root that serves as an OK
 * dialog, a yes/no dialog with a callback, or a store-support prompt. The static AlphaTween
 * overloads call through SP, so an instance must have woken first.
 */
using System;
using System.Collections;
using UnityEngine;

public class GUIUtils : MonoBehaviour
{
    public const float GUIHeight = 1536;

    public static GUIUtils SP = null;

    public GameObject popupRoot;

    public UILabel titleLabel;
    public UILabel textLabel;
    public UILabel buttonLabel;
    public UILabel buttonLabelYes;
    public UILabel buttonLabelNo;

    public GameObject steamImage;

    private Action<bool> yesNoPopup;

    private static bool spinningEnabled = false;

    void Awake()
    {
        SP = this;
    }

    public void Deactivate(GameObject go, float time)
    {
        StartCoroutine(DeactivateRoutine(go, time));
    }

    IEnumerator DeactivateRoutine(GameObject go, float time)
    {
        yield return new WaitForSeconds(time);

        // The object may have been destroyed during the wait, and Unity's null comparison catches
        // that.
        if (go != null)
        {
            go.SetActive(false);
        }
    }

    public void Disable(MonoBehaviour behaviour, float time)
    {
        StartCoroutine(DisableRoutine(behaviour, time));
    }

    IEnumerator DisableRoutine(MonoBehaviour behaviour, float time)
    {
        yield return new WaitForSeconds(time);

        if (behaviour != null)
        {
            behaviour.enabled = false;
        }
    }

    public static void AlphaTween(UIWidget tweenObject, float endAlpha, float duration, UITweener.Method tweenMethod)
    {
        TweenAlpha alphaTween = TweenAlpha.Begin(tweenObject.gameObject, duration, endAlpha);
        alphaTween.method = tweenMethod;

        // Fading to exactly zero schedules a disable after the tween's duration, so the
        // transparent widget stops drawing.
        if (endAlpha == 0)
        {
            SP.Disable(tweenObject, duration);
        }
    }

    public static void AlphaTween(UIWidget tweenObject, float startAlpha, float endAlpha, float duration, UITweener.Method tweenMethod)
    {
        tweenObject.alpha = startAlpha;

        TweenAlpha alphaTween = TweenAlpha.Begin(tweenObject.gameObject, duration, endAlpha);
        alphaTween.method = tweenMethod;

        if (endAlpha == 0)
        {
            SP.Disable(tweenObject, duration);
        }
    }

    public static float GetGUIWidth()
    {
        // For example, a 1024x768 screen gives 1.333*1536 = 2048 GUI units.
        float gw = (float)Screen.width / (float)Screen.height * GUIHeight;
        return gw;
    }

    public void ShowPopup(string title, string message, string buttonTitle)
    {
        popupRoot.SetActive(true);
        steamImage.SetActive(false);

        buttonLabel.text = buttonTitle;
        titleLabel.text = title;
        textLabel.text = message;

        buttonLabel.transform.parent.gameObject.SetActive(true);
        buttonLabelYes.transform.parent.gameObject.SetActive(false);
        buttonLabelNo.transform.parent.gameObject.SetActive(false);
    }

    public void ShowSteamGreenlight()
    {
        if (!Application.isWebPlayer)
        {
            return;
        }

        // The prompt never replaces a popup that is already open.
        if (popupRoot.activeInHierarchy)
        {
            return;
        }

        if (PlayerManager.SP == null)
        {
            return;
        }

        if (!PlayerManager.SP.hasLoadedInfo)
        {
            return;
        }

        if (PlayerManager.SP.GetPlayerLevel() < 2)
        {
            return;
        }

        string[] allow = new string[] { "minevel", "solvovex", "kongre", "clickjogos.uol.com", "minijuegos.com", "nx8.com", "juegosjuegos.com", "online3dgames.net", "cda.pl", "ebog.com", "gameflare" ,"jeja.pl" };

        bool allowed = false;
        foreach (string allowString in allow)
        {
            // Any entry found as a lowercase substring of the page URL, webURL or srcValue enables
            // the prompt.
            if (Application.absoluteURL.ToLower().Contains(allowString) || WebCommunication.webURL.ToLower().Contains(allowString) || Application.srcValue.ToLower().Contains(allowString))
            {
                allowed = true;
            }
        }
        if (!allowed)
        {
            return;
        }

        // ClickedSteam stores a click count, so clickedSteam is true once it has been clicked.
        bool clickedSteam = PlayerPrefs.GetInt("ClickedSteam", 0) >= 1;
        int clickedSteamCount = PlayerPrefs.GetInt("ClickedSteam", 0);
        // The default of 1 matches no eligible level, since levels below 2 returned earlier.
        bool alreadyShownAtCurrentLevel = PlayerPrefs.GetInt("ShownSteamAtLevel", 1) == PlayerManager.SP.GetPlayerLevel();

        if (alreadyShownAtCurrentLevel)
        {
            return;
        }

        if (clickedSteam)
        {
            if (clickedSteamCount >= 2)
            {
                // After two or more clicks, levels that are multiples of clicks plus one are
                // skipped. For example, with 2 clicks, level 6 (6 % 3 == 0) returns while level 7
                // shows the prompt.
                if (PlayerManager.SP.GetPlayerLevel() % (clickedSteamCount + 1) == 0)
                {
                    return;
                }
            }

        }

        // Stored before showing, so any later call at the same level returns early.
        PlayerPrefs.SetInt("ShownSteamAtLevel", PlayerManager.SP.GetPlayerLevel());

        ShowPopup("Please support MINEVEL", "We need [ffff00]your support[-] :-)!\n[CCCCCC]Vote for CD2 on Greenlight.\n" + "[-]More cars, levels and better graphics![-]", "Continue");
        steamImage.SetActive(true);
    }

    public void SteamClicked()
    {
        // Increments the click counter that the level-skipping rule reads.
        PlayerPrefs.SetInt("ClickedSteam", PlayerPrefs.GetInt("ClickedSteam", 0) + 1);
        Application.OpenURL("http://steamcommunity.com/sharedfiles/filedetails/?id=190279143");
    }

    public void ShowPopupYesNo(string title, string message, string buttonTitleYes, string buttonNo, Action<bool> callback)
    {
        popupRoot.SetActive(true);
        steamImage.SetActive(false);

        buttonLabelYes.text = buttonTitleYes;
        buttonLabelNo.text = buttonNo;

        titleLabel.text = title;
        textLabel.text = message;

        buttonLabel.transform.parent.gameObject.SetActive(false);
        buttonLabelYes.transform.parent.gameObject.SetActive(true);
        buttonLabelNo.transform.parent.gameObject.SetActive(true);

        // Only one callback is kept, so a newer yes/no popup replaces the previous callback.
        yesNoPopup = callback;
    }

    void PopupYesPressed()
    {
        // The stored callback is left in place after it runs, until another yes/no popup replaces
        // it.
        if (yesNoPopup != null)
        {
            yesNoPopup(true);
        }
        popupRoot.SetActive(false);
    }

    void PopupNoPressed()
    {
        if (yesNoPopup != null)
        {
            yesNoPopup(false);
        }
        popupRoot.SetActive(false);
    }

    void PopupOKPressed()
    {
        popupRoot.SetActive(false);
    }

    public static void EnableLoadingWheel()
    {
        // Only flips the static flag; a repeated enable or disable returns without change.
        if (spinningEnabled)
        {
            return;
        }
        spinningEnabled = true;
    }

    public static void DisableLoadingWheel()
    {
        if (!spinningEnabled)
        {
            return;
        }

        spinningEnabled = false;
    }
}
