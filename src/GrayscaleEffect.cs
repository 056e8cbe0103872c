/*
 * Camera image effect that passes a ramp texture and ramp offset to the shared material, then
 * blits the frame through it.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/Grayscale")]
[ExecuteInEditMode]
public class GrayscaleEffect : ImageEffectBase {
	public Texture	textureRamp;
	public float	rampOffset;
	
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		material.SetTexture("_RampTex", textureRamp);
		material.SetFloat("_RampOffset", rampOffset);
		Graphics.Blit (source, destination, material);
	}
}
