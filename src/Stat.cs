/*
 * A stat with a base value and a list of modifiers; its value is the base plus the modifiers.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Stat {

    [SerializeField] private int baseValue;

    private List<int> modifiers = new List<int>();

    public int GetValue()
    {
        return baseValue + GetModifiersValue();
    }

    public int GetBaseValue()
    {
        return baseValue;
    }

    public int GetModifiersValue()
    {
        int total = 0;
        modifiers.ForEach(x => total += x);
        return total;
    }

    public void AddModifier(int modifier)
    {
        if (modifier != 0)
            modifiers.Add(modifier);
    }

    public void RemoveModifier(int modifier)
    {
        if (modifier != 0)
            modifiers.Remove(modifier);
    }

    public void AddBaseValue(int value)
    {
        baseValue += value;
    }
}
