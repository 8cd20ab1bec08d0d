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
        if (rendercor != null)
        {
            StopCoroutine(rendercor);
        }
        rendercor = StartCoroutine(RenderCor());
    }

    public void RecoverRender()
    {
        if (rendercor != null)
        {
            StopCoroutine(rendercor);
        }
        rendercor = StartCoroutine(RecoverCor());
    }

    IEnumerator RenderCor()
    {
        while (gray < 1f)
        {
            gray += 0.05f;
            if (gray > 1f)
            {
                gray = 1f;
            }
            SetGray();
            yield return new WaitForSeconds(0.02f);
        }
    }

    IEnumerator RecoverCor()
    {
        while (gray > 0f)
        {
            gray -= 0.05f;
            if (gray < 0f)
            {
                gray = 0f;
            }
            SetGray();
            yield return new WaitForSeconds(0.02f);
        }
        enabled = false;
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
