/*
 * Adds vertical mouse motion to a pitch angle, clamps it and applies it as the local X rotation.
 * It also locks the cursor at start. Only on "Main Camera" is the pitch passed to the parent's
 * CubeManagerScript, so the held cube follows the view.
 */
using UnityEngine;

public class PitchScript : MonoBehaviour
{
	public float SensitivityX = 15f;
	public float SensitivityY = 15f;
	public float MinimumY = -60f;
	public float MaximumY = 60f;
	private float _rotationY;
	private CubeManagerScript _cmScript;
	
	private void Start ()
	{
		if (rigidbody)
			rigidbody.freezeRotation = true;
		Screen.lockCursor = true;
		
		if (gameObject.name == "Main Camera")
			_cmScript = gameObject.transform.parent.GetComponent<CubeManagerScript>();
	}
	
	private void FixedUpdate ()
	{
		_rotationY += Input.GetAxis ("Mouse Y") * SensitivityY;
		// With the defaults, the pitch stays between -60 and 60 degrees however far the mouse
		// moves.
		_rotationY = Mathf.Clamp (_rotationY, MinimumY, MaximumY);
		
		// moving cube with camera
		if (_cmScript)
			_cmScript.AdjustCubeOnCameraView(_rotationY, MaximumY);
		
		// adjusting camera
		transform.localEulerAngles = new Vector3(-_rotationY, transform.localEulerAngles.y, 0);
	}
}
