/*
 * Snapshots part of the game state when a checkpoint is reached and restores it later.
 * SaveInformations records which cubes sit in the sibling CubeManagerScript's stock, each robot's
 * rotation and active flag, and the checkpoint's index in CheckPoints. LoadCheckPoint moves the
 * player back to that checkpoint and replays the records, or reloads the level if nothing was
 * saved.
 */
using System;
using System.Collections;
using UnityEngine;

public class CheckPointScript : MonoBehaviour 
{
    public GameObject[] Robots = null;
    public GameObject[] CheckPoints = null;
    private GameObject _lastChkPnt = null;
    private CubeManagerScript _cmScript;
    private ArrayList _cubesDispo;
    private RobotInfos[] _robots;
    /// <summary>
    /// Index into CheckPoints of the last saved checkpoint; -1 until a save matches one.
    /// </summary>
    private int _currentCp = -1;

    private void Start()
    {
        this._cmScript = this.gameObject.GetComponent<CubeManagerScript>();
        this._robots = new RobotInfos[this.Robots.Length];
        this._cubesDispo = new ArrayList();
        this._lastChkPnt = null;
    }

    public void SaveInformations(GameObject checkPointTriggered)
    {
        // Re-entering the same checkpoint keeps the first snapshot instead of overwriting it.
        if (this._lastChkPnt != null && checkPointTriggered == this._lastChkPnt)
            return;
        this._lastChkPnt = checkPointTriggered;

        //Save informations which CubeManager need
        this._cubesDispo.Clear();
        // Only the numbers of cubes stocked at save time are kept, and LoadCheckPoint recalls
        // exactly these cubes to stock.
        foreach (CubeStruct cube in this._cmScript.GetCubes())
        {
            if (cube.Available)
                this._cubesDispo.Add(cube.NumCube);
        }

        //Save informations of robot for determine what they have to activate 
        for (int i = 0; i < this.Robots.Length; ++i)
        {
            this._robots[i].Rotation = this.Robots[i].transform.rotation;
            this._robots[i].Activated = this.Robots[i].activeSelf;
        }

        //Save current Cp for Robot targeted and get the next one every update
        for (int i = 0; i < this.CheckPoints.Length; ++i)
        {
            // If the object is not in CheckPoints, _currentCp keeps its previous value.
            if (checkPointTriggered.Equals(this.CheckPoints[i]))
            {
                this._currentCp = i;
                break;
            }
        }
    }

    public void LoadCheckPoint(bool nextCp = false)
    {
        if (nextCp)
        {
            // With no save yet, _currentCp is -1, so this moves the player to CheckPoints[0].
            if (_currentCp + 1 < this.CheckPoints.Length)
            {
                this.gameObject.transform.position = this.CheckPoints[this._currentCp + 1].transform.position;
                this.gameObject.transform.rotation = this.CheckPoints[this._currentCp + 1].transform.rotation;
            }
            else
                Debug.Log("No more Check Point");
            return;
        }
        // Without a saved checkpoint the whole level reloads, after every cube's bounciness is
        // zeroed.
        if (this._lastChkPnt == null)
        {
            this._cmScript.ResetBouncinessToAvoidCrash();
            Application.LoadLevel(Application.loadedLevel);
            return;
        }

        //Reset Player Transform
        this.gameObject.transform.position = this._lastChkPnt.transform.position;
        this.gameObject.transform.rotation = this._lastChkPnt.transform.rotation;

        //Reset cubesDispo
        foreach (int cube in this._cubesDispo)
        {
            // Passing resetProperty true clears the cube's properties; cubes already in stock are
            // left as they are.
            this._cmScript.SetAvailableCube(cube, true, true);
        }

        //Reset Robots Transform and State
        for (int i = 0; i < this.Robots.Length; ++i)
        {
            this.Robots[i].transform.rotation = this._robots[i].Rotation;
            this.Robots[i].SetActive(this._robots[i].Activated);
        }
    }
}
