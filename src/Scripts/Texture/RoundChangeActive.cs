/*
 * Plays a transition on this Image's material by sweeping its 'k' value down and back up, then
 * calls UIManager.StartChoice.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class RoundChangeActive : MonoBehaviour {
    private Material overMat;
    private Coroutine appercor;
    // Use this for initialization
    void Start () {
        overMat = GetComponent<Image> ().material;
        // 1.1 is the resting value the sweep also returns to.
        overMat.SetFloat ("k", 1.1f);
    }
    public void Appear(){
        // Fetched here too in case Appear runs before Start.
        if(overMat == null){
             overMat = GetComponent<Image> ().material;
        }
        if(appercor!=null){
            StopCoroutine(appercor);
        }
        appercor = StartCoroutine(AppearCor());
    }
    private IEnumerator AppearCor(){
        float m = 1f;
        // Falls 0.04 every 0.02 seconds from 1 to below -0.1 (about 28 steps), then pauses half a
        // second. It then climbs 0.1 per step past 1.2 before resetting to 1.1.
        while(m>=-0.1f){
            overMat.SetFloat("k",m);
            yield return new WaitForSeconds(0.02f);
            m-=0.04f;
        }
        yield return new WaitForSeconds(0.5f);
        while(m<=1.2f){
            overMat.SetFloat("k",m);
            yield return new WaitForSeconds(0.02f);
            m+=0.1f;
        }

        overMat.SetFloat("k",1.1f);
        UIManager.Instance.StartChoice();
    }
}
