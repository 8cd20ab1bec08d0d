/*
 * Runs a two-player card duel round by round. Each side draws numbered cards whose values add to a
 * score and may hold king cards with special effects, and each round is settled by comparing
 * scores against gameData.max_score_pai. RoundStart deals the opening cards and then passes turns
 * through RoundChange between the human (player1, the "down" lists) and the AI (player2, the "up"
 * lists). RoundDone then compares scores, applies the hit through WeaponData, and either restarts
 * the round or ends the game. All rule state lives in the shared GameData, while this class owns
 * the card and king GameObjects in four lists whose sizes mirror gameData's counters. DataClear
 * tears everything down and nulls gameData, so RoundStart must run again before the round methods
 * are used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardManager : MonoSingleton<CardManager>
{
    /// <summary>
    /// Card prefabs indexed by card value: a drawn value both adds to the score and picks
    /// pais[value] to instantiate.
    /// </summary>
    public GameObject[] pais;
    /// <summary>
    /// Prefab cloned for every king card of either side.
    /// </summary>
    public GameObject king;
    /// <summary>
    /// Shared match state, created on the first RoundStart and set to null by DataClear.
    /// </summary>
    public GameData gameData;
    /// <summary>
    /// Cached the first time the AI takes a turn, by looking up the object tagged AI.
    /// </summary>
    private AI currentAI;

    /// <summary>
    /// Player2's card objects in deal order. Index 0 is the opening card, which PopDownPai deals
    /// face down and RoundDone turns face up; Count is expected to equal gameData.pai_count_up.
    /// </summary>
    private List<PaiActive> pai_obj_up;
    /// <summary>
    /// Player1's card objects in deal order, mirroring gameData.pai_count_down.
    /// </summary>
    private List<PaiActive> pai_obj_down;
    /// <summary>
    /// Player2's king objects, handed to the AI on each of its turns.
    /// </summary>
    private List<GameObject> king_obj_up;
    /// <summary>
    /// Player1's king objects, laid out by UIManager.KingAdjust with the false flag.
    /// </summary>
    private List<GameObject> king_obj_down;

    PlayerInfo player1;
    PlayerInfo player2;
    /// <summary>
    /// Material given to every new KingActive as its meltMaterial.
    /// </summary>
    public Material km;

    private void Start()
    {
        // Prefabs are loaded once at startup, and every later Instantiate in this class clones
        // them.
        pais = SourceManager.Instance.LoadPais();
        king = SourceManager.Instance.LoadKing();
        GameObject[] allObjects = GameObject.FindGameObjectsWithTag("SecondRoot");
        foreach (var item in allObjects)
        {
        }
    }

    /// <summary>
    /// Destroys the previous round's cards but leaves both king lists untouched, so kings carry
    /// over from round to round until NewRoundInit or DataClear removes them. The first call only
    /// allocates the lists.
    /// </summary>
    private void RoundInit()
    {
        UIManager.Instance.InitPlayerUI(player2);
        UIManager.Instance.InitPlayerUI(player1);
        UIManager.Instance.EmptyPlayerScore();

        if (pai_obj_up != null)
        {
            foreach (var item in pai_obj_up)
            {
                Destroy(item.gameObject);
            }
            pai_obj_up.Clear();
        }
        else
        {
            pai_obj_up = new List<PaiActive>();
        }

        if (pai_obj_down != null)
        {
            foreach (var item in pai_obj_down)
            {
                Destroy(item.gameObject);
            }
            pai_obj_down.Clear();
        }
        else
        {
            pai_obj_down = new List<PaiActive>();
        }

        if (king_obj_up == null)
        {
            king_obj_up = new List<GameObject>();
        }

        if (king_obj_down == null)
        {
            king_obj_down = new List<GameObject>();
        }
    }

    public void RoundStart(PlayerInfo player1, PlayerInfo player2)
    {
        StartCoroutine(RoundStartCor(player1, player2));

    }

    /// <summary>
    /// Stores the players, clears old cards, and creates gameData on the first call or resets it
    /// through RoundDoneInit. It then deals and hands the first turn to a random side.
    /// </summary>
    IEnumerator RoundStartCor(PlayerInfo player1, PlayerInfo player2)
    {
        this.player1 = player1;
        this.player2 = player2;
        RoundInit();
        if (gameData == null)
            gameData = new GameData(player1, player2);
        else
            gameData.RoundDoneInit();
        UIManager.Instance.MaxHp(PlayerEnum.player1, gameData.player1.HP, gameData.Atk);
        UIManager.Instance.MaxHp(PlayerEnum.player2, gameData.player2.HP, gameData.Atk);

        // Only the match's first round deals two kings to each side; later rounds keep the kings
        // already held. The 0.7 s waits space the deals out in time.
        if (gameData.round_count == 0)//每场第一回合开始发牌
        {
            AddKing(PlayerEnum.player1);
            yield return new WaitForSeconds(0.7f);
            AddKing(PlayerEnum.player1);
            yield return new WaitForSeconds(0.7f);


            AddKing(PlayerEnum.player2);
            yield return new WaitForSeconds(0.7f);
            AddKing(PlayerEnum.player2);
            yield return new WaitForSeconds(0.7f);

        }

        // Every round opens with one card per side.
        PopDownPai();


        // Random.Range(0, 2) on ints returns 0 or 1, so each side starts with even odds.
        if (Random.Range(0, 2) == 1)
        {
            gameData.currentPlayer = PlayerEnum.player1;
        }
        else
        {
            gameData.currentPlayer = PlayerEnum.player2;
        }

        gameData.turn_count = 1;

        // Player1's turn is handed to the UI, and player2's turn to the AI.
        if (gameData.currentPlayer == PlayerEnum.player1)
        {
            UIManager.Instance.StartPlayerTurn();
        }

        if (gameData.currentPlayer == PlayerEnum.player2)
        {
            AIContent();
        }

    }

    public void NewRoundStart(PlayerInfo player2)
    {
        StartCoroutine(NewRoundStartCor(player2));

    }

    /// <summary>
    /// Brings in a new opponent while keeping player1's state and the same gameData; only player2's
    /// kings and both hands are cleared before dealing.
    /// </summary>
    IEnumerator NewRoundStartCor(PlayerInfo player2)
    {
        this.player2 = player2;
        gameData.player2 = player2;
        NewRoundInit();

        UIManager.Instance.MaxHp(PlayerEnum.player2, gameData.player2.HP, gameData.GetHpDown(PlayerEnum.player2));
        UIManager.Instance.ChangeHp(PlayerEnum.player1, gameData.player1.HP, gameData.GetHpDown(PlayerEnum.player1));

        // This first-turn check uses turn_count, and the deal gives one king to player1 and two to
        // player2.
        if (gameData.turn_count == 0)//每场第一回合开始发牌
        {
            AddKing(PlayerEnum.player1);
            yield return new WaitForSeconds(0.7f);


            AddKing(PlayerEnum.player2);
            yield return new WaitForSeconds(0.7f);
            AddKing(PlayerEnum.player2);
            yield return new WaitForSeconds(0.7f);
        }

        PopDownPai();


        if (Random.Range(0, 2) == 1)
        {
            gameData.currentPlayer = PlayerEnum.player1;
        }
        else
        {
            gameData.currentPlayer = PlayerEnum.player2;
        }

        gameData.turn_count = 1;

        if (gameData.currentPlayer == PlayerEnum.player1)
        {
            UIManager.Instance.StartPlayerTurn();
        }

        if (gameData.currentPlayer == PlayerEnum.player2)
        {
            AIContent();
        }

    }

    /// <summary>
    /// Resets the board for a new opponent: player2's UI and kings are removed, player1's kings
    /// stay, and both hands are destroyed before gameData.ReRoundInit runs.
    /// </summary>
    private void NewRoundInit()
    {
        UIManager.Instance.InitPlayerUI(player2);
        UIManager.Instance.player2UIActive.ChangeHandPaiNumber(0);
        UIManager.Instance.EmptyPlayerScore();

        foreach (var item in king_obj_up)
        {
            Destroy(item);
        }
        king_obj_up.Clear();


        if (pai_obj_up != null)
        {
            foreach (var item in pai_obj_up)
            {
                Destroy(item.gameObject);
            }
            pai_obj_up.Clear();
        }
        else
        {
            pai_obj_up = new List<PaiActive>();
        }

        if (pai_obj_down != null)
        {
            foreach (var item in pai_obj_down)
            {
                Destroy(item.gameObject);
            }
            pai_obj_down.Clear();
        }
        else
        {
            pai_obj_down = new List<PaiActive>();
        }

        gameData.ReRoundInit();
    }

    /// <summary>
    /// Re-lays out one side's kings; the flag passed is false for player1's list and true for
    /// player2's, matching PopKing.
    /// </summary>
    public void AdjustKing(PlayerEnum p)
    {
        if (p == PlayerEnum.player1)
        {
            UIManager.Instance.KingAdjust(king_obj_down, false);
        }
        else
        {
            UIManager.Instance.KingAdjust(king_obj_up, true);
        }
    }

    public void AskRemoveKing(GameObject kingobj, PlayerEnum p)
    {

        RemoveKing(kingobj, p);
    }

    /// <summary>
    /// Takes a used king out of its owner's counter and list together, keeping the two equal, then
    /// re-lays out the remaining kings and refreshes that player's panel.
    /// </summary>
    private void RemoveKing(GameObject kingobj, PlayerEnum p)
    {
        if (p == PlayerEnum.player1)
        {
            gameData.king_count_down--;
            king_obj_down.Remove(kingobj);
            UIManager.Instance.KingAdjust(king_obj_down, false);
            UIManager.Instance.PlayerDataFreshen(PlayerEnum.player1, this.gameData);
        }
        else
        {
            gameData.king_count_up--;
            king_obj_up.Remove(kingobj);
            UIManager.Instance.KingAdjust(king_obj_up, true);
            UIManager.Instance.PlayerDataFreshen(PlayerEnum.player2, this.gameData);

        }
    }

    /// <summary>
    /// Finds the AI component by tag on first use, then starts its turn with the shared state and
    /// player2's kings.
    /// </summary>
    private void AIContent()
    {
        if (currentAI == null)
        {
            currentAI = GameObject.FindGameObjectWithTag("AI").GetComponent<AI>();
        }
        currentAI.TurnStart(gameData, king_obj_up);
    }


    /// <summary>
    /// Removes a random entry from gameData.surplusPais and returns it, so each entry is drawn at
    /// most once unless RecallActiveCallBack puts it back. Returns -1 on an empty pile. Example:
    /// for pile [2, 9, 4], index 1 returns 9 and leaves [2, 4].
    /// </summary>
    private int DrawCard()
    {
        if (gameData.surplusPais.Count == 0)
        {
            return -1;
        }
        int num = Random.Range(0, gameData.surplusPais.Count);
        int num_s = gameData.surplusPais[num];
        gameData.surplusPais.RemoveAt(num);
        return num_s;
    }

    /// <summary>
    /// Ends the current side's turn with its choice. A draw request either deals a card or ends the
    /// round; two passes in a row end the round. Otherwise the turn passes to the other side.
    /// </summary>
    public void RoundChange(bool iswant)
    {
        gameData.turn_count++;
        bool isemp = false;
        // If the endrue item is awake and not yet used, it is turned back at every turn change.
        if (UIManager.Instance.isEndrueAwake && !gameData.isEndrueUsed)
        {
            UIManager.Instance.endrueLimbRootActive.TurnToBack();
        }
        if (iswant == true)
        {
            UIManager.Instance.ShowMessage(gameData.currentPlayer, "要  牌");
            if (gameData.currentPlayer == PlayerEnum.player1)
                gameData.iswant_player1 = true;
            if (gameData.currentPlayer == PlayerEnum.player2)
                gameData.iswant_player2 = true;
            // With 11 or more cards between both hands, asking for a card ends the round instead;
            // for example, 5 + 6 = 11 ends it before a twelfth card is dealt.
            if (gameData.pai_count_up + gameData.pai_count_down >= 11)
            {
                RoundDone();
                return;
            }
            // A -1 from an empty pile makes PopPai do nothing, and the turn still passes.
            PopPai(DrawCard());
        }
        else
        {
            UIManager.Instance.ShowMessage(gameData.currentPlayer, "不  要  牌");
            if (gameData.currentPlayer == PlayerEnum.player1)
                gameData.iswant_player1 = false;
            if (gameData.currentPlayer == PlayerEnum.player2)
                gameData.iswant_player2 = false;
            // The round ends only once both sides have declined; a single pass still lets the
            // other side keep drawing.
            if ((gameData.iswant_player2 == false && gameData.iswant_player1 == false))
            {
                RoundDone();
                return;
            }
        }
        // isemp stops the second test from flipping player2 straight back. Player1 becomes player2
        // and the next if is skipped, while player2 reaches only the second if and becomes
        // player1.
        if (gameData.currentPlayer == PlayerEnum.player1)//取反，交给对方去判断，实际上对方还没持有牌
        {
            gameData.currentPlayer = PlayerEnum.player2;
            isemp = true;
        }
        if (gameData.currentPlayer == PlayerEnum.player2 && isemp == false)
        {
            gameData.currentPlayer = PlayerEnum.player1;
        }

        // If the side about to act already holds 7 cards, the round ends before that side gets a
        // king roll or a turn.
        if (gameData.currentPlayer == PlayerEnum.player1)
        {
            if (gameData.pai_count_down >= 7)
            {
                RoundDone();
                return;
            }
            // Each new turn may grant the acting side a king, subject to its cap and the luck roll
            // in PopKing.
            PopKing(gameData.currentPlayer);
            UIManager.Instance.StartPlayerTurn();
        }
        else
        {
            if (gameData.pai_count_up >= 7)
            {
                RoundDone();
                return;
            }
            PopKing(gameData.currentPlayer);
            AIContent();
        }

    }

    /// <summary>
    /// Applies a king effect by invoking k on the shared gameData.
    /// </summary>
    public void KingActive(K_Active k)
    {
        k.Invoke(gameData);
    }

    /// <summary>
    /// Checks the cases in a fixed order, and isend lets only the first match act. Both sides over
    /// the limit is a tie, player2 over is a win for player1, and player1 over is a loss; then
    /// equal scores tie and the higher score wins. Example with a max of 21: down 23 and up 18 skip
    /// the first two tests and hit the third, so player2 attacks.
    /// </summary>
    private void RoundDone()
    {
        bool isend = false;
        gameData.isDealing = true;
        gameData.turn_count++;
        //先判断其中一方超分,则当前的另一方胜利
        //当双方都超分时判断为平局，否则超分败
        if (gameData.score_down > gameData.max_score_pai && gameData.score_up > gameData.max_score_pai)
        {
            UIManager.Instance.OverShow(RoundEnum.tie);
            // RoundDoneDeal takes the attacker and true for a tie; in both tie branches player1 is
            // passed as the attacker.
            RoundDoneDeal(PlayerEnum.player1,true);
            UIManager.Instance.ChangeHp(PlayerEnum.player1, gameData.player1.HP, gameData.GetHpDown(PlayerEnum.player1));
            UIManager.Instance.ChangeHp(PlayerEnum.player2, gameData.player2.HP, gameData.GetHpDown(PlayerEnum.player2));
            isend = true;
        }
        if (gameData.score_up > gameData.max_score_pai && isend == false)
        {
            UIManager.Instance.OverShow(RoundEnum.victory);
            RoundDoneDeal(PlayerEnum.player1, false);
            UIManager.Instance.ChangeHp(PlayerEnum.player1, gameData.player1.HP, gameData.GetHpDown(PlayerEnum.player1));
            UIManager.Instance.ChangeHp(PlayerEnum.player2, gameData.player2.HP, gameData.GetHpDown(PlayerEnum.player2));
            isend = true;
        }
        if (gameData.score_down > gameData.max_score_pai && isend == false)
        {
            UIManager.Instance.OverShow(RoundEnum.defeat);
            RoundDoneDeal(PlayerEnum.player2, false);
            UIManager.Instance.ChangeHp(PlayerEnum.player1, gameData.player1.HP, gameData.GetHpDown(PlayerEnum.player1));
            UIManager.Instance.ChangeHp(PlayerEnum.player2, gameData.player2.HP, gameData.GetHpDown(PlayerEnum.player2));
            isend = true;
        }
        //假如都没有超分则判断分数大小
        //平手
        if (gameData.score_down == gameData.score_up && isend == false)
        {
            UIManager.Instance.OverShow(RoundEnum.tie);
            RoundDoneDeal(PlayerEnum.player1, true);
            UIManager.Instance.ChangeHp(PlayerEnum.player1, gameData.player1.HP, gameData.GetHpDown(PlayerEnum.player1));
            UIManager.Instance.ChangeHp(PlayerEnum.player2, gameData.player2.HP, gameData.GetHpDown(PlayerEnum.player2));
            isend = true;
        }
        //up胜利
        if (gameData.score_up > gameData.score_down && isend == false)
        {
            UIManager.Instance.OverShow(RoundEnum.defeat);
            RoundDoneDeal(PlayerEnum.player2, false);
            UIManager.Instance.ChangeHp(PlayerEnum.player1, gameData.player1.HP, gameData.GetHpDown(PlayerEnum.player1));
            UIManager.Instance.ChangeHp(PlayerEnum.player2, gameData.player2.HP, gameData.GetHpDown(PlayerEnum.player2));
            isend = true;
        }
        if (gameData.score_down > gameData.score_up && isend == false)
        {
            UIManager.Instance.OverShow(RoundEnum.victory);
            RoundDoneDeal(PlayerEnum.player1, false);
            UIManager.Instance.ChangeHp(PlayerEnum.player1, gameData.player1.HP, gameData.GetHpDown(PlayerEnum.player1));
            UIManager.Instance.ChangeHp(PlayerEnum.player2, gameData.player2.HP, gameData.GetHpDown(PlayerEnum.player2));
            isend = true;
        }
        bool winend = false;
        // Reveals player2's opening card, which PopDownPai hid.
        pai_obj_up[0].transform.GetComponent<PaiActive>().OverTurnToFace();
        // Buffs are processed once per finished round, after the damage above.
        RoundDoneInit();
        gameData.round_count++;
        UIManager.Instance.FreshenPlayer2Score(this.gameData);
        PlayerEnum victor = PlayerEnum.player1;

        // A side at 0 HP or below survives by consuming a flame_tear weapon, which adds 1 HP;
        // otherwise the match ends. Player2 is checked second, so if both fall without the weapon,
        // victor ends as player1.
        if (gameData.player1.HP <= 0)
        {
            if (gameData.player1.weapons.Contains(WeaponEnum.flame_tear))
            {
                gameData.player1.HP++;
                WeaponData.weaponDel(gameData.player1, WeaponEnum.flame_tear);
                UIManager.Instance.player1UIActive.AddWeapons(gameData.player1.weapons);
            }
            else
            {
                winend = true;
                victor = PlayerEnum.player2;
            }
        }

        if (gameData.player2.HP <= 0)
        {
            if (gameData.player2.weapons.Contains(WeaponEnum.flame_tear))
            {
                gameData.player2.HP++;
                WeaponData.weaponDel(gameData.player2, WeaponEnum.flame_tear);
                UIManager.Instance.player2UIActive.AddWeapons(gameData.player2.weapons);
            }
            else
            {
                winend = true;
                // Counts opponents player1 has defeated.
                ++gameData.defeateEnemyCount;
                victor = PlayerEnum.player1;
            }
        }
        // The restart runs as a coroutine so the settled hands stay on screen for a moment before
        // they are cleared.
        StartCoroutine(roundReStart(winend, victor));

    }

    /// <summary>
    /// Waits, plays sound 4 and returns every card through Recover. It then starts the next round
    /// with the same players, or, if the match ended, destroys player2's kings and reports the
    /// victor to GameManager.
    /// </summary>
    IEnumerator roundReStart(bool isEnd, PlayerEnum victor)
    {
        yield return new WaitForSeconds(1f);
        AudioManager.Instance.PlayAudio(4);
        foreach (var item in pai_obj_up)
        {
            item.Recover(PlayerEnum.player2);
        }
        foreach (var item in pai_obj_down)
        {
            item.Recover(PlayerEnum.player1);
        }
        yield return new WaitForSeconds(1f);
        if (!isEnd)
        {
            // gameData already exists here, so RoundStartCor calls RoundDoneInit instead of
            // creating it, and round_count is past 0, so no kings are dealt.
            RoundStart(player1, player2);

        }
        else
        {
            for (int i = 0; i < king_obj_up.Count; i++)
            {
                UnityEngine.Object.Destroy(king_obj_up[i]);
            }
            gameData.king_count_up = 0;
            king_obj_up.Clear();
            GameManager.Instance.GameEnd(victor);
        }
    }

    private void RoundDoneInit()
    {
        BuffData.BuffControll(gameData.player1.buffs);
        BuffData.BuffControll(gameData.player2.buffs);
        UIManager.Instance.FreshenBuff(PlayerEnum.player1, gameData);
        UIManager.Instance.FreshenBuff(PlayerEnum.player2, gameData);

    }

    /// <summary>
    /// Adds items and buffs to the victor's attack and to the other side's defence, then lets
    /// WeaponData resolve the hit; b marks a tie. Example: atk 10 with a +2 buff against def 3,
    /// def_item 1 and a 0 buff passes atk 12 and def 4.
    /// </summary>
    private void RoundDoneDeal(PlayerEnum victor, bool b)
    {
        if (victor == PlayerEnum.player1)
        {
            int atk = gameData.player1.atk + BuffData.AtkItem(gameData.player1.buffs);
            int def = gameData.player2.def + gameData.player2.def_item + BuffData.DefeatItem(gameData.player2.buffs);
            WeaponData.weaponActive(victor, this.gameData, atk, def, b);
        }
        else
        {
            int atk = gameData.player2.atk + BuffData.AtkItem(gameData.player2.buffs);
            int def = gameData.player1.def + gameData.player1.def_item + BuffData.DefeatItem(gameData.player1.buffs);
            WeaponData.weaponActive(victor, this.gameData, atk, def,b);
        }
    }
    /// <summary>
    /// Ends the match: stops coroutines, removes kings, hides cards, drops gameData and resets both
    /// player panels.
    /// </summary>
    public void DataClear()
    {
        // Pending coroutines are stopped first, since they would touch gameData after it is set to
        // null below.
        StopAllCoroutines();
        foreach (var item in king_obj_up)
        {
            UnityEngine.Object.Destroy(item);
        }
        king_obj_up.Clear();
        foreach (var item in king_obj_down)
        {
            UnityEngine.Object.Destroy(item);
        }
        // Card objects are only hidden here; they stay in the lists and are destroyed by the next
        // RoundInit.
        foreach (var item in pai_obj_down)
        {
            item.gameObject.SetActive(false);
        }
        foreach (var item in pai_obj_up)
        {
            item.gameObject.SetActive(false);
        }
        king_obj_down.Clear();
        gameData = null;
        if (UIManager.Instance.isEndrueAwake)
        {
            UIManager.Instance.endrueLimbRootActive.Sleep();
            UIManager.Instance.isEndrueAwake = false;
        }
        UIManager.Instance.player1UIActive.head.sprite = null;
        UIManager.Instance.player2UIActive.head.sprite = null;
        UIManager.Instance.player1UIActive.MaxHp(100,20);
        UIManager.Instance.player2UIActive.MaxHp(100,20);
        UIManager.Instance.EmptyPlayerScore();
        UIManager.Instance.player1UIActive.WeaponsClear();
        UIManager.Instance.player2UIActive.WeaponsClear();
        UIManager.Instance.player1UIActive.ChangeHandPaiNumber(0);
        UIManager.Instance.player2UIActive.ChangeHandPaiNumber(0);
    }


    /// <summary>
    /// Deals each side's opening card. The drawn value is added to the score, stored as the *_zero
    /// score and used as the prefab index; for example, a draw of 7 adds 7 to score_down and
    /// instantiates pais[7].
    /// </summary>
    private void PopDownPai()
    {
        AudioManager.Instance.PlayAudio(2);
        int drawNumber = DrawCard();
        gameData.score_down += drawNumber;
        gameData.score_down_zero = drawNumber;
        PaiActive p_a = Instantiate(pais[drawNumber]).GetComponent<PaiActive>();
        pai_obj_down.Add(p_a);
        // The position passed is the list Count after Add, so the first card gets 1.
        UIManager.Instance.PopPai(PlayerEnum.player1, pai_obj_down.Count, p_a);

        gameData.pai_count_down++;
        drawNumber = DrawCard();
        gameData.score_up += drawNumber;
        gameData.score_up_zero = drawNumber;
        p_a = Instantiate(pais[drawNumber]).GetComponent<PaiActive>();
        pai_obj_up.Add(p_a);
        UIManager.Instance.PopPai(PlayerEnum.player2, pai_obj_up.Count, p_a);
        // Only player2's opening card is hidden.
        p_a.Hide();
        gameData.pai_count_up++;

        UIManager.Instance.FreshenPlayerScore(gameData);
    }

    /// <summary>
    /// Deals a value to the side whose turn it is, scoring it through gameData.FreshScore. A -1
    /// means the pile was empty, so nothing is dealt.
    /// </summary>
    private void PopPai(int num)
    {
        if (num == -1)
            return;
        AudioManager.Instance.PlayAudio(2);
        if (gameData.currentPlayer == PlayerEnum.player1)
        {
            gameData.FreshScore(num, PlayerEnum.player1);
            PaiActive p_a = Instantiate(pais[num]).GetComponent<PaiActive>();
            pai_obj_down.Add(p_a);
            UIManager.Instance.PopPai(PlayerEnum.player1, pai_obj_down.Count, p_a);
            gameData.pai_count_down++;
        }
        if (gameData.currentPlayer == PlayerEnum.player2)
        {
            gameData.FreshScore(num, PlayerEnum.player2);
            PaiActive p_a = Instantiate(pais[num]).GetComponent<PaiActive>();
            pai_obj_up.Add(p_a);
            UIManager.Instance.PopPai(PlayerEnum.player2, pai_obj_up.Count, p_a);
            gameData.pai_count_up++;
        }
        UIManager.Instance.FreshenPlayerScore(gameData);

    }

    /// <summary>
    /// Grants a random king from the side's kings pool, but only while the side is below its
    /// kingnum cap and a roll of Random.Range(1, 100), which yields 1 to 99, is at most luck +
    /// luck_item. Example: luck 30 plus an item of 10 grants on rolls 1 to 40.
    /// </summary>
    private void PopKing(PlayerEnum player)
    {
        if (player == PlayerEnum.player1)
        {
            if (gameData.king_count_down >= gameData.player1.kingnum || Random.Range(1, 100) > gameData.player1.luck + gameData.player1.luck_item)
            {
                return;
            }
            // Only player1's kings are counted in playerGetKings.
            gameData.playerGetKings++;
            int num = Random.Range(0, player1.kings.Count);
            num = player1.kings[num];
            GameObject k = Instantiate(king);
            // Player1's king shows its face sprite and accepts raycasts so the UI can receive
            // clicks on it.
            Image image = k.GetComponent<Image>();
            image.sprite = UIManager.Instance.kingSprites[num];
            image.raycastTarget = true;
            KingActive kingActive = KingBaseData.AddActive(num, k);
            kingActive.meltMaterial = this.km;
            kingActive.KInfo.player = PlayerEnum.player1;
            king_obj_down.Add(k);
            // The slot passed is the count before the increment, so the first king goes to slot 0.
            UIManager.Instance.PopKing(false, gameData.king_count_down, k);
            gameData.king_count_down++;
            UIManager.Instance.PlayerDataFreshen(PlayerEnum.player1, this.gameData);
        }
        else
        {
            if (gameData.king_count_up >= gameData.player2.kingnum || Random.Range(1, 100) > gameData.player2.luck + gameData.player2.luck_item)
            {
                return;
            }
            int num = Random.Range(0, player2.kings.Count);
            num = player2.kings[num];
            GameObject k = Instantiate(king);
            // Player2's king is turned 180 degrees about Y and gets no sprite, unlike player1's,
            // and its effect data is set from KingBaseData.
            k.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            KingActive kingActive = KingBaseData.AddActive(num, k);
            kingActive.meltMaterial = this.km;
            kingActive.KInfo.active = KingBaseData.GetData()[num];
            k.GetComponent<KingActive>().KInfo.player = PlayerEnum.player2;
            king_obj_up.Add(k);
            UIManager.Instance.PopKing(true, gameData.king_count_up, k);
            gameData.king_count_up++;
            UIManager.Instance.PlayerDataFreshen(PlayerEnum.player2, this.gameData);
        }
    }
    /// <summary>
    /// Deals a king like PopKing but without the luck roll; only the kingnum cap applies. The round
    /// start code calls it to hand out the opening kings.
    /// </summary>
    public void AddKing(PlayerEnum player)
    {
        if (player == PlayerEnum.player1)
        {
            if (gameData.king_count_down >= gameData.player1.kingnum)
                return;
            gameData.playerGetKings++;
            int num = Random.Range(0, player1.kings.Count);
            num = player1.kings[num];
            GameObject k = Instantiate(king);
            Image image = k.GetComponent<Image>();
            image.sprite = UIManager.Instance.kingSprites[num];
            image.raycastTarget = true;
            KingActive kingActive = KingBaseData.AddActive(num, k);
            kingActive.meltMaterial = this.km;
            kingActive.KInfo.player = PlayerEnum.player1;
            king_obj_down.Add(k);
            UIManager.Instance.PopKing(false, gameData.king_count_down, k);
            gameData.king_count_down++;
            UIManager.Instance.PlayerDataFreshen(PlayerEnum.player1, gameData);
        }
        else
        {
            if (gameData.king_count_up >= gameData.player2.kingnum)
                return;
            int num = Random.Range(0, player2.kings.Count);
            num = player2.kings[num];
            GameObject k = Instantiate(king);
            k.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            KingActive kingActive = KingBaseData.AddActive(num, k);
            kingActive.meltMaterial = this.km;
            kingActive.KInfo.active = KingBaseData.GetData()[num];
            k.GetComponent<KingActive>().KInfo.player = PlayerEnum.player2;
            king_obj_up.Add(k);
            UIManager.Instance.PopKing(true, gameData.king_count_up, k);
            gameData.king_count_up++;
            UIManager.Instance.PlayerDataFreshen(PlayerEnum.player2, gameData);
        }
    }
    /// <summary>
    /// Heals player1 by 40, capped at 100: 75 becomes 100 and 50 becomes 90.
    /// </summary>
    public void AddHp()
    {
        if (gameData.player1.HP + 40 > 100)
        {
            gameData.player1.HP = 100;
        }
        else
        {
            gameData.player1.HP += 40;
        }
        UIManager.Instance.player1UIActive.ChangeHp(gameData.player1.HP,gameData.Atk + gameData.player1.atk_item);
    }
    /// <summary>
    /// Swaps the last card of both hands. Both parents are read before either card moves, each card
    /// is sent to the other's parent, the list entries are swapped, and gameData swaps the scores.
    /// It indexes with both pai_count - 1 and Count - 1, so the counters must equal the list sizes.
    /// </summary>
    public void ChangeEndPai(PlayerEnum p)//交换双方最后一张牌的数据
    {
        Transform trans_up = pai_obj_up[pai_obj_up.Count - 1].transform.parent;
        Transform trans_down = pai_obj_down[pai_obj_down.Count - 1].transform.parent;

        pai_obj_down[gameData.pai_count_down - 1].StartMove(trans_up);
        pai_obj_up[gameData.pai_count_up - 1].StartMove(trans_down);
        PaiActive pai_active = pai_obj_down[pai_obj_down.Count - 1];
        pai_obj_down[pai_obj_down.Count - 1] = pai_obj_up[pai_obj_up.Count - 1];
        pai_obj_up[pai_obj_up.Count - 1] = pai_active;
        gameData.ChangeLastScore();
        UIManager.Instance.FreshenPlayerScore(gameData, true);
    }
    /// <summary>
    /// Takes back the last card of the given side and returns its value to the draw pile. A
    /// one-card hand is left alone, so the opening card is never recalled. Example: for hand 3, 7,
    /// 5 it removes 5 and calls DelLastScore(7, 5, side).
    /// </summary>
    public void RecallActiveCallBack(PlayerEnum player)
    {
        if (player == PlayerEnum.player1)
        {
            if(pai_obj_down.Count <= 1)
            {
                return;
            }
            int num = pai_obj_down[pai_obj_down.Count - 1].num;
            pai_obj_down[pai_obj_down.Count - 1].Recover(PlayerEnum.player1);
            pai_obj_down.RemoveAt(pai_obj_down.Count - 1);
            gameData.pai_count_down--;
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
        UIManager.Instance.FreshenPlayerScore(gameData, true);

    }

    /// <summary>
    /// Draws a card for the opponent of the given side: player1 sends it to player2's hand, and
    /// player2 to player1's. An empty pile returns before any sound plays.
    /// </summary>
    public void AddKingCallBack(PlayerEnum player)
    {
        int num = DrawCard();
        if (num == -1)
            return;
        AudioManager.Instance.PlayAudio(2);
        if (player == PlayerEnum.player1)
        {
            gameData.FreshScore(num, PlayerEnum.player2);
            PaiActive p_a = Instantiate(pais[num]).GetComponent<PaiActive>();
            pai_obj_up.Add(p_a);
            UIManager.Instance.PopPai(PlayerEnum.player2, pai_obj_up.Count, p_a);
            gameData.pai_count_up++;
        }
        if (player == PlayerEnum.player2)
        {
            gameData.FreshScore(num, PlayerEnum.player1);
            PaiActive p_a = Instantiate(pais[num]).GetComponent<PaiActive>();
            pai_obj_down.Add(p_a);
            UIManager.Instance.PopPai(PlayerEnum.player1, pai_obj_down.Count, p_a);
            gameData.pai_count_down++;
        }
        UIManager.Instance.FreshenPlayerScore(gameData, true);
    }
    /// <summary>
    /// Deals a caller-chosen value through PopPai to the side whose turn it is.
    /// </summary>
    public void TwoKingCallBack(int num)
    {
        PopPai(num);
    }

    /// <summary>
    /// Rerolls every king player1 holds: each object keeps its place, but its KingActive is
    /// replaced with a new random one from player1's pool, with 0.3 s between kings. For player2
    /// the coroutine does nothing.
    /// </summary>
    public void EndrueCallBack(PlayerEnum player)
    {
        StartCoroutine(EndrueCallBackCor(player));
    }
    IEnumerator EndrueCallBackCor(PlayerEnum player)
    {
        if (player == PlayerEnum.player1)
        {
            for (int i = 0; i < king_obj_down.Count; i++)
            {
                // The old component is destroyed before the new one is added, so each king object
                // is left with a single effect.
                Destroy(king_obj_down[i].GetComponent<KingActive>());
                int num = Random.Range(0, player1.kings.Count);
                num = player1.kings[num];
                KingActive kingActive = KingBaseData.AddActive(num, king_obj_down[i]);
                kingActive.KInfo.player = PlayerEnum.player1;
                kingActive.meltMaterial = this.km;
                kingActive.FreshImage(num);              
                yield return new WaitForSeconds(0.3f);
            }
        }
    }
}
