/*
 * Holds one weapon's settings and is serializable so the inspector can fill it; Shoot copies the
 * entry flagged IsUsing.
 */
using System;
using UnityEngine;

[Serializable]
public class PropertiesWeapon
{
    public string Name;
    public bool IsUsing;
    public GameObject Bullet;
    public float Cadency;
    public float SpeedBullet;
    public float DamageBullet;
    public int RangeBullet;
    public int NumberBullets;
    public bool Rechargeable;
    public int DamagePercentage;
}
