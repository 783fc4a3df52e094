/*
 * Trigger on a cube's child that tells the parent CubePropertiesScript when the cube is resting,
 * and freezes or releases its rigidbody.
 */
using UnityEngine;

public class GroundColliderScript : MonoBehaviour {

    /// <summary>
    /// Number of solid colliders overlapping; triggers are not counted.
    /// </summary>
    public int _cntCol = 0;
    private CubePropertiesScript _parentScript;

    // Use this for initialization
    void Start () {
        _parentScript = this.transform.parent.GetComponent<CubePropertiesScript>();
    }

    // Update is called once per frame
    void Update () {

    }

    void OnTriggerEnter(Collider col)
    {
        if (!col.isTrigger) 
        {
            this._cntCol++;
        }
        // Touching another cube sets ground and bounce without freezing the cube.
        if (this._parentScript != null && col.CompareTag("Cube") )
        {
            _parentScript.SetOnGround(true);
            _parentScript.SetBounciness(CubePropertiesScript.MAX_BOUNCINESS);
        }
        else if (this._parentScript != null && this.transform.parent.rigidbody != null &&
                !col.isTrigger && col.name != "ButtonComponents" && !col.CompareTag("Robot"))
        {
            // Any other solid surface, except ButtonComponents and robots, also makes the cube
            // kinematic so it stays put.
            _parentScript.SetOnGround(true);
            _parentScript.SetBounciness(CubePropertiesScript.MAX_BOUNCINESS);
            this.transform.parent.rigidbody.isKinematic = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (!col.isTrigger) 
        {
            this._cntCol--;
        }
        // Once no solid collider remains, physics takes over the cube again.
        if (this._cntCol <= 0)
        {
            if (this.transform.parent.rigidbody != null)
            {
                _parentScript.SetOnGround(false);
                this.transform.parent.rigidbody.isKinematic = false;
            }
        }
    }

    public int GetNbCollission()
    {
        return this._cntCol;
    }
}
