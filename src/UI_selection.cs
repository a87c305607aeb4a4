/*
 * Runs the selection panel, the hero panel and the base upgrade menu. Selected non-hero units fill
 * numbered slots in the order they were picked, and Update refreshes each slot's health bar from
 * that unit's Health. While the hero is alive, the panel mirrors its health, mana, experience and
 * stats, and a damage bar trails the health bar. After RespawningHero, the panel shows a countdown
 * instead and asks the base spawner to respawn the hero when it ends. Upgrade buttons charge
 * banked gold at once, and a coroutine applies the chosen upgrade after a timed bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UI_selection : MonoBehaviour
{
    public delegate void BaseUpgMethode(); // used to set Delegate (call) methode.

    public BaseSpawner BaseSpw;
    public ThePlayer Ui_playerRef;

    /// <summary>
    /// Counts down during a respawn; HeroRpTm keeps the starting value as the total for the
    /// progress fill.
    /// </summary>
    public float eroRespawnTime;
    float HeroRpTm;
    public bool isGoingToRespawn;
    bool hasRespawned, GameEnded;

    public Health HeroHealth;
    public Hero HeroHero;
    public Unit HeroUnit;

    
    public Image UiHero_HealthB, UiHero_DamageB, UiHero_MB, UiHero_XPBAR;
    public Text UiHero_txt, UiHero_Mtxt, UiHero_XPTEXT, UiHero_LVL, StrengthT, AgilityT, ArmorT, RangeT, Upg_UnitLvl, Upg_ArmLvl, Upg_DmgLvl;
    public Image UogBar_Base; public float UpgBaseTime; public bool isUpgBase;
    public BaseUpgMethode Method_Call;


    float velo, val;

    public float smoothTime;
    public float Delay;
    float pDelay;
    bool canDamp;

    /// <summary>
    /// Hero max and current health, max and current mana, and XP values, copied from the hero each
    /// frame.
    /// </summary>
    int MHH, CHH, MM, CM, curXP, reqXP;

    public Image[] UiUnite_HB;
    public Click clickRef;
    public List<GameObject> selectedUnits_UI;
    public GameObject[] UiGo;
    public GameObject[] UiUnite_Go;
    public GameObject FullHeroUI;
    public GameObject BaseUI_canvas;
    public GameObject EndGame_canvas;
    public GameObject UpgBase_GO;
    public Color fullColor, midColor, lowColor;

    private void Start()
    {
        selectedUnits_UI = new List<GameObject>();
        // Fixed at 24 slots; AddUnitToUI writes at the index equal to the list count, so a
        // selection must stay within 24 units.
        UiUnite_Go = new GameObject[24];

        pDelay = Delay;
        HeroRpTm = eroRespawnTime;
    }
    public void AddUnitToUI(GameObject UI)
    {
        if (UI.GetComponent<Unit>() != null && !UI.GetComponent<Unit>().isHeroU)
        {
            // The unit takes the next slot in order, so the third unit goes to slot 2, and that
            // slot's object is shown.
            UiUnite_Go[selectedUnits_UI.Count] = UI;
            UiGo[selectedUnits_UI.Count].SetActive(true);

            selectedUnits_UI.Add(UI);
        }
    }
    void RemoveUnitUI(GameObject UI, int order)
    {
        UiGo[order].SetActive(false);
        selectedUnits_UI.Remove(UI);
        UiUnite_Go[order] = null;
    }
    public void RemoveUnitToUI(GameObject UI)
    {

        // Removing a unit shifts later units down one place, so the last shown slot is hidden and
        // Update refills the bars by list position.
        if (UI.GetComponent<Unit>().isHeroU == false)
        {
            selectedUnits_UI.Remove(UI);

            UiGo[selectedUnits_UI.Count].SetActive(false);

        }

    }
    public void ClearUnitToUI()
    {
        selectedUnits_UI.Clear();
        for (int i = 0; i < UiUnite_Go.Length; i++)
        {
            UiUnite_Go[i] = null;
            UiGo[i].SetActive(false);
        }
    }
    private void Update()
    {
        if (selectedUnits_UI.Count > 0)
        {
            foreach (GameObject _UI in selectedUnits_UI)
            {
                if (_UI != null)
                {
                    bool rem = false;

                    int MaxMe = _UI.GetComponent<Health>().max_health;
                    int CurHe = _UI.GetComponent<Health>().cur_health;

                    // The bar index is the unit's list position; 30 of 120 health fills a quarter.
                    UiUnite_HB[selectedUnits_UI.IndexOf(_UI)].fillAmount = CurHe * 1 / (float)MaxMe;

                    if (CurHe <= 0 && rem == false|| _UI == null)
                    {
                        rem = true;
                    }
                }
            }
        }
        //Hero UI stuff
        if (HeroHero != null && HeroHealth != null && isGoingToRespawn == false) // When Hero is Dead gets messy.
        {
            MHH = HeroHealth.max_health;
            CHH = HeroHealth.cur_health;
            MM = HeroHero.max_Mana;
            CM = HeroHero.Cur_Mana;
            curXP = HeroHero.CurrentXP;
            reqXP = HeroHero.RequierdXP; 

            // Negative health or mana is shown as 0.
            if(CHH < 0) { CHH = 0;}
            if(CM < 0) { CM = 0;}
            
            TextUpdate();

            // Read before easing so Lerp starts from last frame's trailing fill, while ColorUpdate
            // sets val as the target.
            float tem = UiHero_DamageB.fillAmount;

            ColorUpdate();

            if (UiHero_DamageB.fillAmount != UiHero_HealthB.fillAmount)
            {
                if (!canDamp)
                {
                    pDelay -= Time.deltaTime;
                    if (pDelay <= 0)
                    {
                        canDamp = true;
                    }
                }
            }
            if (canDamp)
            {
                // Each frame closes a smoothTime share of the gap; within 0.001 the bar snaps to
                // the health fill and the delay is rearmed.
                UiHero_DamageB.fillAmount = Mathf.Lerp(tem, val, smoothTime);
                if (UiHero_DamageB.fillAmount - UiHero_HealthB.fillAmount < 0.001f)
                {
                    UiHero_DamageB.fillAmount = UiHero_HealthB.fillAmount;
                    canDamp = false;
                    pDelay = Delay;
                }
            }
        }
        else if (isGoingToRespawn) //if Hero is Dead and Respawning
        {
            eroRespawnTime -= Time.deltaTime;
            UiHero_txt.text = eroRespawnTime.ToString("F1");
            UiHero_Mtxt.text = " ^ Time left ^ ";
            // The fill rises from 0 to 1 as the countdown runs: a total of 10 s with 4 s left
            // gives 0.6.
            UiHero_HealthB.fillAmount = -eroRespawnTime / HeroRpTm + 1;

            // hasRespawned makes the respawn command go out once, and clearing isGoingToRespawn
            // leaves this branch.
            if (eroRespawnTime <= 0 && hasRespawned == false)
            {
                hasRespawned = true;
                isGoingToRespawn = false;
                UiHero_txt.text = "Respawning...";
                BaseSpw.CmdRespawnHero();
            }
        }
    }

    void TextUpdate()
    {
        UiHero_HealthB.fillAmount = CHH * 1 / (float)MHH;
        UiHero_txt.text = CHH + " / " + MHH;

        UiHero_MB.fillAmount = CM * 1 / (float)MM;
        UiHero_Mtxt.text = CM + " / " + MM;

        UiHero_XPBAR.fillAmount = curXP * 1 / (float)reqXP;
        UiHero_XPTEXT.text = "Exp: " + curXP + " / " + reqXP;

        UiHero_LVL.text = "" + HeroHero.Level;

        StrengthT.text = "Strg: " + HeroUnit.attackDamage.GetBaseValue() + " (+" + HeroUnit.attackDamage.GetModifiersValue() + ")";

        AgilityT.text = "Agi: " + HeroUnit.attackSpeed.GetBaseValue() + " (+" + HeroUnit.attackSpeed.GetModifiersValue() + ")";

        ArmorT.text = "Armor: " + HeroHealth.armor.GetBaseValue() + " (+" + HeroHealth.armor.GetModifiersValue() + ")";

        RangeT.text = "Range: " + HeroUnit.AttackRange;
    }

    void ColorUpdate()
    {
        val = (CHH * 1f) / MHH;
        if (val >= .50f)
        {
            float y = (val - .50f) / .50f;
            UiHero_HealthB.GetComponent<Image>().color = Color.Lerp(midColor, fullColor, y);
        }
        else if (val < .80f && val >= .1f)
        {
            // Below half, y maps 0.1 to 0.5 onto 0 to 1, so 0.3 gives a halfway blend of lowColor
            // and midColor.
            float y = (val - .1f) / .4f;
            UiHero_HealthB.GetComponent<Image>().color = Color.Lerp(lowColor, midColor, y);
        }
        else if (val < .1f)
        {
            UiHero_HealthB.GetComponent<Image>().color = lowColor;
        }
    }
    /// <summary>
    /// Switches Update from the hero readout to the countdown, restarts the countdown at its full
    /// time, and clears hasRespawned so the countdown can trigger a respawn again.
    /// </summary>
    public void RespawningHero()
    {
        isGoingToRespawn = true;
        hasRespawned = false;
        eroRespawnTime = HeroRpTm;
    }
    public GameObject CheckImageInList(Image imga)
    {
        // Searches the slots from last to first and returns the selected unit at the matching list
        // position, or null if the image is not a slot bar.
        for (int i = UiUnite_HB.Length - 1; i >= 0; i--)
        {

            if (imga == UiUnite_HB[i])
            {
                Debug.Log(imga + " = " + UiUnite_HB[i]);
                return selectedUnits_UI[i];
            }
        }
        return null;
    }

    #region BaseFunctions
    public void AssingBaseUI(BaseSpawner bSpawn)
    {
        BaseSpw = bSpawn;
        BaseSpw.BaseUI = BaseUI_canvas;
    }

    public void BaseUiOnOff()
    {
        BaseSpw.BaseUI_Func();

    }
    public void EndGame(string txt)
    {
        // GameEnded makes later calls do nothing, so the first result text stays shown.
        if (!GameEnded)
        {
            EndGame_canvas.SetActive(true);
            EndGame_canvas.GetComponent<StartScene>().SetTextInfo(txt);
            GameEnded = true;
        }
    }

    public void NewUnit_UIsel() //Create new unit
    {
        // A purchase needs enough banked gold and no upgrade in progress, and the price is taken
        // before the timed bar runs.
        if (Ui_playerRef.goldInBank >= BaseSpw.UpgPrice && isUpgBase == false)
        {
            Method_Call = NewUnit;
            Ui_playerRef.goldInBank -= BaseSpw.UpgPrice; // removing cost
            StartCoroutine(UpgradeBase(Method_Call)); // This gets messy, had to do this because of Networking, SyncVar does not work with this data type.
        }
    }
    public void UpgArm_UIsel() //Upgrade armor
    {
        if (Ui_playerRef.goldInBank >= BaseSpw.UpgPrice && isUpgBase == false)
        {
            Method_Call = UpgArm;
            Ui_playerRef.goldInBank -= BaseSpw.UpgPrice; // removing cost
            StartCoroutine(UpgradeBase(Method_Call));
        }
    }
    public void UpgDmg_UIsel() //Upgrade dmg
    {
        if (Ui_playerRef.goldInBank >= BaseSpw.UpgPrice && isUpgBase == false)
        {
            Method_Call = UpgDmg;
            Ui_playerRef.goldInBank -= BaseSpw.UpgPrice; // removing cost
            StartCoroutine(UpgradeBase(Method_Call));
        }
    }

    #region Base Upg Methodes
    void NewUnit()
    {
        Upg_UnitLvl.text = BaseSpw.Upg_newUnit();
    }
    void UpgArm()
    {
        Upg_ArmLvl.text = BaseSpw.Upg_Arm();
    }
    void UpgDmg()
    {
        Upg_DmgLvl.text = BaseSpw.Upg_Dmg();
    }
    #endregion
    IEnumerator UpgradeBase(BaseUpgMethode basMet)
    {
        // isUpgBase blocks other purchases until the upgrade has been applied.
        isUpgBase = true;
        UpgBase_GO.gameObject.SetActive(true);
        float t = UpgBaseTime;
        float left = 0;

        while (left < t)
        {
            // The bar is drawn only while the base canvas is open, but time keeps counting while
            // it is closed.
            if (BaseUI_canvas.activeSelf)
            {
                UogBar_Base.fillAmount = left / t;
            }    
            left += Time.deltaTime;
            yield return null;
        }

        // The upgrade applies after the full time, so an UpgBaseTime of 5 runs about five seconds
        // of frames first.
        basMet();

        isUpgBase = false;         
        UpgBase_GO.gameObject.SetActive(false);
    }
    #endregion
}
