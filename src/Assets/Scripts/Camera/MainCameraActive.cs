/*
 * Drives the glitch, gray-screen and mask post effects found on this camera object. Start fetches
 * all three, turns the gray effect off and launches startCor, which plays a fading glitch intro
 * and then loops forever, firing a short scan-line burst every 10 seconds while glitchOn is set.
 * The one-shot glitch methods, Fault and ErrorEffect all switch the same glitch component on and
 * off. While ErrorEffectCor runs it sets isLock, and the other coroutines then leave the component
 * enabled. The gray and mask calls are passed on to their components.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MainCameraActive : MonoSingleton<MainCameraActive>
{
    GraySceenEffect graySceenEffect;
    MskEffectActive mskEffectActive;
    GlitchEffect glitchEffect;

    Coroutine startcor;

    /// <summary>
    /// isLock is true while ErrorEffectCor runs, and again after StopErrorEffect clears it. Code
    /// that disables the glitch component checks it first, except StopFault.
    /// </summary>
    bool isLock;
    /// <summary>
    /// glitchOn gates the periodic burst in startCor. It starts false, and only StartEffect or
    /// StartGlitchEffect sets it.
    /// </summary>
    bool glitchOn;

    Coroutine stopFaultCor;
    Coroutine errorEffectCor;
    void Start()
    {
        isLock = false;
        graySceenEffect = GetComponent<GraySceenEffect>();
        mskEffectActive = GetComponent<MskEffectActive>();
        glitchEffect = GetComponent<GlitchEffect>();
        graySceenEffect.enabled = false;
        // glitchOn is still false here, so after the intro the loop only keeps the glitch off
        // until StartEffect or StartGlitchEffect sets it.
        startcor = StartCoroutine(startCor());
    }

    public void StartEffect()
    {
        // Returns when the component is missing, for example before Start has run, so startCor
        // never touches a null glitchEffect.
        if(glitchEffect == null)
        {
            return;
        }
        // Stops the running sequence first, so two copies never drive the same jitter values at
        // once.
        if (startcor != null)
        {
            StopCoroutine(startcor);
        }
        startcor = StartCoroutine(startCor());
        glitchOn = true;
    }

    IEnumerator startCor()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio(5);
        glitchEffect.enabled = true;
        // Intro fade: sc drops by 0.05 every 0.02 s from 1 toward 0. That takes about 20 steps,
        // roughly 0.4 s, and both jitter and colour drift follow it.
        float sc = 1;
        while(sc > 0)
        {
            sc -= 0.05f;
            glitchEffect.scanLineJitter = sc;
            glitchEffect.colorDrift = sc;
            yield return new WaitForSeconds(0.02f);
        }

        yield return new WaitForSeconds(0.5f);

        // A second fade of jitter only, starting at 0.6 and taking about 12 steps. Colour drift
        // stays at the value the first fade left.
        sc = 0.6f;
        while (sc > 0)
        {
            sc -= 0.05f;
            glitchEffect.scanLineJitter = sc;
            yield return new WaitForSeconds(0.02f);
        }

        while (true)
        {
            // While the error effect holds the lock, the component stays enabled.
            if (!isLock)
            {
                glitchEffect.enabled = false;
            }
            yield return new WaitForSeconds(10f);

            // While glitch is off, the loop keeps waiting in 10-second cycles. Turning glitchOn
            // back on resumes the bursts at the next tick.
            if (!glitchOn)
            {
                continue;
            }

            glitchEffect.enabled = true;

            sc = 0.6f;
            while(sc > 0)
            {
                sc -= 0.05f;
                glitchEffect.scanLineJitter = sc;
                yield return new WaitForSeconds(0.02f);
            }
        }
    }

    public void Glitch()
    {
        // The coroutine is not tracked. Overlapping calls each reset their own value when their
        // own timer ends.
        StartCoroutine(glitchCor());
    }

    IEnumerator glitchCor()
    {
        glitchEffect.enabled = true;
        glitchEffect.scanLineJitter = 1f;
        yield return new WaitForSeconds(0.3f);
        glitchEffect.scanLineJitter = 0f;
        if (!isLock)
        {
            glitchEffect.enabled = false;
        }
    }

    public void Horizontal()
    {
        StartCoroutine(HorizontalCor());
    }

    IEnumerator HorizontalCor()
    {
        glitchEffect.enabled = true;
        glitchEffect.horizontalShake = 0.2f;
        yield return new WaitForSeconds(0.1f);
        glitchEffect.horizontalShake = 0f;
        if (!isLock)
        {
            glitchEffect.enabled = false;
        }
    }

    public void Vertical()
    {
        StartCoroutine(verticalCor());
    }

    IEnumerator verticalCor()
    {
        glitchEffect.enabled = true;
        glitchEffect.verticalJump = 1f;
        yield return new WaitForSeconds(0.1f);
        glitchEffect.verticalJump = 0f;
        if (!isLock)
        {
            glitchEffect.enabled = false;
        }
    }

    public void ColorOffset()
    {
        StartCoroutine(ColorOffsetCor());
    }

    IEnumerator ColorOffsetCor()
    {
        glitchEffect.enabled = true;
        glitchEffect.colorDrift = 1f;
        yield return new WaitForSeconds(0.1f);
        glitchEffect.colorDrift = 0f;
        if (!isLock)
        {
            glitchEffect.enabled = false;
        }
    }


    public void StartGrayMid()
    {
        // Fetches the component lazily in case this runs before Start.
        if(graySceenEffect == null)
        {
            graySceenEffect = GetComponent<GraySceenEffect>();
        }
        graySceenEffect.enabled = true;
        graySceenEffect.StartRender();
    }

    public void StopGrayMid()
    {
        // Needs graySceenEffect to have been fetched already, by Start or StartGrayMid.
        graySceenEffect.RecoverRender();
    }

    public void Gray()
    {

    }

    public void Fault()
    {
        glitchEffect.enabled = true;
        glitchEffect.scanLineJitter = .5f;
        // A repeated call restarts the one-second timer instead of stacking several stops.
        if(stopFaultCor != null)
        {
            StopCoroutine(stopFaultCor);
        }
        stopFaultCor = StartCoroutine(StopFault());
    }

    public void ErrorEffect()
    {
        // Only the handle of the latest call is kept, and StopErrorEffect stops that one.
        errorEffectCor = StartCoroutine(ErrorEffectCor());
    }


    public void StopGlitchEffect()
    {
        glitchOn = false;
    }

    public void StartGlitchEffect()
    {
        glitchOn = true;
    }

    public void StopErrorEffect()
    {
        // Clears the values and releases the lock at once, then stops the ramp. The component
        // itself stays enabled.
        glitchEffect.colorDrift = 0;
        glitchEffect.scanLineJitter = 0;
        isLock = false;
        StopCoroutine(errorEffectCor);
    }

    IEnumerator ErrorEffectCor()
    {
        isLock = true;
        glitchEffect.enabled = true;
        // The ramp runs 100 steps of 0.02 s, about 2 s in all. The step size is 0.0001 + 0.0003*i:
        // 0.0001, then 0.0004, then 0.0007. After 100 steps each value has grown by 0.01 +
        // 0.0003*4950 = 1.495.
        int i = 0;
        float add = 0;
        while(i < 100)
        {
            glitchEffect.colorDrift += 0.0001f + add;
             glitchEffect.scanLineJitter += 0.0001f + add;
            add += 0.0003f;
            i++;
            yield return new WaitForSeconds(0.02f);
            
        }
        // This resets the values but does not disable the component. The next startCor iteration
        // or one-shot effect turns it off.
        glitchEffect.colorDrift = 0;
        glitchEffect.scanLineJitter = 0;
        isLock = false;
    }

    IEnumerator StopFault()
    {
        yield return new WaitForSeconds(1f);
        // Disables the component even while isLock is set.
        glitchEffect.enabled = false;
        glitchEffect.scanLineJitter = 0f;
    }


    public void StartMsk()
    {
        mskEffectActive.enabled = true;
        mskEffectActive.StartRender();
    }

    public void StopMsk()
    {
        mskEffectActive.StopRender();
    }

    public void SetMsk()
    {
        mskEffectActive.enabled = true;
        // Sets the factor straight on the material, with no fade, so it bypasses MskEffectActive's
        // coroutines.
        mskEffectActive.mskMat.SetInt("mskFactor",100);
    }
}
