/*
 * Stores a cube's properties as a product of distinct primes and applies their effects.
 * AddProperties toggles one property by multiplying or dividing, and InPropertiesArray tests it by
 * divisibility. Each change recolours the cube; bouncing governs bounciness and speed boosts, and
 * sticky plus mirror pin the cube to walls it hits.
 */
using UnityEngine;

public class CubePropertiesScript : MonoBehaviour {
    public const int NONE = 0;
    public const int BOUNCING = 2;
    public const int STICKY = 3;
    public const int MIRROR = 5;
    public const float MAX_BOUNCINESS = 2f;
    public const float BOUNCING_SPEED = 400f;

    /// <summary>
    /// Product of the active property primes, 1 when none; e.g. bouncing plus mirror is 2*5 = 10,
    /// and 10 % 3 != 0 shows it is not sticky.
    /// </summary>
    private int _properties;
    public bool _onGround = false;
    private CubeManagerScript _cmScript = null;
    private MovementHandlerScript _mvHandlerScript = null;

    public float BouncingMalusTime = 10;
    public float StickyMalusTime = 5;
    public float MirrorMalusTime = 1;

	// Use this for initialization
	void Awake () {
        _properties = 1;
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    //Place a cube that have the reverse property
    void OnCollisionEnter(Collision col)
    {
        if (this.InPropertiesArray(MIRROR) && !col.gameObject.CompareTag("Player"))
        {
            ContactPoint contact = col.contacts[0];
            // A contact normal with a horizontal part means a wall or slope; flat floors and
            // ceilings are ignored.
            if (contact.normal.x != 0 || contact.normal.z != 0)
            {
                if (InPropertiesArray(STICKY))
                {
                    // Aligns the cube's up axis with the wall normal and turns it 90 degrees about
                    // world Y, then pins it through a stuck release; needs SetCmAndMvHandlerScript
                    // to have run.
                    Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
                    rot = Quaternion.Euler(0, 90, 0) * rot;
                    contact.thisCollider.transform.rotation = rot;
                    this._cmScript.ReleaseItem(false, this.gameObject);
                }
            }
        }
    }

    public void SetBounciness(float bounciness)
    {
        // Non-bouncy cubes always get 0, so callers can pass MAX_BOUNCINESS regardless of the
        // cube's properties.
        this.gameObject.collider.material.bounciness = this.InPropertiesArray(BOUNCING) ? bounciness : 0f;
    }

    public bool InPropertiesArray(int property)
    {
        return (_properties % property == 0);
    }

    public void AddProperties(int property)
    {
        // Toggle: a present property is divided out and an absent one multiplied in, so calling
        // twice restores the value.
        if (InPropertiesArray(property))
            _properties /= property;
        else
            _properties *= property;
        ChangeColor();
    }

    //Add a certain amount of time in function of the property 
    public float MalusTime()
    {
        float time = 0;
        // Penalties add up per property; with default values, bouncing plus sticky costs 10 + 5 =
        // 15.
        if (_properties % BOUNCING == 0)
            time += BouncingMalusTime;
        if (_properties % STICKY == 0)
            time += StickyMalusTime;
        if (_properties % MIRROR == 0)
            time += MirrorMalusTime;
        return time;
    }

    private void ChangeColor()
    {
        // Each case is one product of the primes, so every combination has its own colour, and 1
        // falls to white.
        switch (_properties) {
            case BOUNCING:
                this.gameObject.renderer.material.color = Color.red;
                break;
            case STICKY:
                this.gameObject.renderer.material.color = Color.yellow;
                break;
            case MIRROR:
                this.gameObject.renderer.material.color = Color.blue;
                break;
            case BOUNCING * STICKY:
                this.gameObject.renderer.material.color = new Color(0.93f, 0.60f, 0.17f, 1f);
                break;
            case BOUNCING * MIRROR:
                this.gameObject.renderer.material.color = new Color(0.93f, 0.0f, 1f, 1f);
                break;
            case STICKY * MIRROR:
                this.gameObject.renderer.material.color = new Color(0.04f, 0.69f, 0.43f, 1f);
                break;
            case BOUNCING * STICKY * MIRROR:
                this.gameObject.renderer.material.color = new Color(0.1f, 0.1f, 0.1f, 1f);
                break;
            default:
                this.gameObject.renderer.material.color = Color.white;
                break;
        }
    }

    public void SetCmAndMvHandlerScript(CubeManagerScript cmScript, MovementHandlerScript mvHandlerScript)
    {
        this._cmScript = cmScript;
        this._mvHandlerScript = mvHandlerScript;
    }

    //Reconize the Bounce effect for Player and then accelerate player motion 
    public void CheckForSpeedBoost()
    {
        // Bouncy cubes raise the player's walk speed to 400; FeetPlayerColliderScript sets it back
        // to WalkSpeed on the next foot contact.
        if (this.InPropertiesArray(BOUNCING))
            this._mvHandlerScript.SetWalkSpeed(BOUNCING_SPEED);
    }

    public bool IsOnTheGround()
    {
        return this._onGround;
    }

    public void SetOnGround(bool onGround)
    {
        this._onGround = onGround;
    }

    //Reset all propertis of cubes and set them to their default material 
    public void ResetProperties()
    {
        this._properties = 1;
        ChangeColor();
    }
}
