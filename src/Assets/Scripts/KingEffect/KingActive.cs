/*
 * The base for playable card UI objects. It handles dragging, release-to-play, a long-press
 * preview, the AI auto-play flip, and a melt-then-destroy sequence. Start takes GameData from
 * CardManager, or from NetCardManage when isnet is set. A drag moves the card into the
 * CanKaoRect-tagged rect, and Update keeps it under the mouse. Releasing high enough on the
 * owner's turn calls the virtual Active; subclasses add their game effect after base.Active starts
 * the melt. Any other release returns the card to its slot, and the manager re-lays the hand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 这个脚本主要负责动画效果以及调用gamedata里的玩家Data来进行相应的上下界操作
/// </summary>
public class KingActive : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler,IPointerUpHandler,
IPointerDownHandler
{
    private KingInfo kInfo;

    /// <summary>
    /// Created on first read, so KInfo is never null.
    /// </summary>
    public KingInfo KInfo
    {
        get
        {
            if (kInfo == null)
            {
                kInfo = new KingInfo();
                return kInfo;
            }
            else
            {
                return kInfo;
            }
        }
    }

    EventSystem currentEvent;
    bool isMouseOn;

    RectTransform rectTransform;
    RectTransform canKaoRect;
    RectTransform currentParent;

    /// <summary>
    /// isFollow is true while the card is dragged, and Update then pins it to the mouse.
    /// </summary>
    [SerializeField]
    bool isFollow;
    /// <summary>
    /// isHanding is set once the card is being played. After that, Update stops following and later
    /// pointer-ups return early.
    /// </summary>
    bool isHanding;


    Image image;

    public Material meltMaterial;

    public int index;

    protected GameData gameData;

    /// <summary>
    /// isnet selects NetCardManage instead of CardManager, both for the game data and for the
    /// removal and hand-layout calls.
    /// </summary>
    public bool isnet;

    Coroutine timingCor;

    private void Start()
    {
        // Needs an object tagged CanKaoRect in the scene. Every drag position is converted into
        // its local space.
        canKaoRect = GameObject.FindGameObjectWithTag("CanKaoRect").GetComponent<RectTransform>();
        image = GetComponent<Image>();
        rectTransform = GetComponent<RectTransform>();
        if (!isnet)
        {
            gameData = MonoSingleton<CardManager>.Instance.gameData;
        }
        else
        {
            gameData = MonoSingleton<NetCardManage>.Instance.gameData;
        }
        isMouseOn = false;
        InfoInit();
    }

    private void Update()
    {
        if (isHanding)
        {
            return;
        }
        if (isFollow && !isHanding)
        {
            Vector2 vector;
            // Converts the screen mouse position into canKaoRect local coordinates through
            // Camera.main.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canKaoRect, Input.mousePosition, Camera.main, out vector);
            rectTransform.localPosition = vector;
        }
    }

    protected virtual void InfoInit()
    {

    }

    public virtual void Active()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio(3);
        MonoSingleton<MainCameraActive>.Instance.StopGrayMid();
        // Gives the image its own copy of meltMaterial, so animating "m" does not change other
        // cards that share the asset.
        image.material = new Material(meltMaterial);
        StartCoroutine(meltCor());
    }

    IEnumerator meltCor()
    {
        float x = 0;
        Material mat = image.material;
        // Sets "m" to 0 and tells the manager to remove the card before the animation. "m" then
        // rises in steps of 0.05 every 0.02 s, about 21 steps or 0.4 s, and the object is
        // destroyed.
        mat.SetFloat("m", x);
        if(isnet)
        {
            MonoSingleton<NetCardManage>.Instance.AskRemoveKing(gameObject, kInfo.player);
        }
        else
        {
            MonoSingleton<CardManager>.Instance.AskRemoveKing(gameObject, kInfo.player);
        }
        while(x <= 1)
        {
            mat.SetFloat("m",x);
            x += 0.05f;
            yield return new WaitForSeconds(0.02f);
        }
        Destroy(gameObject);
    }

    public virtual void OnPointerDown(PointerEventData e)
    {
        // The long-press preview timer only starts when the pointer is over the card.
        if (isMouseOn)
        {
            timingCor = StartCoroutine(TimingCor());
        }
        // Saves the original hand slot on the first press only, so every later drag returns to the
        // same parent.
        if (currentParent == null)
        {
            currentParent = (RectTransform)transform.parent;
        }
        Vector2 vector;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canKaoRect, e.position, Camera.main, out vector);
        transform.SetParent(canKaoRect);
        rectTransform.localPosition = vector;
        isFollow = true;
        MonoSingleton<MainCameraActive>.Instance.StartGrayMid();
    }
    public virtual void OnPointerUp(PointerEventData e)
    {
        // Stops the preview timer, so releasing before about a second shows no preview.
        StopCoroutine(timingCor);
        if(isHanding)
        {
            return;
        }

        Vector2 vector;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canKaoRect, Input.mousePosition, Camera.main, out vector);
        // A card plays only if four things hold: it is released above y -20 in canKaoRect, it is
        // being dragged, it is the owner's turn, and no dealing is in progress.
        if (vector.y > -20 && isFollow && gameData.currentPlayer == KInfo.player && !gameData.isDealing)
        {
            // && binds tighter than ||, so this reads: Clean, or both player clauses hold. Only
            // the owner's clause can fail, so a card plays if it is Clean or its owner has no
            // fault. For example, player2 with fault playing Atk: the first clause holds, the
            // second fails, so it is blocked.
            if(KInfo.active == "Clean" || (KInfo.player != PlayerEnum.player1 || !gameData.player1.buffs.Contains(BuffEnum.fault)) && (KInfo.player != PlayerEnum.player2 || !gameData.player2.buffs.Contains(BuffEnum.fault)))
            {
                isHanding = true;
                // In networked play, cards other than Add send "kingactive:<index>" and show the
                // manager's mask. Add cards pass their index through their own callback instead.
                if (isnet && KInfo.active != "Add")
                {
                    MonoSingleton<NetManager>.Instance.SendMessage(new NetData(NetEnum.active, "kingactive:" + index.ToString()));
                    MonoSingleton<NetCardManage>.Instance.mask.SetActive(true);
                }
                Active();
                // The return skips the snap-back, since meltCor will destroy the card.
                return;
            }
            else
            {
                // A blocked play gives a sound and a message, then falls through to the snap-back.
                MonoSingleton<AudioManager>.Instance.PlayAudio(6);
                MonoSingleton<UIManager>.Instance.messageShowUIRootActive.message_down.Show("发生故障！");
            }
        }

        // Snap-back: stops following, returns the card to its saved parent at zero, clears the
        // gray effect, and has the manager re-lay the owner's hand.
        isFollow = false;

        transform.SetParent(currentParent);
        rectTransform.localPosition = Vector2.zero;
        MonoSingleton<MainCameraActive>.Instance.StopGrayMid();
        if (!isnet)
        {
            MonoSingleton<CardManager>.Instance.AdjustKing(KInfo.player);
        }
        else
        {
            MonoSingleton<NetCardManage>.Instance.AdjustKing(KInfo.player);
        }
    }

    /// <summary>
    /// Adds 0.1 per 0.1 s tick, so the preview sprite appears after a hold of about one second.
    /// </summary>
    IEnumerator TimingCor()
    {
        float time = 0;
        while(true)
        {
            time +=0.1f;
            yield return new WaitForSeconds(0.1f);
            if(time > 1)
            {
                MonoSingleton<UIManager>.Instance.kingIntroduceRootActive.Show(image.sprite);
                break;
            }
        }
    }


    public virtual void OnPointerEnter(PointerEventData e)
    {
        isMouseOn = true;
    }


    public virtual void OnPointerExit(PointerEventData e)
    {
        isMouseOn = false;
    }


    /// <summary>
    /// AI play: Clean always goes ahead. Otherwise, a faulted player2 returns here without playing,
    /// and the AI callback is not called.
    /// </summary>
    public void AutoPop(AI a)
    {
        if(KInfo.active == "Clean")
        {

        }
        else if(KInfo.player == PlayerEnum.player2 && gameData.player2.buffs.Contains(BuffEnum.fault))
        {
            return;
        }
        StartCoroutine(autoPopCor(a));
    }

    IEnumerator autoPopCor(AI a)
    {
        // Rotates -20° per step until the card is edge-on, swaps in the face sprite, then
        // continues. For example, from 180 it goes 160…80, swaps, then 60…0.
        while (transform.rotation.eulerAngles.y > 90)
        {
            transform.Rotate(new Vector3(0, 90, 0), -20);
            yield return new WaitForSeconds(0.02f);
        }
        image.sprite = MonoSingleton<UIManager>.Instance.kingSprites[KingBaseData.StringToInt(KInfo.active)];
        while (transform.rotation.eulerAngles.y > 0 && transform.rotation.eulerAngles.y < 180)
        {
            transform.Rotate(new Vector3(0, 90, 0), -20);
            yield return new WaitForSeconds(0.02f);
        }
        // Moves the card into canKaoRect and lerps it 20% of the way to the centre each step until
        // it is within 1 unit, then plays it.
        transform.SetParent(canKaoRect);
        while(Vector2.Distance(transform.localPosition, Vector2.zero) > 1)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, Vector3.zero, 0.2f);
            yield return new WaitForSeconds(0.02f);
        }
        Active();
        
        // The AI is notified after Active starts. In networked play, "kingactivedone" is also sent
        // back.
        if(a != null)
        {
            a.KingDoneCallBack();
        }

        if(MonoSingleton<NetManager>.Instance.curNetModeEnum != NetModeEnum.none)
        {
            MonoSingleton<NetManager>.Instance.SendMessage(new NetData(NetEnum.back, "kingactivedone"));
        }
    }

    /// <summary>
    /// 旋转 观察模式下顶置
    /// </summary>
    /// <param name="num"></param>
    public void FreshImage(int num)
    {
        StartCoroutine(FreshImageCor(num));
    }

    /// <summary>
    /// Flips +20° per step past 90 to show kingSprites[0], on to about 180, holds 0.5 s, then flips
    /// back with the card's own sprite. For example, from 0 it steps to 100, then to 180, then down
    /// to 0.
    /// </summary>
    IEnumerator FreshImageCor(int num)
    {
        while (transform.rotation.eulerAngles.y < 90)
        {
            transform.Rotate(new Vector3(0, 90, 0), 20);
            yield return new WaitForSeconds(0.02f);
        }
        image.sprite = MonoSingleton<UIManager>.Instance.kingSprites[0];
        while (transform.rotation.eulerAngles.y < 180)
        {
            transform.Rotate(new Vector3(0, 90, 0), 20);
            yield return new WaitForSeconds(0.02f);
        }
        yield return new WaitForSeconds(0.5f);
        while (transform.rotation.eulerAngles.y > 90)
        {
            transform.Rotate(new Vector3(0, 90, 0), -20);
            yield return new WaitForSeconds(0.02f);
        }
        GetComponent<Image>().sprite = MonoSingleton<UIManager>.Instance.kingSprites[KingBaseData.StringToInt(KInfo.active)];
        while (transform.rotation.eulerAngles.y > 0 && transform.rotation.eulerAngles.y < 180)
        {
            transform.Rotate(new Vector3(0, 90, 0), -20);
            yield return new WaitForSeconds(0.02f);
        }
    }
}
