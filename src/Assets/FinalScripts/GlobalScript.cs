/*
 * Forces fullscreen at start and seeds saved progress: level 1 unlocked, and LastLevel set to the
 * number of levels in the XML description.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalScript : MonoBehaviour 
{
	List<LevelSpecification> levelSpecifs = DisplayLevel.LoadXmlInformations();
	
	void Start()
	{
		// Force fullscreen
		Screen.fullScreen = true;
		
		if(!PlayerPrefs.HasKey("LastLevelUnlocked"))
		{
			PlayerPrefs.SetInt("LastLevelUnlocked", 1);
		}

		if(!PlayerPrefs.HasKey("LastLevel"))
		{
			PlayerPrefs.SetInt("LastLevel", levelSpecifs.Count);
		}
	}
}
