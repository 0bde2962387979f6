/*
 * Plays a brief shine over a sprite. Shine gives the renderer a new copy of the shine material and
 * enables the component, Update sweeps its "_Progress" value over animTime, and Finished puts the
 * earlier material back and destroys the copy.
 */
using UnityEngine;

public class ButtonShineAnimation : MonoBehaviour
{
	float animTime = 0.5f;

	public SpriteRenderer display;
	Shader shaderBefore;
	float currentTime = 0.0f;

	Material mat;
	Material matBefore;

	bool endNextFrame = false;

	public void Shine()
	{
		if (!gameObject.activeInHierarchy) return;

		// A shine still running keeps the material it started from and drops its own.
		if (display.sharedMaterial == mat) Destroy(mat);
		else matBefore = display.sharedMaterial;
		mat = new Material(ProjectMaterials.spriteShine);
		display.material = mat;
		mat.SetFloat("_Progress", 1.4f);
		currentTime = 0.0f;
		endNextFrame = false;
		enabled = true;
	}

	void Update()
	{
		if (!endNextFrame)
		{
			currentTime += Time.deltaTime;
			if (currentTime > animTime)
			{
				endNextFrame = true;
				currentTime = animTime;
			}

			// Runs from 1.4 at the start down to -0.4 at animTime; at 0.25 s the value is 1.8 -
			// 0.9 - 0.4 = 0.5.
			mat.SetFloat("_Progress", 1.8f - (currentTime / animTime) * 1.8f - 0.4f);
		}
		else
		{
			Finished();
		}
	}

	void Finished()
	{
		enabled = false;
		display.material = matBefore;
		Destroy(mat);
	}
}
