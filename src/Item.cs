/*
 * Asset base for items: an icon, a display name and an abstract equip hook.
 */
using UnityEngine;

public abstract class Item : ScriptableObject {

    public Sprite icon;
    public new string name = "New Item";

    public abstract void Equipt(GameObject obj);
}
