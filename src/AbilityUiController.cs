/*
 * Drives the hero's ability shop. AbiUIStart copies the hero's abilities into AbilityList and
 * hands the three slot buttons to the hero. OpenOptions toggles a panel that lists the abilities
 * not yet bought, with their book costs. BuyAbility spends the player's books to fill slots one,
 * two and three in that fixed order. numAbi counts filled slots and AbilityList shrinks with each
 * purchase, so AbiUIStart must run before the other two.
 */
using System.Collections.Generic;
using UnityEngine;

public class AbilityUiController : MonoBehaviour
{
    public ThePlayer ThePlayerRef;
    public Hero HeroRef;
    public Ability_BtnScript Btn_1, Btn_2, Btn_3;
    /// <summary>
    /// Toggle state for OpenOptions; each successful purchase also resets it to false.
    /// </summary>
    bool isOptionsOpen = false;

    public RectTransform rec;
    public GameObject AbilityOptions;
    public GameObject[] OptionsBtn;

    Ability_BtnScript cur_Btn;

    /// <summary>
    /// Abilities still for sale. It starts as a copy of the hero's list and loses one entry per
    /// purchase, so after the first buy its indices no longer match HeroAbilityList.
    /// </summary>
    public List<Ability> AbilityList = new List<Ability>();

    /// <summary>
    /// Number of slots filled so far (0 to 3); it picks which slot BuyAbility fills next.
    /// </summary>
    int numAbi = 0;

    public void AbiUIStart(Hero hero)
    {
        HeroRef = hero;
        hero.AbiBtn_1 = Btn_1;
        hero.AbiBtn_2 = Btn_2;
        hero.AbiBtn_3 = Btn_3;

        // Appends rather than replaces, so a second call lists each ability twice.
        foreach (Ability abili in hero.HeroAbilityList)
        {
            AbilityList.Add(abili);
        }
    }

    /// <summary>
    /// Opens the panel when it is closed and returns true. Otherwise it closes the panel, hides
    /// every option button and returns false, so the same call serves as a toggle.
    /// </summary>
    public bool OpenOptions(Ability_BtnScript btn)
    {
        if (!isOptionsOpen)
        {
            cur_Btn = btn;
            isOptionsOpen = true;
            AbilityOptions.SetActive(isOptionsOpen);

            int howmanyBtns = AbilityList.Count;

            // OptionsBtn must hold at least AbilityList.Count entries. Buttons past the count keep
            // whatever state they had, and closing the panel hides them all.
            for (int i = 0; i < howmanyBtns; i++)
            {
                OptionsBtn[i].SetActive(true);
                OptionsBtn[i].GetComponent<UnityEngine.UI.Image>().sprite = AbilityList[i].AbilitySprite;
                OptionsBtn[i].GetComponentInChildren<UnityEngine.UI.Text>().text = AbilityList[i].BookCost.ToString();
            }

            // Panel height is 36 plus 35 per extra option, e.g. 3 options give 36 + 2*35 = 106.
            // Zero options, and more than six, fall back to the six-option height of 211; more
            // than six also logs an error.
            switch (howmanyBtns)
            {
                case 6:
                    rec.sizeDelta = new Vector2(rec.sizeDelta.x, 211f);
                    break;
                case 5:
                    rec.sizeDelta = new Vector2(rec.sizeDelta.x, 176f);
                    break;
                case 4:
                    rec.sizeDelta = new Vector2(rec.sizeDelta.x, 141f);
                    break;
                case 3:
                    rec.sizeDelta = new Vector2(rec.sizeDelta.x, 106f);
                    break;
                case 2:
                    rec.sizeDelta = new Vector2(rec.sizeDelta.x, 71f);
                    break;
                case 1:
                    rec.sizeDelta = new Vector2(rec.sizeDelta.x, 36f);
                    break;
                case 0:
                    rec.sizeDelta = new Vector2(rec.sizeDelta.x, 211f);
                    break;
                default:
                    rec.sizeDelta = new Vector2(rec.sizeDelta.x, 211f);
                    Debug.LogError("Incorrect:" + howmanyBtns);
                    break;
            }

            return true;
        }

        isOptionsOpen = false;
        for (int i = 0; i < OptionsBtn.Length; i++)
        {
            OptionsBtn[i].SetActive(false);
        }

        AbilityOptions.SetActive(isOptionsOpen);
        cur_Btn = null;
        return false;
    }

    /// <summary>
    /// i indexes AbilityList as currently shown in the panel. If the player lacks the books,
    /// nothing changes and the panel stays open. Once three slots are filled, the call does
    /// nothing.
    /// </summary>
    public void BuyAbility(int i)
    {
        switch (numAbi)
        {
            case 0:
                if (ThePlayerRef.Books >= AbilityList[i].BookCost)
                {
                    ThePlayerRef.Books -= AbilityList[i].BookCost;
                    // The server command gets the ability's position in the hero's full list, not
                    // i, because AbilityList has already lost earlier purchases.
                    HeroRef.CmdChangeAbili(1, HeroRef.HeroAbilityList.IndexOf(AbilityList[i]));
                    Btn_1.Initialize(AbilityList[i], HeroRef.gameObject, 1);

                    isOptionsOpen = false;
                    for (int a = 0; a < OptionsBtn.Length; a++)
                    {
                        OptionsBtn[a].SetActive(false);
                    }

                    // Moves the panel to x = -4; the next two purchases place it at 44 and 92, a
                    // step of 48 per slot.
                    rec.localPosition = new Vector3(-4f, rec.localPosition.y, rec.localPosition.z);
                    AbilityOptions.SetActive(isOptionsOpen);

                    // Removed only after the command and button setup, which still need
                    // AbilityList[i].
                    AbilityList.Remove(AbilityList[i]);

                    cur_Btn = null;

                    // The second slot's button unlocks only after the first slot is bought.
                    Btn_2.Btn.interactable = true;
                    Btn_2.thisImage.sprite = Btn_2.LockAbleSprites[1];

                    numAbi++;
                }
                break;
            case 1:
                if (ThePlayerRef.Books >= AbilityList[i].BookCost)
                {
                    ThePlayerRef.Books -= AbilityList[i].BookCost;
                    HeroRef.CmdChangeAbili(2, HeroRef.HeroAbilityList.IndexOf(AbilityList[i]));
                    Btn_2.Initialize(AbilityList[i], HeroRef.gameObject, 2);

                    isOptionsOpen = false;
                    for (int a = 0; a < OptionsBtn.Length; a++)
                    {
                        OptionsBtn[a].SetActive(false);
                    }

                    rec.localPosition = new Vector3(44f, rec.localPosition.y, rec.localPosition.z);
                    AbilityOptions.SetActive(isOptionsOpen);

                    AbilityList.Remove(AbilityList[i]);

                    cur_Btn = null;

                    // Unlocks the third slot after the second purchase.
                    Btn_3.Btn.interactable = true;
                    Btn_3.thisImage.sprite = Btn_2.LockAbleSprites[1];

                    numAbi++;
                }
                break;
            case 2:
                if (ThePlayerRef.Books >= AbilityList[i].BookCost)
                {
                    ThePlayerRef.Books -= AbilityList[i].BookCost;
                    HeroRef.CmdChangeAbili(3, HeroRef.HeroAbilityList.IndexOf(AbilityList[i]));
                    Btn_3.Initialize(AbilityList[i], HeroRef.gameObject, 3);

                    isOptionsOpen = false;
                    for (int a = 0; a < OptionsBtn.Length; a++)
                    {
                        OptionsBtn[a].SetActive(false);
                    }

                    rec.localPosition = new Vector3(92f, rec.localPosition.y, rec.localPosition.z);
                    AbilityOptions.SetActive(isOptionsOpen);

                    AbilityList.Remove(AbilityList[i]);

                    cur_Btn = null;

                    // Takes numAbi to 3, after which BuyAbility has no case to run.
                    numAbi++;
                }
                break;
            default:
                break;
        }
    }
}
