/*
 * Keeps one of two renderer sets enabled: each frame it picks state 1 when the parent
 * Environment's player is pixelated and 0 otherwise, then enables the pixel or the normal
 * renderers to match.
 */
using UnityEngine;

public class EigMeshRendererChanger : MonoBehaviour {

	public MeshRenderer[] normalMeshRenderersArray;
	public MeshRenderer[] pixelMeshRenderersArray;
	/// <summary>
	/// -1 matches neither state, so the first Update always applies visibility.
	/// </summary>
	private int currentState = -1;
	
	/// <summary>
	/// State 1 (pixel renderers shown) while the environment this object belongs to is pixelated.
	/// </summary>
	private void CheckStateChange()
	{
		Environment env = GetComponentInParent<Environment>();
		int state = (env != null && GameEngine.Instance.IsPixelated(env.PlayerId)) ? 1 : 0;
		if (state != currentState)
		{
			currentState = state;
			ChangeMeshRenderersVisibility(normalMeshRenderersArray, state == 0);
			ChangeMeshRenderersVisibility(pixelMeshRenderersArray, state == 1);
		}
	}
	
	private void ChangeMeshRenderersVisibility(MeshRenderer[] meshRendererArray, bool vis)
	{
		for (int i = 0; i < meshRendererArray.Length; ++i)
		{
			meshRendererArray[i].enabled = vis;
		}
	}
	
	private void Update () {
	
		CheckStateChange ();
	}
}
