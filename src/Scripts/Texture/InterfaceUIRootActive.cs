/*
 * Runs a terminal-style intro screen that types loaded text one character every 0.02 seconds
 * behind '>' prompts. It then blinks a cursor until GoOn hides the screen and opens the main menu.
 * Start picks the first-run text or the cleared-game text from the save data, and the first-run
 * path also assigns and saves the player name. ShowMessage reuses the same panel to type a short
 * line and close itself, optionally running a callback.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
public class InterfaceUIRootActive : MonoBehaviour {
    public GameObject interfaces;
    public Text text;
    public InputField inputField;
    public StartUIButtonRootActive startUIButtonRootActive;
    private bool isShowDone=false;
    public TitleUIActive titleUIActive;
    private bool isNameOk = false;
	// Use this for initialization
	void Start () {
        isNameOk = false;
        // The cleared script is chosen once the save records a clear; otherwise the first-run
        // script plays.
        if (!GameManager.Instance.saveData.isClear)
        {
            ShowFirstInterface();
        }
        else
        {
            ShowClearInterface();
        }
    }

    private void ShowFirstInterface()
    {
        StopAllCoroutines();
        StartCoroutine(ShowFirstInterfaceCor());
    }
    private IEnumerator ShowFirstInterfaceCor()
    {
        interfaces.SetActive(true);
        string ss = SourceManager.Instance.LoadTxt("interface");
      string [] sss= ss.Split('\n');
       
        for(int i=0;i<sss.Length;i++){
            text.text += ">";
            if(i==1)
            {
              
                for (int c_count = 0; c_count < sss[i].Length; c_count++)
                {
                    text.text += sss[i][c_count];
                    yield return new WaitForSeconds(0.02f);
                }
                // startNum counts launches: on the first one a random name is generated and stored
                // before the count goes up.
                if (GameManager.Instance.saveData.startNum == 0)
                {
                    string skin_name = MathHelper.getRandomValue();
                    GameManager.Instance.saveData.player_name = skin_name;
                }
                GameManager.Instance.saveData.startNum++;
                // Saving here persists both the new count and any new name, even if the intro is
                // skipped later.
                SourceManager.Instance.SavesaveData(GameManager.Instance.saveData);
                text.text+= "<color=red>" + GameManager.Instance.saveData.player_name + "</color>";
                text.text += "\n";
            }
            else
            {
                if (i == 3)
                {
                    if (GameManager.Instance.saveData.startNum > 1)
                    {
                        string ss1 = "进行任意操作开始";
                        for (int c_count = 0; c_count < ss1.Length; c_count++)
                        {
                            text.text += ss1[c_count];
                            yield return new WaitForSeconds(0.02f);
                        }
                        text.text += "\n";

                        break;
                    }
                }
                for (int char_count = 0; char_count < sss[i].Length; char_count++)
                {
                    text.text += sss[i][char_count];
                    yield return new WaitForSeconds(0.02f);
                }
                text.text += "\n";
                yield return new WaitForSeconds(0.02f);
            }
        }
       
        isShowDone = true;
        text.text += ">";
        // Blinks by appending '_' and removing it each half second; runs until GoOn stops all
        // coroutines.
        while (true)
        {
            text.text += "_";
            yield return new WaitForSeconds(0.5f);
            text.text = text.text.Remove(text.text.Length - 1, 1);
            yield return new WaitForSeconds(0.5f);
        }
    }
    private void ShowClearInterface()
    {
        StartCoroutine(ShowClearInterfaceCor());
    }
    private IEnumerator ShowClearInterfaceCor()
    {
        isShowDone = false;
        interfaces.SetActive(true);
        string ss = SourceManager.Instance.LoadTxt("interface_clear");
        string[] sss = ss.Split('\n');
        for (int i = 0; i < sss.Length; i++)
        {
            text.text += ">";

            for (int c_count = 0; c_count < sss[i].Length; c_count++)
            {
                text.text += sss[i][c_count];
                yield return new WaitForSeconds(0.02f);
            }
            // Unlike the first-run path, the name is shown here without being generated or saved.
            if (i == 1)
            {
                text.text += "<color=red>" + GameManager.Instance.saveData.player_name + "</color>";
            }
          

            text.text += "\n";

        }

        isShowDone = true;
        text.text += ">";
        while (true)
        {
            text.text += "_";
            yield return new WaitForSeconds(0.5f);
            text.text = text.text.Remove(text.text.Length - 1, 1);
            yield return new WaitForSeconds(0.5f);
        }
    }
    public void NameInputOk(){
        isNameOk = true;
    }
    public void GoOn(){
        // Ignored until an intro finishes typing; ShowMessage clears the flag again.
        if(isShowDone){
            MainCameraActive.Instance.StartEffect();
            // Stopping coroutines ends the endless cursor loop before the panel is hidden.
            StopAllCoroutines();
            interfaces.gameObject.SetActive(false);
            startUIButtonRootActive.ShowMainMenu();
        }
    }
    public void ShowMessage(string ss){
        isShowDone = false;
        interfaces.SetActive(true);
        StartCoroutine(ShowMessageCor(ss));
    }
    public void ShowMessage(string ss,Action action){
        isShowDone = false;
        interfaces.SetActive(true);
        StartCoroutine(ShowMessageCor(ss,action));
    }
    private IEnumerator ShowMessageCor(string ss){
        // Replaces the panel text instead of appending. After typing it waits one second, then
        // clears and hides the panel.
        text.text = ">";
        for(int i=0;i<ss.Length;i++){
            text.text+= ss[i];
            yield return new WaitForSeconds(0.02f);
        }
        yield return new WaitForSeconds(1f);
        text.text = string.Empty;
        interfaces.SetActive(false);
    }
     private IEnumerator ShowMessageCor(string ss,Action action){
        text.text = ">";
        for(int i=0;i<ss.Length;i++){
            text.text+= ss[i];
            yield return new WaitForSeconds(0.02f);
        }
        yield return new WaitForSeconds(0.5f);
        // The callback runs after a half-second pause and before the panel is cleared and hidden.
        action();
        text.text = string.Empty;
        interfaces.SetActive(false);
    }
}
