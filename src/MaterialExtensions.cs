using UnityEngine;

public static class MaterialExtensions
{
	// Changes only the alpha of the material's colour.
	public static void SetAlpha(this Material material, float alpha)
	{
		Color color = material.color;
		color.a = alpha;
		material.color = color;
	}
}
