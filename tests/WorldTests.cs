/*
 * Checks level_1's world systems: fuel drain and car speed limits, pickups, weapon switching and
 * its HUD, barrel explosions, cars hitting the barrel and bandits, glass columns and the beam,
 * secrets and zones, the final trigger and ending, music and sounds, bandit and civilian voices,
 * the car camera and reflection probes, timed objects and the scene helpers. Each test sets state
 * on the named objects or on GameManager, drives them with waits, messages, trigger entries and
 * hits, and reads back positions, active flags, values and the printed sound and UI lines.
 */
using CoverShooter;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : GameTest
{
    [Fact]
    public void Fuel_drains_while_a_pedal_is_held_and_the_car_slows_with_damage_and_without_fuel()
    {
        Level();
        Run("send GasPedal OnPointerDown", "wait 10", "send GasPedal OnPointerUp");
        // Ten seconds with the gas pedal held drains fuel from 10 to 9, one tenth per second.
        Assert.Equal(9, Game.curFuel, 1);
        // The fuel bar's anchor follows fuel over its maximum: 9 / 10 = 0.9.
        Assert.Equal(0.9, Get<RectTransform>("FuelFill2").anchorMax.x, 2);
        Run("wait 1");
        // With the pedal released, a further second drains nothing.
        Assert.Equal(9, Game.curFuel, 1);
        var car = Get<RCC_CarControllerV3>("Car");
        Assert.Equal(220, car.maxspeed);
        Game.car.Health = 500;
        Run("wait 0.1");
        // Top speed scales with car health: 500 of 1000 health halves 220 to 110.
        Assert.Equal(110, car.maxspeed);
        Game.curFuel = 0;
        Run("wait 0.1");
        // With no fuel the speed drops to 0.22, a thousandth of full speed.
        Assert.Equal(0.22, car.maxspeed, 3);
        Run("send Car Deal 1000");
        Assert.True(Get<ParticleSystem>("CarSmoke").isPlaying);
    }

    [Fact]
    public void Pickups_drop_to_the_ground_heal_up_to_the_maximum_and_give_ammo_and_grenades()
    {
        Level();
        // The heal pickup is dropped onto the ground at y = 0.
        Assert.Equal(0, Find("HealItem").transform.position.y);
        Run("enter HealItem Player");
        // At full health the heal pickup is not used up.
        Assert.NotNull(Find("HealItem"));
        Game.player.Health = 90;
        Assert.Contains("[sound] pickup", Run("enter HealItem Player"));
        // From 90 health it heals up to the 100 cap and then destroys itself.
        Assert.Equal(100, Game.player.Health);
        Assert.Null(Find("HealItem"));
        Run("enter RifleAmmoItem Player", "enter GrenadeItem Player");
        // Picking up rifle ammo gives the rifle and 30 rounds, and the grenade pickup gives 2
        // grenades.
        Assert.Equal((true, 30, 2), (Game.haveRifle, Get<Gun>("Rifle").Ammo, Get<CharacterMotor>("Player").Grenade.Ammo));
        Assert.True(Find("RifleBar").activeSelf);
        Assert.False(Find("PistolBar").activeSelf);
    }

    [Fact]
    public void Pickups_are_not_collected_from_the_car()
    {
        Level();
        Run("send Car Act Player", "enter GrenadeItem Player");
        // With the player in the car, the grenade pickup gives nothing.
        Assert.Equal(0, Get<CharacterMotor>("Player").Grenade.Ammo);
    }

    [Fact]
    public void Only_the_guns_bar_shows_and_switching_needs_the_rifle_and_wraps()
    {
        Level();
        Assert.False(Find("RifleBar").activeSelf);
        // Without the rifle, switching from the pistol bar keeps the pistol bar.
        Run("send Player ChangeWeapon PistolBar");
        Assert.True(Find("PistolBar").activeSelf);
        Get<PlayerAmmo>("Player").haveRifle = true;
        Run("send Player ChangeWeapon PistolBar");
        Assert.Equal(Get<Gun>("Rifle"), Get<CharacterMotor>("Player").Gun);
        Assert.False(Find("PistolBar").activeSelf);
        Run("send Player ChangeWeapon RifleBar");
        // From the rifle the switch wraps back to the pistol and shows its bar again.
        Assert.Equal(Get<Gun>("Pistol"), Get<CharacterMotor>("Player").Gun);
        Assert.True(Find("PistolBar").activeSelf);
    }

    [Fact]
    public void The_ammo_hud_shows_rifle_ammo_grenades_and_the_kit()
    {
        Level();
        Get<Gun>("Rifle").Ammo = 12;
        Get<CharacterMotor>("Player").Grenade.Ammo = 3;
        Game.fillKit.fillAmount = 0.5f;
        // The HUD text and the kit fill are refreshed on the next frame.
        var o = Run("wait 0.1");
        Assert.Contains("RifleAmmoUI: 12\n", o);
        Assert.Contains("GrenadeAmmoUI: 3\n", o);
        Assert.Equal(0.5, Get<AmmoUI>("KitUI").kit.fillAmount);
    }

    [Fact]
    public void The_barrel_blows_up_the_characters_and_props_near_it()
    {
        Level();
        var o = Run("send Barrel Deal 10");
        // The blast kills Bandit3 near the barrel, while Bandit1, further away, survives.
        Assert.False(Get<CharacterMotor>("Bandit3").IsAlive);
        Assert.True(Get<CharacterMotor>("Bandit1").IsAlive);
        Assert.Contains("[sound] water", o);
        Assert.False(Find("BarrelFence").activeSelf);
        Assert.False(Find("Barrel").activeSelf);
        Assert.NotNull(Find("Explosion(Clone)"));
        Run("wait 5.1");
        // The explosion effect is removed a little after five seconds.
        Assert.Null(Find("Explosion(Clone)"));
        // The barrel is now inactive, so a hit on it fails and leaves the car undamaged.
        Assert.StartsWith("error:", Run("hit Barrel Car 5"));
        Assert.NotEqual(0, Game.car.Health);
    }

    [Fact]
    public void A_car_hitting_the_barrel_puts_the_player_out_and_is_wrecked_and_pushed()
    {
        Level();
        // Puts the player into the car, then drives it into the barrel at speed 5.
        Run("send Car Act2 PlayerMesh", "send Car Act Player", "hit Barrel Car 5");
        Assert.False(Get<RCC_EnterExitCar>("Car").isPlayerIn);
        Assert.True(Find("PlayerMesh").activeSelf);
        Assert.Null(Find("Player").transform.parent);
        Assert.Equal(0, Game.car.Health);
        // The blast pushes the car hard along negative x.
        Assert.True(Get<Rigidbody>("Car").velocity.x < -100);
        Assert.False(Get<CharacterMotor>("Bandit3").IsAlive);
    }

    [Fact]
    public void A_fast_car_runs_a_bandit_over_and_a_slow_one_does_not()
    {
        Level();
        // A hit at speed 8 leaves the bandit alive. At speed 10 it dies and its animator speed is
        // set to 7.
        Run("hit Bandit1 Car 8");
        Assert.True(Get<CharacterMotor>("Bandit1").IsAlive);
        Run("hit Bandit1 Car 10");
        Assert.False(Get<CharacterMotor>("Bandit1").IsAlive);
        Assert.Equal(7, Get<Animator>("Bandit1").speed);
    }

    [Fact]
    public void Glass_columns_break_fine_the_player_and_drop_the_beam_at_the_count()
    {
        Level();
        Game.coins = 10;
        // OnDead with true fines the player: 10 coins become 5.
        var o = Run("send GlassColumn1 OnHit", "send GlassColumn1 OnDead true");
        Assert.Contains("[sound] glass_hit", o);
        Assert.Contains("SuccessText: You are fined for damage to municipal property.", o);
        Assert.Equal(5, Game.coins);
        Assert.True(Find("GlassColumn1Shards").activeSelf);
        Assert.Null(Find("GlassColumn1"));
        // One broken column leaves the beam held up.
        Assert.True(Get<Rigidbody>("Beam").isKinematic);
        Run("send GlassColumn2 Deal 100");
        // Breaking the second column by damage takes no fine but releases the beam.
        Assert.Equal(5, Game.coins);
        Assert.False(Get<Rigidbody>("Beam").isKinematic);
        Run("wait 10.1");
        // The shards are removed after ten seconds.
        Assert.Null(Find("GlassColumn1Shards"));
    }

    [Fact]
    public void A_secret_pays_with_a_message_and_a_zone_switches_its_objects_once()
    {
        Level();
        // The car alone does not find the secret. Only the player on foot is paid the 15 coins.
        Run("enter SecretPlace Car");
        Assert.Equal(0, Game.coins);
        var o = Run("enter SecretPlace Player");
        Assert.Equal(15, Game.coins);
        Assert.Contains("MissPayText: Reward 15 coins", o);
        Assert.Contains("you found a secret place", o);
        o = Run("enter Sector2Zone Player");
        Assert.True(Find("Sector2Lights").activeSelf);
        Assert.False(Find("Sector1Gate").activeSelf);
        Assert.Contains("[analytics] sector_2_reached", o);
        // The zone turns itself off after switching its objects, so a second entry is an error.
        Assert.False(Find("Sector2Zone").activeSelf);
        Assert.Equal("error: Sector2Zone is switched off", Run("enter Sector2Zone Player").Trim());
    }

    [Fact]
    public void The_final_trigger_waits_for_the_boss_then_ends_the_game()
    {
        Level();
        Run("enter FinalTrigger Player");
        Assert.True(Find("FinalPanel").activeSelf);
        // While the boss lives the trigger only shows a panel. After the player leaves and the
        // boss dies, the panel is hidden.
        Run("exit FinalTrigger Player", "send Boss Deal 100");
        Assert.False(Find("FinalPanel").activeSelf);
        // With the boss dead, entering ends the game: a black screen, the HUD and crosshair off,
        // and a music track after the fly-up sound.
        var o = Run("enter FinalTrigger Player", "wait 1.1");
        Assert.True(Find("Black").activeSelf);
        Assert.False(Find("TPSPanel").activeSelf);
        Assert.False(Get<ThirdPersonCamera>("MainCamera").IsCrosshairEnabled);
        Assert.Contains("[sound] track_", o.Substring(o.IndexOf("[sound] fly_up")));
        Assert.True(Find("Ending").activeSelf);
        o = Run("send GameOver FinalMenu");
        Assert.True(Find("GameMenu").activeSelf);
        Assert.Contains("[sound] menu_theme", o);
        // After the final menu opens, level_1 reloads between the 9 s and 10 s marks.
        Assert.DoesNotContain("[scene]", Run("wait 9"));
        Assert.Contains("[scene] level_1", Run("wait 1"));
    }

    [Fact]
    public void Music_plays_the_next_track_whenever_both_sources_are_silent_and_wraps()
    {
        PlayerPrefs.SetInt("Mus", 2);
        // A stored Mus of 2 plays track_3 and stores 0, so the following track wraps to track_1
        // once both sources are silent.
        Assert.Contains("[sound] track_3", Level());
        Assert.Equal(0, PlayerPrefs.GetInt("Mus"));
        Assert.Contains("[sound] track_1", Run("wait 60"));
    }

    [Fact]
    public void The_music_fades_in_and_the_sound_effects_play()
    {
        Level();
        var music = AudioManager.instance;
        Run("send AudioManager ExitMenu");
        // ExitMenu drops the music close to silence, and it fades back to full within one second.
        Assert.True(music.inGameMusic.volume < 0.1f);
        Run("wait 1");
        Assert.Equal(1, music.inGameMusic.volume);
        var o = Run("send AudioManager StationMenu", "send AudioManager Click", "send AudioManager PlayReload", "send AudioManager GameFail");
        foreach (var sound in new[] { "station", "click", "reload", "fail" })
            Assert.Contains("[sound] " + sound + "\n", o);
        // After these sounds the in-game music is left at volume 0.
        Assert.Equal(0, music.inGameMusic.volume);
    }

    [Fact]
    public void A_bandit_shouts_its_voices_once_unless_it_dies_and_a_civilian_stops_talking()
    {
        Level();
        // One OnVoice plays both of the bandit's lines within eight seconds.
        var o = Run("send Bandit1 OnVoice", "wait 8");
        Assert.Contains("Bandit1_shout", o);
        Assert.Contains("Bandit1_threat", o);
        // A second OnVoice for the same bandit plays nothing.
        Assert.DoesNotContain("Bandit1", Run("send Bandit1 OnVoice", "wait 8"));
        // A bandit killed right after shouting never plays its threat.
        Assert.DoesNotContain("Bandit2_threat", Run("send Bandit2 OnVoice", "send Bandit2 Deal 100", "wait 8"));
        Run("send Civilian OnVoice");
        // A civilian's OnVoice hides its talk bubble.
        Assert.False(Find("TalkBubble").activeSelf);
    }

    [Fact]
    public void The_car_camera_keeps_behind_and_above_and_the_probes_mirror_the_main_camera()
    {
        Level();
        Run("wait 3");
        var camera = Find("CarCamera").transform.position;
        // After three seconds the car camera sits at (-1, 3, 5) when rounded.
        Assert.Equal((-1, 3, 5), ((int)System.Math.Round(camera.x), (int)System.Math.Round(camera.y), (int)System.Math.Round(camera.z)));
        Find("MainCamera").transform.position = new Vector3(1, 3, 2);
        Run("wait 0.1");
        // The probes mirror the main camera: (1, 3, 2) gives (1, -3, 2) for the first and (1, 3,
        // -2) for the second.
        Assert.Equal(new Vector3(1, -3, 2), Find("ReflectionProbe").transform.position);
        Assert.Equal(new Vector3(1, 3, -2), Find("ReflectionProbe1").transform.position);
    }

    [Fact]
    public void Timed_objects_switch_and_go_after_their_delays()
    {
        // Loads the scene directly rather than through Level(), so the early state at 0.9 s can be
        // checked.
        Engine.Load("level_1");
        Run("wait 0.9");
        Assert.False(Find("Streetlight").activeSelf);
        Assert.True(Find("Steam").activeSelf);
        Run("wait 2.2");
        Assert.True(Find("Streetlight").activeSelf);
        Assert.False(Find("Steam").activeSelf);
        // By 3.1 s the wreck is gone while its debris remains, and the debris is gone by 4.1 s.
        Assert.Null(Find("Wreck"));
        Assert.NotNull(Find("Debris"));
        Run("wait 1");
        Assert.Null(Find("Debris"));
        // Its part was detached from the debris first, so it still exists after the debris is
        // destroyed.
        Assert.Null(Find("DebrisPart").transform.parent);
    }

    [Fact]
    public void The_scene_helpers_collect_covers_hold_the_ui_log_and_remove_themselves()
    {
        var o = Level();
        // The cover manager holds the level's two covers, and the controller holds the pause
        // button.
        Assert.Equal(2, CoverManager.Instance.cover.Length);
        Assert.Same(Find("PauseButton"), GameController.Instance.buttonPause);
        Assert.Contains("[log] False\n[log] False", o);
        Run("enter MusicZone Car");
        // The music trigger removes its own component once the car enters.
        Assert.Null(Get<MusicTrig>("MusicZone"));
    }
}
