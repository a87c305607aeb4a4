// Scene 1's prefabs and assets: the player, a base, hero and units per race, spell objects and
// effects, the six abilities (healing ones for the Undead), a weapon and an off-hand.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Networking;
using UnityEngine.UI;

public static partial class Scenes
{
    static AudioClip Clip(string n) => new AudioClip { name = n };

    static GameObject Fx(string n)
    {
        var g = EngineLoop.CreatePrefab(n);
        g.AddComponent<ParticleSystem>();
        return g;
    }

    static GameObject Prefab(string n)
    {
        var g = EngineLoop.CreatePrefab(n);
        g.AddComponent<NetworkIdentity>();
        return g;
    }

    // Returns the player prefab; everything else hangs off it.
    static GameObject Prefabs()
    {
        var cast = Fx("CastingFx");
        var proj = Prefab("Projectile");
        proj.AddComponent<AudioSource>();
        var pr = proj.AddComponent<Projectile>();
        pr.PS = new[] { proj.AddComponent<ParticleSystem>() };
        pr.multiHit = Clip("MultiHit");
        pr.hitPS = Fx("HitFx");

        var rain = Prefab("Rain");
        rain.AddComponent<RainSys>().radius = 4;

        var swipe = Prefab("Swipe");
        var cs = swipe.AddComponent<ColiderSys>();
        cs.ps = swipe.AddComponent<ParticleSystem>();
        cs.StartAngle = 60;
        var tc = Go("TheColider", swipe.transform, 0, 0, 2).AddComponent<SphereCollider>();
        tc.isTrigger = true; tc.radius = 1.5f;
        cs.theColi = tc.gameObject.AddComponent<TheColider>();

        var zombie = UnitPrefab("Zombie", Health.UnitType.Unit, 30, 0, 5, 10, 4, 100, 2, null);
        zombie.AddComponent<Summon_Unit>();
        var summoned = UnitPrefab("Summoned", Health.UnitType.Unit, 40, 0, 5, 10, 6, 100, 2, zombie);
        summoned.AddComponent<Summon_Unit>();

        // The Undead hero heals where the others harm: healing Target, Rain, Swipe and Buff.
        List<Ability> Abilities(bool heal)
        {
            var target = NewAbility<Ability_Target>("Target", 1);
            target.Amount = 15; target.ManaCost = 15; target.ProjectileSpeed = 15; target.hasHitEffect = true; target.isHealing = heal;
            target.projectile = proj; target.castingPs = cast;
            var rainA = NewAbility<Ability_Rain>("Rain", 1);
            rainA.Amount = 3; rainA.Damage = 10; rainA.Durration = 3; rainA.ManaCost = 20; rainA.Rain = rain; rainA.castingPs = cast; rainA.isHealing = heal;
            var summon = NewAbility<Ability_Summon>("Summon", 1);
            summon.ManaCost = 30; summon.hasCastingTime = true; summon.CastingTime = 1; summon.RepeatTime = 1; summon.LifeDrain = 2;
            summon.SummoneUnit = summoned; summon.SummonPs = Fx("SummonFx"); summon.castingPs = cast;
            var swipeA = NewAbility<Ability_Swipe>("Swipe", 1);
            swipeA.Amount = 15; swipeA.ManaCost = 15; swipeA.Angle = 120; swipeA.TimeToSwipe = .5f; swipeA.SwipeGo = swipe; swipeA.castingPs = cast; swipeA.isHealing = heal;
            var buff = NewAbility<Ability_Buff>("Buff", 1);
            buff.Buff = heal ? Ability_Buff.BuffType.Healing : Ability_Buff.BuffType.Offence; buff.Damage_Modifier = 3; buff.AttackSpeed_Modifier = 20;
            buff.RegenAmount_Modifier = 2; buff.RegenTime_Modifier = 20; buff.ManaCost = 20; buff.Duration = 2.5f;
            var rage = NewAbility<Ability_Rage>("Rage", 2);
            rage.DamageModifier = 5; rage.AttackSpeedModifier = 50; rage.ManaCost = 20; rage.Duration = 2.5f; rage.HandsParticleEffect = cast;
            return new List<Ability> { target, rainA, summon, swipeA, buff, rage };
        }
        var harming = Abilities(false);

        var weapon = ScriptableObject.CreateInstance<Weapon>();
        weapon.name = "Sword"; weapon.icon = BlankSprite("Sword"); weapon.WeaponDamage = 2; weapon.WeaponSpeed = 10;
        weapon.TheWeapon = Weapon.WeaponType.Standard;
        var offHand = ScriptableObject.CreateInstance<OffHand>();
        offHand.name = "Shield"; offHand.icon = BlankSprite("Shield"); offHand.Armor = 2; offHand.TheOffHand = OffHand.OffHandType.Standard;
        var ding = Fx("DingFx");

        string[] races = { "Human", "Orc", "Undead" }, heroes = { "Knight", "Warlord", "Lich" };
        var bases = new GameObject[3];
        for (int r = 0; r < 3; r++)
        {
            var units = new GameObject[3];
            for (int l = 0; l < 3; l++)
                units[l] = UnitPrefab(races[r] + "Unit" + l, Health.UnitType.Unit, 30 + 10 * l, l, 5, 10, 5 + l, 100, l == 1 ? 6 : 2, zombie);
            bases[r] = Base(races[r] + "Base", heroes[r], HeroPrefab(races[r] + "Hero", r == 2 ? Abilities(true) : harming, weapon, offHand, ding), units);
        }

        var player = Prefab("Player");
        var tp = player.AddComponent<ThePlayer>();
        tp.RandColor = new[] { Color.red, Color.blue, Color.green, Color.yellow };
        tp.RaceBases = bases;
        tp.SpawnBase = bases[0];
        var click = player.AddComponent<Click>();
        Set(click, "clickAbleLayer", Layer8);
        click.delay = .5f;
        click.cursorWhite = BlankTexture("cursorWhite"); click.cursorGreen = BlankTexture("cursorGreen"); click.cursorRed = BlankTexture("cursorRed");
        click.cursorAimRed = BlankTexture("cursorAimRed"); click.cursorAimGreen = BlankTexture("cursorAimGreen");
        return player;
    }

    static T NewAbility<T>(string n, int books) where T : Ability
    {
        var a = ScriptableObject.CreateInstance<T>();
        a.name = n; a.BookCost = books; a.AbilitySprite = BlankSprite(n); a.AbilityCooldown = 3;
        return a;
    }

    // Health with its bars, sounds, light, popup text and buff mark.
    static Health AddHealth(GameObject g, Health.UnitType cls, int hp, int armor, int regenTime, int gold, int exp, float size)
    {
        g.AddComponent<AudioSource>();
        var h = g.AddComponent<Health>();
        h.HealthClass = cls; h.max_health = hp; h.gold = gold; h.exp = exp; h.sizeRange = size;
        h.armor = NewStat(armor); h.healthRegenTime = NewStat(regenTime); h.healthRegenAmount = NewStat(1);
        h.smoothTime = .1f; h.Delay = .5f;
        h.UnitLight = g.AddComponent<Light>();
        h.hitSound = new[] { Clip("Hit1"), Clip("Hit2") }; h.ArrowHit = Clip("ArrowHit"); h.deathSound = Clip("Death");
        h.fullColor = Color.green; h.midColor = Color.yellow; h.lowColor = Color.red;
        var bar = Go("HealthBarGO", g.transform, 0, 2, 0);
        h.damage_bar = Go("DamageBar", bar.transform).AddComponent<Image>();
        h.health_bar = Go("HealthBar", bar.transform).AddComponent<Image>();
        h.health_bar.color = Color.green;
        if (cls != Health.UnitType.Building) h.healthBarGO = bar;
        h.PopupText = Go("PopupText", g.transform, 0, 3, 0);
        h.PopupText.AddComponent<Text>();
        h.PopupText.AddComponent<Animator>();
        h.PopupText.AddComponent<TextFloat>();
        h.PopupText.SetActive(false);
        h.GroundBuffHealth = Go("GroundBuffHealth", g.transform);
        h.GroundBuffHealth.SetActive(false);
        return h;
    }

    static GameObject UnitPrefab(string n, Health.UnitType cls, int hp, int armor, int gold, int exp, int dmg, int speed, float range, GameObject zombie)
    {
        var g = Prefab(n);
        g.layer = 8;
        var col = g.AddComponent<SphereCollider>();
        col.radius = .5f; col.center = new Vector3(0, .5f, 0);
        g.AddComponent<Rigidbody>().isKinematic = true;
        var agent = g.AddComponent<NavMeshAgent>();
        g.AddComponent<Animator>();
        AddHealth(g, cls, hp, armor, 20, gold, exp, .5f).ZombieGO = zombie;
        var u = g.AddComponent<Unit>();
        u.isHeroU = cls == Health.UnitType.Hero; u.isRangeUnit = range > 3; u.AttackRange = range;
        u.attackDamage = NewStat(dmg); u.attackSpeed = NewStat(speed); u.navMeshAgent = agent;
        u.selectedMarker = Go("Selected", g.transform);
        u.selectedMarker.AddComponent<Image>();
        u.selectedMarker.SetActive(false);
        return g;
    }

    static GameObject HeroPrefab(string n, List<Ability> abilities, Weapon weapon, OffHand offHand, GameObject ding)
    {
        var g = UnitPrefab(n, Health.UnitType.Hero, 200, 1, 30, 20, 8, 100, 2.5f, null);
        var h = g.GetComponent<Health>();
        h.healthRegenTime = NewStat(25); h.healthRegenAmount = NewStat(2);
        var hero = g.AddComponent<Hero>();
        hero.max_Mana = 100; hero.RequierdXP = 30; hero.DingEffect = ding;
        hero.HeroAbilityList = new List<Ability>(abilities);
        hero.manaRegenTime = NewStat(50); hero.manaRegenAmount = NewStat(5);
        hero.Casting_Hands = new[] { Go("HandL", g.transform, -.5f, 1, 0).transform, Go("HandR", g.transform, .5f, 1, 0).transform };
        var sp = Go("SpawnPoint", g.transform, 0, 1, 1).transform;
        g.AddComponent<Target_Ability>().SpawnPoint = sp;
        g.AddComponent<Rain_Ability>().SpawnPoint = sp;
        g.AddComponent<Summon_Ability>().SpawnPoint = sp;
        g.AddComponent<Swipe_Ability>().SpawnPoint = sp;
        g.AddComponent<Buff_Ability>().range = 8;
        g.AddComponent<Rage_Ability>();

        var wh = Go("Weapon_Hand", g.transform).AddComponent<Weapon_Hand>();
        wh.EquiptedWeapon = weapon;
        Set(wh, "UnitRef", g.GetComponent<Unit>());
        var t = wh.transform;
        wh.Weapons = new List<GameObject> { (wh.Skarpsno = Go("Skarpsno", t)), (wh.StandardWeapon = Go("StandardWeapon", t)), (wh.SpesificWeapon = Go("SpesificWeapon", t)) };
        var oh = Go("OffHandHolder", g.transform).AddComponent<OffHandHolder>();
        oh.EquiptedOffHand = offHand;
        Set(oh, "HealthRef", h);
        Set(oh, "HeroRef", hero);
        t = oh.transform;
        oh.OffHands = new List<GameObject> { (oh.SkullStaff = Go("SkullStaff", t)), (oh.Franco = Go("Franco", t)), (oh.StandardOffHand = Go("StandardOffHand", t)), (oh.SpesificOffHand = Go("SpesificOffHand", t)) };
        return g;
    }

    static GameObject Base(string n, string heroName, GameObject hero, GameObject[] units)
    {
        var g = Prefab(n);
        g.layer = 8;
        var box = g.AddComponent<BoxCollider>();
        box.size = new Vector3(4, 3, 4); box.center = new Vector3(0, 1.5f, 0);
        var b = g.AddComponent<BaseSpawner>();
        b.buildingHealth = AddHealth(g, Health.UnitType.Building, 150, 1, 20, 50, 50, 2.5f);
        b.RaceHeroName = heroName; b.Hero = hero; b.UnitPrefabs = units;
        b.UpgPrice = 20; b.MaxUpgLvl = 2;
        b.HeroSpawn = Go("HeroSpawn", g.transform, 0, 0, -4).transform;
        b.areaSelector = b.AreaMiddle = Go("areaSelector", g.transform).transform;
        b.Spawner = Go("Spawner", b.areaSelector).transform;
        var tc = Go("TestColi", b.Spawner).AddComponent<SphereCollider>();
        tc.isTrigger = true; tc.radius = .4f; tc.center = new Vector3(0, .5f, 0);
        b.TestColi = tc.gameObject.AddComponent<TestColider>();
        b.Areas = new[] { new Vector3(3.5f, 0, 3.5f), new Vector3(-6.5f, 0, 3.5f) };
        b.MaxNumUnits = 6; b.rangeSpawn = 5; b.Troop = 6; b.Colums = 3; b.Rows = 2;
        b.spaceSide = 1.5f; b.spaceFront = 1.5f;
        b.timeStart = .5f; b.timeColum = .6f; b.timeRow = .5f; b.timeArea = 1;
        return g;
    }
}
