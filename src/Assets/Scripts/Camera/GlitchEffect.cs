/*
 * Post-processes the camera image: each frame Unity passes the rendered frame to OnRenderImage,
 * which writes the four public strengths into the material and blits through it, or copies the
 * image unchanged when no material is set.
 */
using UnityEngine;

/// <summary>
/// 故障特效 参数由MainCameraActive控制
/// </summary>
public class GlitchEffect : MonoBehaviour
{
    public Material glitchMat;

    public float scanLineJitter;
    public float colorDrift;
    public float horizontalShake;
    public float verticalJump;

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (glitchMat != null)
        {
            glitchMat.SetFloat("_ScanLineJitter", scanLineJitter);
            glitchMat.SetFloat("_ColorDrift", colorDrift);
            glitchMat.SetFloat("_HorizontalShake", horizontalShake);
            glitchMat.SetFloat("_VerticalJump", verticalJump);
            Graphics.Blit(source, destination, glitchMat);
        }
        else
        {
            Graphics.Blit(source, destination);
        }
    }
}
