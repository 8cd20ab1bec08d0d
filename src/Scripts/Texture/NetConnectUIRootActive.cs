/*
 * Shows network connection progress as shell-style prompt lines and starts or cancels the
 * connection through NetManager. Before isStart is set, lines go to text with a trailing cursor
 * prompt; afterward they go to text2.
 */
using UnityEngine;
using UnityEngine.UI;

public class NetConnectUIRootActive : MonoBehaviour
{

    public Text text;
    public Text text2;
    public Image background;
    public bool isStart = false;
    private string textCache;
    void Start()
    {
        isStart = false;


    }
    public void UIStart(NetModeEnum netModeEnum)
    {

         UIManager.Instance.CloseMainMenu();
        // Registers itself before starting so NetManager has a panel to report progress to.
        NetManager.Instance.netConnectUIRootActive = this;
      
		NetManager.Instance.StartConnection (netModeEnum);
       
    
    }

    public void ShowText(string ss)
    {
        if (!isStart)
        {
            // textCache holds the committed lines without the cursor prompt. Each call rebuilds
            // from it, adds the new line, saves that, then re-adds the cursor.
            text.text = textCache;
            text.text += "[root@player0 ~]# " + ss + "\n";
            textCache = text.text;
            text.text += "[root@player0 ~]# _";
        }
        else
        {
            text2.text += "[root@player0 ~]# " + ss + "\n";
            textCache = text2.text;
        }

    }
    public void FreshText(string ss)
    {
        // Rewrites only the last, uncommitted line from textCache, so repeated calls update one
        // line in place instead of adding lines.
        if (!isStart)
        {
            text.text = textCache;
            text.text += "[root@player0 ~]# " + ss;
        }
        else
        {
            text2.text = textCache;
            text2.text += ss;
        }

    }
    public void CloseConnect()
    {
        isStart = false;

        text.text = string.Empty;
        textCache = string.Empty;
        text2.text = string.Empty;
    }
    public void CloseSearchConnect()
    {
        // StopConnect decides the outcome. On true, the start menu and camera are restored and
        // sound 0 plays; on false, nothing changes but sound 6 plays.
        if (NetManager.Instance.StopConnect())
        {
           
     
            MainCameraActive.Instance.Horizontal();
            AudioManager.Instance.PlayAudio(0);
            text.text = string.Empty;
            textCache = string.Empty;
            UIManager.Instance.startUIRoot.SetActive(true);
        }
        else
        {
            AudioManager.Instance.PlayAudio(6);
        }
    }
}
