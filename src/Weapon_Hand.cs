/*
 * Holds a unit's main-hand weapon state. StartUI binds the icon image, has the equipped Weapon
 * asset fill in the attack modifiers, and then sends them to the Unit. Each _ChangeWeapon method
 * activates one model in Weapons and deactivates the rest.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Weapon_Hand : MonoBehaviour
{
    public Weapon EquiptedWeapon;
    public int attack_damageModifier = 0;
    public int attack_speedModifier = 0;
    [SerializeField] private Unit UnitRef;
    public Image MainHandImage;
    public GameObject Skarpsno;
    public GameObject StandardWeapon;
    public GameObject SpesificWeapon;

    public List<GameObject> Weapons = new List<GameObject>();

    public void StartUI(GameObject GoImage)
    {
        MainHandImage = GoImage.GetComponent<Image>();
        if (EquiptedWeapon !=null)
        {
            EquiptedWeapon.Equipt(gameObject);
            // Order matters: Equipt must set both modifiers before this command reads them.
            UnitRef.CmdAddAttackModifiers(attack_damageModifier, attack_speedModifier);
        }
    }

    public void Skarpsno_ChangeWeapon() 
    {
        // Exactly one model ends up active when Skarpsno is in the list, and none otherwise.
        foreach (GameObject HandItem in Weapons)
        {
            if (HandItem != Skarpsno)
            {
                HandItem.SetActive(false);
            }
            else
            {
                HandItem.SetActive(true);
            }
        }

    }

    public void Unarm() 
    {
        // Hides every weapon model.
        foreach (GameObject HandItem in Weapons)
        {
            HandItem.SetActive(false);
        }

    }

    public void StandardWeapon_ChangeWeapon()
    {
        foreach (GameObject HandItem in Weapons)
        {
            if (HandItem != StandardWeapon)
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
        foreach (GameObject HandItem in Weapons)
        {
            if (HandItem != SpesificWeapon)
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
        // Resolved by name after 0.1 seconds, so wName must match a method prefix such as
        // Skarpsno; the delay also means the model swap happens after Equipt returns.
        Invoke(wName + "_ChangeWeapon", 0.1f);
    }
}
