using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CombatTests : GameTest
{
    void StartTwoBases() { StartGame(0); Do("remote 2 CmdSpawnMyBase", "wait 6"); }
    static Click ClickOf(int t) => Player(t).GetComponent<Click>();
    static GameObject[] UnitsOf(int t) => ClickOf(t).selectableObjects.ToArray();
    static Health HealthOf(GameObject g) => g.GetComponent<Health>();
    static Unit UnitOf(GameObject g) => g.GetComponent<Unit>();
    static Hero HeroOf(int t) => Player(t).HeroRef;
    static GameObject Base(int t) => One<BaseSpawner>(b => b.Team == t).gameObject;
    static UI_selection Ui => One<UI_selection>(_ => true);
    static bool Dead(GameObject g) => !g || HealthOf(g).isDead;
    static void Until(Func<bool> f, float s = 10) { for (int i = 0; i < s / EngineLoop.DeltaTime && !f(); i++) EngineLoop.Step(); }
    static Vector3 Mid(GameObject[] a) => a.Aggregate(Vector3.zero, (v, g) => v + g.transform.position) / a.Length;
    static void Near(Vector3 a, Vector3 b, float d = .3f) => Assert.True(Vector3.Distance(a, b) < d, a + " vs " + b);
    static float Dist(GameObject a, GameObject b) => Vector3.Distance(a.transform.position, b.transform.position);
    static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;

    [Fact] // move keeps the offsets; attack hits the enemy until it dies; attack-move fights on the way, then goes on
    public void Combat_Orders()
    {
        StartTwoBases();
        var e = UnitsOf(2);
        UnitOf(e[0]).CmdMoveOrder(new Vector3(-3, 0, 0));
        UnitOf(e[1]).CmdMoveOrder(new Vector3(6, 0, -3));
        Do("mouse 435 335", "click 0", "click 0", "mouse 500 300", "click 1");
        var u = UnitsOf(1);
        var off = u.Select(g => g.transform.position - Mid(u)).ToArray();
        Do("wait 3");
        Near(Mid(u), new Vector3(-5, 0, -10));
        for (int i = 0; i < 6; i++) Near(u[i].transform.position - Mid(u), off[i]);
        PointAt(e[0].transform.position);
        Do("click 1");
        Until(() => Dead(e[0]));
        Assert.True(Dead(e[0]));
        var to = e[1].transform.position + (e[1].transform.position - Mid(u.Where(g => g).ToArray())).normalized * 6;
        Do("hold LeftAlt");
        PointAt(to);
        Do("click 1", "release LeftAlt", "wait 8");
        Assert.True(Dead(e[1]));
        var a = u.Where(g => !Dead(g)).ToArray();
        Assert.NotEmpty(a);
        foreach (var g in a) Near(g.transform.position, UnitOf(g).atkOrdPos, .5f);
    }

    [Fact] // a kill pays the killer's player gold (popup "+5") and its hero XP; the dead unit leaves the lists
    public void Combat_DeathReward()
    {
        StartTwoBases();
        var e = UnitsOf(2)[0];
        UnitOf(e).CmdMoveOrder(new Vector3(-5, 0, -2));
        Do("wait 3", "mouse 435 335", "click 0", "click 0");
        PointAt(e.transform.position);
        Do("click 1");
        Until(() => Dead(e));
        Assert.Equal(55, Player(1).goldInBank);
        Assert.True(HealthOf(e).PopupText.activeSelf);
        Assert.Equal("+5", HealthOf(e).PopupText.GetComponent<Text>().text);
        Assert.Equal(10, HeroOf(1).CurrentXP);
        Assert.DoesNotContain(e, CombatSystem.AllUnitsList);
        Assert.DoesNotContain(e, ClickOf(1).EnemyObjects);
        Assert.DoesNotContain(e, ClickOf(2).selectableObjects);
        Do("wait 0.1");
        Assert.Equal("Bank: 55 Gold.", TextOf("BankTxt"));
        Do("wait 2");
        Assert.True(!e);
    }

    [Fact] // the hero regains 2 health every 100/25 = 4 s, never past max; a heal stops at max
    public void Combat_Regen()
    {
        StartGame(5);
        var g = HeroOf(1).gameObject;
        var h = HealthOf(g);
        h.RpcTakeDamage(13, g);
        Assert.Equal(190, h.cur_health);
        Until(() => h.cur_health != 190, 4.1f);
        Assert.Equal(192, h.cur_health);
        Do("wait 3.9");
        Assert.Equal(192, h.cur_health);
        Do("wait 0.2");
        Assert.Equal(194, h.cur_health);
        h.CmdTakeHeal(100);
        Assert.Equal(200, h.cur_health);
        h.RpcTakeDamage(4, g);
        Do("wait 4.1");
        Assert.Equal(200, h.cur_health);
        Assert.Equal("200 / 200", Ui.UiHero_txt.text);
    }

    [Fact] // the hero panel shows health, mana, XP, level and stats; the damage bar trails the health bar
    public void Combat_HeroPanel()
    {
        StartGame(4.6f);
        var ui = Ui;
        var g = HeroOf(1).gameObject;
        Assert.Equal(new[] { "200 / 200", "100 / 100", "Exp: 0 / 30", "1", "Strg: 8 (+2)", "Agi: 100 (+10)", "Armor: 1 (+2)", "Range: 2.5" },
            new[] { ui.UiHero_txt, ui.UiHero_Mtxt, ui.UiHero_XPTEXT, ui.UiHero_LVL, ui.StrengthT, ui.AgilityT, ui.ArmorT, ui.RangeT }.Select(t => t.text));
        HealthOf(g).RpcTakeDamage(103, g);
        Do("wait 0.1");
        Assert.Equal("100 / 200", ui.UiHero_txt.text);
        Assert.Equal(.5f, ui.UiHero_HealthB.fillAmount, 3);
        Assert.Equal(1f, ui.UiHero_DamageB.fillAmount);
        Do("wait 0.6");
        Assert.InRange(ui.UiHero_DamageB.fillAmount, .51f, .99f);
        Do("wait 2");
        Assert.Equal(.5f, ui.UiHero_DamageB.fillAmount, 3);
    }

    [Fact] // on each death the buttons go off and the panel counts down; the hero comes back at its base, full, its mana regenerating
    public void Combat_HeroRespawn()
    {
        StartTwoBases();
        var g = HeroOf(1).gameObject;
        var h = HealthOf(g);
        var ui = Ui;
        var b = GameObject.Find("Ability_1").GetComponent<Button>();
        for (int k = 0; k < 2; k++)
        {
            Do("mouse 400 260", "click 0", "mouse 500 200", "click 1", "wait 1");
            Assert.True(Dist(g, Player(1).HeroSpawnP.gameObject) > 3);
            h.RpcTakeDamage(999, UnitsOf(2)[0]);
            Do("wait 1");
            Assert.False(b.interactable);
            Assert.Equal("4.0", ui.UiHero_txt.text);
            Do("wait 2.5");
            Assert.False(g.activeSelf);
            Until(() => ui.UiHero_txt.text == "Respawning...", 1.6f);
            Assert.Equal("Respawning...", ui.UiHero_txt.text);
            Assert.True(g.activeSelf);
            Assert.True(b.interactable);
            Assert.Equal(200, h.cur_health);
            Near(g.transform.position, Player(1).HeroSpawnP.position);
            Assert.Contains(g, CombatSystem.AllUnitsList);
            Assert.Contains(g, ClickOf(2).EnemyObjects);
            Do("wait 0.1");
            Assert.Equal("200 / 200", ui.UiHero_txt.text);
        }
        HeroOf(1).UseMana(10);
        Do("wait 2.1");
        Assert.Equal(95, HeroOf(1).Cur_Mana);
    }

    [Fact] // a spell costs mana and mana regenerates; three kills level the hero: health, mana, stats, a book, a ding
    public void Combat_ManaLevelUp()
    {
        StartTwoBases();
        var hr = HeroOf(1);
        Do("press Ability_1", "press BuyAbility4", "press Ability_1");
        Assert.Equal(80, hr.Cur_Mana);
        Until(() => hr.Cur_Mana != 80, 2.1f);
        Assert.Equal(85, hr.Cur_Mana);
        foreach (var e in UnitsOf(2).Take(3)) HealthOf(e).RpcTakeDamage(99, hr.gameObject);
        Do("wait 0.1");
        var ui = Ui;
        Assert.Equal(new[] { "2", "250 / 250", "95 / 110", "Exp: 0 / 50", "Books: 1" },
            new[] { ui.UiHero_LVL.text, ui.UiHero_txt.text, ui.UiHero_Mtxt.text, ui.UiHero_XPTEXT.text, TextOf("Books") });
        Assert.StartsWith("Strg: 10 ", ui.StrengthT.text);
        Assert.Contains(All<ParticleSystem>(), p => p.name == "DingFx(Clone)");
    }

    [Fact] // the hero's weapon and off-hand add their modifiers, set the hand images and show their objects alone
    public void Combat_WeaponOffHand()
    {
        StartGame(5);
        var g = HeroOf(1).gameObject;
        Assert.Equal(new[] { 2, 10, 2 }, new[] { UnitOf(g).attackDamage.GetModifiersValue(), UnitOf(g).attackSpeed.GetModifiersValue(), HealthOf(g).armor.GetModifiersValue() });
        Assert.Equal("Sword", GameObject.Find("Main-Hand").GetComponent<Image>().sprite.name);
        Assert.Equal("Shield", GameObject.Find("Off-Hand").GetComponent<Image>().sprite.name);
        Assert.Equal(new[] { false, true, false }, g.GetComponentInChildren<Weapon_Hand>().Weapons.Select(w => w.activeSelf));
        Assert.Equal(new[] { false, false, true, false }, g.GetComponentInChildren<OffHandHolder>().OffHands.Select(w => w.activeSelf));
    }

    [Fact] // double-clicking the base toggles its menu; an upgrade costs UpgPrice at once, fills the bar, then shows its level; none while one runs
    public void Combat_BaseUpgrade()
    {
        StartGame(4);
        var ui = Ui;
        Do("mouse 400 300", "click 0", "click 0");
        Assert.True(ui.BaseUI_canvas.activeSelf);
        Do("press NewUnit_UIsel", "wait 1.5");
        Assert.Equal("Bank: 30 Gold.", TextOf("BankTxt"));
        Assert.Equal(.5f, ui.UogBar_Base.fillAmount, 1);
        Do("press UpgDmg_UIsel", "wait 1.6");
        Assert.Equal("Bank: 30 Gold.", TextOf("BankTxt"));
        Assert.Equal("1", ui.Upg_UnitLvl.text);
        Assert.Equal("", ui.Upg_DmgLvl.text);
        Assert.False(ui.UpgBase_GO.activeSelf);
        Do("wait 0.6", "click 0", "click 0");
        Assert.False(ui.BaseUI_canvas.activeSelf);
    }

    [Fact] // a right click on the minimap sends the selected units to that world point; with LeftAlt as an attack-move
    public void Combat_MiniMap()
    {
        StartGame(6);
        Do("mouse 435 335", "click 0", "click 0", "mouse 740 60", "click 1", "wait 4");
        var u = UnitsOf(1);
        Near(Mid(u), Vector3.zero);
        Do("hold LeftAlt", "mouse 746 63", "click 1", "release LeftAlt", "wait 2.5");
        Near(Mid(u), new Vector3(5, 0, 2.5f));
        Near(u.Aggregate(Vector3.zero, (v, g) => v + UnitOf(g).atkOrdPos) / 6, new Vector3(5, 0, 2.5f));
    }

    [Fact] // destroying the last enemy base shows "You Won"; MainMenu returns to scene 0 with the lists reset
    public void Combat_WinMainMenu()
    {
        StartTwoBases();
        var ui = Ui;
        Do("mouse 435 335", "click 0", "click 0", "mouse 700 500", "click 1");
        Until(() => ui.EndGame_canvas.activeSelf, 25);
        Assert.Equal("You Won", ui.EndGame_canvas.GetComponent<StartScene>().infoTxt.text);
        Do("press MainMenu");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Empty(CombatSystem.PlayerList);
        Assert.Empty(CombatSystem.BasesList);
        Assert.Empty(CombatSystem.AllUnitsList);
        Do("press StartTheScene", "press HostGame", "wait 0.2");
        Assert.Equal(1, Assert.Single(CombatSystem.PlayerList).GetComponent<ThePlayer>().playerTeam);
    }

    [Fact] // damage is attack minus armor (modifiers and upgrades count), at least 1
    public void Combat_DamageArmor()
    {
        StartGame(6);
        var g = HeroOf(1).gameObject;
        var u = UnitsOf(1)[0];
        HealthOf(g).RpcTakeDamage(10, u);
        Assert.Equal(193, HealthOf(g).cur_health);
        HealthOf(g).RpcTakeDamage(3, u);
        Assert.Equal(192, HealthOf(g).cur_health);
        HealthOf(g).CmdTakeDmg_Spell(1, u);
        Assert.Equal(191, HealthOf(g).cur_health);
        UnitOf(u).CmdUpgraded(2, 3);
        HealthOf(u).RpcTakeDamage(5, g);
        Assert.Equal(27, HealthOf(u).cur_health);
        HealthOf(g).RpcTakeDamage(UnitOf(u).attackDamage.GetValue(), u);
        Assert.Equal(186, HealthOf(g).cur_health);
    }

    [Fact] // a dead unit leaves CombatSystem's list, the Click lists and its slot; its killer's player gets gold and its hero XP, once
    public void Combat_Death()
    {
        StartTwoBases();
        Do("mouse 435 335", "click 0", "click 0");
        var u = UnitsOf(1);
        var k = UnitsOf(2)[0];
        var ui = Ui;
        HealthOf(u[1]).RpcTakeDamage(99, k);
        HealthOf(u[1]).RpcTakeDamage(99, k);
        Assert.Equal(5, Player(2).goldInBank);
        Assert.Equal(10, HeroOf(2).CurrentXP);
        Assert.DoesNotContain(u[1], CombatSystem.AllUnitsList);
        Assert.DoesNotContain(u[1], ClickOf(1).selectableObjects);
        Assert.DoesNotContain(u[1], ClickOf(2).EnemyObjects);
        Assert.DoesNotContain(u[1], ui.selectedUnits_UI);
        Assert.DoesNotContain(u[1], ClickOf(1).selectedObject);
        Assert.Equal(new[] { true, false }, new[] { ui.UiGo[4].activeSelf, ui.UiGo[5].activeSelf });
        Do("wait 2.1", "mouse 500 300", "click 1", "wait 3");
        Near(Mid(u.Where(g => g).ToArray()), new Vector3(-5, 0, -10));
    }

    [Fact] // a unit killed before it registers stays listed once destroyed: orders (ground, minimap attack-move, minimap) centre on the live units; a double-click skips it
    public void Combat_DestroyedEntry()
    {
        StartTwoBases();
        var k = UnitsOf(2)[0];
        HealthOf(UnitsOf(1)[0]).RpcTakeDamage(99, k);
        Unit n = null;
        Until(() => (n = All<Unit>().FirstOrDefault(u => u.TeamU == 1 && !u.isHeroU && !HealthOf(u.gameObject).isDead && !UnitsOf(1).Contains(u.gameObject))) != null);
        HealthOf(n.gameObject).RpcTakeDamage(99, k);
        Do("wait 0.6");
        var u = UnitsOf(1).Where(g => g != n.gameObject).ToArray();
        PointAt(u[0].transform.position);
        Do("click 0", "click 0", "wait 2", "mouse 500 300", "click 1", "wait 4");
        Assert.Contains(ClickOf(1).selectedObject, g => !g);
        Near(Mid(u), new Vector3(-5, 0, -10));
        Do("hold LeftAlt", "mouse 746 63", "click 1", "release LeftAlt", "wait 6");
        Near(Mid(u), new Vector3(5, 0, 2.5f));
        Do("mouse 740 60", "click 1", "wait 4");
        Near(Mid(u), Vector3.zero);
        PointAt(u[0].transform.position);
        Do("wait 0.6", "click 0", "click 0");
        Assert.Equal(u, ClickOf(1).selectedObject);
    }

    [Fact] // chase out of range, hit every 100/attackSpeed s within AttackRange + sizeRange; buffs, upgrades; a move drops the target; the dead do nothing
    public void Combat_UnitAttack()
    {
        StartTwoBases();
        var a = UnitsOf(1)[0];
        var b = HealthOf(Base(2));
        var d0 = Dist(a, b.gameObject);
        UnitOf(a).CmdUpgraded(0, 2);
        UnitOf(a).RpcBuff_Unit(3, 100);
        UnitOf(a).CmdAttackOrder(b.gameObject);
        Do("wait 2");
        Assert.Equal(150, b.cur_health);
        Assert.True(Dist(a, b.gameObject) < d0 - 6);
        Until(() => b.cur_health < 150);
        Assert.Equal(141, b.cur_health);
        Assert.InRange(Dist(a, b.gameObject), 4f, 4.6f);
        Do("wait 0.45");
        Assert.Equal(141, b.cur_health);
        Do("wait 0.1");
        Assert.Equal(132, b.cur_health);
        UnitOf(a).RpcDeBuff_Unit(3, 100);
        Do("wait 0.5");
        Assert.Equal(126, b.cur_health);
        Do("wait 0.9");
        Assert.Equal(126, b.cur_health);
        Do("wait 0.2");
        Assert.Equal(120, b.cur_health);
        UnitOf(a).CmdMoveOrder(a.transform.position - new Vector3(5, 0, 5));
        Do("wait 2");
        Assert.Equal(120, b.cur_health);
        Assert.True(Dist(a, b.gameObject) > 8);
        UnitOf(a).CmdAttackOrder(b.gameObject);
        Until(() => b.cur_health < 120);
        HealthOf(a).RpcTakeDamage(99, UnitsOf(2)[0]);
        var p = a.transform.position;
        Do("wait 1.5");
        Assert.Equal(114, b.cur_health);
        Near(a.transform.position, p, .01f);
    }

    [Fact] // an idle unit attacks an enemy that comes in range; attack-move fights an enemy on the way, then goes on
    public void Combat_UnitIdleAttackMove()
    {
        StartTwoBases();
        var e = UnitsOf(2);
        var a = UnitsOf(1)[5];
        UnitOf(e[0]).CmdMoveOrder(new Vector3(-10, 0, -8.5f));
        UnitOf(e[1]).CmdMoveOrder(new Vector3(0, 0, -12));
        Until(() => Dead(e[0]), 14);
        Assert.True(Dead(e[0]));
        Assert.Equal(55, Player(1).goldInBank);
        UnitOf(a).RpcBuff_Unit(25, 0);
        var to = new Vector3(8, 0, -16);
        UnitOf(a).CmdAttackMoveOrder(to);
        Do("wait 8");
        Assert.True(Dead(e[1]));
        Near(a.transform.position, to);
    }

    [Fact] // each level adds 50 health (healed), 10 mana, 20 RequierdXP, a book and its stats; no level past 10
    public void Combat_LevelUp()
    {
        StartGame(5);
        var hr = HeroOf(1);
        var h = HealthOf(hr.gameObject);
        var u = UnitOf(hr.gameObject);
        h.RpcTakeDamage(53, hr.gameObject);
        hr.UseMana(50);
        hr.GainXp(29);
        Assert.Equal(1, hr.Level);
        hr.GainXp(1);
        Assert.Equal(new[] { 2, 0, 250, 200, 110, 60, 50, 2, 10 },
            new[] { hr.Level, hr.CurrentXP, h.max_health, h.cur_health, hr.max_Mana, hr.Cur_Mana, hr.RequierdXP, Player(1).Books, u.attackDamage.GetBaseValue() });
        for (int i = 0; i < 12; i++) hr.GainXp(1000);
        Assert.Equal(new[] { 10, 650, 190, 210, 10, 22, 130 },
            new[] { hr.Level, h.max_health, hr.max_Mana, hr.RequierdXP, Player(1).Books, u.attackDamage.GetBaseValue(), u.attackSpeed.GetBaseValue() });
    }

    [Fact] // mana regenerates up to max, no further; a spell without enough mana is not cast
    public void Combat_Mana()
    {
        StartGame(5);
        var hr = HeroOf(1);
        hr.UseMana(2);
        Until(() => hr.Cur_Mana != 98, 2.1f);
        Assert.Equal(100, hr.Cur_Mana);
        hr.UseMana(97);
        Do("press Ability_1", "press BuyAbility4", "press Ability_1");
        Assert.Equal(3, hr.Cur_Mana);
        Assert.Equal(10, UnitOf(hr.gameObject).attackSpeed.GetModifiersValue());
        Do("wait 2.1");
        Assert.Equal(8, hr.Cur_Mana);
    }

    [Fact] // upgrades cost UpgPrice at once, nothing without gold; units spawned afterwards come at the new level, armour and damage
    public void Combat_Upgrades()
    {
        StartGame(6);
        var p = Player(1);
        var ui = Ui;
        p.goldInBank = 80;
        Do("mouse 400 300", "click 0", "click 0", "press NewUnit_UIsel", "wait 3.1", "press UpgArm_UIsel", "wait 3.1", "press UpgDmg_UIsel", "wait 3.1");
        Assert.Equal(new[] { "1", "1", "1" }, new[] { ui.Upg_UnitLvl.text, ui.Upg_ArmLvl.text, ui.Upg_DmgLvl.text });
        Assert.Equal(0, p.goldInBank);
        Do("press UpgDmg_UIsel");
        Assert.False(ui.isUpgBase);
        Assert.Equal(0, p.goldInBank);
        HealthOf(UnitsOf(1)[0]).CmdDrainLife(99);
        Until(() => UnitsOf(1).Length == 6, 8);
        var n = Assert.Single(UnitsOf(1), g => g.name.StartsWith("HumanUnit1"));
        Assert.Equal(40, HealthOf(n).max_health);
        HealthOf(n).RpcTakeDamage(5, n);
        Assert.Equal(37, HealthOf(n).cur_health);
        Assert.Equal(7, UnitOf(n).attackDamage.GetValue());
    }

    [Fact] // a destroyed base defeats its owner; the local owner sees "You Lost"; "You Won" only for the last base, and the first text stays
    public void Combat_WinLose()
    {
        Do("scene 1", "press HostGame", "join", "join", "wait 0.2", "remote 2 CmdChangeBool_TWO true", "remote 3 CmdChangeBool_THREE true",
            "wait 0.1", "press ReadyOne", "remote 2 CmdSpawnMyBase", "remote 3 CmdSpawnMyBase", "wait 5.5");
        var ui = Ui;
        HealthOf(Base(2)).RpcTakeDamage(999, HeroOf(1).gameObject);
        Assert.True(Player(2).isDefeted && ClickOf(2).Defeted);
        Assert.False(Player(1).isDefeted);
        Assert.False(ui.EndGame_canvas.activeSelf);
        Assert.Equal(2, CombatSystem.BasesList.Count);
        HealthOf(Base(1)).RpcTakeDamage(999, HeroOf(3).gameObject);
        Assert.True(Player(1).isDefeted && ClickOf(1).Defeted);
        Assert.True(ui.EndGame_canvas.activeSelf);
        HealthOf(Base(3)).RpcTakeDamage(999, HeroOf(2).gameObject);
        Assert.Equal("You Lost", ui.EndGame_canvas.GetComponent<StartScene>().infoTxt.text);
    }
}
