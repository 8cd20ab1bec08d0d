/*
 * Runs the local side of an online two-player card match in which each side draws numbered cards
 * toward a score limit and holds special king cards. StartGame loads shared resources and builds
 * GameData; RoundStart then clears the table, and the server deals the opening cards and picks who
 * moves first. Turns alternate through RoundChange for the local player and the *CallBack methods
 * for messages from the peer, and every draw is sent as a text message so both sides apply it.
 * RoundDone settles the round and roundReStart either asks for another round or ends the game.
 * Local state uses the "down" fields and player1; the remote player uses "up" and player2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 网络游戏的管理
/// </summary>
public class NetCardManage : MonoSingleton<NetCardManage>
{
    public GameObject mask;
    /// <summary>
    /// Card prefabs indexed by card number: pais[n] is instantiated whenever card n is placed, and
    /// IsPaiIndex checks numbers against this array's length.
    /// </summary>
    GameObject[] pais;
    /// <summary>
    /// Single king prefab; each king is instantiated from it and then given its sprite and
    /// behaviour by king id.
    /// </summary>
    GameObject king;
    public GameData gameData;
    /// <summary>
    /// Card objects on the remote player's (player2) side, in draw order; index 0 is the hidden
    /// first card that RoundDone turns face up.
    /// </summary>
    List<PaiActive> pai_obj_up;
    /// <summary>
    /// Card objects on the local player's (player1) side, in draw order.
    /// </summary>
    List<PaiActive> pai_obj_down;
    /// <summary>
    /// King objects held by the remote player; ActiveKingCallBack and ActiveAddKingCallBack look
    /// kings up by their position in this list.
    /// </summary>
    List<GameObject> king_obj_up;
    List<GameObject> king_obj_down;
    /// <summary>
    /// True from RoundDone until RoundStartCallBack or StartGame, so a turn message that arrives
    /// while a round is being settled is ignored.
    /// </summary>
    bool isDealing;
    public Material km;
    /// <summary>
    /// Both weapon flags must be set before the round-start panel appears; only StartGame resets
    /// them.
    /// </summary>
    bool player1SelectWeaponOK;
    bool player2SelectWeaponOK;

    //玩家buff
    bool player1want;
    /// <summary>
    /// Whether each side still wants cards this round. A round ends once both are false, and
    /// RoundInit sets both back to true.
    /// </summary>
    bool player2want;

    /// <summary>
    /// 开始联机游戏
    /// </summary>
    /// <param name="player1"></param>
    /// <param name="player2"></param>
    public void StartGame(PlayerInfo player1, PlayerInfo player2)
    {
        // Resets the per-match flags first, because the same singleton is reused from one match to
        // the next.
        isDealing = false;
        player1SelectWeaponOK = false;
        player2SelectWeaponOK = false;
        MonoSingleton<UIManager>.Instance.netConnectUIRootActive.isStart = true;
        km = MonoSingleton<CardManager>.Instance.km;
        mask = MonoSingleton<UIManager>.Instance.blackmask.gameObject;
        pais = MonoSingleton<SourceManager>.Instance.LoadPais();
        king = MonoSingleton<SourceManager>.Instance.LoadKing();
        // The remote player is tagged player2 before GameData is built, so GameData receives both
        // players with their roles already set.
        player2.playerType = PlayerEnum.player2;
        gameData = new GameData(player1, player2);
        // Only the king lists are created here; the card lists are created lazily by RoundInit.
        king_obj_up = new List<GameObject>(); king_obj_down = new List<GameObject>();
        MonoSingleton<UIManager>.Instance.netConnectUIRootActive.ShowText("online");
        MonoSingleton<UIManager>.Instance.StartGame(player1, player2);
        
    }

    /// <summary>
    /// 启动游戏
    /// </summary>
    public void RoundStart()
    {
        // The table must be cleared synchronously before the coroutine starts dealing, or new
        // cards would be destroyed along with the old ones.
        RoundInit();
        StartCoroutine(RoundStartCor());
    }

    IEnumerator RoundStartCor()
    {
        // Only in the first round (round_count 0) the local player receives two kings, half a
        // second apart. Each PopKing also sends a popking message, and the counter is raised so
        // that later rounds skip this step.
        if (gameData.round_count == 0)
        {
            gameData.round_count++;
            PopKing(PlayerEnum.player1, 0);
            yield return new WaitForSeconds(0.5f);
            PopKing(PlayerEnum.player1, 0);
            yield return new WaitForSeconds(0.5f);
        }
        // Only the server draws the opening pair, which keeps both peers on the same numbers.
        if (MonoSingleton<NetManager>.Instance.curNetModeEnum == NetModeEnum.sever)
        {
            int num1 = DrawCard();
            int num2 = DrawCard();
            //抽取两张牌
            MonoSingleton<NetManager>.Instance.SendMessage(new NetData(NetEnum.active, "downpai:" + num2 + ":" + num1));
            PopDownPai(num1, num2);
           
        }
    }
    void RoundInit()
    {
        // Resets player UI and scores and re-arms both want flags. The previous round's cards are
        // destroyed, but kings are kept, so they carry over between rounds.
        MonoSingleton<UIManager>.Instance.InitPlayerUI(gameData.player2);
        MonoSingleton<UIManager>.Instance.InitPlayerUI(gameData.player1);
        MonoSingleton<UIManager>.Instance.EmptyPlayerScore();
        player1want = true;
        player2want = true;
        gameData.RoundDoneInit();
        // On the first round the lists are still null and are created here; after that they are
        // emptied in place.
        if (pai_obj_up != null)
        {
            foreach (PaiActive obj in pai_obj_up)
            {
                Destroy(obj.gameObject);
            }
            pai_obj_up.Clear();
        }
        else
        {
            pai_obj_up = new List<PaiActive>();
        }
        if (pai_obj_down != null)
        {
            foreach (PaiActive obj in pai_obj_down)
            {
                Destroy(obj.gameObject);
            }
            pai_obj_down.Clear();
        }
        else
        {
            pai_obj_down = new List<PaiActive>();
        }
        if (king_obj_up != null)
        {
           
        }
        else
        {
            king_obj_up = new List<GameObject>();
        }
        if (king_obj_down != null)
        {

        }
        else
        {
            king_obj_down = new List<GameObject>();
        }
    }

    //首次发牌
    void PopDownPai(int player1_num, int player2_num)
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio(2);
        gameData.surplusPais.Remove(player1_num);
        gameData.surplusPais.Remove(player2_num);
        //player1
        gameData.score_down += player1_num;
        // The first card's value is also stored separately in score_down_zero, next to the running
        // total.
        gameData.score_down_zero = player1_num;
        PaiActive pai = Instantiate(pais[player1_num]).GetComponent<PaiActive>();
        pai_obj_down.Add(pai);
        MonoSingleton<UIManager>.Instance.PopPai(PlayerEnum.player1, pai_obj_down.Count, pai);
        gameData.pai_count_down++;

        //player2
        gameData.score_up += player2_num;
        gameData.score_up_zero = player2_num;
        pai = Instantiate(pais[player2_num]).GetComponent<PaiActive>();
        pai_obj_up.Add(pai);
        MonoSingleton<UIManager>.Instance.PopPai(PlayerEnum.player2, pai_obj_up.Count, pai);
        pai.Hide();
        gameData.pai_count_up++;
        MonoSingleton<UIManager>.Instance.FreshenPlayerScore(gameData);
        // The opening deal counts as one turn; only the server then decides who moves first.
        gameData.turn_count++;
        if (MonoSingleton<NetManager>.Instance.curNetModeEnum == NetModeEnum.sever)
        {
            SelectFirstTurnPlayer();
        }
       
    }

    //联机模式服务器随机选取首发玩家
    void SelectFirstTurnPlayer()
    {
        // Random.Range with int bounds excludes the upper bound, so num is 0 or 1. A 1 gives the
        // local player the first turn and sends "turn:0"; a 0 gives it to player2 and sends
        // "turn:1". The peer therefore always receives the opposite value.
        int num = Random.Range(0,2);
        if (num == 1)
        {
            gameData.currentPlayer = PlayerEnum.player1;
        }
        else
        {
            gameData.currentPlayer = PlayerEnum.player2;
        }
        MonoSingleton<NetManager>.Instance.SendMessage(new NetData(NetEnum.active, "turn:" + (1-num)));
        if(gameData.currentPlayer == PlayerEnum.player1)
        {
            MonoSingleton<UIManager>.Instance.StartPlayerTurn();
        }
    }

    /// <summary>
    /// Applies one drawn card number to a side. -1 means the pool was empty and ends the round;
    /// numbers outside the prefab array are dropped; 0 means a fold. isremove only affects the
    /// player2 branch, because a local draw was already taken out of the pool by DrawCard.
    /// </summary>
    void PopPai(PlayerEnum player, int num, bool isremove)
    {
        if (num == -1)
        {
            RoundDone();
            return;
        }
        if (!IsPaiIndex(num))
        {
            return;
        }
        MonoSingleton<AudioManager>.Instance.PlayAudio(2);
        // Zero marks a fold and always clears player2want; the local player's fold goes through
        // RoundChange instead. The round ends here only if the local player has also stopped.
        if (num == 0)
        {
            //敌人轮次就放弃发牌，表示玩家弃牌
            player2want = false;
            if(!player1want && !player2want)
            {
                RoundDone();
            }
            return;
        }
        if (player == PlayerEnum.player1)
        {
            gameData.FreshScore(num, PlayerEnum.player1);
            PaiActive pai = Instantiate(pais[num]).GetComponent<PaiActive>();
            pai_obj_down.Add(pai);
            MonoSingleton<UIManager>.Instance.PopPai(PlayerEnum.player1, pai_obj_down.Count, pai);
            gameData.pai_count_down++;
        }
        if (player == PlayerEnum.player2)
        {
            if (isremove)
                gameData.surplusPais.Remove(num);
            gameData.FreshScore(num, PlayerEnum.player2);
            PaiActive pai = Instantiate(pais[num]).GetComponent<PaiActive>();
            pai_obj_up.Add(pai);
            MonoSingleton<UIManager>.Instance.PopPai(PlayerEnum.player2, pai_obj_up.Count, pai);
            gameData.pai_count_up++;
        }
        MonoSingleton<UIManager>.Instance.FreshenPlayerScore(gameData);

    }

    //抽取一个国王，参数为玩家，随机读取玩家国王队列
    void PopKing(PlayerEnum player, int index)
    {
        if (player == PlayerEnum.player1)
        {

            // Stops once the side already holds its maximum number of kings (kingnum), so a draw
            // at the cap does nothing and sends no message.
            if (gameData.king_count_down >= gameData.player1.kingnum)
            {
                return;
            }
            gameData.playerGetKings++;
            int i = Random.Range(0, gameData.player1.kings.Count);
            int j = gameData.player1.kings[i];
            //发送网络信息
            MonoSingleton<NetManager>.Instance.SendMessage(new NetData(NetEnum.active, "popking:" + i));
            GameObject kingobj = Instantiate(king);
            Image king1 = kingobj.GetComponent<Image>();
            king1.sprite = MonoSingleton<UIManager>.Instance.kingSprites[j];
            king1.raycastTarget = true;
            KingActive kingactive = KingBaseData.AddActive(j, kingobj);
            kingactive.meltMaterial = km;
            kingactive.isnet = true;
            kingactive.KInfo.player = PlayerEnum.player1;
            // index records the king's position in the list at the time it is added;
            // ActiveKingCallBack relies on these positions matching between the two peers.
            kingactive.index = king_obj_down.Count;
            king_obj_down.Add(kingobj);
            MonoSingleton<UIManager>.Instance.PopKing(false, gameData.king_count_down, kingobj);
            gameData.king_count_down++;
            MonoSingleton<UIManager>.Instance.PlayerDataFreshen(PlayerEnum.player1, gameData);
        }
        else
        {
            // The remote branch rejects out-of-range indexes from the network before reading the
            // list.
            if (gameData.king_count_up >= gameData.player2.kingnum)
            {
                return;
            }
            if (index < 0 || index >= gameData.player2.kings.Count)
            {
                return;
            }
            int j = gameData.player2.kings[index];
            GameObject kingobj = Instantiate(king);
            // Remote kings are turned 180 degrees around Y so they face the other way from the
            // local player's.
            kingobj.transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
            KingActive kingactive = KingBaseData.AddActive(j, kingobj);
            kingactive.meltMaterial = km;
            kingactive.isnet = true;
            kingactive.KInfo.active = KingBaseData.GetData()[j];
            kingactive.index = king_obj_up.Count;
            kingobj.GetComponent<KingActive>().KInfo.player = PlayerEnum.player2;
            king_obj_up.Add(kingobj);
            MonoSingleton<UIManager>.Instance.PopKing(true, gameData.king_count_up, kingobj);
            gameData.king_count_up++;
            MonoSingleton<UIManager>.Instance.PlayerDataFreshen(PlayerEnum.player2, gameData);
        }

    }

    //完结模块
    void RoundDone()
    {
        bool isOver = false;
        isDealing = true;
        gameData.isDealing = true;
        //平局
        if (gameData.score_down > gameData.max_score_pai
                        && gameData.score_up > gameData.max_score_pai)
        {
            MonoSingleton<UIManager>.Instance.OverShow(RoundEnum.tie);
            RoundDoneDeal(PlayerEnum.player1, true);
            MonoSingleton<UIManager>.Instance.ChangeHp(PlayerEnum.player1, gameData.player1.HP, gameData.GetHpDown(PlayerEnum.player1));
            MonoSingleton<UIManager>.Instance.ChangeHp(PlayerEnum.player2, gameData.player2.HP, gameData.GetHpDown(PlayerEnum.player2));
            isOver = true;
        }

        //对面爆牌，玩家胜利
        if (gameData.score_up > gameData.max_score_pai && !isOver)
        {
            MonoSingleton<UIManager>.Instance.OverShow(RoundEnum.victory);
            RoundDoneDeal(PlayerEnum.player1, false);
            MonoSingleton<UIManager>.Instance.ChangeHp(PlayerEnum.player1, gameData.player1.HP, gameData.GetHpDown(PlayerEnum.player1));
            MonoSingleton<UIManager>.Instance.ChangeHp(PlayerEnum.player2, gameData.player2.HP, gameData.GetHpDown(PlayerEnum.player2));
            isOver = true;
        }

        //玩家单方面爆牌
        if (gameData.score_down > gameData.max_score_pai && !isOver)
        {
            MonoSingleton<UIManager>.Instance.OverShow(RoundEnum.defeat);
            RoundDoneDeal(PlayerEnum.player2, false);
            MonoSingleton<UIManager>.Instance.ChangeHp(PlayerEnum.player1, gameData.player1.HP, gameData.GetHpDown(PlayerEnum.player1));
            MonoSingleton<UIManager>.Instance.ChangeHp(PlayerEnum.player2, gameData.player2.HP, gameData.GetHpDown(PlayerEnum.player2));
            isOver = true;
        }

        //平局
        if (gameData.score_down == gameData.score_up && !isOver)
        {
            MonoSingleton<UIManager>.Instance.OverShow(RoundEnum.tie);
            RoundDoneDeal(PlayerEnum.player1, true);
            MonoSingleton<UIManager>.Instance.ChangeHp(PlayerEnum.player1, gameData.player1.HP, gameData.GetHpDown(PlayerEnum.player1));
            MonoSingleton<UIManager>.Instance.ChangeHp(PlayerEnum.player2, gameData.player2.HP, gameData.GetHpDown(PlayerEnum.player2));
            isOver = true;
        }

        //对面分数大，玩家失败
        if (gameData.score_up > gameData.score_down && !isOver)
        {
            MonoSingleton<UIManager>.Instance.OverShow(RoundEnum.defeat);
            RoundDoneDeal(PlayerEnum.player2, false);
            MonoSingleton<UIManager>.Instance.ChangeHp(PlayerEnum.player1, gameData.player1.HP, gameData.GetHpDown(PlayerEnum.player1));
            MonoSingleton<UIManager>.Instance.ChangeHp(PlayerEnum.player2, gameData.player2.HP, gameData.GetHpDown(PlayerEnum.player2));
            isOver = true;
        }

        //玩家大，玩家胜利
        if (gameData.score_down > gameData.score_up && !isOver)
        {
            MonoSingleton<UIManager>.Instance.OverShow(RoundEnum.victory);
            RoundDoneDeal(PlayerEnum.player1, false);
            MonoSingleton<UIManager>.Instance.ChangeHp(PlayerEnum.player1, gameData.player1.HP, gameData.GetHpDown(PlayerEnum.player1));
            MonoSingleton<UIManager>.Instance.ChangeHp(PlayerEnum.player2, gameData.player2.HP, gameData.GetHpDown(PlayerEnum.player2));
            isOver = true;
        }
        //翻开对面底牌
        bool isend = false;
        // The opponent's first card was hidden in PopDownPai; it is turned face up once the result
        // is known.
        pai_obj_up[0].GetComponent<PaiActive>().OverTurnToFace();
        // Buff updates run after damage has been applied but before the death checks.
        RoundDoneInit();
        MonoSingleton<UIManager>.Instance.FreshenPlayer2Score(gameData);
        PlayerEnum victor = PlayerEnum.player1;
        // A player at 0 HP or less who holds flame_tear loses that weapon and stays in the match.
        // Without it the match ends. If both die without the weapon, the player2 check runs second
        // and leaves victor as player1.
        if (gameData.player1.HP <= 0)
        {
            if (gameData.player1.weapons.Contains(WeaponEnum.flame_tear))
            {
                //触发武器
                WeaponData.weaponDel(gameData.player1, WeaponEnum.flame_tear);
                MonoSingleton<UIManager>.Instance.player1UIActive.AddWeapons(gameData.player1.weapons);
            }
            else
            {
                isend = true;
                victor = PlayerEnum.player2;
            }
        }
        if (gameData.player2.HP <= 0)
        {
            if (gameData.player2.weapons.Contains(WeaponEnum.flame_tear))
            {
                //触发武器
                WeaponData.weaponDel(gameData.player2, WeaponEnum.flame_tear);
                MonoSingleton<UIManager>.Instance.player2UIActive.AddWeapons(gameData.player2.weapons);
            }
            else
            {
                isend = true;
                gameData.defeateEnemyCount++;
                victor = PlayerEnum.player1;
            }
        }
        StartCoroutine(roundReStart(isend,victor));
    }

    /// <summary>
    /// 重新开始一轮，发送信息
    /// </summary>
    /// <returns></returns>
    IEnumerator roundReStart(bool isEnd,PlayerEnum victor)
    {
        yield return new WaitForSeconds(1);
        foreach (PaiActive obj in pai_obj_up)
        {
            obj.Recover(PlayerEnum.player2);
        }
        foreach (PaiActive obj in pai_obj_down)
        {
            obj.Recover(PlayerEnum.player1);
        }
        yield return new WaitForSeconds(1);
        if (!isEnd)
        {
            if (MonoSingleton<NetManager>.Instance.curNetModeEnum == NetModeEnum.sever)
            {
                MonoSingleton<NetManager>.Instance.SendMessage(new NetData(NetEnum.active, "roundstart"));
            }
        }
        else
        {
            MonoSingleton<NetManager>.Instance.netConnectUIRootActive.CloseConnect();
            MonoSingleton<GameManager>.Instance.GameEnd(victor);
        }
        
    }

    //每小局完成刷新buff，死亡刷新
    void RoundDoneInit()
    {
        BuffData.BuffControll(gameData.player1.buffs);
        BuffData.BuffControll(gameData.player2.buffs);
        MonoSingleton<UIManager>.Instance.FreshenBuff(PlayerEnum.player1, gameData);
        MonoSingleton<UIManager>.Instance.FreshenBuff(PlayerEnum.player2, gameData);
    }

    /// <summary>
    /// Works out damage for the round winner: the winner's attack plus buff attack, against the
    /// loser's defence plus item defence plus buff defence. b is the tie flag from RoundDone and is
    /// passed on unchanged to WeaponData.weaponActive.
    /// </summary>
    void RoundDoneDeal(PlayerEnum victor, bool b)
    {
        if (victor == PlayerEnum.player1)
        {
            int atk = gameData.player1.atk + BuffData.AtkItem(gameData.player1.buffs);
            int def = gameData.player2.def + gameData.player2.def_item + BuffData.DefeatItem(gameData.player2.buffs);
            WeaponData.weaponActive(victor, gameData, atk, def, b);
        }
        else
        {
            int atk = gameData.player2.atk + BuffData.AtkItem(gameData.player2.buffs);
            int def = gameData.player1.def + gameData.player1.def_item + BuffData.DefeatItem(gameData.player1.buffs);
            WeaponData.weaponActive(victor, gameData, atk, def, b);
        }
    }

    /// <summary>
    /// Each side's pick is recorded as it arrives, in any order. The round-start panel appears only
    /// when both flags are set, and a repeated pick from the same side adds another weapon without
    /// triggering the panel again.
    /// </summary>
    public void PlayerSelectWeaponOk(PlayerEnum player, WeaponEnum weaponEnum)
    {
        if (player == PlayerEnum.player1)
        {
            player1SelectWeaponOK = true;
            WeaponData.weaponAdd(gameData.player1, weaponEnum);
        }
        else
        {
            player2SelectWeaponOK = true;
            WeaponData.weaponAdd(gameData.player2, weaponEnum);
        }
        if (player1SelectWeaponOK && player2SelectWeaponOK)
        {
            MonoSingleton<UIManager>.Instance.roundStart.Appear(gameData.player1, gameData.player2);
        }
    }

    /// <summary>
    /// 发牌信息回调
    /// </summary>
    /// <param name="player1_num"> 玩家抽取数字</param>
    /// <param name="player2_num"> 敌方抽取数字</param>
    public void PopDownPaiCallBack(int player1_num, int player2_num)
    {
        // Rejects card numbers from the network that fall outside the prefab array before any
        // state changes.
        if (!IsPaiIndex(player1_num) || !IsPaiIndex(player2_num))
        {
            return;
        }
        PopDownPai(player1_num, player2_num);
    }
    /// <summary>
    /// 回合开始回调
    /// </summary>
    public void startTurnCallBack()
    {
        if (isDealing)
        {
            return;
        }
        gameData.currentPlayer = PlayerEnum.player1;
        // Random.Range(1, 100) returns 1 to 99. With luck plus luck_item at 30, values 1 to 30
        // pass, a chance of 30 in 99 to draw a bonus king.
        if (Random.Range(1, 100) <= gameData.player1.luck + gameData.player1.luck_item)
        {
            PopKing(PlayerEnum.player1, 0);
        }
        MonoSingleton<UIManager>.Instance.StartPlayerTurn();
    }
    /// <summary>
    /// 抽牌回调
    /// </summary>
    /// <param name="num"></param>
    public void PopPaiCallBack(int num)
    {
        // Remote draws always pass isremove true, so the number is taken out of the local pool as
        // well.
        PopPai(PlayerEnum.player2, num, true);
    }
    /// <summary>
    /// 敌人抽国王回调
    /// </summary>
    /// <param name="num"></param>
    public void PopKingCallBack(int num)
    {
        PopKing(PlayerEnum.player2, num);
    }
    /// <summary>
    /// 发起激活国王回调
    /// </summary>
    /// <param name="num"></param>
    public void ActiveKingCallBack(int num)
    {
        // Index comes from the peer and is checked before the king is triggered; AutoPop receives
        // null here.
        if (num < 0 || num >= king_obj_up.Count)
        {
            return;
        }
        king_obj_up[num].GetComponent<KingActive>().AutoPop(null);
    }
    /// <summary>
    /// 丘吉尔回调
    /// </summary>
    /// <param name="index"></param>
    /// <param name="num"></param>
    public void ActiveAddKingCallBack(int index, int num)
    {
        if (index < 0 || index >= king_obj_up.Count)
        {
            return;
        }
        AddActive addActive = king_obj_up[index].GetComponent<AddActive>();
        addActive.num = num;
        addActive.AutoPop(null);
    }
    /// <summary>
    /// 重新启动游戏回调
    /// </summary>
    public void RoundStartCallBack()
    {
        // Clears the settling flag before the new round starts, so turn messages are accepted
        // again.
        isDealing = false;
        RoundStart();
    }
    /// <summary>
    /// 国王激活完成回调
    /// </summary>
    public void KingActiveDoneCallBack()
    {
        mask.SetActive(false);
    }
    /// <summary>
    /// 玩家操作，盖牌或者抽牌
    /// </summary>
    /// <param name="isWant">是否抽牌</param>
    public void RoundChange(bool isWant)
    {
        gameData.turn_count++;
        if (isWant)
        {
            player1want = true;
            // When the pool is empty DrawCard returns -1; that value is sent as is, and PopPai
            // treats it as the end of the round.
            int num = DrawCard();
            //抽取牌
            MonoSingleton<NetManager>.Instance.SendMessage(new NetData(NetEnum.active, "pai:" + num));
            PopPai(PlayerEnum.player1, num, true);
        }
        else
        {
            player1want = false;
            MonoSingleton<NetManager>.Instance.SendMessage(new NetData(NetEnum.active, "pai:0"));
        }
        gameData.currentPlayer = PlayerEnum.player2;
        if (!player1want && !player2want)
        {
            RoundDone();
        }
    }
    /// <summary>
    /// 张良回调
    /// </summary>
    /// <param name="player"></param>
    /// <param name="num"></param>
    public void TwoKingCallBack(PlayerEnum player, int num)
    {
        // isremove is false, so the card number is not removed from the pool a second time.
        PopPai(player, num, false);
    }
    /// <summary>
    /// 回退回调
    /// </summary>
    public void RecallActiveCallBack(PlayerEnum player)
    {
        if (player == PlayerEnum.player1)
        {
            if (pai_obj_down.Count <= 1)
            {
                return;
            }
            int num = pai_obj_down[pai_obj_down.Count - 1].num;
            pai_obj_down[pai_obj_down.Count - 1].Recover(PlayerEnum.player1);
            pai_obj_down.RemoveAt(pai_obj_down.Count - 1);
            gameData.pai_count_down--;
            // This reads the list after RemoveAt, so it gets the card that is now last, not the
            // removed one.
            gameData.DelLastScore(pai_obj_down[pai_obj_down.Count - 1].num, num, PlayerEnum.player1);
            gameData.surplusPais.Add(num);
        }
        else
        {
            if (pai_obj_up.Count <= 1)
            {
                return;
            }
            int num = pai_obj_up[pai_obj_up.Count - 1].num;
            pai_obj_up[pai_obj_up.Count - 1].Recover(PlayerEnum.player2);
            pai_obj_up.RemoveAt(pai_obj_up.Count - 1);
            gameData.pai_count_up--;
            gameData.DelLastScore(pai_obj_up[pai_obj_up.Count - 1].num, num, PlayerEnum.player2);
            gameData.surplusPais.Add(num);
        }
        MonoSingleton<UIManager>.Instance.FreshenPlayerScore(gameData, true);
    }
    /// <summary>
    /// 丘吉尔
    /// </summary>
    /// <param name="player"></param>
    /// <param name="index"></param>
    /// <param name="num_net"></param>
    public void AddKingCallBack(PlayerEnum player, int index, int num_net)
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio(2);
        if (player == PlayerEnum.player1)
        {
            int num = DrawCard();
            if(num == -1)
            {
                return;
            }
            //抽取牌
            MonoSingleton<NetManager>.Instance.SendMessage(new NetData(NetEnum.active, "kingAdd:" + index + ":" + num));
            // The local player's king adds the card to player2's side and score.
            gameData.FreshScore(num, PlayerEnum.player2);
            PaiActive pai = Instantiate(pais[num]).GetComponent<PaiActive>();
            pai_obj_up.Add(pai);
            MonoSingleton<UIManager>.Instance.PopPai(PlayerEnum.player2, pai_obj_up.Count, pai);
            gameData.pai_count_up++;
        }
        if (player == PlayerEnum.player2)
        {
            if (!IsPaiIndex(num_net))
            {
                return;
            }
            gameData.surplusPais.Remove(num_net);
            gameData.FreshScore(num_net, PlayerEnum.player1);
            PaiActive pai = Instantiate(pais[num_net]).GetComponent<PaiActive>();
            pai_obj_down.Add(pai);
            MonoSingleton<UIManager>.Instance.PopPai(PlayerEnum.player1, pai_obj_down.Count, pai);
            gameData.pai_count_down++;
        }
        MonoSingleton<UIManager>.Instance.FreshenPlayerScore(gameData, true);
    }
    /// <summary>
    /// 调节国王位置
    /// </summary>
    /// <param name="p"></param>
    public void AdjustKing(PlayerEnum p)
    {
        // Re-lays out one side's kings; the boolean tells UIManager which side the list belongs
        // to, true for the opponent.
        if (p == PlayerEnum.player1)
        {
            MonoSingleton<UIManager>.Instance.KingAdjust(king_obj_down, false);
        }
        else
        {
            MonoSingleton<UIManager>.Instance.KingAdjust(king_obj_up, true);
        }
    }
    /// <summary>
    /// 长生不老药
    /// </summary>
    /// <param name="p"></param>
    public void ChangeEndPai(PlayerEnum p)
    {
        // Swaps the last card of each side. Both objects move to the other side's slot, the list
        // entries are exchanged, and GameData swaps the matching score values.
        Transform trans1 = pai_obj_up[pai_obj_up.Count - 1].transform.parent;
        Transform trans2 = pai_obj_down[pai_obj_down.Count - 1].transform.parent;
        // These indexes come from GameData's card counts rather than the list counts; the swap
        // assumes the two agree.
        pai_obj_down[gameData.pai_count_down - 1].StartMove(trans1);
        pai_obj_up[gameData.pai_count_up - 1].StartMove(trans2);
        PaiActive pai = pai_obj_down[pai_obj_down.Count - 1];
        pai_obj_down[pai_obj_down.Count - 1] = pai_obj_up[pai_obj_up.Count - 1];
        pai_obj_up[pai_obj_up.Count - 1] = pai;
        gameData.ChangeLastScore();
        MonoSingleton<UIManager>.Instance.FreshenPlayerScore(gameData, true);
    }
    /// <summary>
    /// 删除一个国王
    /// </summary>
    /// <param name="kingobj"></param>
    public void AskRemoveKing(GameObject kingobj, PlayerEnum p)
    {
        RemoveKing(kingobj, p);
    }


    /// <summary>
    /// Lowers the side's king count before the list removal, so the cap check in PopKing allows
    /// another king. The remaining kings are then re-laid out.
    /// </summary>
    private void RemoveKing(GameObject kingobj, PlayerEnum p)
    {
        if (p == PlayerEnum.player1)
        {
            gameData.king_count_down--;
            king_obj_down.Remove(kingobj);
            MonoSingleton<UIManager>.Instance.KingAdjust(king_obj_down, false);
            MonoSingleton<UIManager>.Instance.PlayerDataFreshen(PlayerEnum.player1, gameData);
        }
        else
        {
            gameData.king_count_up--;
            king_obj_up.Remove(kingobj);
            MonoSingleton<UIManager>.Instance.KingAdjust(king_obj_up, true);
            MonoSingleton<UIManager>.Instance.PlayerDataFreshen(PlayerEnum.player2, gameData);
        }
    }


    private bool IsPaiIndex(int num)
    {
        // Accepts 0, which PopPai reads as a fold rather than a card.
        return pais != null && num >= 0 && num < pais.Length;
    }

    /// <summary>
    /// Picks random numbers from 1 to 11 until it finds one still in the pool, removes it and
    /// returns it. It returns -1 when the pool is empty; each retry re-checks the pool count before
    /// searching.
    /// </summary>
    private int DrawCard()
    {
        while (true)
        {
            int num = Random.Range(1, 12);
            if (gameData.surplusPais.Count == 0)
            {
                return -1;
            }
            if (gameData.surplusPais.Contains(num))
            {
                gameData.surplusPais.Remove(num);
                return num;
            }
        }
    }

    /// <summary>
    /// Sends a heartbeat message every five seconds for as long as it runs.
    /// </summary>
    IEnumerator heartcor()
    {
        while (true)
        {
            MonoSingleton<NetManager>.Instance.SendMessage(new NetData(NetEnum.heart, "0"));
            yield return new WaitForSeconds(5);
        }
    }


    /// <summary>
    /// 清除数据
    /// </summary>
    public void DataClear()
    {
        foreach(GameObject obj in king_obj_up)
        {
            Destroy(obj);
        }
        king_obj_up.Clear();
        foreach (GameObject obj in king_obj_down)
        {
            Destroy(obj);
        }
        king_obj_down.Clear();
        foreach (PaiActive obj in pai_obj_down)
        {
            Destroy(obj.gameObject);
        }
        pai_obj_down.Clear();
        foreach(PaiActive obj in pai_obj_up)
        {
            Destroy(obj.gameObject);
        }
        pai_obj_up.Clear();
        gameData = null;
        MonoSingleton<UIManager>.Instance.player1UIActive.head.sprite = null;
        MonoSingleton<UIManager>.Instance.player2UIActive.head.sprite = null;
        // Both HP bars are reset to fixed values rather than to any player's stats.
        MonoSingleton<UIManager>.Instance.player1UIActive.MaxHp(100, 20);
        MonoSingleton<UIManager>.Instance.player2UIActive.MaxHp(100, 20);
        MonoSingleton<UIManager>.Instance.EmptyPlayerScore();
        MonoSingleton<UIManager>.Instance.player1UIActive.WeaponsClear();
        MonoSingleton<UIManager>.Instance.player2UIActive.WeaponsClear();
        MonoSingleton<UIManager>.Instance.player1UIActive.ChangeHandPaiNumber(0);
        MonoSingleton<UIManager>.Instance.player2UIActive.ChangeHandPaiNumber(0);
        MonoSingleton<NetManager>.Instance.StopConnect();
    }
}
