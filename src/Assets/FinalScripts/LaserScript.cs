/*
 * Reacts to objects entering a robot's laser: a Player reloads its checkpoint, a mirror cube is
 * hinged to the robot and the beam recomputed, and any other cube reloads the checkpoint found at
 * its root. Cubes are ignored while the robot already follows one.
 */
using UnityEngine;

public class LaserScript : MonoBehaviour
{
	public GameObject Robot;						//Corresponding Robot
	
	private RobotScript _robotScript;				//Corresponding Robot Script
	
	private bool _followingCube;					//Is Robot carring cube
	
	private CheckPointScript _cpScript;
	
	void Start()
	{
		_robotScript = Robot.GetComponent<RobotScript>();
	}

	/// <summary>
	/// Caches the CheckPointScript of the touching object's topmost ancestor; while none is found
	/// it retries on each call.
	/// </summary>
	void SetChkPointScript(GameObject obj) {
		if(_cpScript == null) {
			GameObject parent = obj;
			while(parent.transform.parent != null) {
				parent = parent.transform.parent.gameObject;
			}
			_cpScript = parent.GetComponent<CheckPointScript>();
		}
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.CompareTag("Player")) {	
			SetChkPointScript(col.gameObject);
			if(_cpScript != null) {
				_cpScript.LoadCheckPoint(false);
			}
		}
		else if(col.gameObject.CompareTag("Cube") && !_robotScript.FollowingCube()) 
		{
			if (col.gameObject.GetComponent<CubePropertiesScript>().InPropertiesArray(CubePropertiesScript.MIRROR)) {
				_robotScript.ExpandLaser();
				_robotScript.SetJointRigidbody(col.rigidbody);
			} else {
				SetChkPointScript(col.gameObject);
				if(_cpScript != null) {
					_cpScript.LoadCheckPoint(false);
				}
			}
		}
	}
}
