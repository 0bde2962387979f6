/*
 * At Start, sets the material's main texture tiling to the object's local x and y scale times
 * factor, so a scale of 4 with factor 1 gives tiling 4.
 */
using UnityEngine;

public class MaterialAdjuster : MonoBehaviour
{
    public Vector2 factor = new Vector2(1.0f, 1.0f);
	void Start ()
    {
        if (renderer)
        {
            Vector3 scale = transform.localScale;
            renderer.material.mainTextureScale = new Vector2(scale.x * factor.x, scale.y * factor.y);
        }
	}
}
