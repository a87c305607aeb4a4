/*
 * Holds an inventory item asset, creatable from the editor menu, that equips a main-hand weapon.
 * Equipt writes the damage and speed modifiers and icon into the Weapon_Hand, then chooses which
 * weapon model to show by type.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="New Weapon", menuName ="Inventory / Weapon")]
public class Weapon : Item
{
    Weapon_Hand wh;
    public int WeaponDamage;
    public int WeaponSpeed;
    public WeaponType TheWeapon;

    public override void Equipt(GameObject obj)
    {
        wh = obj.GetComponent<Weapon_Hand>();
        wh.attack_damageModifier = WeaponDamage;
        wh.attack_speedModifier = WeaponSpeed;
        wh.MainHandImage.sprite = icon;
        switch (TheWeapon)
        {
            case WeaponType.Standard:
                wh.StandardWeapon_ChangeWeapon();
                break;

            case WeaponType.Spesific:
                wh.SpesificWeapon_ChangeWeapon();
                break;
            case WeaponType.Special:
                // Special passes the asset's own name, so an asset named Skarpsno calls
                // Skarpsno_ChangeWeapon on the hand.
                wh.ChangeWeapon(name);
                break;
            // Only reached by enum values outside the three named types, and it hides every weapon
            // model.
            default:
                wh.Unarm();
                break;
        }
    }

    public enum WeaponType { Standard,Spesific,Special}


}
