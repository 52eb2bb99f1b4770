/*
 * Trigger at a building. When the player on foot, or a car with the player inside, enters, it
 * opens the matching ShopManager menu, slows time almost to a stop, zeroes the car's velocity and
 * releases the listed joysticks. Any player or car leaving resets currentShop to Empty.
 */
using UnityEngine;
using CoverShooter;
using CnControls;

public class ShopPoint : MonoBehaviour
{
    public ShopName buildName;
    public SimpleJoystick[] sj;
    private void OnTriggerEnter(Collider other)
    {
        // && binds tighter than ||, so a car counts only with the player inside; any root tagged
        // Player counts.
        if(other.transform.root.CompareTag("Player") ||
           other.transform.root.CompareTag("Car") && other.transform.root.GetComponent<RCC_EnterExitCar>().isPlayerIn)
        {
            // Skips reopening while currentShop still names this building, for example after the
            // menu was closed but before the trigger was left.
            if (ShopManager.instanse.currentShop == buildName)
                return;
            AudioManager.instance.StationMenu();
            // A scale of 0.0001 slows play nearly to a stop while the menu is open.
            Time.timeScale = 0.0001f;
            if(other.transform.root.GetComponent<RCC_CarControllerV3>())
                other.transform.root.GetComponent<RCC_CarControllerV3>().rigid.velocity = Vector3.zero;
            switch (buildName)
            {
                case ShopName.GasSt: ShopManager.instanse.GasStation(true);
                    break;
                case ShopName.Hospital: ShopManager.instanse.Hospital(true);
                    break;
                case ShopName.RepairSt: ShopManager.instanse.RepairStation(true);
                    break;
                case ShopName.Police: ShopManager.instanse.Police(true);
                    break;
                case ShopName.CityHall: ShopManager.instanse.CityHall(true);
                    break;
                case ShopName.GunShop: ShopManager.instanse.GunShop(true);
                    break;
            }
            // OnUp resets each joystick so held input does not carry on under the menu.
            foreach (SimpleJoystick s in sj)
            {
                s.OnUp();
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        // Exit by a car tag does not check isPlayerIn.
        if (other.transform.root.CompareTag("Player") || other.transform.root.CompareTag("Car"))
        {
            ShopManager.instanse.currentShop = ShopName.Empty;
        }
    }
}
