/*
 * Tracks the player's foot contacts to set grounded state and walk speed through the parent's
 * MovementHandlerScript, and restores bounce on the previous solid object when a new one is
 * touched.
 */
using UnityEngine;

public class FeetPlayerColliderScript : MonoBehaviour {

    private GameObject lastItemHit;
    private MovementHandlerScript _mvHandlerScript;
    private int _nbCollision;

	// Use this for initialization
	void Start () {
        lastItemHit = null;
        this._mvHandlerScript = this.transform.parent.GetComponent<MovementHandlerScript>();
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    void OnTriggerEnter(Collider col)
    {
        // Counts every overlapping collider, triggers included; grounded ends only when the count
        // falls back to 0.
        this._nbCollision++;
        if(this._nbCollision > 0)
        {
            // Any contact resets a boost from CheckForSpeedBoost to the base WalkSpeed.
            _mvHandlerScript.SetWalkSpeed(_mvHandlerScript.WalkSpeed);
            _mvHandlerScript.SetGrounded(true);


            // For boucncing property
            if (!col.isTrigger) 
            {
                if (this.lastItemHit != null && this.lastItemHit.CompareTag("Cube"))
                {
                    // Gives the previously touched cube MAX_BOUNCINESS again, which is 0 if it
                    // lacks the bouncing property.
                    lastItemHit.gameObject.GetComponent<CubePropertiesScript>().SetBounciness(CubePropertiesScript.MAX_BOUNCINESS);
                }
                this.lastItemHit = col.gameObject;
            }
        }

    }

    void OnTriggerExit(Collider col)
    {

        this._nbCollision--;
        // Ground checking
        if (this._nbCollision == 0)
        {

            _mvHandlerScript.SetGrounded(false);
        }
    }
}
