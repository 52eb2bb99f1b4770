/// <summary>
/// The buildings with a panel. The first four follow the spawn points (0 the start, 1 hospital,
/// 2 police, 3 city hall), since GameManager casts currentSpawn to this type.
/// </summary>
public enum ShopName
{
    Empty, Hospital, Police, CityHall, GasSt, RepairSt, GunShop
}
