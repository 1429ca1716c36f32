/*
 * Declares two callback delegates that each take a WeaponUIData argument.
 */
using FairyGUI;
using UnityEngine;

#pragma warning disable CS0618

public delegate void OnWeaponAttackChanged(WeaponUIData weaponData);
public delegate void OnWeaponDefenseChanged(WeaponUIData weaponData);
