/*
 * Moves a second body with the player's computed velocity, mirrored on local X. It does nothing
 * until SetMvHandler supplies a player.
 */
using UnityEngine;

public class ObjectDisplScript : MonoBehaviour
{
	private MovementHandlerScript _mvHandlerScript;
	private Rigidbody _rigidbody;
	
	void Start()
	{
		_rigidbody = rigidbody;
		// Turns the body half a turn around Y, so that its local axes face the player.
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + 180, 0);
	}
	
	public void SetMvHandler(GameObject player)
	{
		_mvHandlerScript = player.GetComponent<MovementHandlerScript>();
	}
	
	private void FixedUpdate()
	{
		if (_mvHandlerScript != null)
		{
			Vector3 localVelocity = _mvHandlerScript.GetCalculatedVelocity();
			Vector3 invertedVL = new Vector3(-localVelocity.x, localVelocity.y, localVelocity.z);
			// invert x value for movement
			_rigidbody.velocity = gameObject.transform.TransformDirection(invertedVL);
		}
	}
}
