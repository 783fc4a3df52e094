using UnityEngine;

public class FinalScript : MonoBehaviour 
{
	// Update is called once per frame
	void Update () 
	{
		//IF PLAYER PUSH ENTER KEY, WE CHANGE SCENE
		if(Input.GetKeyDown(KeyCode.Return))
		{
			// "MainMenu" must be a scene included in the build.
			Application.LoadLevel("MainMenu");
		}
	}
}
