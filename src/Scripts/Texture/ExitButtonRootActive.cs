/*
 * Drives an in-game menu panel that slides 200 units right over a mask and back, plus buttons to
 * toggle sound, toggle the camera glitch effect and quit to the main menu. isShowing blocks new
 * open or close requests while a slide runs, and isShowed records which way the next Show goes.
 * Rest positions of the panel and arrow are cached in Start so closing and quitting can restore
 * them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class ExitButtonRootActive : MonoBehaviour {
    public GameObject jiantou;
    public GameObject kuang;
    public Image mask;
    public Image voice;
    public Sprite voice_k;
    public Sprite voice_g;
    private float mask_a = 0.8f;
    public Image effect;
    public Sprite effect_k;
    public Sprite effect_g;
    private Coroutine showcor;
    private bool isShowed = false;
    private bool isShowing = false;
    private Vector3 kuangvec3;
    private Vector3 jiantouvec3;
    // Use this for initialization
    void Start () {
        // Cached once; both slides and BackToMainMenu return to these positions.
        kuangvec3 = kuang.transform.localPosition;
        jiantouvec3 = jiantou.transform.localPosition;
	}

    public void Show(){
        // Clicks during a slide are dropped rather than queued.
        if (isShowing)
        {
            return;
        }
        AudioManager.Instance.PlayAudio(0);
       // Show doubles as a toggle: a second press while open closes the panel.
       if(isShowed){
            CloseShow();
            return;
        }
        if(showcor!=null){
             StopCoroutine(showcor);
        }     
        StartCoroutine (showCor ());
    }
    IEnumerator showCor(){
        kuang.SetActive(true);
        isShowing = true;
        mask.gameObject.SetActive(true);
        float a = 0;
        jiantou.SetActive(false);
        Vector3 pos = kuangvec3 + new Vector3(200,0,0);
        // Each step covers 20 percent of the remaining gap, leaving 200, then 160, then 128 units.
        // It stops within 0.5 units, so it does not land exactly on target.
        while(Vector3.Distance(kuang.transform.localPosition,pos)>0.5f){
            kuang.transform.localPosition = Vector3.Lerp(kuang.transform.localPosition,pos,0.2f);
            yield return new WaitForSeconds(0.02f);
        }
        isShowing = false;
        isShowed = true;
    }

    private Coroutine closeshowcor;
    public void CloseShow(){
        if (isShowing)
        {
            return;
        }
        if(closeshowcor!=null){
            StopCoroutine(closeshowcor);
        }
        closeshowcor = StartCoroutine(CloseShowCor());
    }
    IEnumerator CloseShowCor(){
        isShowing = true;
        // Closes faster by halving the gap each step. It restores the arrow and hides the mask and
        // panel only once the panel is back.
        while(Vector3.Distance(kuang.transform.localPosition,kuangvec3)>0.5f){
            kuang.transform.localPosition = Vector3.Lerp(kuang.transform.localPosition,kuangvec3,0.5f);
            yield return new WaitForSeconds(0.02f);
        }
         jiantou.SetActive(true);
         mask.gameObject.SetActive(false);
        isShowing = false;
        isShowed = false;
        kuang.SetActive(false);
    }
    public void BackToMainMenu(){
         AudioManager.Instance.PlayAudio(0);
        GameManager.Instance.num = 0;
        // Stops any slide mid-way and resets positions, rotation and flags directly, so the menu
        // is in its closed state when the game is shown again.
        StopAllCoroutines();
        mask.gameObject.SetActive(false);
         isShowing = false;
        isShowed = false;
        kuang.transform.localPosition = kuangvec3;
        jiantou.transform.localPosition = jiantouvec3;
        jiantou.transform.localRotation = Quaternion.Euler(Vector3.zero);
        kuang.SetActive(false);
        jiantou.SetActive(true);
        if (NetManager.Instance.curNetModeEnum == NetModeEnum.none)
        {
            UIManager.Instance.BackMainMenu();
        }
        else
        {
            UIManager.Instance.BackMainMenu();


        }
        GameManager.Instance.gameState = GameStateEnum.waiting;

    }
    public void ChangeAudio(){
        // The sprite follows the bool returned by AudioManager.ChangeAudio: false shows voice_k,
        // true shows voice_g.
        if(!AudioManager.Instance.ChangeAudio()){
             voice.sprite = voice_k;
        }else{
            voice.sprite = voice_g;
       }
    }
    public void ChangeEffect(){
        // The current sprite is the only record of the effect state: effect_k means the glitch is
        // on, so pressing turns it off.
        if(effect.sprite == effect_k){
            CloseEffect();
        }
        else{
            StartEffect();
        }
    }
    public void CloseEffect(){
          effect.sprite = effect_g;
          MainCameraActive.Instance.StopGlitchEffect();
    }
    public void StartEffect(){
        effect.sprite = effect_k;
        MainCameraActive.Instance.StartGlitchEffect();
    }
}
