/*
 * When a trigger collider leaves this trigger, sets the parent cube's bounciness to 0.97. If that
 * collider is the one named "FeetCollider", it also runs the speed-boost check first.
 */
using UnityEngine;

public class TopColliderScript : MonoBehaviour
{
	private CubePropertiesScript _cbPropScript;
	
	private void Start()
	{
		_cbPropScript = transform.parent.GetComponent<CubePropertiesScript>();
	}
	
	private void Update()
	{
	}
	
	private void OnTriggerEnter(Collider col)
	{
	}
	
	private void OnTriggerExit(Collider col)
	{
		// Colliders that are not triggers are ignored here.
		if (col.isTrigger)
		{
			if (col.name == "FeetCollider")
				_cbPropScript.CheckForSpeedBoost();
			_cbPropScript.SetBounciness(0.97f);
		}
	}
}
