using UnityEngine;

public class DestroyButton : MonoBehaviour 
{
	public Transform RefreshCallerScript;
	private DisplayLevel DisplayLevelsScript;
	private HUDScript HScript;
	private TimerScript TScript;
	
	
	
	// Use this for initialization
	void Start () 
	{
		DisplayLevelsScript = null;
		HScript = null;
		// Which refresh source this object reports to depends on which of the three scripts sits
		// on RefreshCallerScript.
		if(RefreshCallerScript.GetComponent<DisplayLevel>())
			DisplayLevelsScript = RefreshCallerScript.GetComponent<DisplayLevel>();
		if(RefreshCallerScript.GetComponent<HUDScript>())
			HScript = RefreshCallerScript.GetComponent<HUDScript>();
		if(RefreshCallerScript.GetComponent<TimerScript>())
			TScript = RefreshCallerScript.GetComponent<TimerScript>();
	}
	
	// Update is called once per frame
	// De facon géantesque, on fait un refresh de la totalité des éléments
	void Update () 
	{
		// Si le refresh est appelé sur le bon script
		if(DisplayLevelsScript != null && DisplayLevelsScript.refreshCalled)
		{
			// Each drawn object destroys itself when its caller refreshes. The last one clears the
			// flag, and only then does the redraw call get past the guard in DisplayLevels.
			// Destroy takes effect at the end of the frame.
			DisplayLevelsScript.drawnObject--;
			Destroy(gameObject);
			if(DisplayLevelsScript.drawnObject == 0)
				DisplayLevelsScript.refreshCalled = false;
			DisplayLevelsScript.DisplayLevels();
		}
		if(HScript != null && HScript.refreshCalled)
		{
			HScript.drawnObject--;
			Destroy(gameObject);
			if(HScript.drawnObject == 0)
				HScript.refreshCalled = false;
			HScript.DisplayHUD();
		}
		if(TScript != null && TScript.refreshCalled)
		{
			TScript.drawnObject--;
			Destroy(gameObject);
			if(TScript.drawnObject == 0)
				TScript.refreshCalled = false;
			TScript.DisplayTime();
		}
	}
}
