/*
 * Shows the number of stocked cubes as two digit prefabs under this object. Start draws them once.
 * Update compares against CubeManagerScript each frame and only sets refreshCalled, which blocks
 * DisplayHUD, while updateNbCube clears the flag and draws again.
 */
using UnityEngine;

public class HUDScript : MonoBehaviour {

    public CubeManagerScript CMScript;
    
    public int nbCubes = 0;
    public int drawnObject = 0;
    public bool refreshCalled;

	// Use this for initialization
	void Start () {
        nbCubes = CMScript.GetNbCubesLeft();
        DisplayHUD();
	}

    void updateNbCube(int nbCube)
    {
        // Sets and then clears the flag, so the DisplayHUD call below always draws.
        nbCubes = nbCube;
        RefreshPage();
        refreshCalled = false;
        DisplayHUD();
    }

    void Update()
    {
        if (nbCubes != CMScript.GetNbCubesLeft())
        {
            nbCubes = CMScript.GetNbCubesLeft();
            RefreshPage();
        }
    }

    public void DisplayHUD()
    {
        if (!refreshCalled)
        {
            DrawNbCubeInLevel();
        }
    }

    public void DrawNbCubeInLevel()
    {
        // Splits the count into two digits, e.g. 12 gives unit 2 and tens 1; hundreds are dropped,
        // so 123 shows 23.
        int unit = nbCubes % 10;
        int tens = ((nbCubes % 100) - unit) / 10;

        GameObject digit = (GameObject)Instantiate(Resources.Load("DigitPrefab", typeof(GameObject)));
        digit.name = "Tens";
        digit.transform.parent = transform;
        digit.transform.localPosition = new Vector3(0.05f, 0.0f, 0.0f);
        digit.transform.localEulerAngles = new Vector3(0, 180, 0);
        digit.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        // Each digit keeps this HUD's transform in its DestroyButton.
        digit.GetComponent<DestroyButton>().RefreshCallerScript = transform;
        // Indexes textures by digit, so the prefab's TextureScript needs ten entries.
        digit.renderer.material.mainTexture = digit.GetComponent<TextureScript>().textures[tens];
        drawnObject++;

        GameObject digit2 = (GameObject)Instantiate(Resources.Load("DigitPrefab", typeof(GameObject)));
        digit2.name = "Unit";
        digit2.transform.parent = transform;
        digit2.transform.localPosition = new Vector3(0.08f, 0.0f, 0.0f);
        digit2.transform.localEulerAngles = new Vector3(0, 180, 0);
        digit2.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        digit2.GetComponent<DestroyButton>().RefreshCallerScript = transform;
        digit2.renderer.material.mainTexture = digit2.GetComponent<TextureScript>().textures[unit];
        drawnObject++;

    }

    public void RefreshPage()
    {
        refreshCalled = true;
    }
}
