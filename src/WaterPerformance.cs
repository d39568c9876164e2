/*
 * Picks a water quality level at startup. The default is Medium; standalone builds get High, and
 * low-end devices get Low even on standalone. Low destroys the wave, reflection and lighting
 * components and disables every tile. High loads a material from Resources and enables all of
 * them. Medium leaves the scene's own setup untouched.
 */
using UnityEngine;

public class WaterPerformance : MonoBehaviour {

    enum wQuality
    {
        Low = 0,
        Medium = 1,
        High = 2
    }

    void Awake()
    {
        wQuality qual = wQuality.Medium;
        if(GameUtils.IsStandalone())
        {
            qual = wQuality.High;
        }

        // Checked last, so low-end wins over the standalone upgrade.
        if (GameUtils.IsLowEndDevice())
        {
            qual = wQuality.Low;
        }

        WaterBase waterBase =  GetComponentInChildren<WaterBase>();
        if (qual == wQuality.Low)
        {
            // Destroying the components, rather than disabling them, frees them for the rest of
            // the scene.
            Destroy(GetComponentInChildren<WaterBase>());
            Destroy(GetComponentInChildren<GerstnerDisplace>());
            Destroy(GetComponentInChildren<PlanarReflection>());
            Destroy(GetComponentInChildren<SpecularLighting>());

            WaterTile[] tiles = GetComponentsInChildren<WaterTile>();
            foreach (WaterTile tile in tiles)
            {
                tile.enabled = false;
                
            }
        }
        else if(qual == wQuality.High)
        {
            
            Material poolWater = Resources.Load("Water4Example",typeof(Material)) as Material;
            // The material is loaded from Resources, so assigning it requires a material with that
            // name to be present there.
            waterBase.sharedMaterial = poolWater;
            waterBase.enabled = true;
            waterBase.edgeBlend = true;
            waterBase.waterQuality = WaterQuality.High;
            GetComponentInChildren<GerstnerDisplace>().enabled = true;
            GetComponentInChildren<PlanarReflection>().enabled = true;
            GetComponentInChildren<SpecularLighting>().enabled = true;

            WaterTile[] tiles = GetComponentsInChildren<WaterTile>();
            foreach (WaterTile tile in tiles)
            {
                tile.enabled = true;
            }
        }
        else if(qual == wQuality.Medium)
        {

        }
    }

}
