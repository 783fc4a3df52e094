using UnityEngine;

public class PauseManager : MonoBehaviour {

    public bool gamePaused = false;
    public GameObject pauseMenu;
    public GameObject hairCross;
    public GameObject HUD;

    // Input to call pause
    KeyCode pauseInput = KeyCode.Escape;

    // Use this for initialization
    void Start () {
        // Starting unpaused puts the cursor, menu, HUD and scripts into a known state.
        UnpauseGame();
    }
	
	// Update is called once per frame
	void Update () {
        // Check if pause button is pressed
        if (Input.GetKeyDown(pauseInput))
        {
            // The paused state is read from timeScale, not from gamePaused.
            if (Time.timeScale != 0)
            {
                PauseGame();
            }
            else
            {
                UnpauseGame();
            }
        }
	}

    public void PauseGame()
    {
        Time.timeScale = 0;
        gamePaused = true;

        pauseMenu.SetActive(true);
    
        Screen.lockCursor = false;
        Screen.showCursor = true;

        //Disable scripts that still work while timescale is set to 0
        this.GetComponent<CubeManagerScript>().enabled = false;
        this.GetComponentInChildren<PitchScript>().enabled = false;
        
        this.HUD.SetActive(false);
        this.hairCross.SetActive(false);
    }

    public void UnpauseGame()
    {
        Time.timeScale = 1;
        gamePaused = false;

        pauseMenu.SetActive(false);

        Screen.lockCursor = true;
        Screen.showCursor = false;

        this.GetComponent<CubeManagerScript>().enabled = true;
        this.GetComponentInChildren<PitchScript>().enabled = true;

        this.HUD.SetActive(true);
        this.hairCross.SetActive(true);
    }
}
