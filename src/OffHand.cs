/*
 * Holds an inventory item asset, creatable from the editor menu, that equips an off-hand on a
 * character. Equipt writes the armor bonus and icon into the OffHandHolder, then picks which model
 * to show by type.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Off-Hand", menuName = "Inventory / Off-Hand")]
public class OffHand : Item
{
    OffHandHolder oh;
    public OffHandType TheOffHand;
    public int Armor;

    public override void Equipt(GameObject obj)
    {
        oh = obj.GetComponent<OffHandHolder>();
        oh.armor_Modifier = Armor;
        oh.OffHandImage.sprite = icon;
        switch (TheOffHand)
        {
            case OffHandType.Standard:
                oh.StandardWeapon_ChangeWeapon();
                break;

            case OffHandType.Spesific:
                oh.SpesificWeapon_ChangeWeapon();
                break;
            case OffHandType.Special:
                // Special passes the asset's own name, so an asset named Franco ends up calling
                // Franco_ChangeWeapon on the holder.
                oh.ChangeWeapon(name);
                break;
            // Reached only by enum values outside the three named types, and it hides every
            // off-hand model.
            default:
                oh.Unarm();
                break;
        }
    }

    public enum OffHandType
    {
        Standard, Spesific, Special
    }
}
