/*
 * Draws a health bar as two stacked rectangles whose widths equal HP values. before shows current
 * HP and after keeps the previous value, so the gap between them shows the last loss.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class HPUIActive : MonoBehaviour {

    public RectTransform before;
    public RectTransform after;
    public RectTransform back;

    private int LastHp;
    // Use this for initialization
    void Start () {
        // Matches a full bar of 100, so the first hit shows the loss from full.
        LastHp = 100;
    }
    void OnEnable(){
        StopAllCoroutines();
    }
    
    private IEnumerator AfterChangColor(){
        Image im = after.GetComponent<Image>();
        while(true){
            while(im.color.g>0){
                im.color = new Color(1f, im.color.g-0.02f, 0f);
                yield return new WaitForSeconds(0.03f);
            }
            while(im.color.g<0.9){
                im.color = new Color(1f, im.color.g+0.02f, 0f);
                yield return new WaitForSeconds(0.03f);
            }
        }
    }
    public void ChangeHP(int hp,int atk){
        // Example: at 100, ChangeHP(70) sets before to 70 and after to 100; a following
        // ChangeHP(50) gives 50 and 70.
        before.sizeDelta = new Vector2(hp,before.sizeDelta.y);
        after.sizeDelta = new Vector2(LastHp,after.sizeDelta.y);
        LastHp = hp;
   }
   public void MaxHp(int hp,int atk){
       // Setting both widths equal removes the loss gap.
       LastHp = hp;
       before.sizeDelta = new Vector2(hp,before.sizeDelta.y);
       after.sizeDelta = new Vector2(hp,after.sizeDelta.y);
   }
}
