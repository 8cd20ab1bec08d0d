/*
 * Plays a two-stage wipe on this Image's material using shader values 'w' and 'w2', then starts
 * the round. Offline it goes through CardManager with both players' info; online it goes through
 * NetCardManage.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class RoundStartUIActive : MonoBehaviour
{
    private Material mat;
    private Coroutine cor;
   
    public void Appear(PlayerInfo player1,PlayerInfo player2)
    {
        if (mat == null)
        {
            mat = GetComponent<Image>().material;
        }
        if (cor != null)
        {
            StopCoroutine(cor);
        }
        // Restarting stops the previous run, so two wipes do not drive the material at once.
        cor = StartCoroutine(AppearCor(player1,player2));
    }
    private IEnumerator AppearCor(PlayerInfo player1, PlayerInfo player2)
    {
        float w = 0;
        mat.SetFloat("w", w);
        mat.SetFloat("w2", w);
        // Step size grows each frame: 0.03 times add, with add rising 0.1 per step. So w reaches 1
        // in about 18 steps and add ends near 2.8.
        float add = 1;
        while (w < 1)
        {

            w += 0.03f*add;
            add += 0.1f;
            mat.SetFloat("w", w);
            yield return new WaitForSeconds(0.02f);
        }
        yield return new WaitForSeconds(1f);
        // add is not reset, so the second wipe starts at about 0.11 per step and finishes in about
        // 8.
        w = 0;
         while (w < 1)
         {

             w += 0.04f * add;
             add += 0.1f;
             mat.SetFloat("w2", w);
             yield return new WaitForSeconds(0.02f);
         }
         // Networked rounds do not use player1 and player2.
         if (NetManager.Instance.curNetModeEnum == NetModeEnum.none)
         {
             CardManager.Instance.RoundStart(player1, player2); 
         }
         else
         {
             NetCardManage.Instance.RoundStart();
         }
  

    }
   
}
