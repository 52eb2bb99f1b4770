// Stand-in for the CoverShooter third-person shooter kit: a small working replacement with only the
// members the scripts call, written from those callers.
using UnityEngine;

namespace CoverShooter
{
    /// <summary>Health falls by Deal, not below 0; the step to 0 sends OnDead to the object.</summary>
    public class CharacterHealth : MonoBehaviour
    {
        public float MaxHealth = 100;
        float health = 100;

        public float Health
        {
            get => health;
            set
            {
                if (health != value)
                    Engine.Print("[health] " + name + " " + value);
                health = value;
            }
        }

        public void Deal(float amount)
        {
            if (health <= 0)
                return;
            Health = System.Math.Max(0, health - amount);
            if (health == 0)
                SendMessage("OnDead", null, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class CharacterMotor : MonoBehaviour
    {
        public bool IsAlive = true;
        public WeaponDescription[] Weapons = new WeaponDescription[0];
        /// <summary>The gun in hand.</summary>
        public Gun Gun;
        public GrenadeDescription Grenade;

        /// <summary>No throw is ever under way in this stand-in, so there is nothing to cancel.</summary>
        public void InputCancelGrenade() { }

        void OnDead()
        {
            IsAlive = false;
        }
    }

    public struct GrenadeDescription
    {
        public int Ammo;
    }

    [System.Serializable]
    public struct WeaponDescription
    {
        /// <summary>The gun's object.</summary>
        public GameObject Item;
        public Gun Gun => Item.GetComponent<Gun>();
    }

    public class Gun : MonoBehaviour
    {
        public string Name;
        public int Ammo;
        public int Clip;
    }

    public class AmmoBar : MonoBehaviour
    {
        public Gun Target;
    }

    public class Cover : MonoBehaviour { }

    public class ThirdPersonCamera : MonoBehaviour
    {
        public bool IsCrosshairEnabled = true;
    }

    public class ThirdPersonInput : MonoBehaviour
    {
        public Quaternion initAngle = Quaternion.identity;
    }
}
