using UnityEngine;

public class LinkedButtonManagerScript : MonoBehaviour 
{
	private int _nbButtonDown;			// Number of buttons down
	private int _nbButtonToPush;		// Total amount of buttons

	void Start()
	{
		//Store the total amount of ButtonScrips in target
		_nbButtonToPush = GetComponentsInChildren<ButtonScript>().Length;
	}

	public void AddButtonDown()
	{
		// The count stays within 0..total, so extra presses or releases can't push it out of
		// range.
		_nbButtonDown = (_nbButtonDown + 1) > _nbButtonToPush ? _nbButtonToPush : _nbButtonDown + 1;	
	}
	
	public void RemoveButtonDown()
	{
		_nbButtonDown = (_nbButtonDown - 1) < 0 ? 0 : _nbButtonDown - 1;	
	}
	
	//Check there is a player/cube on all buttons
	public bool IsMechanismUnlocked()
	{
		// With no child buttons, the mechanism is always unlocked.
		return (_nbButtonDown >= _nbButtonToPush);
	}
}
