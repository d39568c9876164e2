using UnityEngine;

/// <summary>
/// Keeps GameUtils.lastLevelLoaded up to date. It sits on the persistent object, which lives
/// through every scene load.
/// </summary>
public class LevelHistory : MonoBehaviour
{
	int currentLevel;

	void Awake()
	{
		currentLevel = Application.loadedLevel;
	}

	void OnLevelWasLoaded(int level)
	{
		// Reloading the same scene (a language switch) keeps the earlier scene as the last one.
		if (level != currentLevel)
		{
			GameUtils.lastLevelLoaded = currentLevel;
			currentLevel = level;
		}
	}
}
