/*
 * Handles the player's weapon ammo bars. Start hides every bar except the one for the current gun,
 * and ChangeWeapon cycles to the next bar's gun once the rifle is owned.
 */
using UnityEngine;
using CoverShooter;

public class PlayerAmmo : MonoBehaviour
{
    public AmmoBar[] weaponBars;
    [HideInInspector] public bool haveRifle;
    [HideInInspector] public Gun rifle;
    CharacterMotor motor;

    // Use this for initialization
    void Start ()
    {
        // Read once at startup; GameManager.Rifle sets this field directly after a purchase.
        haveRifle = GameManager.instance.haveRifle;
        motor = GetComponent<CharacterMotor>();

        foreach (var weapon in motor.Weapons)
        {
            // If several guns share this name, the last one found is kept.
            if (weapon.Gun.Name == "Rifle")
            {
                rifle = weapon.Gun;
            }
        }

        for (int i = 0; i < weaponBars.Length; i++)
        {
            if (weaponBars[i].Target == motor.Gun)
            {
                continue;
            }

            weaponBars[i].gameObject.SetActive(false);
        }
    }

    public void ChangeWeapon(AmmoBar nowBar)
    {
        if (!haveRifle)
        {
            return;
        }

        AmmoBar newBar = null;
        for (int i = 0; i < weaponBars.Length; i++)
        {
            if (weaponBars[i] == nowBar)
            {
                // Wraps to the first bar after the last one: with three bars, nowBar at index 2
                // gives index 0. If nowBar is not in the array, every bar is hidden and no gun is
                // chosen.
                if (i + 1 == weaponBars.Length)
                {
                    newBar = weaponBars[0];
                }
                else
                {
                    newBar = weaponBars[i + 1];
                }
            }
            else
            {
                weaponBars[i].gameObject.SetActive(false);
            }
        }

        if (newBar != null)
        {
            // The grenade input is cancelled before the motor switches guns.
            motor.InputCancelGrenade();
            motor.Gun = newBar.Target;

            newBar.gameObject.SetActive(true);
            nowBar.gameObject.SetActive(false);
        }
    }
}
