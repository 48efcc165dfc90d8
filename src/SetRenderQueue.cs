using UnityEngine;

/// <summary>
/// Runs in edit mode as well, so the order is visible in the editor.
/// </summary>
[ExecuteInEditMode]
public class SetRenderQueue : MonoBehaviour {
	
	/// <summary>
	/// Writes to the shared material, so every renderer using it changes.
	/// </summary>
	public int RenderQueue = 4000;
	// Use this for initialization
	void Start () {
		// Set the render queue of the renderer to be RenderQueue.
		GetComponent<Renderer>().sharedMaterial.renderQueue = RenderQueue;
	}
}
