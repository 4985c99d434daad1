/*
 * When lighting is off, Start gives every direct child whose name starts with "cave_wall" the
 * unlit material.
 */
using UnityEngine;

public class BordersMaterialChanger : MonoBehaviour
{
    public Material UnlitMaterial;
	// Use this for initialization
	void Start () {

		if (DKQuality.s_doLighting)
			return;

        foreach (Transform child in transform)
        {
            if(child.gameObject.name.StartsWith("cave_wall"))
                child.gameObject.renderer.sharedMaterial = UnlitMaterial;
        }
	}
}
