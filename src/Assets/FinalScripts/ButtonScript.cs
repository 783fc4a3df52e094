using UnityEngine;

[RequireComponent(typeof(Animation))]

//Class to trigger a target animation
public class ButtonScript : MonoBehaviour {

	public  GameObject Target;		//Object which plays animation
	public bool Linked;				//Does the mechanism needs another button to be activated ?
	
	public int _cnt = 0;							//Nb of object on the button
	
	Animation[] _animations;					//Target Animations

	private LinkedButtonManagerScript _lbmScript;					//Script linked with the ButtonManager
	
	void Start()
	{
		// Store all animations on the target puzzle object
		_animations = Target.GetComponentsInChildren<Animation>();
		
		if(Linked)
			_lbmScript = transform.parent.parent.GetComponent<LinkedButtonManagerScript>();
	}
	
	void OnTriggerEnter(Collider col)
	{

		bool addButton = false;
		// Only non-trigger colliders that are root objects or named "PlayerCollider" are counted.
		// Other colliders still play the press animation but leave _cnt unchanged.
		if(!col.isTrigger) {
			if(col.transform.parent == null || col.name == "PlayerCollider") {
				addButton = true;
				_cnt++;
			}
			
		}
		StartAnim(animation, false);		//BUTTON GETS DOWN
		
		if(Linked)
		{
			// The manager is told only when the first counted object arrives, so two objects on
			// one button count as one pressed button.
			if(addButton && _cnt == 1)
				_lbmScript.AddButtonDown();
		
			// IF ALL BUTTONS ARE PRESSED THE MECHANISM CAN BE ACTIVATED
			if(_lbmScript.IsMechanismUnlocked()){
				PlayAllTargetAnimations(false);
			}
		}
		else
		{
			PlayAllTargetAnimations(false);
		}
	}         
	
	void OnTriggerExit(Collider col)
	{
		bool removeButton = false;
		if(!col.isTrigger) {
			if(col.transform.parent == null || col.name == "PlayerCollider") {
				removeButton = true;
				_cnt--;
			}
		}
		// The button rises only once no counted object remains on it.
		if (_cnt <= 0)
		{	
			StartAnim(animation, true);				//BUTTON GETS UP
			
			if(Linked)
			{
				if(removeButton)
				{
					_lbmScript.RemoveButtonDown();
				}
			
				if(!_lbmScript.IsMechanismUnlocked()){
					PlayAllTargetAnimations(true);
				}
			}
			else
			{
				PlayAllTargetAnimations(true);
			}
		}
	}

	void StartAnim(Animation anim, bool reverse)
	{
		foreach (AnimationState state in anim) {
			// Clamping lets a reversal mid-clip start from the current pose. A speed equal to the
			// clip length makes any clip last one second; for example, a 2 s clip runs at speed 2.
			state.time = Mathf.Clamp(state.time, 0.0f, state.length);
			state.speed = reverse ? -state.length : state.length;
			anim.Play(state.name);
		}
	}

	void PlayAllTargetAnimations(bool playReversed)
    {
        foreach (Animation anim in _animations)
        {  
      		StartAnim(anim, playReversed);
        }
    }	
}
