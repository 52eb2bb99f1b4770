/*
 * Runs one game session: it holds coins, fuel, first-aid kits and mission progress, and handles
 * the shop buttons. Awake counts each mission's enemies, calls SaveManager.Init under a Loading
 * panel and sets the HUD icons; Start places the player and launches a briefing two seconds later.
 * Every purchase pays through DropCoin, which refreshes the coin text and queues the floating coin
 * animation. Update burns fuel while the gas or brake control is held and, while a mission is
 * taken, compares the kill counter with the enemy count to pay the reward and advance curMis.
 * Other scripts reach it through the static instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using CoverShooter;

public class GameManager : MonoBehaviour
{

    #region Components

    /// <summary>
    /// Assigned in Awake; ShopManager, PlayerAmmo and other scripts read this reference, so a scene
    /// holds one GameManager.
    /// </summary>
    public static GameManager instance;

    public int coins;
    /// <summary>
    /// Every clip here plays through AudioManager.instance.reload; OUT sounds when the success
    /// panel appears and IN when it leaves.
    /// </summary>
    public AudioClip takeCoin, dropCoin, medkit, winClip, IN, OUT;
    public GameObject coinUp;
    public GameObject missPay;
    public GameObject successPanel, savePanel;
    public GameObject grenadeIcon, kitIcon;
    public Text textCoins;
    public Image fillKit;
    public FirstAidKit sKit, bKit;
    public CharacterHealth player, car;
    public Transform[] spawnPoints;
    /// <summary>
    /// Used as an index into spawnPoints and cast to ShopName in Start; SaveGame and Take overwrite
    /// it with 1, 2 or 3 depending on the current shop.
    /// </summary>
    public int currentSpawn;
    public bool haveRifle;

    public GameObject gameOverPanel;
    #endregion

    #region Gas Station

    [Space(10)]
    public float maxFuel;
    /// <summary>
    /// Set to maxFuel in Awake; the clamps in Update and Refill keep it between 0 and maxFuel.
    /// </summary>
    [HideInInspector] public float curFuel;
    /// <summary>
    /// Fuel units burned per second while a pedal is held.
    /// </summary>
    public float fuelSpeed;

    /// <summary>
    /// Update reads only the pressing flags of these controls to decide whether fuel burns.
    /// </summary>
    public RCC_UIController gas;
    public RCC_UIController brake;
    /// <summary>
    /// The width of fuelFill follows the fuel fraction, and fuelFill2 copies its anchor every
    /// frame.
    /// </summary>
    public RectTransform fuelFill, fuelFill2;

    /// <summary>
    /// When true, Start seats the player in the car instead of placing them at a spawn point.
    /// </summary>
    [HideInInspector] public bool inCar;
    #endregion

    #region Missions
    /// <summary>
    /// True while a mission is active; Update checks kill counts only while it is set, and it is
    /// cleared on completion so the reward is paid once.
    /// </summary>
    [HideInInspector] public bool mTaked;
    public int curMis;
    /// <summary>
    /// Coin amounts waiting to be shown; coinAnim stays true while one CoinAnim coroutine is
    /// draining the queue.
    /// </summary>
    Queue<int> plusCoin;
    bool coinAnim;
    #endregion

    #region Mission values
    [Space(10), Header("Mission Values")]
    public int curEnMis0;
    public int countEnMis0;
    public GameObject[] sectors;

    public int curEnMis1;
    public int countEnMis1;
    public GameObject deactVeh;
    public GameObject sectorMis1;

    public int curEnMis2;
    public int countEnMis2;
    public GameObject sectorMis2;

    public int curEnMis3;
    public int countEnMis3;
    public GameObject sectorMis3;
    public GameObject[] sectorsMis3Enemy;

    public int curEnSec;
    public int countEnSec;
    public GameObject secretSector;
    #endregion


    /// <summary>
    /// Each use adds heal to the player, and currentCountUse divided by allCountUse gives the HUD
    /// fill.
    /// </summary>
    [System.Serializable]
    public class FirstAidKit
    {
        public Color color;
        public float heal;
        public int allCountUse;
        public int currentCountUse;
    }


    private void Awake()
    {
        instance = this;
        curFuel = maxFuel;
        plusCoin = new Queue<int>();

        // Passing true also counts CharacterMotor components on inactive objects, so sectors that
        // stay disabled until their mission starts are still counted.
        foreach (var sector in sectors)
        {
            countEnMis0 += sector.GetComponentsInChildren<CharacterMotor>(true).Length;
        }

        foreach (var sectorE in sectorsMis3Enemy)
        {
            countEnMis3 += sectorE.GetComponentsInChildren<CharacterMotor>(true).Length;
        }

        countEnMis1 = sectorMis1.GetComponentsInChildren<CharacterMotor>(true).Length;
        countEnMis2 = sectorMis2.GetComponentsInChildren<CharacterMotor>(true).Length;
        countEnSec = secretSector.GetComponentsInChildren<CharacterMotor>(true).Length;


        savePanel.GetComponentInChildren<Text>().text = "Loading...";
        savePanel.SetActive(true);

        // The HUD setup below runs after Init, so it reads whatever coins, kit charges and grenade
        // ammo Init leaves.
        GetComponent<SaveManager>().Init();

        textCoins.text = coins.ToString();
        if (player.GetComponent<CharacterMotor>().Grenade.Ammo != 0)
        {
            grenadeIcon.SetActive(true);
        }

        if (sKit.currentCountUse != 0)
        {
            kitIcon.SetActive(true);
            // The float cast avoids integer division: 2 charges out of 4 give 0.5 rather than 0.
            fillKit.fillAmount = (float)sKit.currentCountUse / sKit.allCountUse;
            fillKit.color = sKit.color;
        }

        // This is checked after the small kit, so when both kits have charges the HUD shows the
        // big kit's fill and colour.
        if (bKit.currentCountUse != 0)
        {
            kitIcon.SetActive(true);
            fillKit.fillAmount = (float)bKit.currentCountUse / bKit.allCountUse;
            fillKit.color = bKit.color;
        }

    }

    private void Start()
    {
        // The spawn index doubles as a ShopName value here, so the two orderings have to match.
        ShopManager.instanse.currentShop = (ShopName)currentSpawn;

        if (inCar)
        {
            // DontRequireReceiver keeps SendMessage from raising an error if no component on the
            // car handles Act2 or Act.
            car.GetComponent<RCC_CarControllerV3>().SendMessage("Act2", player.GetComponentInChildren<RCC_EnterExitPlayer>().meshOfPlayer, SendMessageOptions.DontRequireReceiver);
            car.GetComponent<RCC_CarControllerV3>().SendMessage("Act", player.GetComponentInChildren<RCC_EnterExitPlayer>().rootOfPlayer, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            player.transform.position = spawnPoints[currentSpawn].position;
            player.transform.rotation = spawnPoints[currentSpawn].rotation;
            // The camera's starting angle keeps the spawn point's yaw and roll and zeroes the
            // pitch.
            FindObjectOfType<ThirdPersonInput>().initAngle = Quaternion.Euler(0, spawnPoints[currentSpawn].rotation.eulerAngles.y, spawnPoints[currentSpawn].rotation.eulerAngles.z);
        }

        savePanel.SetActive(false);
        StartCoroutine(StartMis());
    }

    /// <summary>
    /// Waits two real-time seconds so the briefing appears after loading, then picks the message.
    /// For example, a taken mission with curMis 2 shows code -3; with no mission taken, code -6 is
    /// shown.
    /// </summary>
    IEnumerator StartMis()
    {
        yield return new WaitForSecondsRealtime(2);
        if (mTaked)
        {
            switch (curMis)
            {
                case 0:
                    StartCoroutine(MissionSuccess(-1, 6f));
                    break;
                case 1:
                    StartCoroutine(MissionSuccess(-2, 6f));
                    break;
                case 2:
                    StartCoroutine(MissionSuccess(-3, 6f));
                    break;
                case 3:
                    StartCoroutine(MissionSuccess(-4, 6f));
                    break;
                case 4:
                    StartCoroutine(MissionSuccess(-5, 6f));
                    break;
                default:
                    break;
            }
        }
        else
        {
            StartCoroutine(MissionSuccess(-6, 6f));
        }

    }


    /// <summary>
    /// The coin text is rewritten after the animation is queued, so the counter and the popup
    /// update in the same frame.
    /// </summary>
    public void TakeCoin(int coin)
    {
        coins += coin;
        StartCoroutine(CoinAnim(coin));
        AudioManager.instance.reload.PlayOneShot(takeCoin);
        textCoins.text = coins.ToString();
    }

    /// <summary>
    /// This does not check the balance; each caller compares coins with the price first.
    /// </summary>
    public void DropCoin(int coin)
    {
        coins -= coin;
        StartCoroutine(CoinAnim(-coin));
        AudioManager.instance.reload.PlayOneShot(dropCoin);
        textCoins.text = coins.ToString();
    }

    /// <summary>
    /// Shows the reward, plays the MMM trigger, and after 5 real-time seconds plays MMM2, then
    /// hides the panel 1.2 seconds later.
    /// </summary>
    IEnumerator PayPanel(int coin)
    {
        missPay.GetComponentInChildren<Text>().text = "Reward " + coin.ToString()+ " coins";
        missPay.SetActive(true);
        missPay.GetComponent<Animator>().SetTrigger("MMM");
        yield return new WaitForSecondsRealtime(5);
        missPay.GetComponent<Animator>().SetTrigger("MMM2");
        yield return new WaitForSecondsRealtime(1.2f);
        missPay.SetActive(false);
    }

    /// <summary>
    /// Only the first running instance drains the queue; later calls enqueue their amount and exit.
    /// Three quick TakeCoin calls of 1, 5 and 2 show +1, +5 and +2 one after another, each for 0.5
    /// seconds.
    /// </summary>
    IEnumerator CoinAnim(int coin)
    {
        plusCoin.Enqueue(coin);

        if (coinAnim)
        {
            yield break;
        }

        while (plusCoin.Count != 0)
        {
            coinAnim = true;
            int coinInQ = plusCoin.Dequeue();
            // A positive amount gets a "+" prefix; a negative one already carries its minus sign
            // from ToString.
            coinUp.GetComponent<Text>().text = coinInQ>0 ? "+"+coinInQ.ToString() : coinInQ.ToString();
            coinUp.SetActive(true);
            coinUp.GetComponent<Animator>().Play("Coins");
            yield return new WaitForSecondsRealtime(0.5f);
            coinUp.SetActive(false);
        }
        coinAnim = false;
    }

    /// <summary>
    /// One coin buys a tenth of maxFuel. With no coins or a full tank, only the click sound plays.
    /// </summary>
    public void Refill()
    {
        if (coins > 0)
        {
            if (curFuel != maxFuel)
            {
                DropCoin(1);
                // Example: with maxFuel 100 and curFuel 95, this gives 105, which the next check
                // clamps to 100.
                curFuel += maxFuel * 0.1f;
                if (curFuel > maxFuel)
                {
                    curFuel = maxFuel;
                }
                Analytics.CustomEvent(AnalyticsEvent.REFILL);

            }
            else
            {
                AudioManager.instance.Click();
            }
        }
        else
        {
            AudioManager.instance.Click();
        }
    }

    /// <summary>
    /// One coin restores a tenth of the car's MaxHealth, clamped to the maximum; if the car is at
    /// full health or there are no coins, only the click sound plays.
    /// </summary>
    public void Repair()
    {
        if (coins > 0)
        {
            if (car.Health != car.MaxHealth)
            {
                DropCoin(1);
                car.Health += car.MaxHealth * 0.1f;
                if (car.Health > car.MaxHealth)
                {
                    car.Health = car.MaxHealth;
                }

                Analytics.CustomEvent(AnalyticsEvent.REPAIR);
            }
            else
            {
                AudioManager.instance.Click();
            }
        }
        else
        {
            AudioManager.instance.Click();
        }
    }

    /// <summary>
    /// One coin heals a fifth of the player's MaxHealth: with MaxHealth 100 and Health 90 the
    /// result is 110, clamped to 100.
    /// </summary>
    public void Health()
    {
        if (coins > 0)
        {
            if (player.Health != player.MaxHealth)
            {
                DropCoin(1);
                player.Health += player.MaxHealth * 0.2f;
                if (player.Health > player.MaxHealth)
                {
                    player.Health = player.MaxHealth;
                }

                Analytics.CustomEvent(AnalyticsEvent.HEALTH_IN_HOSPITAL);
            }
            else
            {
                AudioManager.instance.Click();
            }
        }
        else
        {
            AudioManager.instance.Click();
        }
    }

    /// <summary>
    /// coins &gt; 4 means at least the 5-coin price. The kit is refilled to all its charges, and
    /// both kit items disappear from the shop while kitImage shows.
    /// </summary>
    public void SmallAidKit()
    {
        if (coins > 4)
        {
            DropCoin(5);

            sKit.currentCountUse = sKit.allCountUse;
            fillKit.fillAmount = 1;
            fillKit.color = sKit.color;
            kitIcon.SetActive(true);

            ShopManager.instanse.kitImage.SetActive(true);
            ShopManager.instanse.smallFirstAidKit.SetActive(false);
            ShopManager.instanse.bigFirstAidKit.SetActive(false);

            Analytics.CustomEvent(AnalyticsEvent.SMALL_AID_KIT);
        }
        else
        {
            AudioManager.instance.Click();
        }
    }

    /// <summary>
    /// Needs at least 10 coins, the price taken by DropCoin.
    /// </summary>
    public void BigAidKit()
    {
        if (coins > 9)
        {
            DropCoin(10);

            bKit.currentCountUse = bKit.allCountUse;
            fillKit.fillAmount = 1;
            fillKit.color = bKit.color;
            kitIcon.SetActive(true);

            ShopManager.instanse.kitImage.SetActive(true);
            ShopManager.instanse.smallFirstAidKit.SetActive(false);
            ShopManager.instanse.bigFirstAidKit.SetActive(false);

            Analytics.CustomEvent(AnalyticsEvent.BIG_AID_KIT);
        }
        else
        {
            AudioManager.instance.Click();
        }
    }

    /// <summary>
    /// Does nothing at full health. A kit with charges left gives up one charge and its heal
    /// amount, and kitIcon hides once both kits are empty.
    /// </summary>
    public void UseFirstAidKit()
    {
        if (player.Health != player.MaxHealth)
        {
            if (sKit.currentCountUse > 0)
            {
                sKit.currentCountUse -= 1;
                player.Health += sKit.heal;
                fillKit.fillAmount = (float)sKit.currentCountUse / sKit.allCountUse;
                AudioManager.instance.reload.PlayOneShot(medkit);
                if (player.Health > player.MaxHealth)
                {
                    player.Health = player.MaxHealth;
                }

                if (sKit.currentCountUse == 0 && bKit.currentCountUse == 0)
                {
                    kitIcon.SetActive(false);
                }
            }

            if (bKit.currentCountUse > 0)
            {
                bKit.currentCountUse -= 1;
                player.Health += bKit.heal;
                fillKit.fillAmount = (float)bKit.currentCountUse / bKit.allCountUse;
                AudioManager.instance.reload.PlayOneShot(medkit);
                if (player.Health > player.MaxHealth)
                {
                    player.Health = player.MaxHealth;
                }

                if (bKit.currentCountUse == 0 && sKit.currentCountUse == 0)
                {
                    kitIcon.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Sets the flag both here and on PlayerAmmo, so weapon cycling through ChangeWeapon works
    /// immediately. It adds 30 rounds to Weapons[1] and swaps the shop's rifle button for the ammo
    /// button.
    /// </summary>
    public void Rifle()
    {
        if (coins > 4)
        {
            DropCoin(5);
            haveRifle = true;
            player.GetComponent<PlayerAmmo>().haveRifle = true;
            player.GetComponent<CharacterMotor>().Weapons[1].Gun.Ammo += 30;
            ShopManager.instanse.rifle.SetActive(false);
            ShopManager.instanse.ammoRifle.SetActive(true);
            ShopManager.instanse.rifleAmmoText.SetActive(true);

            Analytics.CustomEvent(AnalyticsEvent.RIFLE);
        }
        else
        {
            AudioManager.instance.Click();
        }
    }

    /// <summary>
    /// Needs at least 3 coins and adds 30 rounds to Weapons[1].
    /// </summary>
    public void RifleAmmo()
    {
        if(coins > 2)
        {
            DropCoin(3);
            player.GetComponent<CharacterMotor>().Weapons[1].Gun.Ammo += 30;
            Analytics.CustomEvent(AnalyticsEvent.RIFLE_AMMO);
        }
        else
        {
            AudioManager.instance.Click();
        }
    }

    /// <summary>
    /// Needs at least 3 coins; adds one grenade and shows the grenade icon.
    /// </summary>
    public void GrenadeAmmo()
    {
        if (coins > 2)
        {
            DropCoin(3);
            player.GetComponent<CharacterMotor>().Grenade.Ammo += 1;
            grenadeIcon.SetActive(true);
            ShopManager.instanse.grenAmmoText.SetActive(true);
            Analytics.CustomEvent(AnalyticsEvent.GRENADE_AMMO);
        }
        else
        {
            AudioManager.instance.Click();
        }
    }

    public void Deliver()
    {
        if (coins > 4)
        {
            DropCoin(5);

            ShopManager.instanse.deliver.SetActive(false);
            ShopManager.instanse.healthBarCar.SetActive(true);
            ShopManager.instanse.fuelBar.SetActive(true);

            // Copies the main bar's anchor so the newly shown fuel bar matches it at once, without
            // waiting for the next Update.
            fuelFill2.anchorMax = fuelFill.anchorMax;

            // Only the gas and repair stations move the car to their service point and open their
            // button; other shops just take the coins and show the bars.
            switch (ShopManager.instanse.currentShop)
            {
                case ShopName.GasSt:
                    ShopManager.instanse.onGas = true;
                    ShopManager.instanse.refill.SetActive(true);
                    car.transform.position = ShopManager.instanse.gasPoint.position;
                    car.transform.rotation = ShopManager.instanse.gasPoint.rotation;
                    break;
                case ShopName.RepairSt:
                    ShopManager.instanse.onRepair = true;
                    ShopManager.instanse.repair.SetActive(true);
                    car.transform.position = ShopManager.instanse.repairPoint.position;
                    car.transform.rotation = ShopManager.instanse.repairPoint.rotation;
                    break;
            }

            Analytics.CustomEvent(AnalyticsEvent.DELIVER);
        }
        else
        {
            AudioManager.instance.Click();
        }
    }

    /// <summary>
    /// Before saving, the current shop is turned into a spawn index; any other shop leaves
    /// currentSpawn unchanged.
    /// </summary>
    public void SaveGame()
    {
        AudioManager.instance.Click();
        savePanel.GetComponentInChildren<Text>().text = "Saving...";
        savePanel.SetActive(true);

        switch (ShopManager.instanse.currentShop)
        {
            case ShopName.Hospital:
                currentSpawn = 1;
                break;
            case ShopName.Police:
                currentSpawn = 2;
                break;
            case ShopName.CityHall:
                currentSpawn = 3;
                break;
        }

        SaveManager.instance.Save(SaveManager.instance.filename, 1);
        savePanel.SetActive(false);

        ShopManager.instanse.saveGame.SetActive(false);

        Analytics.CustomEvent(AnalyticsEvent.SAVE_BUTTON);
    }

    /// <summary>
    /// Closes the current shop's screen by calling its handler with false, then restores normal
    /// time.
    /// </summary>
    public void Return()
    {
        AudioManager.instance.Click();
        switch (ShopManager.instanse.currentShop)
        {
            case ShopName.GasSt:
                ShopManager.instanse.GasStation(false);
                break;
            case ShopName.Hospital:
                ShopManager.instanse.Hospital(false);
                break;
            case ShopName.RepairSt:
                ShopManager.instanse.RepairStation(false);
                break;
            case ShopName.Police:
                ShopManager.instanse.Police(false);
                break;
            case ShopName.CityHall:
                ShopManager.instanse.CityHall(false);
                break;
            case ShopName.GunShop:
                ShopManager.instanse.GunShop(false);
                break;
        }

        Time.timeScale = 1;
    }

    /// <summary>
    /// Starts mission curMis 1, 2 or 3 and records it as taken. Any other value only logs a
    /// warning, but the mission is still marked taken and saved.
    /// </summary>
    public void Take()
    {
        AudioManager.instance.Click();
        switch (curMis)
        {
            case 1:
                Analytics.CustomEvent(AnalyticsEvent.START_MISSION_1);
                sectorMis1.SetActive(true);
                break;
            case 2:
                Analytics.CustomEvent(AnalyticsEvent.START_MISSION_2);
                sectorMis2.SetActive(true);
                break;
            case 3:
                Analytics.CustomEvent(AnalyticsEvent.START_MISSION_3);
                sectorMis3.SetActive(false);
                break;
            default:
                Debug.Log("Warning, mission don't found");
                break;
        }

        mTaked = true;

        // Only the Police and CityHall shops change the spawn index before the second save slot is
        // written.
        switch (ShopManager.instanse.currentShop)
        {
            case ShopName.Police:
                currentSpawn = 2;
                break;
            case ShopName.CityHall:
                currentSpawn = 3;
                break;
        }
        SaveManager.instance.Save(SaveManager.instance.filename2, 2);
        ShopManager.instanse.take.SetActive(false);
    }

    /// <summary>
    /// Pays the coins, then runs the reward panel and the message for code miss at the same time.
    /// </summary>
    public void Secret(int coin, int miss)
    {
        TakeCoin(coin);
        StartCoroutine(PayPanel(coin));
        StartCoroutine(MissionSuccess(miss,6f));
    }

    /// <summary>
    /// Negative codes show a briefing, a warning or the failed text; codes 0 to 5 show success and
    /// play the win music. Code -5 and any unlisted code keep the previous text.
    /// </summary>
    public IEnumerator MissionSuccess(int numMis, float time = 6f)
    {
        switch (numMis)
        {
            case -9:
                successPanel.GetComponentInChildren<Text>().text = "\nMission failed." ;
                break;
            case -8:
                successPanel.GetComponentInChildren<Text>().text = "You are fined for damage to private property.";
                break;
            case -7:
                successPanel.GetComponentInChildren<Text>().text = "You are fined for damage to municipal property.";
                break;
            case -6:
                successPanel.GetComponentInChildren<Text>().text = "Next mission is waiting for you at the police station.";
                break;
            case -5:
                break;
            case -4:
                successPanel.GetComponentInChildren<Text>().text = "Hit the nest of the mafia and save the city from this infection.";
                break;
            case -3:
                successPanel.GetComponentInChildren<Text>().text = "On one of the streets near the gas station entrenched bandits.";
                break;
            case -2:
                successPanel.GetComponentInChildren<Text>().text = "Deal with the bandits in the car parking near the car repair station.";
                break;
            case -1:
                successPanel.GetComponentInChildren<Text>().text = "Bandits are everywhere! Сity hall is ready to pay for cleanliness of the streets.";
                break;
            case 0:
            case 1:
            case 2:
                successPanel.GetComponentInChildren<Text>().text = "Mission success. Next mission is waiting for you at the police station.";
                StartCoroutine(AudioManager.instance.MusicSmooth());
                AudioManager.instance.reload.PlayOneShot(winClip);
                break;
            case 3:
                successPanel.GetComponentInChildren<Text>().text = "Mission success.\nNow city will sleep peacefully.";
                StartCoroutine(AudioManager.instance.MusicSmooth());
                AudioManager.instance.reload.PlayOneShot(winClip);
                break;
            case 4:
                successPanel.GetComponentInChildren<Text>().text = "Congratulations, you found a secret place. No one bandit can hide from you.";
                StartCoroutine(AudioManager.instance.MusicSmooth());
                AudioManager.instance.reload.PlayOneShot(winClip);
                break;
            case 5:
                successPanel.GetComponentInChildren<Text>().text = "A mafia weapon storage was found! Don't worry, soon the police will take it from here.";
                StartCoroutine(AudioManager.instance.MusicSmooth());
                AudioManager.instance.reload.PlayOneShot(winClip);
                break;
        }

        successPanel.SetActive(true);
        AudioManager.instance.reload.PlayOneShot(OUT);
        successPanel.GetComponent<Animator>().Play("WinText");
        // Real-time waits let the panel run even while Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(time);
        AudioManager.instance.reload.PlayOneShot(IN);
        successPanel.GetComponent<Animator>().Play("WinText2");
        yield return new WaitForSecondsRealtime(0.75f);
        successPanel.SetActive(false);

        // Mission 3 is the last one: once its panel closes, the game-over panel shows the final
        // coin total.
        if (numMis == 3)
        {
            gameOverPanel.transform.GetChild(0).GetComponent<Text>().text =  "Final result: You earned " + coins.ToString()+ " coins";
            gameOverPanel.SetActive(true);
        }
    }

    private void Update()
    {
        if (gas.pressing || brake.pressing)
        {
            // Example: with fuelSpeed 2, holding a pedal for 0.5 seconds burns 1 unit; the result
            // is clamped at 0.
            curFuel -= Time.deltaTime * fuelSpeed;
            if (curFuel < 0)
            {
                curFuel = 0;
            }
        }

        // The bar width is the fuel fraction, so 30 out of 60 sets anchorMax.x to 0.5.
        fuelFill.anchorMax = new Vector2(curFuel/maxFuel, 1);
        fuelFill2.anchorMax = fuelFill.anchorMax;

        if (mTaked)
        {
            switch (curMis)
            {
                case 0:
                    // Mission 0 pays 10 coins; missions 1, 2 and 3 pay 25, 50 and 100. Clearing
                    // mTaked first stops this branch from firing again on the next frame.
                    if (curEnMis0 == countEnMis0)
                    {
                        mTaked = false;
                        StartCoroutine(PayPanel(10));
                        TakeCoin(10);
                        curMis++;

                        Analytics.CustomEvent(AnalyticsEvent.FINISH_MISSION_0);
                        StartCoroutine(MissionSuccess(0, 6f));
                    }
                    break;
                case 1:
                    if (curEnMis1 == countEnMis1)
                    {
                        // Only mission 1 also activates deactVeh when it completes.
                        deactVeh.SetActive(true);
                        mTaked = false;
                        StartCoroutine(PayPanel(25));
                        TakeCoin(25);
                        curMis++;

                        Analytics.CustomEvent(AnalyticsEvent.FINISH_MISSION_1);
                        StartCoroutine(MissionSuccess(1, 6f));
                    }
                    break;
                case 2:
                    if (curEnMis2 == countEnMis2)
                    {
                        mTaked = false;
                        StartCoroutine(PayPanel(50));
                        TakeCoin(50);
                        curMis++;

                        Analytics.CustomEvent(AnalyticsEvent.FINISH_MISSION_2);
                        StartCoroutine(MissionSuccess(2, 6f));
                    }
                    break;
                case 3:
                    if (curEnMis3 == countEnMis3)
                    {
                        mTaked = false;
                        StartCoroutine(PayPanel(100));
                        TakeCoin(100);
                        curMis++;

                        Analytics.CustomEvent(AnalyticsEvent.FINISH_MISSION_3);
                        StartCoroutine(MissionSuccess(3, 6f));
                    }
                    break;
                default:
                break;
            }
        }
    }
}
