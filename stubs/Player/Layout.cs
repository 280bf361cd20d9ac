// Stand-in for the Unity player's scene and prefab assets: the three scenes and the prefabs, built
// in code with just the objects, names, components and field wiring that the scripts find or bind.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Layout
{
    static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.position = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    static TextMeshProUGUI Text(string name, GameObject parent, bool active = true) => Make(name, parent, active).AddComponent<TextMeshProUGUI>();

    static T Button<T>(string name, GameObject parent, Func<T, Action> click) where T : MonoBehaviour, new()
    {
        GameObject go = Make(name, parent);
        T script = go.AddComponent<T>();
        go.AddComponent<Button>().onClick.AddListener(new UnityEngine.Events.UnityAction(click(script)));
        return script;
    }

    /// <summary>A close button (Down) for a panel and its cover.</summary>
    static void Close(string name, GameObject parent, GameObject panel, GameObject cover)
    {
        Down down = Button<Down>(name, parent, d => d.UpDown);
        down.upDown = panel;
        down.cover = cover;
    }

    /// <summary>A card viewer: its button, inactive panel, card parent (both card fields point at it) and close button.</summary>
    static void Viewer<T>(GameObject canvas, GameObject cover, Func<T, Action> display, string button, string panel, string cards, string close,
        string panelField, string cardsField) where T : MonoBehaviour, new()
    {
        T viewer = Button<T>(button, canvas, display);
        GameObject panelObject = Make(panel, viewer.gameObject, false), cardParent = Make(cards, panelObject);
        Close(close, panelObject, panelObject, cover);
        foreach (var (field, value) in new[] { (panelField, panelObject), ("cover", cover), ("cardParent", cardParent), (cardsField, cardParent) })
            typeof(T).GetField(field, Private | System.Reflection.BindingFlags.Public).SetValue(viewer, value);
    }

    public static void Register()
    {
        Engine.RegisterScene("Start", StartScene);
        Engine.RegisterScene("Level1", Level1);
        Engine.RegisterScene("War", War);
        Engine.RegisterPrefab("Prefabs/Card Variant", Card);
        Engine.RegisterPrefab("Prefabs/SelectCard", SelectCardPrefab);
        foreach (string boss in new[] { "Slime", "GreenWingedBug", "GoblinEngineer", "RockyStatue", "WhiteWolf", "OrcCommander", "PumpkinMonster", "Vampire" })
            Engine.RegisterPrefab("Prefabs/BOSSPrefabs/" + boss, () => Boss(boss));
        var states = new[]
        {
            ("AttackUP", "攻击力上升"), ("AttackDown", "攻击力下降"), ("DefenseUP", "防御力上升"), ("DefenseDown", "防御力下降"),
            ("GainArmorUP", "获得护甲值上升"), ("BossDefenseUP", "防御力上升"), ("BossDefenseDown", "防御力下降"), ("Dodge", "闪避"),
            ("Poisoning", "中毒"), ("Bleed", "流血"), ("Parasitism", "寄生"), ("TakeOutStitches", "拆线"), ("Goblinbomb", "哥布林炸弹"),
        };
        foreach (var (state, text) in states)
            Engine.RegisterPrefab("Prefabs/AbnormalState/" + state, () => AbnormalState(state, text));
    }

    static void StartScene()
    {
        GameObject canvas = Make("Canvas");
        GameObject start = Make("StartButton", canvas);
        start.AddComponent<Button>();
        start.AddComponent<Image>();
        start.AddComponent<StartScrip>();
        start.AddComponent<IrregularButtons>();
        GameObject exit = Make("ExitButton", canvas);
        exit.AddComponent<Button>();
        exit.AddComponent<ExitScrip>();
        Make("DataManager").AddComponent<DataManager>();
        Make("Chang").AddComponent<Chang>();
        Make("CardSQL").AddComponent<CardSQL>();
    }

    static void Level1()
    {
        GameObject canvas = Make("Canvas");
        var stops = new GameObject[9];
        for (int i = 0; i < 9; i++) stops[i] = Make("Progress" + (i + 1), canvas, x: 100 * (i + 1), y: 500);
        GameObject marker = Make("Progress", stops[0], x: 100, y: 500);
        GameObject eventPanel = Make("EventPanel", canvas, false);
        GameObject firstLocation = Make("firstLocation", canvas, false);
        firstLocation.AddComponent<Image>();
        GameObject cover = Make("Cover", canvas, false);

        GameObject dialog = Make("ConfirmInitialDeck", canvas, false);
        Make("Card", dialog);
        Close("CloseDeckDialog", dialog, dialog, cover);

        Confirm confirm = Button<Confirm>("ConfirmButton", canvas, c => c.DownPanel);
        confirm.Panel = eventPanel;
        confirm.firstLocation = firstLocation;
        confirm.Cover = cover;

        GameObject map = Make("Map", canvas);
        Forward forward = map.AddComponent<Forward>();
        (forward._progress1, forward._progress2, forward._progress3, forward._progress4, forward._progress5) = (stops[0], stops[1], stops[2], stops[3], stops[4]);
        (forward._progress6, forward._progress7, forward._progress8, forward._progress9) = (stops[5], stops[6], stops[7], stops[8]);
        forward._targetChild = marker;
        forward.EventPanel = eventPanel;
        forward.Cover = cover;
        map.AddComponent<BOSSManager>().firstLocation = firstLocation;
        EventSQL events = map.AddComponent<EventSQL>();
        events.EventPanel = eventPanel;
        events.Cover = cover;
        events.firstLocation = firstLocation;
        map.AddComponent<TriggerEvent>();

        Viewer<Deck>(canvas, cover, d => d.DisplaysDeck, "DeckButton", "DeckPanel", "DeckPanelCard", "DeckClose", "allCardPanel", "DeckPanelCard");

        SetUp setUp = Button<SetUp>("SetUpButton", canvas, s => s.DisplaysSetUp);
        GameObject setUpPanel = Make("SetUpPanel", setUp.gameObject, false);
        setUp.SetUpPanel = setUpPanel;
        setUp.cover = cover;
        Button<ReturnMainMenu1>("ReturnButton", setUpPanel, r => r.ReturnStart);
        Close("SetUpClose", setUpPanel, setUpPanel, cover);

        Make("CardSQL").AddComponent<CardSQL>();
    }

    const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;

    static void War()
    {
        GameObject canvas = Make("Canvas");
        Make("BossZone", canvas, x: 500, y: 800);
        GameObject hand = Make("Hand area", canvas, x: 500, y: 100);
        hand.AddComponent<HorizontalLayoutGroup>();
        var zones = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            zones[i] = Make("MyCombatZone" + (i + 1), canvas, x: 200 * (i + 1), y: 400);
            zones[i].tag = "MyCombatZone";
            ((RectTransform)zones[i].transform).sizeDelta = new Vector2(150, 200);
        }
        for (int i = 0; i < 4; i++) Make("Zone" + (i + 1), canvas, x: 200 * (i + 1), y: 550);
        Make("PlayerAbnormalStateZone", canvas);
        Make("BossAbnormalState", canvas);
        TextMeshProUGUI hp = Text("PlayerHP", canvas), shields = Text("PlayerShields", canvas), bossShields = Text("BossShields", canvas);

        TurnEnd turnEnd = Make("TurnEnd", canvas).AddComponent<TurnEnd>();
        GameObject turnEndButton = Make("TurnEndButton", canvas);
        turnEndButton.AddComponent<Button>().onClick.AddListener(turnEnd.TurnEnd1);

        GameObject winPanel = Make("WinPanel", canvas, false);
        GameObject winAlignment = Make("WinPanelAlignment", winPanel);
        Button<BattleEndConfirm>("WinConfirm", winPanel, b => b.Confirm);
        GameObject lostPanel = Make("LostPanel", canvas, false);
        Button<ReturnMainMenu>("LostReturn", lostPanel, r => r.ReturnStart);
        GameObject selectPanel = Make("SelectCardPanel", Make("SCP", canvas), false);
        Make("SelectCardAlignment", selectPanel);
        GameObject cover = Make("Cover", Make("C", canvas), false);

        Viewer<AllCard>(canvas, cover, a => a.DisplaysDeck, "AllCardButton", "AllCardPanel", "AllCardPanelCard", "AllCardClose", "allCardPanel", "DeckPanelCard");
        Viewer<BattleDeck>(canvas, cover, b => b.DisplaysDeck, "BattleDeckButton", "BattleDeckPanel", "BattleDeckPanelCard", "BattleDeckClose", "deckPanel", "DeckPanelCard");
        Viewer<DiscardPocket>(canvas, cover, d => d.DisplaysDeck, "DiscardButton", "DiscardPocketPanel", "DiscardPocketPanelCard", "DiscardClose", "discardPocketPanel", "DiscardPocketPanelCard");

        (turnEnd.MyCombatZone1, turnEnd.MyCombatZone2, turnEnd.MyCombatZone3, turnEnd.MyCombatZone4) = (zones[0], zones[1], zones[2], zones[3]);
        (turnEnd.WinPanel, turnEnd.WinPanelAlignment, turnEnd.LostPanel, turnEnd.cover) = (winPanel, winAlignment, lostPanel, cover);

        GameObject battle = Make("BattleSystem", canvas);
        BattleSystem system = battle.AddComponent<BattleSystem>();
        (system.playerHPtext, system.playerShieldstext, system.Shieldstext, system.handArea) = (hp, shields, bossShields, hand);
        typeof(TurnEnd).GetField("battleSystem", Private).SetValue(turnEnd, system);
        battle.AddComponent<AbnormalManager>();
        battle.AddComponent<EffectSQL>();
        Make("CardSQL").AddComponent<CardSQL>();
    }

    static GameObject Card()
    {
        GameObject card = Make("Card Variant");
        card.tag = "Card";
        card.transform.localScale = new Vector3(2, 2, 2);
        card.AddComponent<Canvas>();
        ThisCard thisCard = card.AddComponent<ThisCard>();
        thisCard.cardImage = card.AddComponent<Image>();
        thisCard.nameText = Text("Name", card);
        thisCard.pointText = Text("Point", card);
        thisCard.effectText = Text("Effect", card);
        card.AddComponent<CardDrag>().information = Make("Information", card, false);
        card.AddComponent<SelectCard>();
        Make("UnableSelectEffect", card);
        return card;
    }

    static GameObject SelectCardPrefab()
    {
        GameObject offer = Make("SelectCard");
        ChooseOneOfThreeCards choose = offer.AddComponent<ChooseOneOfThreeCards>();
        offer.AddComponent<Button>().onClick.AddListener(choose.SelectCard);
        return offer;
    }

    static GameObject Boss(string script)
    {
        GameObject boss = Make(script);
        BasicAttributes attributes = boss.AddComponent<BasicAttributes>();
        attributes.lv1Hp = attributes.lv2Hp = 30;
        attributes.HP1 = Make("HP1", boss).AddComponent<Image>();
        attributes.HP2 = Make("HP2", boss).AddComponent<Image>();
        attributes.HP3 = Make("HP3", boss).AddComponent<Image>();
        var component = (MonoBehaviour)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(Type.GetType(script + ", Game")).Invoke(boss, null);
        Set(component, "hpText", Text("HP", boss));
        Set(component, "pointText", Text("Point", boss));
        Set(component, "pointProText", Text("Speed", boss));
        GameObject box = Make("EffectBox", boss, false);
        Set(component, "EffectBox", box);
        Set(component, "EffectNameText", Text("SkillName", box));
        Set(component, "EffectText", Text("SkillEffect", box));
        return boss;
    }

    static void Set(object target, string field, object value) => target.GetType().GetField(field).SetValue(target, value);

    static GameObject AbnormalState(string script, string text)
    {
        GameObject icon = Make(script);
        AbnormalInformation info = icon.AddComponent<AbnormalInformation>();
        info.strengthText = Text("Strength", icon);
        info.numberText = Text("Number", icon);
        info.information = Make("Information", icon, false);
        info.informationText = Text("Text", info.information);
        info.Text_ = text;
        typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(Type.GetType(script + ", Game")).Invoke(icon, null);
        return icon;
    }
}
