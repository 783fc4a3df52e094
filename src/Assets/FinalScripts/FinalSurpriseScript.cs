/*
 * Activates the Robots object when anything enters this trigger.
 */
using UnityEngine;

public class FinalSurpriseScript : MonoBehaviour 
{
	public GameObject Robots;
	
	void OnTriggerEnter(Collider col) 
	{
		Robots.SetActive(true);
	}
}
