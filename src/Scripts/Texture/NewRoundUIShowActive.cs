/*
 * Fades in a banner and reveals a remaining-opponents count word by word. The overload given an
 * npc_id first resets player2's HP bar. When done, it clears the banner and starts a new round
 * with that NPC's player data; the other overload leaves the banner shown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class NewRoundUIShowActive : MonoBehaviour {

    public Image image;
    public Text text;
    string ss = "剩余x名对手";
    public void Active(int LastEnemyNum,string npc_id){
        StartCoroutine(ActiveCor(LastEnemyNum,npc_id));
    }
     public void Active(int LastEnemyNum)
     {
         StartCoroutine(ActiveCor(LastEnemyNum));
     }
    private IEnumerator ActiveCor(int num,string npc_id){
        UIManager.Instance.MaxHp(PlayerEnum.player2,100,20);
        float a = 0;
        // Alpha rises 0.05 every 0.03 seconds, taking about 20 steps or 0.6 seconds to reach full.
        while(a<1){
            a+=0.05f;
            image.color = new Color(1,1,1,a);
            yield return new WaitForSeconds(0.03f);
        }
        // Reveals the six characters of ss one every 0.2 seconds, each followed by a space, with
        // num in place of 'x'. With 3 opponents, the x slot shows '3 '.
        for(int i=0;i<6;i++){
            yield return new WaitForSeconds(0.2f);
            if(ss[i]!='x'){
                text.text+= ss[i]+" ";
            }else{
                text.text+= num + " ";
            }
        }
        yield return new WaitForSeconds(1f);
        
        EndActive(npc_id);
       
    }
     private IEnumerator ActiveCor(int num)
     {
         float a = 0;
         while (a < 1)
         {
             a += 0.05f;
             image.color = new Color(1, 1, 1, a);
             yield return new WaitForSeconds(0.03f);
         }
         for (int i = 0; i < 6; i++)
         {
             yield return new WaitForSeconds(0.2f);
             if (ss[i] != 'x')
             {
                 text.text += ss[i] + " ";
             }
             else
             {
                 text.text += num + " ";
             }
         }
         // No EndActive here, so text and image stay until something else clears them.
         yield return new WaitForSeconds(1f);
        

     }
    public void EndActive(string npc_id){
        text.text = string.Empty;
        image.color = new Color(1,1,1,0);
        CardManager.Instance.NewRoundStart(SourceManager.Instance.LoadPlayerData(npc_id));
    }
}
