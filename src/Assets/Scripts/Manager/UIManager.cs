/*
 * Central UI singleton that other managers call to show match flow, scores, HP, buffs and card
 * placement, and that UI buttons call back into. Actions such as drawing, standing and choosing a
 * weapon go to CardManager offline or to NetCardManage online, depending on
 * NetManager.curNetModeEnum. Child objects found by name (score texts, result panels, king slots)
 * are looked up on first use and cached in fields. The score texts also serve as state: they hold
 * "<color=…>score/max</color>" strings that the score coroutines parse back. EmptyPlayerScore must
 * therefore format them before any score animation runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

// UI管理
public class UIManager : MonoSingleton<UIManager>
{
    /// <summary>
    /// Every active child GameObject that carries RootInfo, collected in Start.
    /// </summary>
    private List<GameObject> rootObjects;   // RootInfo物体

    private ThirdUIMeltEffect backgroundMeltEffect;//第三背景的消融特效

    //下底牌王的父物体
    private List<RectTransform> KingDown;
    //上底牌王的父物体
    private List<RectTransform> KingUp;

    //玩家信息类
    private Text player1ScoreText;
    private Text player2ScoreText;

    private GameObject over_victory;
    private GameObject over_defeat;
    private GameObject over_tie;


    /// <summary>
    /// Card slots for each side. Slot 0 is the spawn point where PopPai places a card before moving
    /// it into its numbered slot.
    /// </summary>
    public RectTransform[] paiDown;
    public RectTransform[] paiUp;
    /// <summary>
    /// Start replaces both sprite arrays with what SourceManager loads, so values set in the
    /// inspector do not survive.
    /// </summary>
    public Sprite[] buffSprites;
    public Sprite[] kingSprites;
    public GameObject startUIRoot;   // 开始根物体
    public GameObject GameUI;     // GameRoot开始根物体
    public RoundChangeActive roundChange;   // RoundChange根物体
    public TurnChangeRootActive turnChangeRootActive;//TurnChangeRoot脚本
    public GameObject KingRoot;  //王的父物体
    public GameObject player1Root; // 玩家1信息栏
    public GameObject player2Root; // 玩家2信息栏
    public GameObject overRoot;     // 游戏结束根物体
    public RoundStartUIActive roundStart;   // UI开始动画物体
    public GameObject king_effect;          // 王特效
    public PlayerUIActive player1UIActive;  // 玩家1脚本
    public PlayerUIActive player2UIActive;  // 玩家2脚本
    public NewRoundUIShowActive newRoundUIShowActive;// 新的一轮结束后展示的UI

    public WeaponSeletRootActive weaponSeletRootActive;     // 武器选择根物体
    public StatisticsRootActive statisticsRootActive;       // 游戏结束统计页面
    public Image blackmask;                                 // 黑幕

    public NetConnectUIRootActive netConnectUIRootActive;// 网络连接UI
    public WeaponBookRootActive weaponBookRootActive;
    public EventSelectUIRootActive eventSelectUIRootActive;
    public MessageShowUIRootActive messageShowUIRootActive;
    public InterfaceUIRootActive interfaceUIRootActive;//规则UI

    public StartUIButtonRootActive startUIButtonRootActive;

    public AI_T ai_T;
    public KingIntroduceRootActive kingIntroduceRootActive;
    public EndrueLimbRootActive endrueLimbRootActive;

    //目前玩家状态的控制
    private bool isAddListener = false;//按钮监听是否实例化


    //功能性组件
    public bool isEndrueAwake;    // 能断肢再生
    private PlayerInfo player1;     // 玩家1
    private PlayerInfo player2;     // 玩家2
    /// <summary>
    /// Handles of the running score animations. A new animation for the same player stops the old
    /// one first, so two coroutines never write the same Text.
    /// </summary>
    private Coroutine freshenPlayer1ScoreCor;// 开启的更新分数的携程
    private Coroutine freshenPlayer2ScoreCor;// 开启的更新分数的携程

    private CanvasScaler canvasScaler;
    /// <summary>
    /// Size reference: PopPai and PopKing copy its sizeDelta onto each card they place.
    /// </summary>
    public RectTransform cankao;

    /// <summary>
    /// Guards the one-time LoadKingRoot call in PopKing; KingAdjust relies on the lists that call
    /// builds.
    /// </summary>
    private bool isLoadKingRoot = false;    // 是否加载了王根物体

    #region Unity回调方法
    public void Start()
    {
        rootObjects = new List<GameObject>();
        // 加载BUFF资源
        buffSprites = MonoSingleton<SourceManager>.Instance.LoadBuffSprites();
        // 加载王资源
        kingSprites = MonoSingleton<SourceManager>.Instance.LoadKingSprite();
        // GetComponentsInChildren skips inactive objects by default, so roots that are disabled at
        // this moment are not collected.
        foreach (var item in GetComponentsInChildren<RootInfo>())
        {
            rootObjects.Add(item.gameObject);
        }
    }
    #endregion

    #region 开始结束游戏函数
    public void EndGame()
    {
        GameUI.SetActive(false);
        startUIRoot.SetActive(true);
    }

    public void StartGame(PlayerInfo player1, PlayerInfo player2)
    {
        StartCoroutine(StartGameCor(player1, player2));
    }

    /// <summary>
    /// Both HP bars are initialised with an atk of 0 before the 0.02 s wait. After the wait, the
    /// start menu is hidden, the game UI is shown and weapon selection opens with a random set from
    /// WeaponData.
    /// </summary>
    IEnumerator StartGameCor(PlayerInfo player1, PlayerInfo player2)
    {
        this.player1 = player1;
        this.player2 = player2;
        player1UIActive.MaxHp(player1.HP, 0);
        player2UIActive.MaxHp(player2.HP, 0);
        yield return new WaitForSeconds(0.02f);
        startUIRoot.SetActive(false);
        GameUI.SetActive(true);
        weaponSeletRootActive.StartWeaponSelect(WeaponData.RandomWeapon());
    }

    public void WeaponSelectOK(WeaponEnum weaponEnum) 
    {
        // Offline, the weapon goes into player1's data here and the round intro plays. Online,
        // NetCardManage receives the choice instead and this method shows nothing.
        if (MonoSingleton<NetManager>.Instance.curNetModeEnum == NetModeEnum.none)
        {
            WeaponData.weaponAdd(player1, weaponEnum);
            roundStart.Appear(player1, player2);
        }
        else
        {
            MonoSingleton<NetCardManage>.Instance.PlayerSelectWeaponOk(PlayerEnum.player1, weaponEnum);
        }
    }

    public void InitPlayerUI(PlayerInfo playerInfo)
    {
        // Player1's shown name comes from the save's player_name, while player2's comes from its
        // own PlayerInfo.name.
        if (playerInfo.playerType == PlayerEnum.player1)
        {
            player1 = playerInfo;
            player1UIActive.InitPlayerInfo(playerInfo.head_name, playerInfo.name, player1.weapons, playerInfo.HP, player1.buffs, MonoSingleton<GameManager>.Instance.saveData.player_name);
        }
        else
        {
            player2 = playerInfo;
            player2UIActive.InitPlayerInfo(playerInfo.head_name, playerInfo.name, player2.weapons, playerInfo.HP, player2.buffs, player2.name);
        }
    }

    public void BackMainMenu()   // 回到主页面
    {
        StartCoroutine(BlackChangeCor());
    }

    /// <summary>
    /// Fades the black mask in by 0.02 alpha every 0.02 s, about 50 steps or roughly one second,
    /// until it is fully black. It then swaps back to the main menu and fades out the same way
    /// before hiding the mask.
    /// </summary>
    IEnumerator BlackChangeCor()
    {
        blackmask.gameObject.SetActive(true);
        float i = 0f;
        while (i < 1.0f)
        {
            i += 0.02f;
            blackmask.color = new Color(0f, 0f, 0f, i);
            yield return new WaitForSeconds(0.02f);
        }
        // Clearing the active mode's card data here, behind the fully black mask, keeps the
        // emptied board out of view.
        if (MonoSingleton<NetManager>.Instance.curNetModeEnum == NetModeEnum.none)
        {
            MonoSingleton<CardManager>.Instance.DataClear();
        }
        else
        {
            MonoSingleton<NetCardManage>.Instance.DataClear();
        }
        GameUI.SetActive(false);
        startUIRoot.SetActive(true);
        startUIButtonRootActive.ShowMainMenu();
        while (i > 0f)
        {
            i -= 0.02f;
            blackmask.color = new Color(0f, 0f, 0f, i);
            yield return new WaitForSeconds(0.02f);
        }
        blackmask.gameObject.SetActive(false);
    }
    #endregion

    #region 玩家操作UI方法

    //更新玩家卡牌数量
    public void PlayerDataFreshen(PlayerEnum player, GameData gameData)
    {
        // The shown hand count is the king count minus one; for example, king_count_down 4
        // displays 3 for player1.
        if (player == PlayerEnum.player1)
        {
            player1UIActive.ChangeHandPaiNumber(gameData.king_count_down - 1);
        }
        else
        {
            player2UIActive.ChangeHandPaiNumber(gameData.king_count_up - 1);
        }
    }

    public void EmptyPlayerScore()
    {
        // Looks up the child Texts named ScoreText on first use. If a root has several, the last
        // one found is kept.
        if (player1ScoreText == null || player2ScoreText == null)
        {
            foreach (Text t in player1Root.GetComponentsInChildren<Text>())
            {
                if (t.name == "ScoreText")
                {
                    player1ScoreText = t;
                }
            }
            foreach (Text t in player2Root.GetComponentsInChildren<Text>())
            {
                if (t.name == "ScoreText")
                {
                    player2ScoreText = t;
                }
            }
        }
        // This exact "<color=…>n/m</color>" form is what FreshenPlayerScoreCor and
        // FreshenMaxScoreCor parse with a regex and int.Parse, so it has to be written before
        // either of them runs.
        player1ScoreText.text = "<color=white>0/21</color>";
        player2ScoreText.text = "<color=white>0/21</color>";
    }

    public void FreshenPlayerScore(GameData gamedata)
    {


        // Player1's text is animated when player1 is the current player or at turn 0. Otherwise
        // player2's text moves toward score_up_noking, and FreshenPlayer2Score later moves it on
        // to score_up.
        if (gamedata.currentPlayer == PlayerEnum.player1 || gamedata.turn_count == 0)
        {
            if (freshenPlayer1ScoreCor != null)
            {
                StopCoroutine(freshenPlayer1ScoreCor);
            }
            // The coroutine replaces the start argument with the number currently shown, so only
            // the end and max values steer the animation.
            freshenPlayer1ScoreCor = StartCoroutine(FreshenPlayerScoreCor(gamedata.score_down_last, gamedata.score_down, gamedata.max_score_pai, player1ScoreText));
        }
        else
        {
            if (freshenPlayer2ScoreCor != null)
            {
                StopCoroutine(freshenPlayer2ScoreCor);
            }
            freshenPlayer2ScoreCor = StartCoroutine(FreshenPlayerScoreCor(gamedata.score_up_last - gamedata.score_up_zero, gamedata.score_up_noking, gamedata.max_score_pai, player2ScoreText));
        }
    }

    public void FreshenPlayerScore(GameData gameData, bool both)
    {
        if (freshenPlayer1ScoreCor != null)
        {
            StopCoroutine(freshenPlayer1ScoreCor);
        }
        // Both animations restart from whatever each text currently shows: player1 counts toward
        // score_down and player2 toward score_up_noking.
        freshenPlayer1ScoreCor = StartCoroutine(FreshenPlayerScoreCor(0, gameData.score_down, gameData.max_score_pai, player1ScoreText));
        if (freshenPlayer2ScoreCor != null)
        {
            StopCoroutine(freshenPlayer2ScoreCor);
        }
        freshenPlayer2ScoreCor = StartCoroutine(FreshenPlayerScoreCor(0, gameData.score_up_noking, gameData.max_score_pai, player2ScoreText));
    }

    public void FreshenMaxScore(int maxScore) 
    {
        // This animation has no stored handle, so later score updates do not stop it and it runs
        // alongside them.
        StartCoroutine(FreshenMaxScoreCor(player1ScoreText, player2ScoreText, maxScore));
    }

    public void FreshenPlayer2Score(GameData gamedata)
    {
        if (freshenPlayer2ScoreCor != null)
        {
            StopCoroutine(freshenPlayer2ScoreCor);
        }
         
        freshenPlayer2ScoreCor = StartCoroutine(FreshenPlayerScoreCor(gamedata.score_up_noking, gamedata.score_up, gamedata.max_score_pai, player2ScoreText));
        
       
    }

    IEnumerator FreshenMaxScoreCor(Text t1, Text t2, int max_score)
    {
        // The greedy pattern takes everything between the first '>' and the last '<'. So
        // "<color=red>22/21</color>" yields "22/21", which the split turns into score 22 and max
        // 21.
        string nocolor_text1 = Regex.Match(t1.text, @">(.*)<").Groups[1].Value;
        string nocolor_text2 = Regex.Match(t2.text, @">(.*)<").Groups[1].Value;
        string[] ss1 = nocolor_text1.Split('/');
        string[] ss2 = nocolor_text2.Split('/');
        // The starting max is read from player1's text only, and both texts are then stepped to
        // the same max.
        int start_score = int.Parse(ss1[1]);
        int cur_score = start_score;

        // The max moves by one every 0.1 s. Each side turns green when its score equals the
        // current max, red when above it and white when below. For example, going from 22/21
        // toward 23 shows 22/22 in green, then 22/23 in white, and finishes after 0.2 s.
        if (cur_score < max_score)
        {
            while (cur_score < max_score)
            {
                cur_score++;
                if (int.Parse(ss1[0]) == cur_score)
                {
                    t1.text = "<color=green>" + ss1[0] + '/' + cur_score.ToString() + "</color>";
                }
                else if (int.Parse(ss1[0]) > cur_score)
                {
                    t1.text = "<color=red>" + ss1[0] + '/' + cur_score.ToString() + "</color>";
                }
                else
                {
                    t1.text = "<color=white>" + ss1[0] + '/' + cur_score.ToString() + "</color>";
                }

                if (int.Parse(ss2[0]) == cur_score                                                   )
                {
                    t2.text = "<color=green>" + ss2[0] + '/' + cur_score.ToString() + "</color>";
                }
                else if (int.Parse(ss2[0]) > cur_score)
                {
                    t2.text = "<color=red>" + ss2[0] + '/' + cur_score.ToString() + "</color>";
                }
                else
                {
                    t2.text = "<color=white>" + ss2[0] + '/' + cur_score.ToString() + "</color>";
                }
                yield return new WaitForSeconds(0.1f);
            }
        }
        else
        {
            // When max_score equals the current max, this loop does not run and neither text
            // changes.
            while (cur_score > max_score)
            {
                cur_score--;
                if (int.Parse(ss1[0]) == cur_score)
                {
                    t1.text = "<color=green>" + ss1[0] + '/' + cur_score.ToString() + "</color>";
                }
                else if (int.Parse(ss1[0]) > cur_score)
                {
                    t1.text = "<color=red>" + ss1[0] + '/' + cur_score.ToString() + "</color>";
                }
                else
                {
                    t1.text = "<color=white>" + ss1[0] + '/' + cur_score.ToString() + "</color>";
                }

                if (int.Parse(ss2[0]) == cur_score                )
                {
                    t2.text = "<color=green>" + ss2[0] + '/' + cur_score.ToString() + "</color>";
                }
                else if (int.Parse(ss2[0]) > cur_score)
                {
                    t2.text = "<color=red>" + ss2[0] + '/' + cur_score.ToString() + "</color>";
                }
                else
                {
                    t2.text = "<color=white>" + ss2[0] + '/' + cur_score.ToString() + "</color>";
                }
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    IEnumerator FreshenPlayerScoreCor(int start_score, int end_score, int max_score, Text t)
    {
        // Counting starts from the score on screen rather than from start_score, so an interrupted
        // animation resumes from what the player sees.
        string nocolor_text = Regex.Match(t.text, @">(.*)<").Groups[1].Value;
        start_score = int.Parse(nocolor_text.Split('/')[0]);
        // Counts one point every 0.1 s with the same colour rule. For example, 15/21 counting to
        // 18 shows 16, 17 and 18 in white over 0.3 s; counting to 22, it passes 21 in green and
        // ends on 22 in red.
        if (start_score < end_score)
        {
            while (start_score < end_score)
            {
                start_score++;  // 分数+1
                if (start_score == max_score)
                {
                    t.text = "<color=green>" + start_score.ToString() + '/' + max_score.ToString() + "</color>";
                }
                else if (start_score > max_score)
                {
                    t.text = "<color=red>" + start_score.ToString() + '/' + max_score.ToString() + "</color>";
                }
                else
                {
                    t.text = "<color=white>" + start_score.ToString() + '/' + max_score.ToString() + "</color>";
                }
                yield return new WaitForSeconds(0.1f);
            }
        }
        else
        {
            while (start_score > end_score)
            {
                start_score--;  // 分数-1
                if (start_score == max_score)
                {
                    t.text = "<color=green>" + start_score.ToString() + '/' + max_score.ToString() + "</color>";
                }
                else if (start_score > max_score)
                {
                    t.text = "<color=red>" + start_score.ToString() + '/' + max_score.ToString() + "</color>";
                }
                else
                {
                    t.text = "<color=white>" + start_score.ToString() + '/' + max_score.ToString() + "</color>";
                }
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    public void EmptyChatMessage()
    {
    }

    public void StartPlayerTurn()   // 应该开始玩家轮次
    {
        roundChange.Appear();    // 玩家UI消失
    }

    public void StartChoice()       // 开始选择，消除UI接口
    {
        // The regeneration panel flips only after EndrueLimbAwake and while CardManager's gameData
        // reports the ability unused. The turn change starts either way.
        if (isEndrueAwake && !MonoSingleton<CardManager>.Instance.gameData.isEndrueUsed)
        {
            endrueLimbRootActive.TurnToFace();
        }

        turnChangeRootActive.TurnStart();
    }

    public void PlayerTurnOver()    // 玩家活动结束，展示对方
    {
    }

    public void WantPai()   // 点牌
    {
        // Draw (true) and stand (false) go to RoundChange on the offline or online card manager,
        // chosen by the current network mode.
        if (MonoSingleton<NetManager>.Instance.curNetModeEnum == NetModeEnum.none)
        {
            MonoSingleton<CardManager>.Instance.RoundChange(true);
        }
        else
        {
            MonoSingleton<NetCardManage>.Instance.RoundChange(true);
        }
    }

    public void DonWantPai()    // 不要牌
    {
        if (MonoSingleton<NetManager>.Instance.curNetModeEnum == NetModeEnum.none)
        {
            MonoSingleton<CardManager>.Instance.RoundChange(false);
        }
        else
        {
            MonoSingleton<NetCardManage>.Instance.RoundChange(false);
        }
    }


    #endregion

    #region 回合管理方法
    public void OverShow(RoundEnum r)
    {
        // The result panels are found by name, including inactive children. Victory, defeat and
        // tie are all assigned in the same pass.
        if (over_victory == null || over_defeat == null) // 游戏结束根物体
        {
            foreach (var t in overRoot.GetComponentsInChildren<Transform>(true))
            {
                if (t.name == "Over_Victory")
                {
                    over_victory = t.gameObject;
                }
                if (t.name == "Over_Defeate")
                {
                    over_defeat = t.gameObject;
                }
                if (t.name == "Over_Tie")
                {
                    over_tie = t.gameObject;
                }
            }
        }

        // Any RoundEnum other than victory or defeat shows the tie panel.
        if (r == RoundEnum.victory)
        {
            over_victory.SetActive(true);
        }
        else if (r == RoundEnum.defeat)
        {
            over_defeat.SetActive(true);
        }
        else
        {
            over_tie.SetActive(true);
        }
    }

    #endregion

    #region 卡牌管理
    // 弹牌
    public void PopPai(PlayerEnum player, int index, PaiActive paiActive)
    {
        RectTransform pai = paiActive.GetComponent<RectTransform>();
        RectTransform cb = null;
        // cb ends up as the last RectTransform in the card's hierarchy (the card itself included)
        // whose name differs from this manager's GameObject name. It is resized and rescaled
        // together with the card.
        foreach (RectTransform r in paiActive.GetComponentsInChildren<RectTransform>())
        {
            if (r.name != gameObject.name)
            {
                cb = r;
            }
        }
        pai.sizeDelta = cankao.sizeDelta;
        cb.sizeDelta = pai.sizeDelta;
        pai.localScale = new Vector3(1, 1, 1);
        cb.localScale = new Vector3(1, 1, 1);
        // SetParent keeps world position by default. Placing the card at slot 0's origin and then
        // reparenting it to the target slot leaves it at the spawn point, offset from its new
        // parent, and KingMove then glides it to the slot's centre.
        if (player == PlayerEnum.player1)
        {
            pai.SetParent(paiDown[0]);
            pai.localPosition = Vector3.zero;
            pai.SetParent(paiDown[index]);

        }
        else
        {
            pai.SetParent(paiUp[0]);
            pai.localPosition = Vector3.zero;
            pai.SetParent(paiUp[index]);
        }
        StartCoroutine(KingMove(pai, Vector3.zero));
    }

    //弹出王牌
    public void PopKing(bool UpOrDown, int index, GameObject king)
    {
        // The king slot lists are built on the first pop.
        if (!isLoadKingRoot)
        {
            LoadKingRoot();
        }
        RectTransform pai = king.GetComponent<RectTransform>();
        // The king is first moved under this manager and sized from cankao. It then goes through
        // the same move as PopPai: placed at slot 0 and reparented to its slot. UpOrDown true uses
        // the upper row.
        pai.SetParent(gameObject.transform);
        pai.sizeDelta = cankao.sizeDelta;
        if (UpOrDown)
        {
            pai.SetParent(KingUp[0]);
            pai.localPosition = Vector3.zero;
            pai.SetParent(KingUp[index]);
            StartCoroutine(KingMove(pai, Vector3.zero));
        }
        else
        {
            pai.SetParent(KingDown[0]);
            pai.localPosition = Vector3.zero;
            pai.SetParent(KingDown[index]);
            StartCoroutine(KingMove(pai, Vector3.zero));
        }
    }

    // 牌飞行
    IEnumerator KingMove(RectTransform king, Vector3 tarPos)
    {
        // Each frame moves the object 10% of the remaining distance, an ease-out that stops within
        // 0.001 units without snapping to the target. For example, from 100 units away it takes
        // 110 frames, since 100 × 0.9^110 is just under 0.001.
        while (Vector3.Distance(king.localPosition, tarPos) > 0.001f)
        {
            king.localPosition = Vector3.Lerp(king.localPosition, tarPos, 0.1f);
            yield return new WaitForEndOfFrame();
        }
    }

    public void KingAdjust(List<GameObject> kingobj, bool UpOrDown)
    {
        // Repacks kings in list order: element i goes to slot i + 1, leaving slot 0 as the spawn
        // point, and its KingActive.index becomes i. For example, the third king lands in slot 3
        // with index 2. This needs the slot lists from LoadKingRoot and at least kingobj.Count + 1
        // slots.
        if (UpOrDown)
        {
            int index = 1;
            foreach (GameObject g in kingobj)
            {
                g.transform.SetParent(KingUp[index]);
                g.GetComponent<KingActive>().index = index - 1;
                StartCoroutine(KingMove(g.transform as RectTransform, Vector3.zero));
                index++;
            }
        }
        else
        {
            int index = 1;
            foreach (GameObject g in kingobj)
            {
                g.transform.SetParent(KingDown[index]);
                g.GetComponent<KingActive>().index = index - 1;
                StartCoroutine(KingMove(g.transform as RectTransform, Vector3.zero));
                index++;
            }
        }
    }

    void LoadKingRoot()
    {
        // Searches the active descendants of KingRoot for objects named Down and Up. Each list
        // then holds every active RectTransform under that object in depth-first order,
        // grandchildren included, except those with the same name, so the first child becomes slot
        // 0.
        foreach (RectTransform r in KingRoot.GetComponentsInChildren<RectTransform>())
        {
            if (r.name == "Down")
            {
                KingDown = new List<RectTransform>();
                foreach (RectTransform p in r.GetComponentsInChildren<RectTransform>())
                {
                    if (p.name == "Down")
                    {
                        continue;
                    }
                    KingDown.Add(p);
                }
            }
            if (r.name == "Up")
            {
                KingUp = new List<RectTransform>();
                foreach (RectTransform p in r.GetComponentsInChildren<RectTransform>())
                {
                    if (p.name == "Up")
                    {
                        continue;
                    }
                    KingUp.Add(p);
                }
            }
        }
        isLoadKingRoot = true;
    }

    




    public void ChangeHp(PlayerEnum player, int Hp, int atk)        // 更新血量
    {
        // Player1 maps to the player1 panel and any other PlayerEnum to player2. MaxHp, AddBuff
        // and FreshenBuff below follow the same rule.
        if (player == PlayerEnum.player1)
        {
            player1UIActive.ChangeHp(Hp, atk);
        }
        else
        {
            player2UIActive.ChangeHp(Hp, atk);
        }
    }

    public void MaxHp(PlayerEnum player, int Hp, int atk)
    {
        if (player == PlayerEnum.player1)
        {
            player1UIActive.MaxHp(Hp, atk);
        }
        else
        {
            player2UIActive.MaxHp(Hp, atk);
        }
    }

    public void AddBuff(PlayerEnum player, BuffEnum buff)          // 添加BUFF
    {
        if (player == PlayerEnum.player1)
        {
            player1UIActive.AddBuff(buff);
        }
        else
        {
            player2UIActive.AddBuff(buff);
        }
    }

    public void FreshenBuff(PlayerEnum player, GameData gameData)
    {
        if (player == PlayerEnum.player1)
        {
            // Buffs are read from gameData's players, not from the PlayerInfo cached by
            // InitPlayerUI.
            player1UIActive.FreshenBuff(gameData.player1.buffs);
        }
        else
        {
            player2UIActive.FreshenBuff(gameData.player2.buffs);
        }
    }

    #endregion

    #region 结算方法
    public void StartStatistics(GameData gameData, bool isWin) 
    {
        statisticsRootActive.gameObject.SetActive(true);
        statisticsRootActive.StartStatistics(gameData, isWin);
    }

    public void StartNetStatistics(GameData gameData,bool isWin) 
    {
        statisticsRootActive.gameObject.SetActive(true);
        statisticsRootActive.StartNetStatistice(gameData, isWin);
    }
    #endregion

    #region 展示方法

    public void StartEventSelect() 
    {
        eventSelectUIRootActive.StartEventSelect();
    }

    public void CloseMainMenu() 
    {
        startUIRoot.SetActive(false);
    }

    public void ShowMessage(PlayerEnum player,string s) 
    {
        // Only player2's messages are shown, in the upper message box; a player1 message displays
        // nothing.
        if (player == PlayerEnum.player1)
        {
        }
        else 
        {
            messageShowUIRootActive.message_up.Show(s);
        }
        
    }

    public void Rule() 
    {
        // Opens the game UI and has AI_T read out the rules. The start menu's active state is not
        // changed here.
        GameUI.SetActive(true);
        ai_T.StartSayRule();
    }

    public void EndrueLimbAwake() 
    {
        // StartChoice checks this flag before flipping the regeneration panel at each turn start.
        isEndrueAwake = true;
        endrueLimbRootActive.gameObject.SetActive(true);
        endrueLimbRootActive.Awaking();
    }
    #endregion
}
