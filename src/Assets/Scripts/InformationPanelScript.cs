/*
 * Puts the inspector-chosen texture on this object's material at start.
 */
using UnityEngine;

public class InformationPanelScript : MonoBehaviour {
    public Texture SelectedTexture;

    void Start()
    {
        renderer.material.mainTexture = SelectedTexture;
    }
}
