using UnityEngine;

[AddComponentMenu("Image Effects/Edge Detection (Color)")]
[ExecuteInEditMode]
public class EdgeDetectEffect : ImageEffectBase {
	public float threshold = 0.2f;    // range from 0-1

	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		// The shader gets the squared threshold: the default 0.2 sends 0.04. The property name
		// must match the shader exactly.
		material.SetFloat("_Treshold", threshold * threshold);
		Graphics.Blit (source, destination, material);
	}
}
