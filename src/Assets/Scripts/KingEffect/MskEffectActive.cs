/*
 * A full-screen mask post effect: OnRenderImage blits every frame through mskMat, which is driven
 * by its "mskFactor" integer. StartRender cancels any fade-out and ramps the factor from 200 down
 * to 0 in steps of 5, 40 steps or about 0.8 s. StopRender stops that and ramps up by 10 from the
 * material's current value to at least 400, then jumps to 800.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MskEffectActive : MonoBehaviour
{
    public Material mskMat;

    int mskFactor = 1000;

    bool isRender;

    Coroutine rendercor;
    Coroutine disrendercor;
    void Start()
    {
        isRender = false;   
    }

    void Update()
    {
        
    }

    public void StartRender()
    {
        mskFactor = 400;
        if (disrendercor != null)
        {
            StopCoroutine(disrendercor);
        }
        rendercor=  StartCoroutine(RenderCor());
    }

    public void StopRender()
    {
        // Needs an earlier StartRender call to have stored rendercor.
        StopCoroutine(rendercor);
        disrendercor = StartCoroutine(DisRenderCor());
    }

    IEnumerator RenderCor()
    {
        mskFactor = 200;
        mskMat.SetInt("mskFactor", mskFactor);
        while(mskFactor > 0)
        {
            mskFactor -= 5;
            mskMat.SetInt("mskFactor",mskFactor);
            yield return new WaitForSeconds(0.02f);
        }
    }

    IEnumerator DisRenderCor()
    {
        // Reads the value back from the material, so the fade-out continues from wherever the
        // fade-in stopped. For example, from 120 it takes 28 steps to reach 400, then sets 800.
        mskFactor = mskMat.GetInt("mskFactor");
        while (mskFactor < 400)
        {
            mskFactor += 10;
            mskMat.SetInt("mskFactor", mskFactor);
            yield return new WaitForSeconds(0.02f);
        }
        mskMat.SetInt("mskFactor", 800);
    }


    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if(mskMat != null)
        {
            Graphics.Blit(source, destination, mskMat);
        }
        else
        {
            Graphics.Blit(source, destination);
        }
    }
}
