/*
 * Drives level_1 through the shared console helpers and checks mission bandit counts, kill and
 * mission rewards, missions taken at the police, saves made at buildings and save points, and
 * restoring a save after a reload. Each test starts from Level(), which loads the scene and plays
 * one second. It then sends messages, trigger entries and waits, and reads GameManager fields,
 * PlayerPrefs and the files in the temporary data folder. The save tests depend on call order: a
 * building save writes a file and sets SavePoint, and only then does "key R" reload the scene so
 * its start reads the file back.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using CoverShooter;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void The_level_counts_each_missions_bandits_and_starts_a_new_game_with_a_briefing()
    {
        var o = Level();
        // Mission 0 starts with three bandits and every other counter with one. The kill tests
        // below count these down to their rewards.
        Assert.Equal((3, 1, 1, 1, 1), (Game.countEnMis0, Game.countEnMis1, Game.countEnMis2, Game.countEnMis3, Game.countEnSec));
        Assert.Contains("[analytics] new_game", o);
        Assert.Contains("Coins: 0", o);
        // A new game starts with the big kit fully filled and at three uses. The first aid tests
        // spend from these values.
        Assert.Equal((1f, 3), (Game.fillKit.fillAmount, Game.bKit.currentCountUse));
        Assert.Equal(Find("StartPoint").transform.position, Find("Player").transform.position);
        Assert.Equal(Find("CarStartPoint").transform.position, Find("Car").transform.position);
        // The briefing is not in Level()'s first second. It appears by the 2.1 s mark, after 1.1 s
        // more.
        Assert.Contains("SuccessText: Bandits are everywhere!", Run("wait 1.1"));
    }

    [Fact]
    public void Each_kill_pays_a_coin_and_drops_loot_and_the_last_of_mission_0_pays_10()
    {
        Level();
        // Each kill at 100 damage pays one coin, so two kills give 2 coins, and curEnMis0 counts
        // up to 2.
        Run("send Bandit1 Deal 100", "send Bandit2 Deal 100");
        Assert.Equal((2, 2), (Game.coins, Game.curEnMis0));
        Assert.NotNull(Find("Medkit(Clone)"));
        // The third kill ends mission 0. Coins are 3 from the kills plus the 10 reward, giving 13.
        // curMis moves on to 1, and mTaked is cleared so the next mission must be taken at the
        // police.
        var o = Run("send Bandit3 Deal 100", "wait 1");
        Assert.Equal((13, 1, false), (Game.coins, Game.curMis, Game.mTaked));
        Assert.Contains("MissPayText: Reward 10 coins", o);
        Assert.Contains("[analytics] finish_mission_0", o);
        Assert.Contains("SuccessText: Mission success. Next mission", o);
        // The in-game music is silenced while the success message shows and is back at full volume
        // within five seconds.
        Assert.Equal(0, AudioManager.instance.inGameMusic.volume);
        Run("wait 5");
        Assert.Equal(1, AudioManager.instance.inGameMusic.volume);
    }

    [Theory]
    [InlineData(1, "Bandit4", 25)]
    [InlineData(2, "Bandit5", 50)]
    [InlineData(3, "Boss", 100)]
    public void A_mission_taken_at_the_police_pays_its_reward_once_its_bandits_are_dead(int mission, string bandit, int reward)
    {
        Level();
        // Setting the mission and clearing mTaked skips the earlier missions, so the police offers
        // this one.
        Game.curMis = mission;
        Game.mTaked = false;
        var o = Run("enter Police Player", "send GameManager Take", "send GameManager Return", "wait 1");
        Assert.Contains("[analytics] start_mission_" + mission, o);
        Assert.Equal((mission, 0), (Game.curMis, Game.coins));
        // A sector marker turns on for missions 1 and 2. Mission 3 has none shown.
        Assert.Equal(mission != 3, Find("SectorMis" + mission).activeSelf);
        o = Run("send " + bandit + " Deal 100", "wait 8");
        // One coin for the kill plus the mission reward, e.g. 1 + 50 = 51 for mission 2. curMis
        // then moves to 3.
        Assert.Equal((1 + reward, mission + 1), (Game.coins, Game.curMis));
        Assert.Contains("Reward " + reward + " coins", o);
        // Only the boss mission ends the game. Its final text shows 1 + 100 = 101 coins.
        Assert.Equal(mission == 3, o.Contains("FinalText: Final result: You earned " + (1 + reward) + " coins"));
    }

    [Fact]
    public void Police_tells_the_mission_and_take_saves_it_to_the_mission_file()
    {
        Level();
        Game.curMis = 1;
        Game.mTaked = false;
        var o = Run("enter Police Player");
        // The police text names mission 1's target. TakeButton shows only because mTaked was
        // cleared above.
        Assert.Contains("MissionText: Deal with the bandits in\nthe car parking", o);
        Assert.True(Find("TakeButton").activeSelf);
        Run("send GameManager Take");
        Assert.True(Game.mTaked);
        Assert.False(Find("TakeButton").activeSelf);
        // Taking a mission also saves: the spawn and the SavePoint pref both become 2, and the
        // mission file is written.
        Assert.Equal((2, 2), (Game.currentSpawn, PlayerPrefs.GetInt("SavePoint")));
        Assert.True(File.Exists(data + "/miss.gm"));
    }

    [Fact]
    public void Saving_at_the_city_hall_keeps_its_spawn_point_in_the_shop_file()
    {
        Level();
        var o = Run("enter CityHall Player", "send GameManager SaveGame");
        Assert.Contains("MissionText: Protect this City from gangsters!", o);
        Assert.Contains("[analytics] save_button", o);
        // The first city hall save sets spawn 3 but leaves the pref at 1 and writes the shop file.
        Assert.Equal((3, 1), (Game.currentSpawn, PlayerPrefs.GetInt("SavePoint")));
        Assert.True(File.Exists(data + "/uninst.gm"));
        Run("send GameManager SaveGame");
        // A second save at the same building raises the pref to 3.
        Assert.Equal(3, PlayerPrefs.GetInt("SavePoint"));
    }

    [Fact]
    public void A_saved_game_is_restored_at_the_next_level_start()
    {
        Level();
        // Makes a kill and picks up rifle ammo, then puts the player mesh and the player into the
        // car, so all of these must survive the save.
        Run("send Bandit1 Deal 100", "enter RifleAmmoItem Player", "send Car Act2 PlayerMesh", "send Car Act Player");
        Game.player.Health = 42;
        Game.coins = 7;
        Game.curFuel = 3;
        Game.car.Health = 600;
        Game.mTaked = false;
        Get<CharacterMotor>("Player").Grenade.Ammo = 2;
        Find("Car").transform.position = new Vector3(1, 2, 3);
        // The hospital save captures the state set above. Return closes the shop panel before the
        // reload.
        Run("enter Hospital Player", "send GameManager SaveGame", "send GameManager Return");
        var o = Run("key R", "wait 3");
        // After "key R" reloads the scene, the start restores these values. The spawn comes back
        // as the hospital's spawn, 1.
        Assert.Equal((42f, 7, 3f, 600f, 1), (Game.player.Health, Game.coins, Game.curFuel, Game.car.Health, Game.currentSpawn));
        Assert.Equal((true, 40, 2), (Game.haveRifle, Get<Gun>("Rifle").Ammo, Get<CharacterMotor>("Player").Grenade.Ammo));
        Assert.Equal((0, 3, 1), (Game.sKit.currentCountUse, Game.bKit.currentCountUse, Game.curEnMis0));
        Assert.Equal(new Vector3(1, 2, 3), Find("Car").transform.position);
        Assert.True(Get<RCC_EnterExitCar>("Car").isPlayerIn);
        Assert.False(Find("PlayerMesh").activeSelf);
        // Saved objects come back inactive: the killed bandit stays dead and the used pickup stays
        // gone.
        Assert.False(Find("Bandit1").activeSelf);
        Assert.False(Get<CharacterMotor>("Bandit1").IsAlive);
        Assert.False(Find("RifleAmmoItem").activeSelf);
        Assert.Contains("SuccessText: Next mission is waiting for you at the police station.", o);
    }

    [Fact]
    public void A_null_entry_in_the_saved_objects_leaves_the_others_restored()
    {
        var level = typeof(Scenes).GetMethod("Level", BindingFlags.NonPublic | BindingFlags.Static);
        // Builds a variant of the level by calling the private Scenes.Level through reflection. It
        // then puts a null at the head of the SaveManager's object list, so the save and restore
        // must step over it.
        Engine.AddScene("level_missing", () => { level.Invoke(null, null); Get<SaveManager>("GameManager").objects.Insert(0, null); });
        Engine.Load("level_missing");
        Run("wait 1", "enter RifleAmmoItem Player", "enter Hospital Player", "send GameManager SaveGame", "send GameManager Return");
        var o = Run("key R", "wait 1");
        Assert.DoesNotContain("[error]", o);
        Assert.False(Find("RifleAmmoItem").activeSelf);
    }

    [Fact]
    public void A_missing_save_file_starts_new_game_values()
    {
        // The pref says a save exists, but the fresh data folder holds no file.
        PlayerPrefs.SetInt("SavePoint", 1);
        var o = Level();
        Assert.Contains("[log] Can't find saveData", o);
        // The failed load resets the pref to 0 and falls back to new game values: full health, 10
        // fuel, mission 0 already taken.
        Assert.Equal(0, PlayerPrefs.GetInt("SavePoint"));
        Assert.Equal((100f, 10f, 0, true), (Game.player.Health, Game.curFuel, Game.curMis, Game.mTaked));
        Assert.Equal(Find("CarStartPoint").transform.position, Find("Car").transform.position);
    }

    [Fact]
    public void A_save_file_holding_another_type_is_refused_and_a_new_game_starts()
    {
        PlayerPrefs.SetInt("SavePoint", 1);
        using (var file = File.Create(data + "/uninst.gm"))
            new BinaryFormatter().Serialize(file, new List<int> { 1 });
        var o = Level();
        Assert.Equal(0, PlayerPrefs.GetInt("SavePoint"));
        Assert.Contains("[analytics] new_game", o);
    }

    [Fact]
    public void A_save_point_raises_the_pref_and_the_next_start_puts_the_player_there()
    {
        Level();
        Game.mTaked = false;
        // A hospital save comes first so a save file exists. Leaving the hospital and entering the
        // save point then raises the pref to 3.
        Run("enter Hospital Player", "send GameManager SaveGame", "send GameManager Return", "exit Hospital Player", "enter SavePoint Player");
        Assert.Equal(3, PlayerPrefs.GetInt("SavePoint"));
        var o = Run("key R", "wait 3");
        // With the pref at 3, the reloaded level spawns the player at SavePointSpawn and replays
        // the opening briefing.
        Assert.Equal(Find("SavePointSpawn").transform.position, Find("Player").transform.position);
        Assert.Contains("SuccessText: Bandits are everywhere!", o);
    }

    [Fact]
    public void A_save_point_never_lowers_the_pref()
    {
        Level();
        // A pref above the save point's own value, 4 against 3, must survive entering it.
        PlayerPrefs.SetInt("SavePoint", 4);
        Run("enter SavePoint Player");
        Assert.Equal(4, PlayerPrefs.GetInt("SavePoint"));
    }

    [Fact]
    public void Releasing_R_reloads_the_level()
    {
        Level();
        var player = Find("Player");
        Assert.Contains("[scene] level_1", Run("key R"));
        // The old Player reference now compares false, as Unity does for a destroyed object, while
        // Find returns the new scene's Player.
        Assert.False(player);
        Assert.NotNull(Find("Player"));
    }
}
