/*
 * Each physics step feeds the rigidbody's vertical velocity to MovementHandlerScript, then sets
 * the rigidbody velocity to the computed local velocity turned into world space. On collision, a
 * sticky child cube that touches a side surface is turned to face it and released.
 */
using UnityEngine;

public class PlayerDisplacement : MonoBehaviour
{
	public MovementHandlerScript MvHandlerScript;
	private Rigidbody _rigidbody;
	
	void Start()
	{
		_rigidbody = rigidbody;
	}
	
	private void FixedUpdate()
	{
		// This must come before GetCalculatedVelocity, or a jump would start one step late.
		MvHandlerScript.SetJumpValues(_rigidbody.velocity.y);
		_rigidbody.velocity = gameObject.transform.TransformDirection (MvHandlerScript.GetCalculatedVelocity());
	}
	
	private void OnCollisionEnter(Collision col)
	{
		ChildCubeCollider(col);
	}
	
	private void ChildCubeCollider(Collision col)
	{
		// Only the first contact point is checked.
		ContactPoint contact = col.contacts[0];
		if (contact.thisCollider.GetComponent<CubePropertiesScript>() && contact.thisCollider.name != "PlayerCollider")
		{
			// A normal with no X or Z part is a floor or ceiling, so it is skipped.
			if (contact.normal.x != 0 || contact.normal.z != 0)
			{
				// sticky item is to bind chid cubes
				if (contact.thisCollider.GetComponent<CubePropertiesScript>().InPropertiesArray(CubePropertiesScript.STICKY))
				{
					Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
					// The rotation maps the cube's up axis onto the wall normal, then adds a
					// quarter turn around world Y.
					rot = Quaternion.Euler(0, 90, 0) * rot;
					contact.thisCollider.transform.rotation = rot;
					gameObject.GetComponent<CubeManagerScript>().ReleaseItem(false, null);
				}
			}
		}
	}
}
