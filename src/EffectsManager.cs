/*
 * Spawns particle effect prefabs by name at a world position, using a lookup that Awake builds
 * from the prefab names.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectsManager : MonoBehaviour {

	public static EffectsManager SP;
	
	public GameObject[] particleEffects;
	private Dictionary<string, GameObject> particleDictionary = new Dictionary<string, GameObject>();
		
	void Awake()
	{
		SP = this;

        foreach (GameObject go in particleEffects)
        {
            // Prefab names must be unique; a repeated name makes Add throw in Awake.
            particleDictionary.Add(go.name, go);
        }

    }
	
	public GameObject SpawnEffect(string effectName, Vector3 position)
	{
		if (particleDictionary.ContainsKey(effectName))
		{
			// The new instance has no rotation and belongs to the caller. Unknown names log an
			// error and return null.
			return (GameObject)Instantiate(particleDictionary[effectName], position, Quaternion.identity);
		}
		
		Debug.LogError("Cannot find effect " + effectName + "!");

		return null;
	}
	
	
}
