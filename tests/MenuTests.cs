/*
 * Checks the splash and menu scenes: the splash fade, how the play button picks or offers a save
 * from the SavePoint pref, the menu buttons' sounds, links, events and quit, the ad timer and
 * cooldown, rewarded ads, the colour picker and the analytics parameter builder. Each test loads
 * its scene through the engine and asserts on the tagged lines the commands print, such as scene
 * loads, shown and hidden panels, ads and links.
 */
using System;
using System.Collections.Generic;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void The_splash_fades_in_then_out_and_loads_the_menu()
    {
        Engine.Load("logo");
        Run("wait 0.5");
        // Half a second into the splash the logo is partly faded in, between 0.4 and 0.7 alpha.
        Assert.InRange(Get<Image>("Logo").color.a, 0.4f, 0.7f);
        // At the 2.9 s mark the logo is near full alpha and the menu has not loaded.
        Assert.DoesNotContain("[scene] menu", Run("wait 2.4"));
        Assert.InRange(Get<Image>("Logo").color.a, 0.98f, 1f);
        Assert.DoesNotContain("[scene] menu", Run("wait 1"));
        // By 3.9 s the logo has faded back to between 0.1 and 0.5 alpha. The menu loads by 6.1 s.
        Assert.InRange(Get<Image>("Logo").color.a, 0.1f, 0.5f);
        Assert.Contains("[scene] menu", Run("wait 2.2"));
    }

    [Fact]
    public void Play_without_progress_starts_a_new_game()
    {
        Engine.Load("menu");
        var o = Run("wait 0.1", "send PlayButton PlayButton");
        Assert.Contains("[analytics] new_game", o);
        Assert.Contains("[hidden] MenuGui", o);
        // With no SavePoint pref, play writes Save as 0 and loads level_1 straight away.
        Assert.Equal(0, PlayerPrefs.GetInt("Save", -1));
        Assert.Equal("level_1", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData(1, 0, true)]
    [InlineData(2, 1, true)]
    [InlineData(3, -1, false)]
    [InlineData(5, -1, false)]
    public void Play_picks_the_save_by_the_save_point(int savePoint, int save, bool loads)
    {
        // Pref 1 loads Save 0 and pref 2 loads Save 1. Pref 3 shows the SaveChoice panel instead
        // of loading. Pref 5 neither loads nor offers a choice. Save stays unset (-1) in the last
        // two rows. No row counts as a new game.
        PlayerPrefs.SetInt("SavePoint", savePoint);
        Engine.Load("menu");
        var o = Run("wait 0.1", "send PlayButton PlayButton");
        Assert.Equal(save, PlayerPrefs.GetInt("Save", -1));
        Assert.Equal(loads, o.Contains("[scene] level_1"));
        Assert.Equal(savePoint == 3, o.Contains("[shown] SaveChoice"));
        Assert.Contains("[hidden] MenuGui", o);
        Assert.DoesNotContain("new_game", o);
    }

    [Theory]
    [InlineData("true", 0, "load_last_save")]
    [InlineData("false", 1, "load_start_mission")]
    public void The_load_choice_picks_the_save_file(string last, int save, string analytics)
    {
        Engine.Load("menu");
        // The argument picks the file: "true" sets Save 0 for the last save and "false" sets Save
        // 1 for the mission start, each with its own event.
        var o = Run("wait 0.1", "send PlayButton LoadScene " + last);
        Assert.Equal(save, PlayerPrefs.GetInt("Save", -1));
        Assert.Contains("[analytics] " + analytics, o);
        Assert.Contains("[scene] level_1", o);
    }

    [Fact]
    public void The_menu_buttons_click_open_addresses_send_events_and_play()
    {
        Engine.Load("menu");
        // The ten-second wait lets the menu finish starting before the buttons. More and Rate open
        // fixed store pages, while OpenUrl and Analytics pass their argument through.
        var o = Run("wait 10", "send ClickButton Click", "send MainMenu OnBtnMore", "send MainMenu OnBtnRate",
            "send PlayButton OpenUrl https://example.com", "send PlayButton Analytics more_games");
        Assert.Contains("[sound] click", o);
        Assert.Contains("[url] https://play.google.com/store/apps/developer?id=example-developer", o);
        Assert.Contains("[url] https://play.google.com/store/apps/details?id=com.example.city", o);
        Assert.Contains("[url] https://example.com", o);
        Assert.Contains("[analytics] more_games", o);
        // Play hides the menu, shows the loading panel and plays a video ad before level_1 loads.
        o = Run("send MainMenu OnBtnPlay");
        Assert.Contains("[hidden] MenuGui", o);
        Assert.Contains("[shown] LoadingGui", o);
        Assert.Contains("[ads] unity ads video", o);
        Assert.Contains("[scene] level_1", o);
    }

    [Theory]
    [InlineData("MainMenu OnBtnQuit")]
    [InlineData("PlayButton Quit")]
    public void The_quit_buttons_end_the_game(string button)
    {
        Engine.Load("menu");
        Run("send " + button);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void Ads_come_on_a_timer_after_the_cooldown_and_rotate_networks()
    {
        Engine.Load("menu");
        // A request made after one second shows nothing at once. The ad plays later, by the end of
        // the 45 s wait.
        var o = Run("wait 1", "send AdsManager ShowAds MainMenu");
        Assert.Contains("[ads] adcolony configured", o);
        Assert.DoesNotContain("[ads] unity ads video", o);
        Assert.Contains("[ads] unity ads video", Run("wait 45"));
        // A request right after an ad shows nothing, because the cooldown is running.
        Assert.DoesNotContain("[ads] unity", Run("send AdsManager ShowAds MainMenu"));
        // After each 31 s wait a request shows at once. The order seen is video, then
        // interstitial, then video again.
        Assert.Contains("[ads] unity ads video", Run("wait 31", "send AdsManager ShowAds Garage"));
        Assert.Contains("[ads] chartboost interstitial", Run("wait 31", "send AdsManager ShowAds Loading"));
        Assert.Contains("[ads] unity ads video", Run("wait 31", "send AdsManager ShowAds MissionEnd"));
    }

    [Fact]
    public void A_finished_rewarded_ad_gives_the_player_50_health()
    {
        Engine.Load("menu");
        // The menu is loaded before the level, as in play, and the player's health is then read in
        // the level.
        Engine.Load("level_1");
        Run("wait 1");
        Assert.True(AdsManager.Instance.ShowAdsReward());
        // Each finished reward adds 50 health with no cap at 100: 100 becomes 150, and two more
        // make 250.
        Assert.Equal(150, Game.player.Health);
        Assert.True(AdsManager.Instance.ShowAdsReward());
        Assert.True(AdsManager.Instance.ShowAdsReward());
        Assert.Equal(250, Game.player.Health);
    }

    [Fact]
    public void On_Amazon_the_badges_switch_and_a_reward_waits_for_a_loaded_ad()
    {
        // Plays any rewarded video still loaded, so the first reward request below finds none.
        if (Chartboost.hasRewardedVideo(CBLocation.Default))
            Chartboost.showRewardedVideo(CBLocation.Default);
        Engine.Load("menu");
        // The market is switched before the first frame, so setup picks the badges for that market
        // and skips the other video network.
        Get<AdsManager>("AdsManager").market = Market.Amazon;
        var o = Run("wait 1");
        Assert.DoesNotContain("unity ads initialised", o);
        Assert.True(Find("AmazonBadge").activeSelf);
        Assert.False(Find("GoogleBadge").activeSelf);
        // The first request has no loaded ad and returns false. The second request succeeds.
        Assert.False(AdsManager.Instance.ShowAdsReward());
        Assert.True(AdsManager.Instance.ShowAdsReward());
    }

    [Fact]
    public void The_colour_picker_takes_its_colour_from_the_sliders()
    {
        Engine.Load("menu");
        Run("wait 0.1");
        // The sliders' starting values give (1, 0.5, 0.25). A slider change reaches the colour on
        // the next frame.
        Assert.Equal(new Color(1, 0.5f, 0.25f), Get<ColorPickerBySliders>("ColorPicker").color);
        Get<Slider>("Red").value = 0;
        Run("wait 0.1");
        Assert.Equal(0, Get<ColorPickerBySliders>("ColorPicker").color.r);
    }

    [Fact]
    public void The_parameter_builder_adds_into_the_given_dictionary_and_refuses_a_repeated_key()
    {
        var given = new Dictionary<string, object>();
        // Build returns the same dictionary that was passed in, not a copy.
        Assert.Same(given, new AnalyticsParameterBuilder(given).Add("coins", 5).Build());
        Assert.Equal(5, given["coins"]);
        // A key that is already present throws ArgumentException, like Dictionary.Add.
        Assert.Throws<ArgumentException>(() => new AnalyticsParameterBuilder(given).Add("coins", 6));
        Assert.Empty(new AnalyticsParameterBuilder().Build());
    }
}
