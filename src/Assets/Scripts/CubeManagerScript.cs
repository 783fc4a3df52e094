/*
 * Runs the player's pool of throwable cubes and the level's score time. Start applies the level's
 * entry from DisplayLevel's XML data, then spawns NbCubes ClassicCube prefabs and sends each to
 * stock through SetAvailableCube, whose coroutine parks the cube inside the player and counts it
 * in _nbCubesLeft. Update drives a Free, Hold, Mirrored, Release state machine from mouse and key
 * input on the selected cube _currentNumCube. Right-clicking a placed cube only records it, and
 * FixedUpdate then recalls it and refunds its time penalty. ReleaseItem, also called by cubes
 * sticking to walls, drops the cube, charges its penalty and selects the next stocked one.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class CubeManagerScript : MonoBehaviour
{
    #region Fields
    // Editable values
    public bool BouncingAvailable = true;
    public bool StickyAvailable = true;
    public bool MirrorAvailable = true;
    public float CatchRange = 3;
    public float HoldDistance = 1.5f;
    public float HoverTimer = 1;
    public LayerMask LayerMask = -1;
    public int NbCubes = 3;
    public float MaxHoldingHeightBot = 2.0f;
    public float MaxHoldingHeightTop = 2.0f;

    // Private memebers
    private CubeStruct[] _cubes;
    private CubeState _cubeState;
    /// <summary>
    /// Count of cubes in stock; StockCube increments it and ReleaseItem decrements it, never below
    /// 0.
    /// </summary>
    private int _nbCubesLeft;
    /// <summary>
    /// Flipped together with the selected cube's MIRROR property by key 3; while set, Z or S
    /// detaches a held cube into Mirrored mode.
    /// </summary>
    private bool _mirrorAway;
    private int _currentNumCube;
    /// <summary>
    /// Cube number picked by right click, -1 when none; consumed in the next FixedUpdate.
    /// </summary>
    private int _catchCube = -1;
    private float _scoreTime;
    // lvlspecifs contain specific information for each level
    private List<LevelSpecification> _lvlspecifs;
    private int _currentLvlSpecif = 0;

    // Read only members
    public float ScoreTime {get{ return _scoreTime; }}
    #endregion

    #region Initializer/Updater
    void Start ()
    {
        _scoreTime = 0;
        _lvlspecifs = DisplayLevel.LoadXmlInformations();
        // Must run before the cube array is built, since it can replace NbCubes.
        SetLevelSpecifications();

        _cubes = new CubeStruct[NbCubes];
        _currentNumCube = 0;
        MovementHandlerScript mvPer = this.gameObject.GetComponent<MovementHandlerScript>();
        for (int curCuCount = 0; curCuCount < NbCubes; ++curCuCount)
        {
            _cubes[curCuCount] = new CubeStruct();
            GameObject curCu = (GameObject)Instantiate(Resources.Load("ClassicCube", typeof(GameObject)));
            curCu.name = "Cube" + curCuCount;
            _cubes[curCuCount].Cube = curCu;
            _cubes[curCuCount].NumCube = curCuCount;
            // Starting unavailable makes SetAvailableCube below run the stocking coroutine, so
            // _nbCubesLeft stays 0 until about 0.1 s after start.
            _cubes[curCuCount].Available = false;
            _cubes[curCuCount].CbPropScript = curCu.GetComponent<CubePropertiesScript>();
            _cubes[curCuCount].CbPropScript.SetCmAndMvHandlerScript(this, mvPer);
            SetAvailableCube(curCuCount, true);
        }
    }
	
	/// <summary>
    /// Called once every frame.
    /// Looks for input and acts accordingly.
    /// </summary>
	void Update ()
    {       
		if(_cubeState == CubeState.Free)
		{
            if (Input.GetMouseButtonDown(1))
            {
                RaycastHit hit;
                Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));

                // Does the ray intersect any objects excluding the player layer
                if (Physics.Raycast(ray, out hit, CatchRange, LayerMask) && hit.rigidbody) {
                    GameObject curCu = hit.rigidbody.gameObject;
                    foreach(CubeStruct cube in _cubes)
                    {
                        if (cube.Cube == curCu)
                        {
                            _catchCube = cube.NumCube;
                        }
                    }
                }
            }
            
            if(_nbCubesLeft > 0)
            {
                if(Input.GetAxis("Mouse ScrollWheel") < 0 )
                {
                    DecrementCurrentNumCube();
                }
                if(Input.GetAxis("Mouse ScrollWheel") > 0)
                {
                    IncrementCurrentNumCube();
                }
                if(Input.GetMouseButtonDown(0))
                {
                    _cubeState = CubeState.Hold;
                    // The cube stays parented to the player from StockCube, so it follows the
                    // player; removing its rigidbody keeps physics from moving it while held.
                    _cubes[_currentNumCube].Cube.transform.position = this.transform.position + this.transform.forward * HoldDistance;
                    _cubes[_currentNumCube].Cube.SetActive(true);
                    Destroy(_cubes[_currentNumCube].Cube.rigidbody);
                }
                CheckNewProperties();
            }
		}
		else if (_cubeState == CubeState.Hold)
		{
            CheckNewProperties();
			if(_mirrorAway)
            {
                // Detaching gives the cube its own gravity-free rigidbody that turns only about Y,
                // unparents it, and adds an ObjectDisplScript given the player object plus a
                // YawScript set to reverse yaw.
                if(Input.GetKey(KeyCode.Z) || Input.GetKey(KeyCode.S))
                {
                    GameObject curCu = _cubes[_currentNumCube].Cube;
                    this._cubeState = CubeState.Mirrored;
                    curCu.AddComponent<Rigidbody>();
                    curCu.rigidbody.useGravity = false;
                    curCu.rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
                    curCu.rigidbody.angularDrag = 20;
                    ObjectDisplScript curOD = curCu.AddComponent<ObjectDisplScript>();
                    curOD.SetMvHandler(this.gameObject);
                    YawScript yaw = curCu.AddComponent<YawScript>();
                    yaw.ReverseYaw();
                    curCu.transform.parent = null;
                }
            }

            if(!Input.GetMouseButton(0))
            {
                _cubeState = CubeState.Release;
            }
		}
		else if (_cubeState == CubeState.Mirrored)
		{

			if(!Input.GetMouseButton(0))
			{
				_cubeState = CubeState.Release;
			}
		}
		else if (_cubeState == CubeState.Release)
		{
			ReleaseItem();
		}
	}

    /// <summary>
    /// Called once every fixe update.
    /// Looks for input and acts accordingly for physics.
    /// </summary>
    void FixedUpdate()
    {
        // Recalling refunds the penalty that ReleaseItem charged when the cube was dropped.
        if (_catchCube != -1)
        {
            SetAvailableCube(_catchCube, true);
            _scoreTime -= _cubes[_catchCube].Cube.GetComponent<CubePropertiesScript>().MalusTime();
            _catchCube = -1;
        }

        // Inside FixedUpdate, Time.deltaTime is the fixed step, so the score grows by that step on
        // each physics tick.
        _scoreTime += Time.deltaTime;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Searches from index 0 for the entry named like the loaded scene. If none matches, the
    /// inspector values stay, and SaveScoreTime needs a match to index the list.
    /// </summary>
    private void SetLevelSpecifications() {
        bool find = false;
        while (!find && _currentLvlSpecif < _lvlspecifs.Count) {
            if (_lvlspecifs[_currentLvlSpecif].Name == Application.loadedLevelName) {
                BouncingAvailable = _lvlspecifs[_currentLvlSpecif].HasBouncy;
                StickyAvailable = _lvlspecifs[_currentLvlSpecif].HasSticky;
                MirrorAvailable = _lvlspecifs[_currentLvlSpecif].HasMirror;
                NbCubes = _lvlspecifs[_currentLvlSpecif].NbCubes;
                find = true;
            }
            else
                ++_currentLvlSpecif;
        }
    }

    /// <summary>
    /// Save In LevelSpecificationList, in LevelManager,
    /// The time push by player in his currentLevel.
    /// </summary>
    public void SaveScoreTime() {
        LevelSpecification lvlSpecif = _lvlspecifs[_currentLvlSpecif];
        // A BestTime of 0 means no record yet; e.g. a record of 42.5 and a run of 38.1 stores
        // 38.1.
        if (lvlSpecif.BestTime == 0 || lvlSpecif.BestTime > this.ScoreTime) {
            lvlSpecif.BestTime = this.ScoreTime;
        }
        // Writing the entry back keeps the list updated whether or not LevelSpecification is a
        // value type.
        _lvlspecifs[_currentLvlSpecif] = lvlSpecif;
        DisplayLevel.SaveXmlInformations(_lvlspecifs);
    }

    /// <summary>
    /// Push the cube up, then after a short wait move it to the Void
    /// </summary>
    /// <param name="numCube">
    /// Numer of cube
    /// </param>
    private IEnumerator WaitAndMoveCubeToTheVoid(int numCube)
    {
        // A cube stuck in place is kinematic, so this is cleared first for the upward 5 unit/s
        // push to act.
        _cubes[numCube].Cube.rigidbody.isKinematic = false;
        _cubes[numCube].Cube.rigidbody.velocity = new Vector3(0,5,0);

        yield return new WaitForSeconds(0.1f);
        StockCube(_cubes[numCube].Cube);
        // Available is set only after StockCube, so during the 0.1 s wait the cube is neither
        // counted nor reachable by scrolling.
        _cubes[numCube].Available = true;
    }

    /// <summary>
    /// Balance cubes between them and Player
    /// </summary>
    /// <param name="numCube">
    /// Numer of cube
    /// </param>
    /// <param name="isAvailable">
    /// Status on cube, Aavailable in void or not
    /// </param>
    /// <param name="resetProperty">
    /// Reset the cube properties
    /// </param>
    public void SetAvailableCube(int numCube, bool isAvailable, bool resetProperty = false)
    {
        // Even when the cube is already in stock, this call makes it the selected cube. The false
        // branch marks _currentNumCube rather than numCube; ReleaseItem passes _currentNumCube
        // there anyway.
        if (isAvailable)
        {
            _currentNumCube = numCube;
            if (!_cubes[_currentNumCube].Available)
            {
                //Reset the cube parameters
                if (resetProperty)
                    _cubes[_currentNumCube].CbPropScript.ResetProperties();

                //Move the cube from Player to the Void
                StartCoroutine(WaitAndMoveCubeToTheVoid(numCube));
            }
        }
        else
            _cubes[_currentNumCube].Available = false;
    }

    private void StockCube(GameObject cube)
    {
        // Reset cube
        cube.transform.parent = this.gameObject.transform;
        // Parks the cube at the player's position as a deactivated child with no velocity, gravity
        // or bounce, ready to be drawn again.
        cube.transform.position = this.gameObject.transform.position;
        cube.transform.rotation = this.gameObject.transform.rotation;
        cube.rigidbody.useGravity = false;
        cube.rigidbody.isKinematic = false;
        cube.collider.material.bounciness = 0;
        cube.rigidbody.velocity = Vector3.zero;
        cube.SetActive(false);
        _nbCubesLeft++;
    }

    private void CheckNewProperties()
    {
        if (StickyAvailable && Input.GetKeyDown(KeyCode.Alpha2))    // AlphaKey2: gives sticky properties
        {
            _cubes[_currentNumCube].CbPropScript.AddProperties(CubePropertiesScript.STICKY);
        }
        if (BouncingAvailable && Input.GetKeyDown(KeyCode.Alpha1))  // AlphaKey1: gives bouncy properties
        {
            _cubes[_currentNumCube].CbPropScript.AddProperties(CubePropertiesScript.BOUNCING);
        }
        if (MirrorAvailable && Input.GetKeyDown(KeyCode.Alpha3))    // AlphaKey3: gives mirror properties
        {
            _mirrorAway = !_mirrorAway;
            _cubes[_currentNumCube].CbPropScript.AddProperties(CubePropertiesScript.MIRROR);
        }
    }

    /// <summary>
    /// Release item
    /// </summary>
    /// <param name="onPurpose">
    /// Dropped on purpose (falls with gravity) or stuck in place
    /// </param>
    /// <param name="cubeToDrop">
    /// Cube to leave 
    /// </param>
    public void ReleaseItem(bool onPurpose = true, GameObject cubeToDrop = null)
    {
        // The state returns to Free even when the call is ignored below because another cube is
        // named.
        _cubeState = CubeState.Free;
        // A cube that sticks to a wall passes itself, and the call only acts if it is the selected
        // cube.
        if (cubeToDrop != null && cubeToDrop != _cubes[_currentNumCube].Cube)
            return;

        if (_mirrorAway)
        {
            // Toggling MIRROR a second time removes it, and the mirror-mode components are dropped
            // with it.
            _mirrorAway = false;
            _cubes[_currentNumCube].CbPropScript.AddProperties(CubePropertiesScript.MIRROR);
            Destroy(_cubes[_currentNumCube].Cube.GetComponent<ObjectDisplScript>());
            Destroy(_cubes[_currentNumCube].Cube.GetComponent<YawScript>());
        }

        if (_cubes[_currentNumCube].Cube.rigidbody == null)
        {
            _cubes[_currentNumCube].Cube.AddComponent<Rigidbody>();
        }
        _cubes[_currentNumCube].Cube.rigidbody.freezeRotation = true;
        
        if(onPurpose)
        {
            _cubes[_currentNumCube].Cube.rigidbody.useGravity = true;
        }
        else
        {
            // Not on purpose means stuck: the cube becomes kinematic and gravity-free at its
            // current spot, with full bounce only if it is bouncy.
            _cubes[_currentNumCube].CbPropScript.SetBounciness(CubePropertiesScript.MAX_BOUNCINESS);
            _cubes[_currentNumCube].Cube.rigidbody.useGravity = false;
            _cubes[_currentNumCube].Cube.rigidbody.isKinematic = true;
        }
        _cubes[_currentNumCube].Cube.rigidbody.mass = 8;
        
        _cubes[_currentNumCube].Cube.transform.parent = null;

        SetAvailableCube(_currentNumCube, false, false);

        // Every property on the dropped cube adds its penalty to the score time.
        _scoreTime += _cubes[_currentNumCube].CbPropScript.MalusTime();
        _nbCubesLeft--;
        if (_nbCubesLeft < 0) {
            _nbCubesLeft = 0;
        }
        // Selects the next stocked cube; with none left, the selection stays on the dropped one.
        IncrementCurrentNumCube();
    }

    /// <summary>
    /// Adjust cube translate depending 
    /// on Camerapitch rotation and Holding Hight.
    /// </summary>
    /// <param name="rotation">
    /// Camerapitch rotation
    /// </param>
    /// <param name="maxRotation">
    /// Maximum rotation possible
    /// </param>
    public void AdjustCubeOnCameraView(float rotation, float maxRotation)
    {
        // Only a held cube follows the camera pitch; detached mirror cubes are left alone.
        if(_cubeState == CubeState.Hold)
        {
            if (rotation >= -20)
            {
                // Shifting by 20 makes pitches from -20 to 10 lift the cube linearly up to 70% of
                // MaxHoldingHeightTop; e.g. with Top 2, a pitch of -5 gives 15 and a height of
                // 0.7.
                rotation += 20;
                if(rotation <= 30)
                {
                    Vector3 holdPosition = new Vector3(0, (MaxHoldingHeightTop*0.7f) * rotation / 30, HoldDistance);
                    _cubes[_currentNumCube].Cube.transform.localPosition = holdPosition;
                }
                else
                {
                    // The remaining 30% is spread up to maxRotation, where (rotation - 30) equals
                    // maxRotation - 10 and the height reaches MaxHoldingHeightTop exactly.
                    Vector3 holdPosition = new Vector3(0, (MaxHoldingHeightTop * 0.3f) * (rotation - 30) / (maxRotation - 10) + MaxHoldingHeightTop * 0.7f, HoldDistance);
                    _cubes[_currentNumCube].Cube.transform.localPosition = holdPosition;
                }
            }

            else {
                // Below -20 the height scales with the pitch, down to -MaxHoldingHeightBot at
                // -maxRotation; e.g. Bot 2, max 60 and pitch -30 give -1.
                Vector3 holdPosition = new Vector3(0, rotation * MaxHoldingHeightBot / maxRotation, HoldDistance);
                _cubes[_currentNumCube].Cube.transform.localPosition = holdPosition;
            }
        }
    }

    //To avoid controller crash move cubes and checkpoint
    public void ResetBouncinessToAvoidCrash()
    {
        foreach(CubeStruct cube in _cubes)
            cube.Cube.GetComponent<CubePropertiesScript>().SetBounciness(0);
    }
    #endregion

    #region Methods-Helper
    private void IncrementCurrentNumCube()
    {
        // Relies on _nbCubesLeft > 0 meaning some cube is Available, or the loop would not end;
        // e.g. with 3 cubes, current 2 and only cube 0 stocked, it wraps 2 to 0 and stops.
        if (_nbCubesLeft > 0)
        {
            do {
                _currentNumCube++;
                if (_currentNumCube >= NbCubes)
                {
                     _currentNumCube = 0;
                }
            }while (!_cubes[_currentNumCube].Available);
        }
    }

    private void DecrementCurrentNumCube()
    {
        if (_nbCubesLeft > 0)
        {
            do {
                _currentNumCube--;
                if (_currentNumCube < 0)
                {
                    _currentNumCube = NbCubes - 1;
                }
            }while (!_cubes[_currentNumCube].Available);
        }
    }
    #endregion

    #region Getters
    public CubeStruct[] GetCubes() {
        // Returns the live array, not a copy.
        return _cubes;
    }

    public int GetNbCubesLeft() {
        return _nbCubesLeft;
    }
    #endregion

    #region Members-structures
    private enum CubeState {
        Free, Hold, Mirrored, Release
    }
    #endregion
}
