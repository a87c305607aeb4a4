using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AbilityTests : GameTest
{
    Hero MyHero => One<Hero>(h => h.hasAuthority);
    Unit MyHeroUnit => MyHero.GetComponent<Unit>();
    AbilityUiController Auc => One<AbilityUiController>(_ => true);
    T HeroAbility<T>() where T : Ability => (T)MyHero.HeroAbilityList.First(a => a is T);
    static Health Foe() => All<Health>().First(h => h.TeamH == 2 && h.HealthClass == Health.UnitType.Unit);
    static Health Friend() => All<Health>().First(h => h.TeamH == 1 && h.HealthClass == Health.UnitType.Unit);
    static Health Base1() => All<Health>().First(h => h.TeamH == 1 && h.isBuilding);
    static int Count(string n) => All<Transform>().Count(t => t.name == n + "(Clone)");
    void StartTwoBases(string race = null) { StartGame(0, race); Do("remote 2 CmdSpawnMyBase", "wait 5"); }
    void Buy(int slot, int i) => Do("press Ability_" + slot, "press BuyAbility" + i);
    void Put(Health u, float ang, float d) { var t = MyHero.transform; u.transform.position = t.position + Quaternion.Euler(0, ang, 0) * t.forward * d; }
    void Hurt(Health h, int n) => h.RpcTakeDamage(n, MyHero.gameObject);

    [Fact] // options open with icons and costs, buying fills and unlocks, pressing again closes
    public void AbilityBuyOpensFillsAndUnlocks()
    {
        StartGame(5);
        var a = Auc; var p = Player(1);
        Do("press Ability_1");
        Assert.True(a.AbilityOptions.activeSelf);
        Assert.Equal("Rage", a.OptionsBtn[5].GetComponent<Image>().sprite.name);
        Assert.Equal("2", a.OptionsBtn[5].GetComponentInChildren<Text>().text);
        Do("press Ability_1");
        Assert.False(a.AbilityOptions.activeSelf);
        Buy(1, 0);
        Assert.False(a.AbilityOptions.activeSelf);
        Assert.Equal(0, p.Books);
        Assert.IsType<Ability_Target>(MyHero.SpellOne);
        Assert.Equal("Target", a.Btn_1.thisImage.sprite.name);
        Assert.True(a.Btn_2.Btn.interactable);
        Assert.Equal("Open", a.Btn_2.thisImage.sprite.name);
        p.Books = 2;
        Buy(2, 0); Buy(3, 0);
        Assert.IsType<Ability_Rain>(MyHero.SpellTwo);
        Assert.IsType<Ability_Summon>(MyHero.SpellThree);
        Assert.Equal(0, p.Books);
    }

    [Fact] // firing covers the slot with the mask, which empties over the cooldown
    public void AbilityCastStartsCooldownMask()
    {
        StartGame(5);
        Buy(1, 4);
        Do("press Ability_1");
        Assert.Equal(80, MyHero.Cur_Mana);
        Do("wait 1");
        var m = Auc.Btn_1.DarkMask;
        Assert.True(m.enabled);
        Assert.InRange(m.fillAmount, .6f, .7f);
        int mana = MyHero.Cur_Mana;
        Do("press Ability_1");
        Assert.Equal(mana, MyHero.Cur_Mana);
        Do("wait 2.1");
        Assert.False(m.enabled);
    }

    [Fact] // a friend clicked logs and casts nothing; a projectile flies to the clicked enemy and damages it
    public void AbilityTargetProjectileDamagesEnemy()
    {
        StartTwoBases();
        Buy(1, 0);
        Do("press Ability_1", "mouse 435 335", "click 1");
        Assert.Contains("Can't do spell on FriendlyUnit", Out.ToString());
        Assert.Empty(All<Projectile>());
        Do("mouse 735 535", "click 1");
        Assert.Single(All<Projectile>());
        Assert.Equal(85, MyHero.Cur_Mana);
        Do("wait 3");
        var hit = Assert.Single(All<Health>(), h => h.cur_health < h.max_health);
        Assert.Equal(2, hit.TeamH);
        Assert.Equal(15, hit.cur_health);
    }

    [Fact] // AoeLight follows the pointer; the rain damages the enemies there
    public void AbilityRainFollowsPointerAndDamages()
    {
        StartTwoBases();
        Buy(1, 1);
        var l = Player(1).GetComponent<Click>().AoeLight;
        Do("press Ability_1", "mouse 600 400", "wait 0.1");
        Assert.True(l.activeSelf);
        Assert.Equal(5, l.transform.position.x, .1f);
        Do("mouse 742 543", "wait 0.1");
        Assert.Equal(19.2f, l.transform.position.x, .1f);
        Assert.Equal(14.3f, l.transform.position.z, .1f);
        Do("click 1", "wait 1.1");
        Assert.False(l.activeSelf);
        Assert.Contains(All<Health>(), h => h.TeamH == 2 && h.cur_health == h.max_health - 10);
        Assert.DoesNotContain(All<Health>(), h => h.TeamH == 1 && h.cur_health < h.max_health);
    }

    [Fact] // the summoned unit joins the hero's team, drains its life, and infects a foe that rises as a zombie
    public void AbilitySummonDrainsAndRaisesZombie()
    {
        StartTwoBases();
        Buy(1, 2);
        Do("press Ability_1", "wait 1.1");
        var s = One<Health>(h => h.name == "Summoned(Clone)");
        Assert.Equal(1, s.TeamH);
        var e = Foe();
        e.transform.position = s.transform.position + s.transform.forward * 1.5f;
        Do("wait 1");
        Hurt(e, 100);
        Do("wait 0.1");
        Assert.Equal(1, One<Health>(h => h.name == "Zombie(Clone)").TeamH);
        Do("wait 4.3");
        int hp = s.cur_health;
        Do("wait 1");
        Assert.Equal(hp - 2, s.cur_health);
    }

    [Fact] // the swipe damages an enemy it sweeps over and spares a friend
    public void AbilitySwipeDamagesEnemy()
    {
        StartTwoBases();
        var e = Foe(); var o = Friend();
        Put(e, 30, 3.5f); Put(o, -30, 3.5f);
        Hurt(o, 20);
        Buy(1, 3);
        Do("press Ability_1", "wait 0.6");
        Assert.Equal(15, e.cur_health);
        Assert.InRange(o.cur_health, 10, 11);
        Assert.Equal(85, MyHero.Cur_Mana);
    }

    [Fact] // an Offence buff gives friends in range damage and speed modifiers for its Duration, and a second cast takes back only its own
    public void AbilityBuffOffenceForDuration()
    {
        StartGame(5);
        Do("mouse 400 260", "click 0", "mouse 440 310", "click 1", "wait 2.5");
        var us = All<Unit>().Where(u => u.TeamU == 1).ToArray();
        var d = us.Select(u => u.attackDamage.GetValue()).ToArray();
        Buy(1, 4);
        Do("press Ability_1");
        Assert.Equal(7, us.Length);
        Assert.Equal(d.Select(x => x + 3), us.Select(u => u.attackDamage.GetValue()));
        Assert.Equal(130, MyHeroUnit.attackSpeed.GetValue());
        Do("wait 2.4");
        Assert.Equal(130, MyHeroUnit.attackSpeed.GetValue());
        Do("wait 0.2");
        Assert.Equal(d, us.Select(u => u.attackDamage.GetValue()));
        Assert.Equal(110, MyHeroUnit.attackSpeed.GetValue());
        HeroAbility<Ability_Buff>().AttackSpeed_Modifier = 10; // the sword gives as much: the second buff takes back its own modifier, not the sword's
        Do("wait 0.5", "press Ability_1", "wait 2.6");
        Assert.Equal(d, us.Select(u => u.attackDamage.GetValue()));
        Assert.Equal(110, MyHeroUnit.attackSpeed.GetValue());
    }

    [Fact] // rage raises the hero's damage, speed and animation speed for its Duration
    public void AbilityRageForDuration()
    {
        StartGame(5);
        Player(1).Books = 2;
        Buy(1, 5);
        Do("press Ability_1");
        var an = MyHero.GetComponent<Animator>();
        Assert.Equal(15, MyHeroUnit.attackDamage.GetValue());
        Assert.Equal(160, MyHeroUnit.attackSpeed.GetValue());
        Assert.Equal(2, an.speed);
        Assert.All(MyHero.Casting_Hands, h => Assert.Equal(1, h.childCount));
        Do("wait 2.4");
        Assert.Equal(2, an.speed);
        Do("wait 0.2");
        Assert.Equal(10, MyHeroUnit.attackDamage.GetValue());
        Assert.Equal(110, MyHeroUnit.attackSpeed.GetValue());
        Assert.Equal(1, an.speed);
    }

    [Fact] // rage cast while a casting-time spell is under way throws nothing; the spell fires and the rage falls after its Duration
    public void AbilityRageDuringCastingTime()
    {
        StartGame(5);
        Player(1).Books = 3;
        Buy(1, 2); Buy(2, 4);
        Do("press Ability_1", "wait 0.5", "press Ability_2");
        Assert.Equal(4, MyHero.Casting_Hands.Sum(h => h.childCount));
        Assert.Equal(15, MyHeroUnit.attackDamage.GetValue());
        Do("wait 0.6");
        Assert.Equal(1, Count("Summoned"));
        Do("wait 2");
        Assert.Equal(10, MyHeroUnit.attackDamage.GetValue());
        Assert.Equal(1, MyHero.GetComponent<Animator>().speed);
        Assert.DoesNotContain("Exception", Out.ToString());
    }

    [Fact] // an ability with a casting time in slot 2 shows the hands effect and fires after CastTime
    public void AbilityCastingTimeInSlotTwo()
    {
        StartGame(5);
        Player(1).Books = 2;
        var w = HeroAbility<Ability_Swipe>();
        w.hasCastingTime = true; w.CastingTime = 1;
        Buy(1, 0); Buy(2, 2);
        Assert.Same(w, MyHero.SpellTwo);
        Do("press Ability_2", "wait 0.5");
        Assert.All(MyHero.Casting_Hands, h => Assert.Equal(1, h.childCount));
        Assert.Equal(0, Count("Swipe"));
        Do("wait 0.6");
        Assert.Equal(1, Count("Swipe"));
        Do("wait 1");
        Assert.All(MyHero.Casting_Hands, h => Assert.Equal(0, h.childCount));
    }

    [Fact] // too few books buys nothing, keeps the options open and the next slot locked
    public void AbilityBuyWithTooFewBooksBuysNothing()
    {
        StartGame(5);
        var a = Auc;
        Buy(1, 5);
        Assert.Null(MyHero.SpellOne);
        Assert.Null(a.Btn_1.ability);
        Assert.Equal(1, Player(1).Books);
        Assert.True(a.AbilityOptions.activeSelf);
        Assert.False(a.Btn_2.Btn.interactable);
        Do("press BuyAbility0");
        Buy(2, 0);
        Assert.Null(MyHero.SpellTwo);
        Assert.Null(a.Btn_2.ability);
        Assert.False(a.Btn_3.Btn.interactable);
    }

    [Fact] // RainSys strikes Amount times over its duration then is gone; damage hits only others, heal only its team
    public void AbilityRainStrikesAndTeamChecks()
    {
        StartTwoBases();
        var r = HeroAbility<Ability_Rain>();
        r.Damage = 5;
        var b = Base1(); var e = Foe();
        var c = b.transform.position + Vector3.left * 2.5f;
        e.transform.position = b.transform.position + Vector3.left * 5;
        Buy(1, 1);
        Do("press Ability_1");
        PointAt(c);
        Do("click 1", "wait 1.1");
        Assert.InRange(e.cur_health, 25, 26);
        Assert.Equal(150, b.cur_health);
        Do("wait 2");
        Assert.Empty(All<RainSys>());
        Assert.InRange(e.cur_health, 15, 16);
    }

    [Fact] // the Undead hero's target, rain and swipe heal friends only; an enemy target logs and casts nothing
    public void AbilityUndeadSpellsHealOnlyFriends()
    {
        StartTwoBases("Undead");
        Player(1).Books = 3;
        Buy(1, 0); Buy(2, 0); Buy(3, 1);
        var b = Base1(); var e = Foe(); var o = Friend();
        Hurt(b, 100); Hurt(e, 20);
        Do("press Ability_1", "mouse 735 535", "click 1");
        Assert.Same(Player(1).GetComponent<Click>().cursorAimGreen, Cursor.current);
        Assert.Contains("Can't do spell on EnemyUnit", Out.ToString());
        Assert.Empty(All<Projectile>());
        Assert.Equal(100, MyHero.Cur_Mana);
        PointAt(b.transform.position);
        Do("click 1", "wait 3.5");
        Assert.InRange(b.cur_health, 95, 96);
        e.transform.position = b.transform.position + Vector3.left * 5;
        int eh = e.cur_health;
        Do("press Ability_2");
        PointAt(b.transform.position + Vector3.left * 2.5f);
        Do("click 1", "wait 3.1");
        Assert.InRange(b.cur_health, 125, 127);
        Assert.InRange(e.cur_health, eh, eh + 1);
        Hurt(o, 20);
        Put(e, -30, 3.5f); Put(o, 30, 3.5f);
        eh = e.cur_health;
        Do("press Ability_3", "wait 0.6");
        Assert.Equal(25, o.cur_health);
        Assert.InRange(e.cur_health, eh, eh + 1);
    }

    [Fact] // the Undead hero's Healing buff raises its team's regen for Duration, never a building's or an enemy's
    public void AbilityBuffHealingOnlyOwnTeamNotBuildings()
    {
        StartTwoBases("Undead");
        var e = Foe(); var b = Base1(); var hh = MyHero.GetComponent<Health>();
        Put(e, -90, 5);
        Buy(1, 4);
        Do("press Ability_1");
        Assert.Equal(4, hh.healthRegenAmount.GetValue());
        Assert.True(hh.GroundBuffHealth.activeSelf);
        Assert.False(b.GroundBuffHealth.activeSelf);
        Assert.Equal(1, b.healthRegenAmount.GetValue());
        Assert.False(e.GroundBuffHealth.activeSelf);
        Assert.Equal(1, e.healthRegenAmount.GetValue());
        Do("wait 2.4");
        Assert.Equal(4, hh.healthRegenAmount.GetValue());
        Do("wait 0.2");
        Assert.Equal(2, hh.healthRegenAmount.GetValue());
    }

    [Fact] // without enough mana nothing fires and no mana is spent
    public void AbilityNotEnoughManaFiresNothing()
    {
        StartGame(5);
        Player(1).Books = 4;
        Buy(1, 0); Buy(2, 1); Buy(3, 3);
        MyHero.UseMana(MyHero.Cur_Mana - 10);
        Do("press Ability_1", "press Ability_2", "press Ability_3");
        Assert.Equal(10, MyHero.Cur_Mana);
        Do("wait 1.2");
        Assert.Equal(Click.CursorState.Normal, Player(1).GetComponent<Click>().currentstate);
        Assert.Equal(0, Count("Summoned"));
        Assert.All(MyHero.Casting_Hands, h => Assert.Equal(0, h.childCount));
        Assert.Equal(10, MyHeroUnit.attackDamage.GetValue());
        Assert.DoesNotContain(new[] { Auc.Btn_1, Auc.Btn_2, Auc.Btn_3 }, s => s.DarkMask.enabled);
    }

    [Fact] // a move order or CmdStopCasting during the cast stops the spell
    public void AbilityCastStoppedByMoveOrStop()
    {
        StartGame(5);
        Buy(1, 2);
        Do("mouse 400 260", "click 0", "press Ability_1", "wait 0.5", "mouse 300 200", "click 1", "wait 1");
        Assert.Equal(0, Count("Summoned"));
        Assert.All(MyHero.Casting_Hands, h => Assert.Equal(0, h.childCount));
        Assert.Equal(100, MyHero.Cur_Mana);
        Do("wait 2", "press Ability_1", "wait 0.5");
        MyHeroUnit.CmdStopCasting(false);
        Do("wait 1");
        Assert.Equal(0, Count("Summoned"));
        Assert.Equal(100, MyHero.Cur_Mana);
    }
}
