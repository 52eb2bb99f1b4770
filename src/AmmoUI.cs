/*
 * Each frame copies one value into a HUD element, as chosen by ammo: the rifle ammo count, the
 * grenade count, or the color and fill of GameManager's fillKit image.
 */
using UnityEngine;

using CoverShooter;
using UnityEngine.UI;

public class AmmoUI : MonoBehaviour
{
    public UIAmmo ammo;
    
    public Text text;
    public Image kit;
    public CharacterMotor pl;
    void Update()
    {
        switch (ammo)
        {
            // Weapons slot 1 is read as the rifle, and the text shows Gun.Ammo alone, without
            // Gun.Clip.
            case UIAmmo.rifle: text.text = pl.Weapons[1].Gun.Ammo.ToString();
                break;
            case UIAmmo.grenade: text.text = pl.Grenade.Ammo.ToString();
                break;
            case UIAmmo.kit: kit.color = GameManager.instance.fillKit.color;
                             kit.fillAmount = GameManager.instance.fillKit.fillAmount;
                break;
        }
    }
}
