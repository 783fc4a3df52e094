/*
 * Maps a clicked menu object's name to an action code for the caller: quit, page back or forward,
 * resume, reload the current checkpoint and resume, or otherwise load the scene named like the
 * object.
 */
using UnityEngine;

public class FireScript : MonoBehaviour
{
	public GameObject Player;
	private CubeManagerScript _cmScript;
	private CheckPointScript _chkPScript;

	void Start()
	{
		if(Player != null)
		{
			_chkPScript = Player.GetComponent<CheckPointScript>();
			_cmScript = Player.GetComponent<CubeManagerScript>();
		}
	}

	// Return values
	// 0 = good
	// -1 = back
	// 1 = front
	// 2 = resume
	// other = wrong
	public int Fire()
	{
		if(transform.name=="Quit")
		{
			Application.Quit();
			return 0;
		} 
		else if(transform.name == "BackButton")
		{
			return -1;
		}
		else if(transform.name == "FrontButton")
		{
			return 1;
		}
		else if(transform.name == "Resume")
		{
			return 2;
		}
		else if(transform.name == "CurrentLevel")
		{
			if(Player != null)
			{
				_chkPScript.LoadCheckPoint(false);
			}
			return 2;
		}
		else
		{
			if(Player != null)
			{
				_cmScript.ResetBouncinessToAvoidCrash();
			}
			// Level buttons are named after their level's Name, so clicking one loads that scene.
			Application.LoadLevel(transform.name);
		}
		return 0;
	}
	
}
