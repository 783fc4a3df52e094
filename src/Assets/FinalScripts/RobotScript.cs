using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RobotScript : MonoBehaviour
{
	public GameObject Laser;			//Corresponding Laser
	
	public float LaserHeight;			//Height for the laser placment
	
	private Vector3 _target = new Vector3();				// point where the laser encounter an object and has to stop
	private Vector3 _laserInitPos = new Vector3();			// Laser positon (where it starts)
	
	private bool _followingCube;
	
	void Start()
	{
		// The origin is fixed at Start, so moving the robot later does not move where the ray
		// starts.
		_laserInitPos=new Vector3(transform.position.x, transform.position.y+LaserHeight, transform.position.z);
		ExpandLaser();
	}
	
	public void ExpandLaser()
	{
		float distance;
		
		// Direction in which the laser goes
		Vector3 forward = transform.TransformDirection(Vector3.right);
		
		// Saves where the ray encounter an object
		RaycastHit hit;
		// The range is 300. On a miss, the beam is drawn to full range.
		if (Physics.Raycast(_laserInitPos, forward, out hit, 300))
		{
			_target=hit.point;
		}
		else
			_target=_laserInitPos+forward*300;
		
		// On a miss, hit.collider is null. A robot in the path is deactivated and the ray is
		// re-cast 0.3 s later, so the beam continues past it.
		if(hit.collider && hit.collider.gameObject.CompareTag("Robot"))
		{
			hit.collider.gameObject.SetActive(false);
			StartCoroutine(WaitBeforeExpand (0.3f));
		}
		
		// Calculate the distance between the laser and the 
		distance=Mathf.Sqrt(Mathf.Pow((_target.x-transform.position.x),2)+Mathf.Pow((_target.z-transform.position.z),2));
		// For example, a distance of 100 gives a y scale of 0.5 and a local x of about 0.51.
		Laser.transform.localScale=new Vector3(Laser.transform.localScale.x, distance/200, Laser.transform.localScale.z);
		Laser.transform.localPosition=new Vector3(distance/195, Laser.transform.localPosition.y, Laser.transform.localPosition.z);
	}
	
	void OnCollisionEnter(Collision col){
			if(col.gameObject.CompareTag("Player")){
				//Elevate player to a checkpoint
				col.gameObject.GetComponent<CheckPointScript>().LoadCheckPoint(false);
			}
	}
	
	// Set the joint with cube to have the dislocated laser effect
	public void SetJointRigidbody(Rigidbody linkedRb)
	{
		gameObject.AddComponent<HingeJoint>();
		hingeJoint.axis = Vector3.zero;
		hingeJoint.anchor = Vector3.zero;
		// A force of 3 breaks the hinge easily, which ends the follow through OnJointBreak.
		hingeJoint.breakForce = 3;
		
		hingeJoint.connectedBody = linkedRb;
		
		_followingCube = true;
		// The laser is re-cast every 0.2 s while the cube is held, so the beam follows it.
		InvokeRepeating("ExpandLaser", 0.01f, 0.2f);
	}
	
	// Rapid check to have a beautiful moving laser
	public IEnumerator WaitBeforeExpand(float nbSec)
	{
		yield return new WaitForSeconds(nbSec);
		ExpandLaser();
	}
	
	void OnJointBreak(float breakForce)
	{
		StartCoroutine(WaitBeforeExpand (0.5f));
		_followingCube = false;
		// This stops the periodic re-cast. The single delayed re-cast started above still runs.
		CancelInvoke("ExpandLaser");
	}
	
	public bool FollowingCube()
	{
		return _followingCube;
	}
}
