/*
 * Runs one ability slot button: it shows the bound ability's icon, fires the ability when ready,
 * and covers the icon with a dark mask that empties as the cooldown passes. Pressing an empty slot
 * asks the AbilityUiController to open its selection panel instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ability_BtnScript : MonoBehaviour
{
    //Buttton Controller varibles
    public int ButtonInt;


    //Ability varibles
    public Ability ability;
    public GameObject holder;
    

    

    public Button Btn;

    public float AbiityCooldown;
    public Image DarkMask;
    public Image thisImage;
    float duration;
    float readyTime;
    float timeLeft;
    bool isReady;
    int WhatBtn;
    public Sprite[] LockAbleSprites;

    public AbilityUiController auc;


    private void Start()
    {
        thisImage = GetComponent<Image>();
    }
    void Update()
    {

        // readyTime starts at zero, so a slot is ready until StartCooldown is first called.
        bool cooldownComplete = (Time.time > readyTime);
        isReady = cooldownComplete;
        if (cooldownComplete)
        {
            AbilityReady();
        }
        else
        {

            Cooldown();
        }

    }
    public void Initialize(Ability SelectedAbility, GameObject Holder, int whatBtn)
    {

        ability = SelectedAbility;
        holder = Holder;

        WhatBtn = whatBtn;
        AbiityCooldown = ability.AbilityCooldown;
        thisImage.sprite = ability.AbilitySprite;
        thisImage.enabled = true;
        duration = ability.AbilityCooldown;
        AbilityReady();
    }
    void AbilityReady()
    {
        DarkMask.enabled = false;
    }
    public void ButtonTriggerd()
    {

        if (ability == null)
        {
            if (auc.OpenOptions(this) == true)
            {
                thisImage.sprite = LockAbleSprites[2];
            }
            else
            {
                thisImage.sprite = LockAbleSprites[1];
            }

        }
        else if (isReady )
        {
            // The ability asset keeps the component of the last unit it was initialized with, so
            // it is re-initialized with this button's holder before every trigger.
            ability.Initialize(holder);
            ability.TriggerAbility(WhatBtn);
        }
    }

    public void StartCooldown()
    {
        // Nothing in this class calls this, so firing does not start the cooldown by itself. For
        // example, duration 4 at Time.time 10 gives readyTime 14, and one second later the mask
        // fill is 3/4.
        readyTime = duration + Time.time;
        timeLeft = duration;
        DarkMask.enabled = true;
    }


    void Cooldown()
    {
        timeLeft -= Time.deltaTime;

        DarkMask.fillAmount = (timeLeft / duration);
    }


    public void SetRefrence(GameObject _holder)
    {
        holder = _holder;
    }

}
