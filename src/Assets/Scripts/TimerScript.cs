/*
 * Displays CubeManagerScript's score time as up to five digit prefabs: hundreds, tens, units,
 * tenths and hundredths. FixedUpdate copies ScoreTime into _time, and Start draws once while _time
 * is still 0. Update then sets refreshCalled every frame, so DisplayTime draws nothing afterwards
 * unless the flag is cleared.
 */
using UnityEngine;

public class TimerScript : MonoBehaviour {

    /// <summary>
    /// Last score time copied from CMScript, in seconds plus penalties.
    /// </summary>
    float _time;
    public int drawnObject = 0;
    public bool refreshCalled;

    public CubeManagerScript CMScript;

	// Use this for initialization
	void Start () {
        this._time = 0;
        this.DisplayTime();
	}
	
	// Update is called once per frame
	void Update () {
        this.RefreshPage();
    }

    void FixedUpdate()
    {
        // Copied on the physics step, the same tick on which ScoreTime grows.
        _time = CMScript.ScoreTime;
    }

    public void DisplayTime()
    {
        if(!refreshCalled)
        {
           this.DrawTime();
        }
    }

    public void DrawTime()
    {
        // E.g. _time 57.25: unit 7, tens (int)(57.25 - 7) / 10 = 5, hundred (int)(57.25 - 5) / 100
        // = 0, tenth 572.5 % 10 = 2, hundredth 5725 % 10 = 5.
        int unit = (int) (this._time % 10);
        int tens = (int) (this._time % 100 - unit) / 10;
        // The casts truncate, and values of 1000 or more wrap because only % 1000 is kept.
        int hundred = (int) (this._time % 1000 - tens) / 100;
        
        int tenth = (int) (this._time * 10 % 10);
        int hundredth = (int) (this._time * 100 % 10);
        
        //Hundred Digit
        if(hundred !=0)
        {
            // A zero hundreds digit is left out rather than drawn as 0.
            GameObject digit = (GameObject)Instantiate(Resources.Load("DigitPrefab", typeof(GameObject)));
            digit.name = "TimerHundred";
            digit.transform.parent = transform;
            digit.transform.localPosition = new Vector3(-0.03f, 0.0015f, 0.0f);
            digit.transform.localEulerAngles = new Vector3(0, 180, 0);
            digit.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
            // Each digit points its DestroyButton at this timer's transform.
            digit.GetComponent<DestroyButton>().RefreshCallerScript = transform;
            digit.renderer.material.mainTexture = digit.GetComponent<TextureScript>().textures[hundred];
            drawnObject++;
        }

        GameObject digit2 = (GameObject)Instantiate(Resources.Load("DigitPrefab", typeof(GameObject)));
        digit2.name = "TimerTens";
        digit2.transform.parent = transform;
        digit2.transform.localPosition = new Vector3(-0.015f, 0.0015f, 0.0f);
        digit2.transform.localEulerAngles = new Vector3(0, 180, 0);
        digit2.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        digit2.GetComponent<DestroyButton>().RefreshCallerScript = transform;
        digit2.renderer.material.mainTexture = digit2.GetComponent<TextureScript>().textures[tens];
        drawnObject++;

        GameObject digit3 = (GameObject)Instantiate(Resources.Load("DigitPrefab", typeof(GameObject)));
        digit3.name = "TimerUnit";
        digit3.transform.parent = transform;
        digit3.transform.localPosition = new Vector3(0.0f, 0.0015f, 0.0f);
        digit3.transform.localEulerAngles = new Vector3(0, 180, 0);
        digit3.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        digit3.GetComponent<DestroyButton>().RefreshCallerScript = transform;
        digit3.renderer.material.mainTexture = digit3.GetComponent<TextureScript>().textures[unit];
        drawnObject++;

        GameObject digit4 = (GameObject)Instantiate(Resources.Load("DigitPrefab", typeof(GameObject)));
        digit4.name = "TimerTenth";
        digit4.transform.parent = transform;
        digit4.transform.localPosition = new Vector3(0.02f, 0.0f, 0.0f);
        digit4.transform.localEulerAngles = new Vector3(0, 180, 0);
        // Fraction digits are smaller and sit slightly lower than the whole digits.
        digit4.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
        digit4.GetComponent<DestroyButton>().RefreshCallerScript = transform;
        // Tenths and hundredths take their texture through digit3's TextureScript; every digit
        // comes from the same prefab.
        digit4.renderer.material.mainTexture = digit3.GetComponent<TextureScript>().textures[tenth];
        drawnObject++;

        GameObject digit5 = (GameObject)Instantiate(Resources.Load("DigitPrefab", typeof(GameObject)));
        digit5.name = "TimerUndredth";
        digit5.transform.parent = transform;
        digit5.transform.localPosition = new Vector3(0.03f, 0.0f, 0.0f);
        digit5.transform.localEulerAngles = new Vector3(0, 180, 0);
        digit5.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
        digit5.GetComponent<DestroyButton>().RefreshCallerScript = transform;
        digit5.renderer.material.mainTexture = digit3.GetComponent<TextureScript>().textures[hundredth];
        drawnObject++;
    }
    
    public void RefreshPage()
    {
        refreshCalled = true;
    }
}
