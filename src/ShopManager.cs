/*
 * Singleton that opens and closes building menus. Each building method takes goIn, shows or hides
 * that building's panel and buttons, and swaps the on-foot or car HUD through BarsActive(!goIn).
 * Which buttons show depends on GameManager state (haveRifle, fillKit, curMis, mTaked) and the car
 * state, read at call time, so a close call hides what the current state selects. currentShop is
 * set to the building on both open and close; only ShopPoint's trigger exit resets it to Empty.
 */
using UnityEngine;
using UnityEngine.UI;
using CoverShooter;
using CnControls;

public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; ShopPoint reaches the manager through this field.
    /// </summary>
    public static ShopManager instanse;

    
    /// <summary>
    /// ShopPoint compares against this value to skip reopening the same menu while still inside the
    /// trigger.
    /// </summary>
    [HideInInspector] public ShopName currentShop;

    public GameObject shopPanel;
    public GameObject healthBar;
    public GameObject healthBarCar;
    public GameObject fuelBar;
    public GameObject rifleAmmoText;
    public GameObject grenAmmoText;
    public GameObject kitImage;

    public Text buildName;

    public GameObject missionPanel;
    public Text missionText;

    public GameObject refill;
    public GameObject repair;
    public GameObject deliver;

    public GameObject health;
    public GameObject smallFirstAidKit;
    public GameObject bigFirstAidKit;
    
    public GameObject rifle;
    public GameObject ammoRifle;
    public GameObject grenade;
    
    public GameObject saveGame;
    public GameObject take;

    public GameObject returnButt;

    public GameObject TPSPanel;
    public GameObject carPanel;
    public GameObject inOutCar;

    public ThirdPersonCamera TPCamera;
    public RCC_EnterExitCar car;
    /// <summary>
    /// When true, GasStation and RepairStation show service controls even when the player is out of
    /// the car.
    /// </summary>
    [HideInInspector] public bool onGas;
    [HideInInspector] public bool onRepair;

    public Transform gasPoint;
    public Transform repairPoint;

    void Awake()
    {
        instanse = this;
        // Starts as Empty, so the first trigger entry at any building opens its menu.
        currentShop = ShopName.Empty;
    }

    #region Shop__Gas_Station
    public void GasStation(bool goIn)
    {
        buildName.text = "Gas Station";
        // On foot and not onGas, only deliver shows; in the car, or with onGas set, refill shows
        // along with the car health and fuel bars.
        if (!car.isPlayerIn && !onGas)
        {
            deliver.SetActive(goIn);
        }
        else
        {
            refill.SetActive(goIn);
            healthBarCar.SetActive(goIn);
            fuelBar.SetActive(goIn);
        }
        
        returnButt.SetActive(goIn);
        shopPanel.SetActive(goIn);
        
        // The HUD is hidden while the menu is open and restored when it closes.
        BarsActive(!goIn);

        currentShop = ShopName.GasSt;
    }
    #endregion

    #region Hospital
    public void Hospital(bool goIn)
    {
        healthBar.SetActive(goIn);
        buildName.text = "Hospital";
        health.SetActive(goIn);
        // With fillKit empty (fillAmount 0) both kit buttons show; any fill above zero shows
        // kitImage instead.
        if (GameManager.instance.fillKit.fillAmount == 0f)
        {
            smallFirstAidKit.SetActive(goIn);
            bigFirstAidKit.SetActive(goIn);
        }
        else 
        {
            kitImage.SetActive(goIn);
        }
        saveGame.SetActive(goIn);
        returnButt.SetActive(goIn);
        shopPanel.SetActive(goIn);
        BarsActive(!goIn);

        currentShop = ShopName.Hospital;
    }
    #endregion

    #region Shop__Repair_Station
    public void RepairStation(bool goIn)
    {
        buildName.text = "Car repair Station";
        // Same choice as GasStation, using onRepair: deliver on foot, repair and the car bars
        // otherwise.
        if (!car.isPlayerIn && !onRepair)
        {
            deliver.SetActive(goIn);
        }
        else
        {
            healthBarCar.SetActive(goIn);
            fuelBar.SetActive(goIn);
            repair.SetActive(goIn);
        }

        returnButt.SetActive(goIn);
        shopPanel.SetActive(goIn);
        BarsActive(!goIn);

        currentShop = ShopName.RepairSt;
    }
    #endregion

    #region Police
    public void Police(bool goIn)
    {
        buildName.text = "Police";
        // Text is set only on open; a curMis outside 0–3 leaves the previous text in place.
        if (goIn)
        {
            switch (GameManager.instance.curMis)
            {
                case 0: missionText.text = "You need to fulfill\nthe mission of the City Hall\nbefore you take a mission here." +
                                           "\n";
                    break;
                case 1: missionText.text = "Deal with the bandits in\nthe car parking near the\ncar repair station.\nThere is information that they" +
                                           "\nare illegally trading weapons.\n\nFor the assignment 25 coins.";
                    break;
                case 2: missionText.text = "On one of the streets near\nthe gas station entrenched bandits." +
                                           "\nUrgent there!\n\nFor the assignment 50 coins.";
                    break;
                case 3: missionText.text = "Hit the nest of the mafia\nand save the city from this infection." +
                                           "\n\nFor the assignment 100 coins.";
                    break;
            }
        }

        missionPanel.SetActive(goIn);
        saveGame.SetActive(goIn);
        
        // take shows only while no mission is taken (mTaked false).
        if (!GameManager.instance.mTaked)
            take.SetActive(goIn);

        returnButt.SetActive(goIn);
        shopPanel.SetActive(goIn);
        BarsActive(!goIn);

        currentShop = ShopName.Police;
    }
    #endregion

    #region City_Hall
    public void CityHall(bool goIn)
    {
        buildName.text = "City Hall";
        if (goIn)
        {
            // For curMis 1–3 the text points the player to the police.
            switch (GameManager.instance.curMis)
            {
                case 0: missionText.text = "Protect this City from gangsters!\n1 gangster = 1 coin\n\nWhen there is no one left + 10 coins.";
                    break;
                case 1: missionText.text = "\nAsk the police about a missions." +
                                           "\n";
                    break;
                case 2: missionText.text = "\nAsk the police about a missions." +
                                           "\n";
                    break;
                case 3: missionText.text = "\nAsk the police about a missions." +
                                           "\n";
                    break;
            }
        }

        missionPanel.SetActive(goIn);
        saveGame.SetActive(goIn);

        returnButt.SetActive(goIn);
        shopPanel.SetActive(goIn);
        BarsActive(!goIn);

        currentShop = ShopName.CityHall;
    }
    #endregion

    #region Shop_Gun
    public void GunShop(bool goIn)
    {
        buildName.text = "Gun Shop";
        // Rifle owners get the ammo button and count; others get the rifle button.
        if (GameManager.instance.haveRifle)
        {
            ammoRifle.SetActive(goIn);
            rifleAmmoText.SetActive(goIn);
        }
        else
            rifle.SetActive(goIn);

        // The grenade count shows only while GameManager's grenade icon is active; the grenade
        // button always follows goIn.
        if (GameManager.instance.grenadeIcon.activeSelf)
            grenAmmoText.SetActive(goIn);
        grenade.SetActive(goIn);

        returnButt.SetActive(goIn);
        shopPanel.SetActive(goIn);
        BarsActive(!goIn);

        currentShop = ShopName.GunShop;
    }
    #endregion
    /// <summary>
    /// true restores the car panel or the on-foot panel according to isPlayerIn, plus the
    /// enter/exit button and crosshair; false turns all of them off.
    /// </summary>
    private void BarsActive(bool active)
    {
        if (active)
        {
            if(car.isPlayerIn)
                carPanel.SetActive(active);
            else
                TPSPanel.SetActive(active);

            inOutCar.SetActive(active);
            TPCamera.IsCrosshairEnabled = active;
        }
        else
        {
            TPSPanel.SetActive(active);
            carPanel.SetActive(active);
            inOutCar.SetActive(active);
            TPCamera.IsCrosshairEnabled = active;
        }
    }

}
