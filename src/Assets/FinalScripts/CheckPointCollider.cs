using UnityEngine;

public class CheckPointCollider : MonoBehaviour
{
	public GameObject Player;
	
	public int CpIndex;
	
	private CheckPointScript _chkPntScript;
	
	// variable qui permet de ne pas enregistrer plusieurs fois le même lieu...
	private bool _checked = false;
	
	void Start()
	{
		_chkPntScript = Player.GetComponentInChildren<CheckPointScript>();
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(!_checked)
		{
			if(other.gameObject.CompareTag("Player"))
			{
				// This is set before saving, so the zone records the checkpoint only on the first
				// Player-tagged entry.
				_checked = true;
				_chkPntScript.SaveInformations(gameObject);			
			}
		}
	}
}
