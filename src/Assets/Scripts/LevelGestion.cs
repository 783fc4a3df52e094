/*
 * Ends a level when the player touches the trigger named "End". It records the next level as
 * unlocked in PlayerPrefs, waits one second, then freezes time and swaps the HUD for the results
 * view. After that, Update sends the player to the final scene on the last level, or to the next
 * level when Return is pressed.
 */
using System.Collections;
using UnityEngine;

public class LevelGestion : MonoBehaviour
{
	public int currentLevel;
	private CubeManagerScript _cmScript;
	public GameObject HairCross;
	public GameObject HUD;
	public GameObject Timer;
	public GameObject EnterIcon;
	private bool _endReached;
	
	private void Start()
	{
		_cmScript = gameObject.GetComponent<CubeManagerScript>();
	}
	
	private void Update()
	{
		if (_endReached)
		{
			// On the last level this check loads the final scene straight away, with no key press.
			if (currentLevel == PlayerPrefs.GetInt("LastLevel"))
				// end of the game
				Application.LoadLevel("FinalScene");
			if (Input.GetKeyDown(KeyCode.Return))
				Application.LoadLevel("Level" + (currentLevel + 1));
		}
	}
	
	private IEnumerator OnTriggerEnter(Collider collider)
	{
		if (collider.transform.name == "End")
		{
			// The unlock value is only ever raised, so replaying an earlier level never lowers it.
			// The last level unlocks nothing.
			if (currentLevel != PlayerPrefs.GetInt("LastLevel") && PlayerPrefs.GetInt("LastLevelUnlocked") < currentLevel + 1)
				PlayerPrefs.SetInt("LastLevelUnlocked", currentLevel + 1);
			_cmScript.ResetBouncinessToAvoidCrash();
			// The one-second wait runs at normal time scale. EndLevelPause sets time scale to 0
			// only after it ends.
			yield return new WaitForSeconds(1);
			EndLevelPause();
			_endReached = true;
		}
	}
	
	public void EndLevelPause()
	{
		// Time scale 0 stops physics and any FixedUpdate-driven movement, camera and yaw scripts.
		Time.timeScale = 0;
		Screen.lockCursor = false;
		Screen.showCursor = true;
		_cmScript.SaveScoreTime();
		_cmScript.enabled = false;
		GetComponentInChildren<PitchScript>().enabled = false;
		// remove HUD, hair cross, timer to center
		HUD.SetActive(false);
		HairCross.SetActive(false);
		// show continue icon
		EnterIcon.SetActive(true);
		// show level results
		Timer.transform.localPosition = new Vector3(0, 0, 0.4f);
		// The timer is moved to the centre and enlarged so it shows the level result.
		Timer.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
	}
}
