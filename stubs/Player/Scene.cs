// The stand-in for the Unity player's part: the game's scene, which Unity's editor would hold, built in code
// from the game's real classes. Every field the scripts read is set here, every UI event wired to a named,
// clickable object, and the prefabs are registered with Resources. Art is blank placeholders.
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scene
{
    static GameObject king;

    /// <summary>Empties the engine and builds the game's scene, reading resources from beside the player.</summary>
    public static void Build()
    {
        Engine.Clear();
        Engine.ResourcesFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
        BuildPrefabs();

        GameObject canvas = Hidden("Canvas");
        UIManager ui = canvas.AddComponent<UIManager>();
        canvas.AddComponent<CanvasScaler>();
        RectTransform cankao = Node("CanKaoRect", canvas).GetComponent<RectTransform>();
        cankao.tag = "CanKaoRect";
        ui.cankao = cankao;

        GameObject camera = Hidden("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<MainCameraActive>();
        camera.AddComponent<GraySceenEffect>().grayMat = new Material { name = "gray" };
        camera.AddComponent<MskEffectActive>().mskMat = new Material { name = "msk" };
        camera.AddComponent<GlitchEffect>().glitchMat = new Material { name = "glitch" };

        GameObject managers = Hidden("Managers");
        Node("CardManager", managers).AddComponent<CardManager>().km = new Material { name = "king melt" };
        GameObject ai = Node("AI", managers);
        ai.tag = "AI";
        ai.AddComponent<AI_02>().rash = 0;
        // The clip names follow AudioManager's index order (0 click, 1 choice, 2 deal, 3 king, 4
        // collect, 5 opening glitch, 6 refusal), so PlayAudio(i) gets the clip with the matching
        // name. Each clip is a single sample, not real sound.
        string[] sounds = { "click", "choice", "card", "king", "cards back", "start glitch", "refusal" };
        Node("AudioManager", managers).AddComponent<AudioManager>().audioClips =
            Array.ConvertAll(sounds, s => AudioClip.Create(s, 1, 1, 44100, false));

        BuildStartUI(ui, canvas);
        BuildGameUI(ui, canvas);
        BuildMenus(ui, canvas);

        foreach (GameObject root in new[] { camera, managers, canvas }) root.SetActive(true);
    }

    static void BuildPrefabs()
    {
        Engine.AssetMode = true;
        try
        {
            // One prefab is built for each card value 1 to 11, matching GameData's deck, plus
            // pai_back at index 0. Each card's own image is the back sprite, and its Face child
            // holds the sprite for its value.
            for (int i = 0; i <= 11; i++)
            {
                string name = i == 0 ? "pai_back" : "pai_" + i;
                GameObject pai = new GameObject(name);
                pai.AddComponent<Image>().sprite = Blank("pai_back");
                pai.AddComponent<PaiActive>().num = i;
                GameObject face = new GameObject("Face");
                face.transform.SetParent(pai.transform, false);
                face.AddComponent<Image>().sprite = Blank(name);
                Engine.Prefab("Prefeb/Pai/" + name, pai);
            }
            king = new GameObject("king");
            king.AddComponent<Image>().sprite = Blank("king_back");
            Engine.Prefab("Prefeb/King/king", king);
        }
        finally
        {
            Engine.AssetMode = false;
        }
    }

    static void BuildStartUI(UIManager ui, GameObject canvas)
    {
        GameObject start = Node("StartUI", canvas);
        ui.startUIRoot = start;
        InterfaceUIRootActive intro = start.AddComponent<InterfaceUIRootActive>();
        ui.interfaceUIRootActive = intro;
        intro.interfaces = Node("Interface", start);
        Click(intro.interfaces, intro.GoOn);
        intro.text = Label("Text", intro.interfaces);
        intro.inputField = Node("InputField", intro.interfaces).AddComponent<InputField>();

        GameObject title = Node("Title", start, 0, 200);
        TitleUIActive titleUI = title.AddComponent<TitleUIActive>();
        titleUI.titleText = Label("TitleText", title);
        titleUI.faceText = Label("FaceText", title, "", 0, -40);
        intro.titleUIActive = titleUI;

        GameObject buttons = Node("Buttons", start);
        StartUIButtonRootActive menu = buttons.AddComponent<StartUIButtonRootActive>();
        intro.startUIButtonRootActive = menu;
        ui.startUIButtonRootActive = menu;
        string[] names = { "Challenge", "Online", "WeaponBook", "Rule", "Quit", "CreateRoom", "JoinRoom", "Back" };
        string[] labels = { "挑战模式", "联机模式", "武器图鉴", "游戏规则", "退出游戏", "创建房间", "加入房间", "返回" };
        menu.buttons = new ButtonActive[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            GameObject b = Node(names[i], buttons, 0, 100 - 40 * (i % 5));
            ButtonActive button = b.AddComponent<ButtonActive>();
            button.button = b.AddComponent<Button>();
            button.button_name = labels[i];
            button.text = Label("Label", b);
            b.SetActive(false);
            menu.buttons[i] = button;
        }
    }

    static void BuildGameUI(UIManager ui, GameObject canvas)
    {
        GameObject game = Node("GameUI", canvas);
        ui.GameUI = game;
        ui.paiDown = Slots(Node("PaiDown", game), "Pai", 12, -150);
        ui.paiUp = Slots(Node("PaiUp", game), "Pai", 12, 150);
        ui.KingRoot = Node("KingRoot", game);
        Slots(Node("Down", ui.KingRoot), "Slot", 13, -250);
        Slots(Node("Up", ui.KingRoot), "Slot", 13, 250);
        ui.player1Root = PlayerRoot("Player1Root", game, -200);
        ui.player1UIActive = ui.player1Root.GetComponent<PlayerUIActive>();
        ui.player2Root = PlayerRoot("Player2Root", game, 200);
        ui.player2UIActive = ui.player2Root.GetComponent<PlayerUIActive>();

        GameObject roundChange = Node("RoundChange", game);
        roundChange.AddComponent<Image>();
        ui.roundChange = roundChange.AddComponent<RoundChangeActive>();
        GameObject roundStart = Node("RoundStart", game);
        roundStart.AddComponent<Image>();
        ui.roundStart = roundStart.AddComponent<RoundStartUIActive>();

        GameObject turn = Node("TurnPanel", game);
        TurnChangeRootActive turnPanel = turn.AddComponent<TurnChangeRootActive>();
        ui.turnChangeRootActive = turnPanel;
        turnPanel.background = Node("Background", turn, 400, -100).transform;
        turnPanel.button_want = Click(Node("Want", turnPanel.background.gameObject, 0, 20), turnPanel.WantPai);
        Label("Label", turnPanel.button_want, "要牌");
        turnPanel.button_donwant = Click(Node("NoPai", turnPanel.background.gameObject, 0, -20), turnPanel.NoPai);
        Label("Label", turnPanel.button_donwant, "不要");

        ui.overRoot = Node("Over", game);
        foreach (string over in new[] { "Over_Victory", "Over_Defeate", "Over_Tie" })
        {
            GameObject o = Node(over, ui.overRoot);
            // "Over_" is five characters long, so the labels become VICTORY, DEFEATE and TIE.
            Label("Text", o, over.Substring(5).ToUpper());
            o.AddComponent<Fade>();
            o.SetActive(false);
        }

        GameObject newRound = Node("NewRound", game);
        NewRoundUIShowActive newRoundUI = newRound.AddComponent<NewRoundUIShowActive>();
        newRoundUI.image = newRound.AddComponent<Image>();
        newRoundUI.text = Label("Text", newRound);
        ui.newRoundUIShowActive = newRoundUI;

        ui.weaponSeletRootActive = WeaponSelect(game);
        ui.eventSelectUIRootActive = EventSelect(game, ui.weaponSeletRootActive);

        GameObject statistics = Node("StatisticsRoot", game);
        StatisticsRootActive stats = statistics.AddComponent<StatisticsRootActive>();
        stats.mask = Node("Mask", statistics);
        stats.parent = Node("Errors", statistics).transform;
        stats.InterFace = Click(Node("Statistics", statistics), stats.GoOn);
        stats.InterText = Label("InterText", stats.InterFace);
        Engine.AssetMode = true;
        stats.errorUI = new GameObject("ErrorUI");
        stats.errorUI.AddComponent<Image>().sprite = Blank("error");
        stats.errorUI.AddComponent<ErrorUIActive>();
        Engine.AssetMode = false;
        statistics.SetActive(false);
        ui.statisticsRootActive = stats;

        GameObject messages = Node("Messages", game);
        MessageShowUIRootActive messageRoot = messages.AddComponent<MessageShowUIRootActive>();
        messageRoot.message_up = Message("MessageUp", messages, 100);
        messageRoot.message_down = Message("MessageDown", messages, -100);
        messageRoot.message_mid = Message("MessageMid", messages, 0);
        ui.messageShowUIRootActive = messageRoot;

        GameObject introduce = Node("KingIntroduceRoot", game);
        KingIntroduceRootActive kingIntroduce = introduce.AddComponent<KingIntroduceRootActive>();
        kingIntroduce.mask = Click(Node("KingIntroduce", introduce), kingIntroduce.GoOn);
        kingIntroduce.mask.SetActive(false);
        kingIntroduce.king = Node("King", introduce).AddComponent<Image>();
        kingIntroduce.king.gameObject.SetActive(false);
        ui.kingIntroduceRootActive = kingIntroduce;

        GameObject endrue = Node("EndrueLimb", game, -400, -100);
        EndrueLimbRootActive endrueLimb = endrue.AddComponent<EndrueLimbRootActive>();
        endrueLimb.image = Click(Node("Endrue", endrue), endrueLimb.Click).AddComponent<Image>();
        endrueLimb.image.sprite = Blank("endure_limb");
        endrue.SetActive(false);
        ui.endrueLimbRootActive = endrueLimb;

        GameObject exit = Node("ExitButtonRoot", game, -450, 250);
        ExitButtonRootActive exitButtons = exit.AddComponent<ExitButtonRootActive>();
        exitButtons.jiantou = Click(Node("MenuArrow", exit), exitButtons.Show);
        exitButtons.mask = Click(Node("MenuMask", exit), exitButtons.CloseShow).AddComponent<Image>();
        exitButtons.mask.gameObject.SetActive(false);
        exitButtons.kuang = Node("MenuPanel", exit);
        Click(Node("MainMenu", exitButtons.kuang, 0, 40), exitButtons.BackToMainMenu);
        exitButtons.voice_k = Blank("voice_k");
        exitButtons.voice_g = Blank("voice_g");
        exitButtons.voice = Click(Node("Sound", exitButtons.kuang), exitButtons.ChangeAudio).AddComponent<Image>();
        exitButtons.voice.sprite = exitButtons.voice_k;
        exitButtons.effect_k = Blank("effect_k");
        exitButtons.effect_g = Blank("effect_g");
        exitButtons.effect = Click(Node("Effect", exitButtons.kuang, 0, -40), exitButtons.ChangeEffect).AddComponent<Image>();
        exitButtons.effect.sprite = exitButtons.effect_k;
        exitButtons.kuang.SetActive(false);

        GameObject tutorial = Node("AI_T", game);
        AI_T aiT = tutorial.AddComponent<AI_T>();
        GameObject ruleRoot = Node("RuleRoot", tutorial);
        aiT.ruleRoot = ruleRoot.AddComponent<RuleRootActive>();
        aiT.t = Label("Face", ruleRoot, "", -300, 0);
        aiT.text = Label("RuleText", ruleRoot);
        Click(Node("RuleGoOn", ruleRoot, 0, -40), aiT.GoOn);
        aiT.ruleRoot.player1scoretext = ui.player1Root.GetComponentInChildren<Text>();
        aiT.ruleRoot.player2scoretext = ui.player2Root.GetComponentInChildren<Text>();
        aiT.ruleRoot.pai = (GameObject)Resources.Load("Prefeb/Pai/pai_back");
        aiT.ruleRoot.king = king;
        aiT.ruleRoot.weapon = Node("WeaponPanel", ruleRoot);
        Pic("Weapon", aiT.ruleRoot.weapon, Blank("knife_blood"));
        aiT.ruleRoot.weapon.SetActive(false);
        ruleRoot.SetActive(false);
        ui.ai_T = aiT;

        game.SetActive(false);
    }

    static void BuildMenus(UIManager ui, GameObject canvas)
    {
        GameObject book = Node("WeaponBook", canvas);
        WeaponBookRootActive weaponBook = book.AddComponent<WeaponBookRootActive>();
        weaponBook.images = new Image[3];
        weaponBook.weapons_name = new Text[3];
        weaponBook.weapons_brief = new Text[3];
        weaponBook.weapons_detail = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject entry = Node("Entry" + i, book, 0, 100 - 100 * i);
            weaponBook.images[i] = Pic("Image", entry, null);
            weaponBook.weapons_name[i] = Label("Name", entry, "No Data");
            weaponBook.weapons_brief[i] = Label("Brief", entry, "No Data");
            weaponBook.weapons_detail[i] = Label("Detail", entry, "No Data");
        }
        weaponBook.arrow_up = Click(Node("BookLast", book, 300, 100), weaponBook.Last);
        weaponBook.arrow_down = Click(Node("BookNext", book, 300, -100), weaponBook.Next);
        Click(Node("BookBack", book, 300, 0), weaponBook.BackToMainMenu);
        book.SetActive(false);
        ui.weaponBookRootActive = weaponBook;

        GameObject net = Node("NetConnect", canvas);
        NetConnectUIRootActive netConnect = net.AddComponent<NetConnectUIRootActive>();
        netConnect.background = net.AddComponent<Image>();
        netConnect.text = Label("Log", net);
        netConnect.text2 = Label("GameLog", ui.GameUI, "", 400, 200);
        Click(Node("CancelSearch", net, 300, -250), netConnect.CloseSearchConnect);
        ui.netConnectUIRootActive = netConnect;

        ui.blackmask = Node("BlackMask", canvas).AddComponent<Image>();
        ui.blackmask.gameObject.SetActive(false);
    }

    static GameObject PlayerRoot(string name, GameObject parent, float y)
    {
        GameObject root = Node(name, parent, -400, y);
        PlayerUIActive player = root.AddComponent<PlayerUIActive>();
        Label("ScoreText", root, "<color=white>0/21</color>", 100, 0);
        GameObject hp = Node("HP", root, 0, 40);
        HPUIActive hpUI = hp.AddComponent<HPUIActive>();
        hpUI.back = Node("Back", hp).GetComponent<RectTransform>();
        hpUI.after = Pic("After", hp, null).GetComponent<RectTransform>();
        hpUI.before = Pic("Before", hp, null).GetComponent<RectTransform>();
        player.hPUIActive = hpUI;
        player.handPaiText = Label("HandCount", root, "0", 0, -40);
        player.buffsRoot = Node("Buffs", root, 0, 80);
        for (int i = 0; i < 11; i++) Pic("BuffSlot" + i, player.buffsRoot, null);
        player.head = Pic("Head", root, null);
        player.weaponRoot = Node("Weapons", root, 0, -80);
        for (int i = 0; i < 5; i++) Pic("WeaponSlot" + i, player.weaponRoot, null);
        player.name_s = Label("Name", root, "", 0, 120);
        return root;
    }

    static WeaponSeletRootActive WeaponSelect(GameObject game)
    {
        GameObject root = Node("WeaponSelect", game);
        WeaponSeletRootActive select = root.AddComponent<WeaponSeletRootActive>();
        select.mask = Node("Mask", root);
        select.background = Node("Background", root);
        select.weaponsActive = new WeaponSeletActive[3];
        for (int i = 0; i < 3; i++)
        {
            // Each option gets its own copy of i, because a lambda that captured the loop variable
            // would see its final value, 3, on every click.
            int index = i;
            GameObject option = Node("Weapon" + i, select.background, 0, 100 - 100 * i);
            WeaponSeletActive weapon = option.AddComponent<WeaponSeletActive>();
            weapon.weaponSeletRootActive = select;
            weapon.background = option.AddComponent<Image>();
            weapon.text = Label("Text", option);
            weapon.weaponImage = Pic("WeaponImage", option, null);
            weapon.f_color = Color.white;
            weapon.a_color = Color.black;
            Click(option, () => weapon.OnClick(index));
            select.weaponsActive[i] = weapon;
        }
        select.button = Click(Node("WeaponOK", root, 0, -250), select.ClickOk);
        foreach (GameObject g in new[] { select.mask, select.background, select.button }) g.SetActive(false);
        return select;
    }

    static EventSelectUIRootActive EventSelect(GameObject game, WeaponSeletRootActive weaponSelect)
    {
        GameObject root = Node("EventSelect", game);
        EventSelectUIRootActive select = root.AddComponent<EventSelectUIRootActive>();
        select.weaponSeletRootActive = weaponSelect;
        select.mask = Node("Mask", root);
        select.root = Node("Events", root);
        select.eventsActive = new EventSelectUIActive[3];
        string[] texts = { "获得一件武器", "恢复40点HP", "获得两张王牌" };
        for (int i = 0; i < 3; i++)
        {
            // Same per-option copy as in WeaponSelect, so each event button reports its own index.
            int index = i;
            GameObject option = Node("Event" + i, select.root, 0, 100 - 100 * i);
            EventSelectUIActive ev = option.AddComponent<EventSelectUIActive>();
            ev.eventSelectUIRootActive = select;
            ev.background = option.AddComponent<Image>();
            ev.text = Label("Text", option, texts[i]);
            ev.image = Pic("Image", option, null);
            ev.f_color = Color.white;
            ev.a_color = Color.black;
            Click(option, () => ev.OnClick(index));
            select.eventsActive[i] = ev;
        }
        select.button = Click(Node("EventOK", root, 0, -250), select.ClickOK);
        foreach (GameObject g in new[] { select.mask, select.root, select.button }) g.SetActive(false);
        return select;
    }

    static MessageShowActive Message(string name, GameObject parent, float y)
    {
        GameObject go = Node(name, parent, -600, y);
        MessageShowActive message = go.AddComponent<MessageShowActive>();
        message.text = Label("Text", go);
        return message;
    }

    static RectTransform[] Slots(GameObject row, string prefix, int count, float y)
    {
        RectTransform[] slots = new RectTransform[count];
        for (int i = 0; i < count; i++)
        {
            slots[i] = Node(prefix + i, row, -300 + 50 * i, y).GetComponent<RectTransform>();
        }
        return slots;
    }

    static GameObject Hidden(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Node(string name, GameObject parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        // The position is set after parenting with worldPositionStays false, so x and y are
        // offsets from the parent node.
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "", float x = 0, float y = 0)
    {
        Text label = Node(name, parent, x, y).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Pic(string name, GameObject parent, Sprite sprite)
    {
        Image image = Node(name, parent).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    static GameObject Click(GameObject go, UnityAction action)
    {
        go.AddComponent<Button>().onClick.AddListener(action);
        return go;
    }

    static Sprite Blank(string name)
    {
        return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
    }

    /// <summary>The scene's animation on a round's result: it shows for two seconds, then hides.</summary>
    class Fade : MonoBehaviour
    {
        void OnEnable()
        {
            StartCoroutine(Hide());
        }

        IEnumerator Hide()
        {
            yield return new WaitForSeconds(2f);
            gameObject.SetActive(false);
        }
    }
}
