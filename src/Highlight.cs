/*
 * Adds a highlight pass to an object's renderer. OnStart builds a second material array: the
 * original materials plus one made from the Custom/Highlight shader. SetHighlight swaps that array
 * in and passes a world position to the shader, and Reset puts the original array back.
 */
using UnityEngine;

public class Highlight : BehaviourBase
{
    public Color color = new Color(1, 0, 0, 1);

    public float radius = 0.5f;

	private Material[] originalMaterials;
	private Material[] materials;
	private Material highlightMaterial;
	private Renderer myRenderer;

	private void OnStart()
	{
		myRenderer = renderer;
		
		if (myRenderer != null)
		{
			originalMaterials = renderer.materials;
			materials = new Material[originalMaterials.Length + 1];
			System.Array.Copy(originalMaterials, materials, originalMaterials.Length);
			// Extra material using the custom Highlight shader
			highlightMaterial = new Material(Shader.Find("Custom/Highlight"));
			materials[materials.Length - 1] = highlightMaterial;
			highlightMaterial.SetColor("_HighlightColor", color);
			highlightMaterial.SetFloat("_Radius", radius);
		}
		else
		{
			Debug.LogWarning("Renderer component missing. Cannot apply Highlight effect.");
		}
	}

	public void SetHighlight(Vector3 position)
	{
		if (myRenderer != null)
		{
			// Does nothing until OnStart has found a renderer, because myRenderer stays null
			// otherwise.
			myRenderer.materials = materials;
			highlightMaterial.SetVector("_ObjPos", new Vector4(position.x, position.y, position.z, 0));
		}
	}

	public void Reset()
	{
		if (myRenderer != null)
		{
			myRenderer.materials = originalMaterials;
		}
	}
}
