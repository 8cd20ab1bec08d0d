/*
 * Plays the rules walkthrough. After a short delay it loads the rule text and types it one entry
 * at a time at 0.02 seconds per character, waiting between entries until GoOn is called. At fixed
 * steps it tells ruleRoot which panel to show, and at the end it turns the camera horizontal and
 * hides the rule root and the game UI. lookCor is a separate loop that swaps the face label
 * briefly every four seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AI_T : MonoBehaviour
{
    public Text t;
    public Text text;
    public RuleRootActive ruleRoot;
    /// <summary>
    /// Set by GoOn and polled every 0.4 seconds; reset to false after each entry finishes typing.
    /// </summary>
    bool isGoOn;
    // Start is called before the first frame update
    void Start()
    {

    }
    IEnumerator lookCor()
    {
        t.text = "^_^ ：";
        // Never ends on its own; it runs until the coroutine is stopped or the object is
        // deactivated.
        while (true)
        {
            yield return new WaitForSeconds(4f);
            t.text = "*_* ：";
            yield return new WaitForSeconds(0.1f);
            t.text = "^_^ ：";
        }
    }
    //开始说规则
    public void StartSayRule()
    {
        // The loading message shows at once, while the coroutine waits 1.4 seconds before the
        // first entry.
        MonoSingleton<UIManager>.Instance.interfaceUIRootActive.ShowMessage("加载规则信息...");
        StartCoroutine(SayRuleCor());
    }
    IEnumerator SayRuleCor()
    {
        yield return new WaitForSeconds(1.4f);
        ruleRoot.GoOn();
        // Each newline-separated entry feeds one step; the walkthrough reads 15 entries, indices 0
        // to 14, so a shorter file fails partway.
        string[] info = MonoSingleton<SourceManager>.Instance.LoadTxt("rule").Split('\n');
        int count = 0;
        ruleRoot.gameObject.SetActive(true);
        t.text = "^_^ ：";
        text.text = string.Empty;
        // The first entry is followed by a fixed one-second pause rather than a wait for GoOn.
        for(int i = 0; i < info[count].Length; i++)
        {
            text.text += info[count][i];
            yield return new WaitForSeconds(0.02f);
        }
        count += 1;
        yield return new WaitForSeconds(1.0f);

        text.text = string.Empty;
        for (int i = 0; i < info[count].Length; i++)
        {
            text.text += info[count][i];
            yield return new WaitForSeconds(0.02f);
        }
        count += 1;
        // Reset only after typing ends, so a GoOn call during typing is discarded and another is
        // needed to move on.
        isGoOn = false;
        while (!isGoOn)
        {
            yield return new WaitForSeconds(0.4f);
        }
        text.text = string.Empty;
        for (int i=0;i< info[count].Length; i++)
        {
            text.text += info[count][i];
            yield return new WaitForSeconds(0.02f);
        }
        count += 1;
        isGoOn = false;
        while (!isGoOn)
        {
            yield return new WaitForSeconds(0.4f);
        }

        text.text = string.Empty;
        // Panel changes happen at fixed steps: PopDown before entry 3, SetPai and SetScore after
        // entry 5, SetKing after entry 8, SetWeapon after entry 11, Close before entry 14.
        ruleRoot.PopDown();
        for (int i = 0; i < info[count].Length; i++)
        {
            text.text += info[count][i];
            yield return new WaitForSeconds(0.02f);
        }
        count += 1;
        isGoOn = false;
        while (!isGoOn)
        {
            yield return new WaitForSeconds(0.4f);
        }
        text.text = string.Empty;
        for (int i = 0; i < info[count].Length; i++)
        {
            text.text += info[count][i];
            yield return new WaitForSeconds(0.02f);
        }
        count += 1;
        isGoOn = false;
        while (!isGoOn)
        {
            yield return new WaitForSeconds(0.4f);
        }
        //卡牌介绍
        text.text = string.Empty;
        for (int i = 0; i < info[count].Length; i++)
        {
            text.text += info[count][i];
            yield return new WaitForSeconds(0.02f);
        }
        count += 1;
        ruleRoot.SetPai();
        ruleRoot.SetScore();
        isGoOn = false;
        while (!isGoOn)
        {
            yield return new WaitForSeconds(0.4f);
        }
        text.text = string.Empty;
        for (int i = 0; i < info[count].Length; i++)
        {
            text.text += info[count][i];
            yield return new WaitForSeconds(0.02f);
        }
        count += 1;
        isGoOn = false;
        while (!isGoOn)
        {
            yield return new WaitForSeconds(0.4f);
        }
        text.text = string.Empty;
        for (int i = 0; i < info[count].Length; i++)
        {
            text.text += info[count][i];
            yield return new WaitForSeconds(0.02f);
        }
        count += 1;
        isGoOn = false;
        while (!isGoOn)
        {
            yield return new WaitForSeconds(0.4f);
        }
        text.text = string.Empty;
        for (int i = 0; i < info[count].Length; i++)
        {
            text.text += info[count][i];
            yield return new WaitForSeconds(0.02f);
        }
        count += 1;
        isGoOn = false;
        ruleRoot.SetKing();
        while (!isGoOn)
        {
            yield return new WaitForSeconds(0.4f);
        }
        text.text = string.Empty;
        for (int i = 0; i < info[count].Length; i++)
        {
            text.text += info[count][i];
            yield return new WaitForSeconds(0.02f);
        }
        count += 1;
        isGoOn = false;
        while (!isGoOn)
        {
            yield return new WaitForSeconds(0.4f);
        }
        text.text = string.Empty;
        for (int i = 0; i < info[count].Length; i++)
        {
            text.text += info[count][i];
            yield return new WaitForSeconds(0.02f);
        }
        count += 1;
        isGoOn = false;
        while (!isGoOn)
        {
            yield return new WaitForSeconds(0.4f);
        }
        text.text = string.Empty;
        for (int i = 0; i < info[count].Length; i++)
        {
            text.text += info[count][i];
            yield return new WaitForSeconds(0.02f);
        }
        count += 1;
        ruleRoot.SetWeapon();
        isGoOn = false;
        while (!isGoOn)
        {
            yield return new WaitForSeconds(0.4f);
        }

        text.text = string.Empty;
        for (int i = 0; i < info[count].Length; i++)
        {
            text.text += info[count][i];
            yield return new WaitForSeconds(0.02f);
        }
        count += 1;
        isGoOn = false;
        while (!isGoOn)
        {
            yield return new WaitForSeconds(0.4f);
        }
        
        text.text = string.Empty;
        for (int i = 0; i < info[count].Length; i++)
        {
            text.text += info[count][i];
            yield return new WaitForSeconds(0.02f);
        }
        count += 1;
        isGoOn = false;
        while (!isGoOn)
        {
            yield return new WaitForSeconds(0.4f);
        }

        ruleRoot.Close();
        t.text = "∪▽∪:";
        text.text = string.Empty;
        for (int i = 0; i < info[count].Length; i++)
        {
            text.text += info[count][i];
            yield return new WaitForSeconds(0.02f);
        }
        count += 1;
        isGoOn = false;
        while (!isGoOn)
        {
            yield return new WaitForSeconds(0.4f);
        }
        // Once the last entry is acknowledged the walkthrough tears down: camera reset, labels
        // cleared, rule root and game UI hidden.
        MonoSingleton<MainCameraActive>.Instance.Horizontal();
        t.text = string.Empty;
        text.text = string.Empty;
        ruleRoot.gameObject.SetActive(false);
        MonoSingleton<UIManager>.Instance.GameUI.SetActive(false);
    }
    /// <summary>
    /// Advances the walkthrough one step when it is waiting; calls made while an entry is typing
    /// have no lasting effect.
    /// </summary>
    public void GoOn()
    {
        isGoOn = true;
    }
}
