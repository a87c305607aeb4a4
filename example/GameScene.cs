// Scene 1: the game. Screen 800x600; the UI keeps to the bottom band, the corner minimap and,
// until the game starts, the network panel and the lobby rows at the top.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Game()
    {
        var player = Prefabs();

        Cam(0, 60, 0, 30).gameObject.AddComponent<New_Camera>();
        var ground = Tagged(Go("Ground"), "Ground");
        var box = ground.AddComponent<BoxCollider>();
        box.size = new Vector3(100, 1, 100); box.center = new Vector3(0, -.5f, 0);
        ground.AddComponent<NavMeshSurface>();
        ground.AddComponent<NavMeshBaker>();
        Tagged(Go("AoeLight"), "AoeLight").AddComponent<Light>();
        Go("FPSDisplay").AddComponent<FPSDisplay>();
        Go("EventSystem").AddComponent<EventSystem>();
        var nm = Go("NetworkManager").AddComponent<NetworkManager>();
        nm.playerPrefab = player;
        float[,] starts = { { -15, -10 }, { 15, 10 }, { -15, 10 }, { 15, -10 } };
        for (int i = 0; i < 4; i++) Go("StartPosition" + (i + 1), null, starts[i, 0], 0, starts[i, 1]).AddComponent<NetworkStartPosition>();

        var c = Canvas();
        var square = Img("SelectSquare", c, 0, 0, 0, 0, new Color(1, 1, 1, .3f));
        square.raycastTarget = false;
        Set(Go("SelectBox").AddComponent<SelectBox>(), "selectSquareImage", square.rectTransform);
        Tagged(Img("MiniMap", c, 740, 60, 120, 120, Color.gray).gameObject, "MiniMap").AddComponent<MiniMap>();

        var net = Ui("StartNetworkTork", c, 400, 300);
        var snt = net.AddComponent<StartNetworkTork>();
        snt.manager = nm;
        Btn("HostGame", net.transform, 400, 340, snt.HostGame, true, 120, 30);
        Btn("JoinGame", net.transform, 400, 300, snt.JoinGame, true, 120, 30);
        Btn("ServerGame", net.transform, 400, 260, snt.ServerGame, true, 120, 30);

        Lobby(c);
        ListUI(c);
        Abilities(c);

        var bank = Txt("BankTxt", c, 500, 52, "", 140);
        Tagged(bank.gameObject, "BankTxt").AddComponent<BankTxtScript>().txt_book = Txt("Books", c, 500, 36, "", 140);
        Tagged(Img("Main-Hand", c, 375, 45, 24, 24, Color.white).gameObject, "Main-Hand");
        Tagged(Img("Off-Hand", c, 405, 45, 24, 24, Color.white).gameObject, "Off-Hand");
    }

    static void Lobby(Transform c)
    {
        var lob = Tagged(Ui("Lobby", c, 300, 530), "Lobby");
        var ls = lob.AddComponent<LobbySimple>();
        lob.AddComponent<LobbyNetworkManager>();
        ls.ReadyColor = Color.green; ls.WaitColor = Color.red;
        ls.ReadyUP = new bool[4];
        ls.UI_player = new GameObject[4]; ls.UI_btnRace = new GameObject[4];
        ls.UI_txt = new Text[4]; ls.UI_RaceReady = new Text[4];
        ls.UI_rdyColor = new Image[4]; ls.UI_rdyBtn = new Button[4];
        string[] names = { "ReadyOne", "ReadyTwo", "ReadyThree", "ReadyFour" };
        UnityAction[] ready = { ls.ReadyOne, ls.ReadyTwo, ls.ReadyThree, ls.ReadyFour };
        for (int i = 0; i < 4; i++)
        {
            float y = 570 - i * 25;
            var slot = Ui("Slot" + (i + 1), lob.transform, 300, y);
            ls.UI_player[i] = slot;
            ls.UI_txt[i] = Txt("Name", slot.transform, 120, y);
            ls.UI_RaceReady[i] = Txt("Race", slot.transform, 220, y);
            ls.UI_rdyBtn[i] = Btn(names[i], slot.transform, 320, y, ready[i], false, 70);
            ls.UI_rdyColor[i] = ls.UI_rdyBtn[i].GetComponent<Image>();
            ls.UI_btnRace[i] = Btn("RaceOptions", slot.transform, 410, y, ls.RaceOptions).gameObject;
            ls.UI_btnRace[i].SetActive(false);
            slot.SetActive(false);
        }
        var opt = Ui("ChooseRaceOption", lob.transform, 520, 530);
        ls.ChooseRaceOption = opt;
        Btn("_CHangeRace_Human", opt.transform, 520, 570, ls._CHangeRace_Human, true, 110);
        Btn("_CHangeRace_Orc", opt.transform, 520, 545, ls._CHangeRace_Orc, true, 110);
        Btn("_CHangeRace_Undead", opt.transform, 520, 520, ls._CHangeRace_Undead, true, 110);
        Btn("_CHangeRace_Randome", opt.transform, 520, 495, ls._CHangeRace_Randome, true, 110);
    }

    static void ListUI(Transform c)
    {
        var go = Tagged(Ui("ListUI", c, 400, 50), "ListUI");
        var ui = go.AddComponent<UI_selection>();
        var t = go.transform;
        ui.eroRespawnTime = 5; ui.UpgBaseTime = 3; ui.smoothTime = .1f; ui.Delay = .5f;
        ui.fullColor = Color.green; ui.midColor = Color.yellow; ui.lowColor = Color.red;

        var hp = Ui("FullHeroUI", t, 100, 50);
        ui.FullHeroUI = hp;
        var h = hp.transform;
        ui.UiHero_DamageB = Img("DamageBar", h, 100, 92, 180, 10, Color.white);
        ui.UiHero_HealthB = Img("HealthBar", h, 100, 92, 180, 10, Color.green);
        ui.UiHero_MB = Img("ManaBar", h, 100, 80, 180, 8, Color.blue);
        ui.UiHero_XPBAR = Img("XPBar", h, 100, 70, 180, 6, Color.yellow);
        ui.UiHero_txt = Txt("HealthText", h, 55, 56); ui.UiHero_Mtxt = Txt("ManaText", h, 145, 56);
        ui.UiHero_XPTEXT = Txt("XPText", h, 55, 42); ui.UiHero_LVL = Txt("Level", h, 145, 42);
        ui.StrengthT = Txt("Strength", h, 55, 28); ui.AgilityT = Txt("Agility", h, 145, 28);
        ui.ArmorT = Txt("Armor", h, 55, 14); ui.RangeT = Txt("Range", h, 145, 14);

        ui.UiGo = new GameObject[24];
        ui.UiUnite_HB = new Image[24];
        for (int i = 0; i < 24; i++)
        {
            ui.UiGo[i] = Ui("UiGo" + i, t, 215 + i * 19, 12, 18, 18);
            ui.UiUnite_HB[i] = Img("Health_Bar", ui.UiGo[i].transform, 215 + i * 19, 12, 18, 18, Color.green);
            ui.UiGo[i].SetActive(false);
        }

        Btn("BaseUiOnOff", t, 245, 80, ui.BaseUiOnOff, true, 60);
        var bu = Ui("BaseUI_canvas", t, 450, 80);
        ui.BaseUI_canvas = bu;
        Btn("NewUnit_UIsel", bu.transform, 320, 80, ui.NewUnit_UIsel, true, 70);
        Btn("UpgArm_UIsel", bu.transform, 395, 80, ui.UpgArm_UIsel, true, 70);
        Btn("UpgDmg_UIsel", bu.transform, 470, 80, ui.UpgDmg_UIsel, true, 70);
        ui.Upg_UnitLvl = Txt("UnitLvl", bu.transform, 320, 100, "", 70);
        ui.Upg_ArmLvl = Txt("ArmLvl", bu.transform, 395, 100, "", 70);
        ui.Upg_DmgLvl = Txt("DmgLvl", bu.transform, 470, 100, "", 70);
        ui.UpgBase_GO = Ui("UpgBase", bu.transform, 580, 80);
        ui.UogBar_Base = Img("UpgBar", ui.UpgBase_GO.transform, 580, 80, 100, 10, Color.cyan);
        ui.UpgBase_GO.SetActive(false);
        bu.SetActive(false);

        var end = Ui("EndGame_canvas", t, 400, 300, 300, 200);
        var ss = end.AddComponent<StartScene>();
        ss.infoTxt = Txt("Info", end.transform, 400, 350, "", 200, 30);
        Btn("MainMenu", end.transform, 400, 290, ss.MainMenu, true, 120, 30);
        Btn("ExitGame", end.transform, 400, 250, ss.ExitGame, true, 120, 30);
        ui.EndGame_canvas = end;
        end.SetActive(false);
    }

    static void Abilities(Transform c)
    {
        var go = Tagged(Ui("AUC", c, 275, 45), "AUC");
        var auc = go.AddComponent<AbilityUiController>();
        var opts = Ui("AbilityOptions", go.transform, 230, 200, 44, 211);
        auc.AbilityOptions = opts;
        auc.rec = (RectTransform)opts.transform;
        auc.OptionsBtn = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            int n = i;
            var b = Btn("BuyAbility" + i, opts.transform, 230, 110 + i * 35, () => auc.BuyAbility(n), true, 40, 30);
            Txt("Cost", b.transform, 245, 100 + i * 35, "", 12, 12);
            auc.OptionsBtn[i] = b.gameObject;
            b.gameObject.SetActive(false);
        }
        opts.SetActive(false);

        var locks = new[] { BlankSprite("Locked"), BlankSprite("Open"), BlankSprite("Choosing") };
        var slots = new Ability_BtnScript[3];
        for (int k = 0; k < 3; k++)
        {
            var b = Btn("Ability_" + (k + 1), go.transform, 230 + k * 45, 45, null, k == 0, 40, 30);
            Tagged(b.gameObject, "Ability_" + (k + 1));
            b.GetComponent<Image>().sprite = locks[k == 0 ? 1 : 0];
            var s = slots[k] = b.gameObject.AddComponent<Ability_BtnScript>();
            s.ButtonInt = k + 1; s.Btn = b; s.auc = auc; s.LockAbleSprites = locks;
            s.DarkMask = Img("DarkMask", b.transform, 230 + k * 45, 45, 40, 30, new Color(0, 0, 0, .6f));
            b.onClick.AddListener(s.ButtonTriggerd);
        }
        auc.Btn_1 = slots[0]; auc.Btn_2 = slots[1]; auc.Btn_3 = slots[2];
    }
}
