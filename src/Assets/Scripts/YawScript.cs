/*
 * Turns the rigidbody around Y each physics step from horizontal mouse motion, scaled by
 * sensitivity and deltaTime.
 */
using UnityEngine;

public class YawScript : MonoBehaviour
{
    public float SensitivityX = 200f;
    private int _reversed = 1;
    
    void Start()
    {
    }
    
    public void ReverseYaw()
    {
        // Nothing in this class sets it back to 1, so the reversal lasts for this object.
        _reversed = -1;
    }
	
	private void FixedUpdate()
    {
        //player rotation around Y axis
		rigidbody.AddTorque(0, Input.GetAxis("Mouse X") * SensitivityX * _reversed * Time.deltaTime, 0, ForceMode.VelocityChange);
    }
}
