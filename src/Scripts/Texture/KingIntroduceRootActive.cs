/*
 * Pops a sprite up over a mask by growing it from zero scale to full size, and hides it again on
 * GoOn.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class KingIntroduceRootActive : MonoBehaviour {
    public GameObject mask;
    public Image king;
    public void Show(Sprite sprite){
        king.transform.localScale = Vector3.zero;
        mask.SetActive(true);
        king.gameObject.SetActive(true);
        king.sprite = sprite;
        StartCoroutine(ShowCor());
        
    }
    private IEnumerator ShowCor(){
        Vector3 tar = new Vector3(1,1,1);
         // Each step closes 20 percent of the gap: from zero the distance is about 1.73, then
         // 1.39. Once within 0.05 the scale snaps to exactly one.
         while(Vector3.Distance(king.transform.localScale,tar)>=0.05f){
            king.transform.localScale = Vector3.Lerp(king.transform.localScale,tar,0.2f);
            yield return new WaitForSeconds(0.02f);
        }
        king.transform.localScale = tar;
    }
    public void GoOn(){
        // Stopping the grow first keeps it from resizing the hidden image.
        StopAllCoroutines();
        mask.SetActive(false);
        king.sprite = null;
        king.gameObject.SetActive(false);
    }
}
