/*
 * Shows a masked three-option event choice, remembers the option picked, applies it when OK is
 * pressed and then hides the choice.
 */
using UnityEngine;
using UnityEngine.UI;
public class EventSelectUIRootActive : MonoBehaviour {
    public GameObject mask;
    public GameObject root;
    public WeaponSeletRootActive weaponSeletRootActive;
    public EventSelectUIActive[] eventsActive;
    int num = 0;
    public GameObject button;
    public void StartEventSelect(){
        // OK stays hidden until ClickActive runs, so ClickOK cannot be pressed before an option is
        // picked.
        button.SetActive(false);
        mask.SetActive(true);
        root.SetActive(true);
    }
    public void ClickActive(int num){
        this.num = num;
        button.SetActive(true);
         // Walks exactly three entries, so eventsActive needs at least three options.
         for(int i=0;i<3;i++){
              if(num!=i){
                  eventsActive[i].DisClick();
              }
          }
    }
    public void ClickOK(){
        // Option 0 hands off to weapon selection without calling GoOn. Options 1 and 2 apply their
        // reward (extra HP, or two AddKing calls for player1) and resume the game straight away.
        if(num == 0){
            weaponSeletRootActive.SelectWeaponByEvent();
        }
        if(num == 1){
            CardManager.Instance.AddHp();
            GameManager.Instance.GoOn();
        }
        if(num == 2){
            CardManager.Instance.AddKing(PlayerEnum.player1);
            CardManager.Instance.AddKing(PlayerEnum.player1);
            GameManager.Instance.GoOn();
        }
        mask.SetActive(false);
        root.SetActive(false);
    }
}
