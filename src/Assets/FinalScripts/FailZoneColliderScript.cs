/*
 * Sends the player back to the last checkpoint whenever an object tagged Player enters this
 * trigger.
 */
using UnityEngine;

public class FailZoneColliderScript : MonoBehaviour 
{	
	public GameObject Player;
	
	private CheckPointScript _chkScript;
	
	void Start () 
	{
		_chkScript = Player.GetComponent<CheckPointScript>();
	}
	
	void OnTriggerEnter(Collider other) 
	{
		if(other.gameObject.CompareTag("Player")) 
		{
			_chkScript.LoadCheckPoint(false);
		}
	}
}
