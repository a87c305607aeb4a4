/*
 * Holds a character's off-hand state. StartUI binds the icon image, applies the equipped OffHand
 * asset and pushes its modifiers into Health and Hero stats. Each _ChangeWeapon method shows one
 * model from OffHands and hides the others.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class OffHandHolder : MonoBehaviour
{
    public OffHand EquiptedOffHand;
    public int armor_Modifier = 0;
    public int ManaTime_Modifier = 0;
    public int ManaAmount_Modifier = 0;
    [SerializeField] Health HealthRef;
    [SerializeField] Hero HeroRef;
    public Image OffHandImage;
    public GameObject SkullStaff;
    public GameObject Franco;
    public GameObject StandardOffHand;
    public GameObject SpesificOffHand;

    public List<GameObject> OffHands = new List<GameObject>();

    public void StartUI(GameObject GoImage)
    {
        OffHandImage = GoImage.GetComponent<Image>();
        if (EquiptedOffHand != null)
        {
            EquiptedOffHand.Equipt(gameObject);
            // Must run after Equipt, which sets armor_Modifier; the mana modifiers come from this
            // holder's own fields.
            HealthRef.CmdAddModifiers(armor_Modifier);
            HeroRef.manaRegenTime.AddModifier(ManaTime_Modifier);
            HeroRef.manaRegenAmount.AddModifier(ManaAmount_Modifier);
        }
    }


    public void Unarm()
    {
        // Hides every model, including any not covered by a named field.
        foreach (GameObject HandItem in OffHands)
        {
            HandItem.SetActive(false);
        }

    }

    public void SkullStaff_ChangeWeapon()
    {
        // If SkullStaff is not in OffHands, every listed model ends up hidden.
        foreach (GameObject HandItem in OffHands)
        {
            if (HandItem != SkullStaff)
            {
                HandItem.SetActive(false);
            }
            else
            {
                HandItem.SetActive(true);
            }
        }
    }

    public void Franco_ChangeWeapon()
    {
        foreach (GameObject HandItem in OffHands)
        {
            if (HandItem != Franco)
            {
                HandItem.SetActive(false);
            }
            else
            {
                HandItem.SetActive(true);
            }
        }

    }

    public void StandardWeapon_ChangeWeapon()
    {
        foreach (GameObject HandItem in OffHands)
        {
            if (HandItem != StandardOffHand)
            {
                HandItem.SetActive(false);
            }
            else
            {
                HandItem.SetActive(true);
            }
        }
    }

    public void SpesificWeapon_ChangeWeapon()
    {
        foreach (GameObject HandItem in OffHands)
        {
            if (HandItem != SpesificOffHand)
            {
                HandItem.SetActive(false);
            }
            else
            {
                HandItem.SetActive(true);
            }
        }
    }

    public void ChangeWeapon(string wName)
    {
        // MonoBehaviour.Invoke looks up the method by name after 0.1 seconds, so wName must match
        // a method prefix such as SkullStaff or Franco.
        Invoke(wName + "_ChangeWeapon", 0.1f);
    }
}
