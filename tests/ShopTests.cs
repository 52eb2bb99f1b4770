/*
 * Checks the building shops: entering a trigger pauses the game and opens that building's panel,
 * Return resumes it, and purchases take coins and apply their effects up to caps. A purchase that
 * cannot be paid for or has nothing to do only plays a click. Also covers using first aid kits and
 * the deliver zones that mark where the car stands. The state used here lives on GameManager and
 * ShopManager.instanse and is set directly before each command.
 */
using CnControls;
using CoverShooter;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void Entering_a_shop_on_foot_pauses_the_game_and_opens_its_panel_until_return()
    {
        Level();
        // A held joystick must be reset when the shop opens.
        Get<SimpleJoystick>("MoveStick").axis = new Vector2(1, 0);
        var o = Run("enter Hospital Player");
        Assert.Contains("[sound] station", o);
        Assert.Contains("BuildName: Hospital", o);
        // The game is paused with a tiny time scale rather than zero.
        Assert.Equal(0.0001f, Time.timeScale);
        Assert.True(Find("ShopPanel").activeSelf);
        Assert.Equal(Vector2.zero, Get<SimpleJoystick>("MoveStick").axis);
        // Entering again while already inside the shop does not replay the station sound.
        Assert.DoesNotContain("station", Run("enter Hospital Player"));
        Run("send GameManager Return");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Find("ShopPanel").activeSelf);
        Run("exit Hospital Player");
        // Only leaving the trigger clears the current shop, which lets the next entry play the
        // sound again.
        Assert.Equal(ShopName.Empty, ShopManager.instanse.currentShop);
        Assert.Contains("station", Run("enter Hospital Player"));
    }

    [Theory]
    [InlineData("GasStation", "DeliverButton")]
    [InlineData("RepairStation", "DeliverButton")]
    [InlineData("Hospital", "KitImage")]
    [InlineData("Police", "MissionPanel")]
    [InlineData("CityHall", "MissionPanel")]
    [InlineData("GunShop", "RifleButton")]
    public void Each_building_opens_its_own_panel(string building, string widget)
    {
        Level();
        Run("enter " + building + " Player");
        Assert.True(Find(widget).activeSelf);
        // A new game starts with mTaked set, so even the police panel keeps TakeButton hidden.
        Assert.False(Find("TakeButton").activeSelf);
        Run("send GameManager Return");
        Assert.False(Find(widget).activeSelf);
        Assert.True(Find("TPSPanel").activeSelf);
    }

    [Fact]
    public void A_car_opens_a_shop_only_with_the_player_in_it()
    {
        Level();
        // The car alone opens nothing. With the player inside it, the gas station shows the refill
        // button but not delivery.
        Assert.DoesNotContain("station", Run("enter GasStation Car"));
        var o = Run("send Car Act Player", "enter GasStation Car");
        Assert.Contains("[shown] RefillButton", o);
        Assert.DoesNotContain("DeliverButton", o);
    }

    [Fact]
    public void Purchases_take_their_price_and_give_their_effect_up_to_the_cap()
    {
        Level();
        // The values sit just under their caps: fuel 9.5 of 10, car 950 of 1000, health 90 of 100.
        Game.coins = 100;
        Game.curFuel = 9.5f;
        Game.car.Health = 950;
        Game.player.Health = 90;
        var o = Run("enter GasStation Player", "send GameManager Refill", "send GameManager Repair", "send GameManager Health",
            "send GameManager SmallAidKit", "send GameManager BigAidKit", "send GameManager Rifle", "send GameManager RifleAmmo",
            "send GameManager GrenadeAmmo", "send GameManager Deliver");
        // The nine purchases cost 34 coins together, so 100 coins leave 66.
        Assert.Equal(66, Game.coins);
        Assert.Equal((10f, 1000f, 100f), (Game.curFuel, Game.car.Health, Game.player.Health));
        // The small kit reaches 2 uses and the big kit stays at its 3.
        Assert.Equal((2, 3), (Game.sKit.currentCountUse, Game.bKit.currentCountUse));
        Assert.Equal((true, 60, 1), (Game.haveRifle, Get<Gun>("Rifle").Ammo, Get<CharacterMotor>("Player").Grenade.Ammo));
        Assert.True(Find("GrenadeIcon").activeSelf);
        Assert.True(ShopManager.instanse.onGas);
        // Deliver moves the car onto GasPoint and sets onGas.
        Assert.Equal(Find("GasPoint").transform.position, Find("Car").transform.position);
        foreach (var e in new[] { "refill", "repair", "health_in_hospital", "small_aid_kit", "big_aid_kit", "rifle", "rifle_ammo", "grenade_ammo", "deliver" })
            Assert.Contains("[analytics] " + e + "\n", o);
    }

    [Theory]
    [InlineData("Refill", 0)]
    [InlineData("Repair", 0)]
    [InlineData("Health", 0)]
    [InlineData("SmallAidKit", 4)]
    [InlineData("BigAidKit", 9)]
    [InlineData("Rifle", 4)]
    [InlineData("RifleAmmo", 2)]
    [InlineData("GrenadeAmmo", 2)]
    [InlineData("Deliver", 4)]
    [InlineData("Refill", 5)]
    [InlineData("Repair", 5)]
    [InlineData("Health", 5)]
    public void A_purchase_with_too_few_coins_or_nothing_to_do_only_clicks(string purchase, int coins)
    {
        Level();
        Game.coins = coins;
        var o = Run("send GameManager " + purchase);
        Assert.Equal(coins, Game.coins);
        Assert.Contains("[sound] click", o);
        Assert.DoesNotContain("[analytics]", o);
    }

    [Fact]
    public void A_first_aid_kit_heals_spends_a_use_and_hides_its_icon_when_empty()
    {
        Level();
        Game.player.Health = 10;
        Assert.Contains("[sound] medkit", Run("send GameManager UseFirstAidKit"));
        // One big kit heals 10 up to 60 and drops its uses from 3 to 2. The fill then shows 2/3.
        Assert.Equal((60f, 2), (Game.player.Health, Game.bKit.currentCountUse));
        Assert.Equal(2f / 3, Game.fillKit.fillAmount, 3);
        for (int i = 0; i < 2; i++)
        {
            Game.player.Health = 10;
            Run("send GameManager UseFirstAidKit");
        }
        // After the third use the kit is empty and its icon is hidden.
        Assert.False(Find("KitIcon").activeSelf);
    }

    [Fact]
    public void First_aid_does_nothing_at_full_health_and_spends_both_kits_at_once_up_to_the_maximum()
    {
        Level();
        // At full health no use is spent.
        Run("send GameManager UseFirstAidKit");
        Assert.Equal(3, Game.bKit.currentCountUse);
        Game.sKit.currentCountUse = 2;
        Game.player.Health = 90;
        Run("send GameManager UseFirstAidKit");
        // With both kits stocked and 90 health, one use is spent from each kit and health is
        // capped at 100.
        Assert.Equal((1, 2, 100f), (Game.sKit.currentCountUse, Game.bKit.currentCountUse, Game.player.Health));
    }

    [Fact]
    public void The_car_in_a_deliver_zone_marks_its_stand_until_it_leaves()
    {
        Level();
        Run("enter GasZone Player");
        // Only the car marks a zone. The player walking in leaves onGas unset.
        Assert.False(ShopManager.instanse.onGas);
        Run("enter GasZone Car", "enter RepairZone Car");
        Assert.True(ShopManager.instanse.onGas && ShopManager.instanse.onRepair);
        Run("exit GasZone Car");
        Assert.False(ShopManager.instanse.onGas);
        // onRepair is still set after the gas zone is left, so the repair station shows its repair
        // button.
        Assert.Contains("[shown] RepairButton", Run("enter RepairStation Player"));
    }
}
