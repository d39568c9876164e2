/*
 * Hides its object on mobile unless alwaysShowOnMobile is set, and also on any non-web platform.
 * When pressed, it opens the branded site with tracking query parameters built from the page URL.
 * Those parameters are dropped when the game already runs on that site.
 */
using UnityEngine;

public class Branding : MonoBehaviour
{
    public bool alwaysShowOnMobile = false;

    void Start()
    {
        if(GameUtils.IsMobile() && !alwaysShowOnMobile)
        {
            gameObject.SetActive(false);
            return;
        }

        // Mobile objects that survive the first check reach this point but are not hidden, because
        // only non-web, non-mobile platforms fail it.
        if(!GameUtils.IsWeb() && !GameUtils.IsMobile())
        {
            gameObject.SetActive(false);
        }
    }

    public void On_Press_Branding()
    {
        GameUtils.OpenURL(GetA10URL());
    }

    public static bool IsA10Site()
    {
        return WebCommunication.webURL.ToLower() == "evtenix.com".ToLower() ||  WebCommunication.webURL.ToLower() == "www.evtenix.com".ToLower();
    }

    public static string GetA10URL()
    {
        string ret = GetA10Tracking();
        // On the branded site itself, the query string is dropped, leaving the bare site root.
        if(IsA10Site())
        {
            ret = string.Empty;
        }
        
        return "http://www.evtenix.com/" + ret;
    }


    public static string GetA10Tracking()
    {
        string from = Application.absoluteURL;        
        // Removes srcValue from the page URL, so only the rest of the URL is sent as utm_source.
        if(Application.srcValue != string.Empty)
        {
            from = from.Replace(Application.srcValue, string.Empty);
        }

        string link = "?utm_medium=brandedgames_external&utm_campaign=crashdrive2&utm_source=" + from + "&utm_content=branding_logo";
        
        return link;
    }
}
