/*
 * Reads ZQSD and Space input each frame and builds the velocity that displacement scripts fetch in
 * FixedUpdate. Other scripts set the jump state through SetGrounded. SetJumpValues must run before
 * GetCalculatedVelocity in the same step so that a pending jump is applied. Pressing N orders a
 * checkpoint reload, which is done in the next physics step.
 */
using UnityEngine;

public class MovementHandlerScript : MonoBehaviour
{
	public float WalkSpeed = 200;
	private bool _jumping;
	private bool _grounded;
	private float _walkSpeed = 200;
	private bool _onJumpPress;
	public float JumpHeight = 1f;
	private bool _orderNextCp;
	private Vector3 _wantedDirection;
	private Vector3 _jumperDirection;
	private CheckPointScript _checkPointScript;
	
	private void Start()
	{
		_jumping = false;
		_grounded = true;
		_onJumpPress = false;
		_orderNextCp = false;
		_walkSpeed = WalkSpeed;
		_wantedDirection = Vector3.zero;
		_checkPointScript = gameObject.GetComponent<CheckPointScript>();
	}
	
	private void Update()
	{
		// direction handling
		_wantedDirection = Vector3.zero;
		// Z wins over S when both are held, and Q wins over D.
		if (Input.GetKey(KeyCode.Z))
			_wantedDirection += Vector3.forward;
		else if (Input.GetKey(KeyCode.S))
			_wantedDirection += Vector3.back;
		// The N debug key is only read when neither Q nor D is held.
		if (Input.GetKey(KeyCode.Q))
			_wantedDirection += Vector3.left;
		else if (Input.GetKey(KeyCode.D))
			_wantedDirection += Vector3.right;
		// debug check point
		else if (Input.GetKeyDown(KeyCode.N))
			_orderNextCp = true;
		
		// jumping
		if (!_jumping && _grounded && Input.GetKeyDown(KeyCode.Space))
			_onJumpPress = true;
		// Releasing Space cancels a jump that has not yet been consumed.
		if (Input.GetKeyUp(KeyCode.Space))
			_onJumpPress = false;
	}

    private void FixedUpdate()
	{
		// call load checkpoint
		if (_orderNextCp)
		{
			_orderNextCp = false;
			_checkPointScript.LoadCheckPoint(true);
		}
	}
	
	public float CalcJumpForce()
	{
		// Uses sqrt(2·g·h) with g = 10. JumpHeight 1 gives about 4.47.
		return Mathf.Sqrt(2f * 10f * JumpHeight);
	}

	public void SetGrounded(bool grounded)
	{
		_grounded = grounded;
		_jumping = !grounded;
	}
	
	public void SetJumpValues(float previousJumpVelocity)
	{
		// Keeps the rigidbody's current vertical velocity unless a new jump starts this step.
		_jumperDirection = new Vector3 (0, previousJumpVelocity, 0);
		if (_onJumpPress && !_jumping)
		{
			_jumperDirection = Vector3.up * CalcJumpForce();
			_jumping = true;
		}
	}
	
	public Vector3 GetCalculatedVelocity()
	{
		// Both parts are scaled by deltaTime, and the jump part also by 50. Walking forward at 200
		// with a deltaTime of 0.02 gives 4.
		return (_wantedDirection.normalized * _walkSpeed + _jumperDirection * 50) * Time.deltaTime;
	}
	
	public void SetWalkSpeed(float speed)
	{
		_walkSpeed = speed;
	}
}
