/*
 * A pickup that snaps to the ground on enable. When the player touches it, it heals, adds ammo to
 * the matching gun or adds grenades. A used pickup is destroyed and plays its clip at its
 * position, while one that cannot be used stays.
 */
using UnityEngine;
using CoverShooter;

public class Item : MonoBehaviour
{
    public ItemObject item;
    public Ammo ammo;
    /// <summary>
    /// Health or rounds added, depending on item.
    /// </summary>
    public int effect;
    public AudioClip clip;

    public enum ItemObject
    {
        Ammo, Heal, Grenade
    }

    public enum Ammo
    {
        Rifle, Sniper
    }

    void OnEnable()
    {
        RaycastHit hit;

        // Casts 100 units down from one unit above, only against layer 0 (mask 1) and ignoring
        // triggers, so the item rests on the ground below.
        if ( Physics.Raycast( transform.position + Vector3.up, Vector3.down, out hit, 100, 1, QueryTriggerInteraction.Ignore ) )
        {
            transform.position = hit.point;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // A player collider whose root is tagged Car never collects.
            if (other.transform.root.CompareTag("Car"))
                return;

            if (item == ItemObject.Heal)
            {

                CharacterHealth playerHealth = other.GetComponent<CharacterHealth>();

                // A kit touched at full health stays in place and plays no sound.
                if (playerHealth.Health == playerHealth.MaxHealth)
                    return;

                playerHealth.Health += effect;
                // Clamped to the maximum: 90 of 100 health plus an effect of 25 gives 100.
                if (playerHealth.Health > playerHealth.MaxHealth)
                    playerHealth.Health = playerHealth.MaxHealth;

                Destroy(gameObject);
            }
            else if (item == ItemObject.Ammo)
            {
                WeaponDescription[] weapons = other.GetComponent<CharacterMotor>().Weapons;
                bool collected = false;
                foreach (WeaponDescription w in weapons)
                {
                    Gun g = w.Item.GetComponent<Gun>();
                    // The enum name must equal the gun name, so Ammo.Rifle matches a gun named
                    // Rifle.
                    if (g.Name == ammo.ToString())
                    {
                        g.Ammo += effect;

                        // While the game's haveRifle flag is false, a matching pickup sets the
                        // flag on both the player and the game, then switches to the first weapon
                        // bar.
                        if (!GameManager.instance.haveRifle)
                        {
                            other.GetComponent <PlayerAmmo>().haveRifle = true;
                            GameManager.instance.haveRifle = true;
                            other.GetComponent<PlayerAmmo>().ChangeWeapon(other.GetComponent<PlayerAmmo>().weaponBars[0]);
                        }

                        // Destroy takes effect at frame end, so the loop continues and every gun
                        // with a matching name gets the ammo.
                        Destroy(gameObject);
                        collected = true;
                    }
                }

                // No carried gun takes this ammo: the pickup stays, silently.
                if (!collected)
                    return;
            }
            else
            {
                other.GetComponent<CharacterMotor>().Grenade.Ammo += effect;
                Destroy(gameObject);
            }
            // Only reached when the pickup was used, because the earlier returns skip the sound.
            AudioSource.PlayClipAtPoint(clip, transform.position);
        }
    }
}
