/*
 * Holds the digit textures that HUD and timer index by value.
 */
using UnityEngine;

public class TextureScript : MonoBehaviour {

    public Texture[] textures;
}
