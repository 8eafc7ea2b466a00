/*
 * Turns the inspector-filled Library array into Weapons, keyed by array index, when the component
 * wakes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArsenalWeapons : MonoBehaviour
{
    public PropertiesWeapon[] Library;

    public Dictionary<int, PropertiesWeapon> Weapons = new Dictionary<int, PropertiesWeapon>();

    void Awake()
    {
        for (int i = 0; i < Library.Length; i++)
        {
            Weapons.Add(i, Library[i]);
        }
    }
}
