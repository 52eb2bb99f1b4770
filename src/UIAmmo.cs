/// <summary>
/// What an AmmoUI shows.
/// </summary>
public enum UIAmmo
{
    rifle, grenade, kit
}
