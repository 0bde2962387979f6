using UnityEngine;

/// <summary>
/// Shared materials: blank placeholders.
/// </summary>
public static class ProjectMaterials
{
	public static Material spriteShine = new Material(Shader.Find("Sprites/Shine"));
}
