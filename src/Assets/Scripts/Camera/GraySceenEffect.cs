/*
 * Fades the screen to gray and back. StartRender and RecoverRender both go through Fade, which
 * stops any fade still running, so only one coroutine changes the shared gray value at a time.
 * FadeCor moves gray toward the target, writes it into the material, and disables the component
 * once it is back at 0, which stops OnRenderImage from being called.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 灰屏特效 拖动王牌时屏幕变灰
/// </summary>
public class GraySceenEffect : MonoBehaviour
{
    public Material grayMat;

    float gray = 0f;

    Coroutine rendercor;

    public void StartRender()
    {
        Fade(1f);
    }

    public void RecoverRender()
    {
        Fade(0f);
    }

    void Fade(float target)
    {
        if (rendercor != null)
        {
            StopCoroutine(rendercor);
        }
        rendercor = StartCoroutine(FadeCor(target));
    }

    //每0.02秒变化0.05 渐隐完后关闭特效
    IEnumerator FadeCor(float target)
    {
        while (gray != target)
        {
            // Each step moves gray by 0.05 and clamps it at the target, so the exact equality test
            // in the loop ends. Fading from 0 to 1 takes 20 steps, about 0.4 seconds.
            gray = gray < target ? Mathf.Min(gray + 0.05f, target) : Mathf.Max(gray - 0.05f, target);
            SetGray();
            yield return new WaitForSeconds(0.02f);
        }
        if (target == 0f)
        {
            enabled = false;
        }
    }

    void SetGray()
    {
        if (grayMat != null)
        {
            grayMat.SetFloat("_Gray", gray);
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (grayMat != null)
        {
            Graphics.Blit(source, destination, grayMat);
        }
        else
        {
            Graphics.Blit(source, destination);
        }
    }
}
