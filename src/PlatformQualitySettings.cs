/*
 * Applies per-platform performance settings. Awake picks the physics timestep and then runs the
 * scene setup directly, because Unity does not call OnLevelWasLoaded for the first scene. Each
 * later scene load runs the same setup again. It adjusts camera clip planes, terrain detail, fog
 * and the quality level, and on mobile it strips shadows and swaps shaders. The static properties
 * gate connecting through a stored block time and the device class.
 */
using UnityEngine;

public class PlatformQualitySettings : MonoBehaviour {
    public float timestepMobileLowEnd = 0.066666f; // interval ~66.6 ms.
    public float timestepMobile = 1.0f / 20.0f; // interval 50 ms.
    public float timestepStandalone = 1.0f / 50.0f; // interval ~ 20 ms

    public static bool connectBlocked
    {
        get
        {
            // The stored value is a count of seconds on the same scale as the line below.
            // long.Parse throws if the saved string is not numeric. A missing key reads as 0,
            // which is never in the future.
            long bTime = long.Parse(PlayerPrefs.GetString("connectBlock", "0"));
            // Seconds since year 1 on the local clock, compared against the saved time; the block
            // holds while the saved time is later than now.
            long utcNow = (System.DateTime.Now.Ticks / System.TimeSpan.TicksPerSecond);
            
            if ((bTime > utcNow))
            {
                return true;
            }
            return false;
        }
    }

    public static bool mayConnect
    {
        get
        {

            if (connectBlocked)
            {
                return false;
            }


            if (GameUtils.IsMobile() && GameUtils.IsLowEndDevice())
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    void Awake()
    {       

        // Standalone gets 50 physics steps per second. Low-end devices are then overridden to
        // about 15 per second.
        Time.fixedDeltaTime = timestepStandalone;// interval ~ 20 ms
        if (GameUtils.IsLowEndDevice())
        {
            Time.fixedDeltaTime = timestepMobileLowEnd;// interval ~66.6 ms.
        }
        OnLevelWasLoaded(-1);
    }

    /// <summary>
    /// Static so it survives scene loads. It records the first quality level seen outside the game
    /// and is later used as a ceiling in-game.
    /// </summary>
    static int orgMainMenuQLevel = -1;
    void OnLevelWasLoaded(int level)
    {

        Camera cam = Camera.main;
        Camera cam2 = null;
        // An optional first child camera gets its near plane placed just before the main camera's
        // far plane at the end.
        if (cam.transform.childCount > 0)
        {
            cam2 = cam.transform.GetChild(0).GetComponent<Camera>();
        }
        
        cam.farClipPlane = 1250;

        GameObject terrainGo = GameObject.Find("Terrain");
        Terrain terrain = null;
        if (terrainGo != null)
        {
            terrain = GameObject.Find("Terrain").GetComponent<Terrain>();
            terrain.basemapDistance = 500;
        }

        if (GameUtils.IsStandalone())
        {
            RenderSettings.fog = true;
        }

        // Recorded before the desktop raise below. If the menu starts at level 3, 3 is kept, the
        // menu is raised to 4, and in-game 4 > 3 restores 3.
        if (orgMainMenuQLevel == -1 && !GameUtils.AreWeInGame())
        {
            orgMainMenuQLevel = QualitySettings.GetQualityLevel();
        }



        if (!GameUtils.IsMobile())
        {
            if (!GameUtils.AreWeInGame())
            {
                int currentlevel = QualitySettings.GetQualityLevel();
                if (currentlevel < 4)
                {
                    QualitySettings.SetQualityLevel(4);
                }
            }
            else
            {
                {
                    int currentlevel = QualitySettings.GetQualityLevel();
                    if(orgMainMenuQLevel != -1 && currentlevel > orgMainMenuQLevel)
                    {
                        QualitySettings.SetQualityLevel(orgMainMenuQLevel);
                    }
                }
            }
        }
        else if (GameUtils.IsMobile())
        {
            // Mobile tightens the far plane from 1250 to 500 and the terrain base map distance
            // from 500 to 300.
            cam.farClipPlane = 500;
            if (terrain != null)
            {
                terrain.basemapDistance = 300;
            }

            if (!GameUtils.AreWeInGame())
            {
                int currentlevel = QualitySettings.GetQualityLevel();
                if (currentlevel < 2)
                {
                    QualitySettings.SetQualityLevel(2);
                }
            }
            else
            {
                {
                    int currentlevel = QualitySettings.GetQualityLevel();
                    // In-game on mobile the quality level is forced to 0, while menus get at least
                    // level 2.
                    if (GameUtils.IsMobile() && currentlevel != 0)
                    {
                        QualitySettings.SetQualityLevel(0);
                    }
                }
            }

            RenderSettings.fog = false;
            Renderer[] rens = (Renderer[])Object.FindObjectsOfType(typeof(Renderer));
            DisableShadowCasters(rens);
            SetDiffuseRenderer(rens);


            if (GameUtils.IsLowEndDevice())
            {
                cam.farClipPlane = 350;
                if (terrain != null)
                {

                    terrain.heightmapPixelError = 75;
                    terrain.basemapDistance = 200;
                    terrain.detailObjectDistance = 0;
                    // Low-end devices lose all terrain trees and detail objects. Replacing the
                    // tree instances changes the terrain data asset itself, not just this view.
                    terrain.terrainData.treeInstances = new TreeInstance[0];
                    terrain.treeDistance = 0;
                }
            }
        }

        
        

        if(cam2 != null)
        {
            // With a far plane of 1250 the child starts at 1225, and on low-end mobile at 325. The
            // 25-unit overlap leaves no gap between the two cameras.
            cam2.nearClipPlane = cam.farClipPlane - 25;
        }
    }

    public static void SetMobileShader()
    {
        Renderer[] rens = (Renderer[])Object.FindObjectsOfType(typeof(Renderer));
        SetDiffuseRenderer(rens);
    }

    /// <summary>
    /// Replaces each renderer's shader with Mobile/Diffuse except unlit, particle, transparent and
    /// AlwaysVisible shaders, and water materials unless the device is low-end. It edits
    /// sharedMaterial, so every renderer using that material changes too.
    /// </summary>
    public static void SetDiffuseRenderer(Renderer[] rens)
    {
        foreach (Renderer ren in rens)
        {
            if (ren.sharedMaterial.shader.name == string.Empty || ren.sharedMaterial.shader.name == "Unlit/Premultiplied Colored" 
                || ren.sharedMaterial.shader.name == "Unlit/Transparent Colored" 
                || ren.sharedMaterial.shader.name == "Particles/Alpha Blended" 
                || ren.sharedMaterial.shader.name == "Particles/Additive" 
                || ren.sharedMaterial.shader.name.Contains("AlwaysVisible") 
                || ren.sharedMaterial.shader.name.Contains("Transparent/"))
                continue;
            if(ren.sharedMaterial.name.Contains("Water") && GameUtils.IsLowEndDevice() == false)
            {
                continue;
            }

            ren.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
        }
    }
    public static void DisableShadowCasters(Renderer[] rens)
    {
        foreach (Renderer ren in rens)
        {            
            // Turns shadow casting off on each renderer passed in.
            ren.castShadows = false;
        }
    }
} 
