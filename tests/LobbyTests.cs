/*
 * Drives the lobby scene through the Game harness and checks the gold display, the privacy window,
 * the shops, the level list, settings, backgrounds and what is saved across starts. Each test
 * starts a new Game, which begins in the lobby with 100 gold unless a save is kept or level states
 * are given. The shop tests follow the gold step by step, and a purchase is refused with the
 * NoMoney sound when gold is short. Every test except the backgrounds one ends by checking the log
 * holds no exception.
 */
using System.Linq;
using Ui;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
    [Fact]
    public void FirstStartShowsGoldPlaysMusicActivatesTheAppAndOpensThePrivacyPolicy()
    {
        var game = new Game();
        var screen = game.Do("show");
        Assert.Contains("Gold/Amount: \"100\"", screen);
        Assert.Contains("playing: Lobby (loop)", screen);
        Assert.DoesNotContain("PrivacyPolicyWindow", screen);
        // The FB log lines show that the app is initialised and activated at start, and again
        // after a pause and resume.
        Assert.Contains("FB: initialised", game.Log);
        Assert.Contains("FB: app activated", game.Log);

        // The privacy window opens after about a second, with its box already checked.
        Assert.Contains("PrivacyPolicyWindow/Check: [Check On]", game.Do("wait 1.1", "show"));
        Assert.Contains("PrivacyPolicyWindow/Check: [Check Off]", game.Do("click Check", "show"));
        Assert.Contains("PrivacyPolicyWindow/Check: [Check On]", game.Do("click Check", "show"));
        Assert.DoesNotContain("PrivacyPolicyWindow", game.Do("click Continue", "show"));
        Assert.Contains("FB: app activated", game.Do("pause", "resume"));
        Assert.DoesNotContain("Exception", game.Log);
    }

    [Fact]
    public void WeaponShopSellsEquipsAndRefusesWithoutGold()
    {
        var game = new Game();
        var screen = game.Do("click Weapon", "wait 1", "show");
        // The shop lists Weapon 2 with 30 damage, 2 shots per second and a price of 60, while the
        // first weapon starts in use.
        Assert.Contains("Weapon 2/Name: \"Desert Eagle\"", screen);
        Assert.Contains("Weapon 2/Damage: \"30\"", screen);
        Assert.Contains("Weapon 2/Rate: \"2 sh/s\"", screen);
        Assert.Contains("Weapon 2/Buy/Price/Amount: \"60\"", screen);
        Assert.Contains("Weapon 1/Buy/State: \"USED\"", screen);
        Assert.Contains("Weapon/Text: \"Lobby\"", screen);

        screen = game.Do("click Weapon 2/Buy", "show");
        // Buying Weapon 2 takes 60 of the 100 gold, leaving 40, and equips it straight away.
        Assert.Equal(40, Global.GoldAmount);
        Assert.Contains("Weapon 2/Buy/State: \"USED\"", screen);
        Assert.Contains("Weapon 1/Buy/State: \"TAKE\"", screen);
        var models = Object.FindObjectOfType<Player.PlayerInLobbyController>().transform;
        // Exactly one child model of the lobby player is active, and it must match the equipped
        // weapon.
        Assert.Equal("Desert_Eagle", Enumerable.Range(0, models.childCount).Select(models.GetChild)
            .Single(t => t.gameObject.activeSelf).name);

        screen = game.Do("click Weapon 3/Buy", "show");
        // With 40 gold Weapon 3 cannot be bought, so gold stays at 40 and its button still says
        // BUY.
        Assert.Contains("playing: NoMoney", screen);
        Assert.Equal(40, Global.GoldAmount);
        Assert.Contains("Weapon 3/Buy/BuyText: \"BUY\"", screen);

        // Weapons already owned can be switched back and forth without paying again.
        screen = game.Do("click Weapon 1/Buy", "show");
        Assert.Contains("Weapon 1/Buy/State: \"USED\"", screen);
        Assert.Contains("Weapon 2/Buy/State: \"TAKE\"", screen);

        screen = game.Do("click Weapon 2/Buy", "click Weapon", "wait 1", "show");
        Assert.Contains("Weapon/Text: \"Weapon\"", screen);
        Assert.Contains("Gold/Amount: \"40\"", screen);
        game.Do("click Weapon", "wait 1");
        var scroll = Object.FindObjectOfType<WeaponsWindowView>().GetComponentInChildren<ScrollRect>();
        // Opening the shop again scrolls near the top.
        Assert.InRange(scroll.verticalNormalizedPosition, 0.8f, 0.9f);
        Assert.DoesNotContain("Exception", game.Log);
    }

    [Fact]
    public void ConsumablesAreBoughtThroughThePurchaseWindow()
    {
        var game = new Game();
        var screen = game.Do("click Power/Buy", "wait 0.1", "show");
        Assert.Contains("PurchaseWindow/Title: \"Power\"", screen);
        Assert.Contains("PurchaseWindow/Description: \"DMG - X2\"", screen);
        // Power costs 40; closing the window without buying leaves gold at 100.
        Assert.Contains("PurchaseWindow/Price: \"40\"", screen);

        screen = game.Do("click PurchaseWindow/Close", "show");
        Assert.DoesNotContain("PurchaseWindow", screen);
        Assert.Contains("Gold/Amount: \"100\"", screen);

        screen = game.Do("click Power/Buy", "wait 0.1", "click PurchaseWindow/Buy", "show");
        Assert.Contains("Gold/Amount: \"60\"", screen);
        Assert.Contains("Power/Count: \"1\"", screen);

        screen = game.Do("click AidKit/Buy", "wait 0.1", "show");
        Assert.Contains("PurchaseWindow/Title: \"Health\"", screen);
        Assert.Contains("PurchaseWindow/Description: \"HP + 25%\"", screen);
        screen = game.Do("click PurchaseWindow/Buy", "show");
        // Power takes 100 to 60 and the aid kit takes 60 to 30, so the aid kit costs 30.
        Assert.Contains("Gold/Amount: \"30\"", screen);
        Assert.Contains("AidKit/Count: \"1\"", screen);

        // With 30 gold the 40-gold power is refused at once, without opening the purchase window.
        screen = game.Do("click Power/Buy", "show");
        Assert.Contains("playing: NoMoney", screen);
        Assert.DoesNotContain("PurchaseWindow", screen);
        Assert.DoesNotContain("Exception", game.Log);
    }

    [Fact]
    public void LevelListShowsStatesSelectsSnapsAndPlays()
    {
        // A state of 20 marks level 1 complete with two stars, and a state of 1 marks level 2
        // opened; the current level starts at 2, the first open one.
        var game = new Game(true, ("LevelState_1", 20), ("LevelState_2", 1));

        var screen = game.Do("click BottomPanel/Play", "wait 1", "show");
        Assert.Equal(new[] {"COMPLETE", "OPENED", "LOCKED"}, Object.FindObjectsOfType<LevelInfoView>()
            .Select(v => v.GetComponentsInChildren<Text>().Single().text));
        Assert.Contains("BottomPanel/Play: [Play Level]", screen);
        Assert.Equal(new[] {"star on", "star on", "star off"}, Object.FindObjectOfType<LevelInfoView>()
            .transform.GetChild(0).GetComponentsInChildren<Image>().Select(i => i.sprite.name));
        Assert.Equal(2, Global.CurrentLevel);

        game.Do("click Level Button(Clone)[1]");
        Assert.Equal(1, Global.CurrentLevel);
        Assert.Equal(new[] {true, false, false},
            Object.FindObjectsOfType<LevelInfoView>().Select(v => v.FrameSelectedImage.enabled));

        // Dragging 700 left snaps to the locked level 3, so Play is disabled; dragging 330 back
        // snaps to level 2.
        Assert.Contains("BottomPanel/Play: can't be clicked", game.Do("drag LevelWindow/Scroll -700", "wait 1", "show"));
        Assert.Equal(3, Global.CurrentLevel);
        Assert.DoesNotContain("BottomPanel/Play: can't be clicked", game.Do("drag LevelWindow/Scroll 330", "wait 1", "show"));
        Assert.Equal(2, Global.CurrentLevel);

        game.Do("click LevelWindow/Play", "wait 1");
        // Playing loads scene 1, where the GameManager lives.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Object.FindObjectOfType<DefaultNamespace.GameManager>());
        Assert.DoesNotContain("Exception", game.Log);
    }

    [Fact]
    public void SettingsSwitchSoundAndMusicAndSetTheSensitivity()
    {
        var game = new Game();
        var screen = game.Do("click TopPanel/Settings", "wait 0.1", "show");
        Assert.Contains("SettingsWindow/Sound: [Toggle On]", screen);
        Assert.Contains("SettingsWindow/SensitivityField/Text: \"2.0\"", screen);
        Assert.DoesNotContain("SettingsWindow/Menu", screen);
        Assert.Contains("CameraPanel/FirstPerson/Check: [Check]", screen);
        Assert.DoesNotContain("ThirdPerson/Check", screen);

        Assert.Contains("SettingsWindow/Sound: [Toggle Off]", game.Do("click SettingsWindow/Sound", "show"));
        // Switching sound off is saved as 0 under SoundState.
        Assert.Equal(0, PlayerPrefs.GetInt("SoundState"));
        screen = game.Do("click SettingsWindow/Music", "show");
        Assert.Contains("SettingsWindow/Music: [Toggle Off]", screen);
        Assert.DoesNotContain("playing: Lobby", screen);
        Assert.Contains("playing: Lobby (loop)", game.Do("click SettingsWindow/Music", "show"));

        Assert.Contains("SensitivityField/Text: \"5.0\"", game.Do("slide Sensitivity 5", "show"));
        Assert.Equal(5, Global.CameraSens);
        // Typing a value into the field moves the slider and the stored sensitivity together.
        game.Do("type SensitivityField 3.5");
        Assert.Equal(3.5f, Object.FindObjectOfType<Slider>().value);
        Assert.Equal(3.5f, Global.CameraSens);

        screen = game.Do("click ThirdPerson", "show");
        Assert.Equal("False", Global.IsFpsCamera);
        Assert.Contains("CameraPanel/ThirdPerson/Check: [Check]", screen);
        Assert.DoesNotContain("FirstPerson/Check", screen);

        Assert.DoesNotContain("SettingsWindow", game.Do("click SettingsWindow/Close", "show"));
        Assert.DoesNotContain("Exception", game.Log);
    }

    [Fact]
    public void BackgroundsChangeAndTheMusicCreditOpensItsAddress()
    {
        var game = new Game();
        Assert.Contains("Backgrounds/First: [Back 1]", game.Do("show"));
        // The backgrounds move on every 7 seconds: after 14 seconds the first slot shows Back 3
        // and the second Back 1.
        var screen = game.Do("wait 7", "show");
        Assert.DoesNotContain("Backgrounds/First", screen);
        Assert.Contains("Backgrounds/Second: [Back 2]", screen);
        screen = game.Do("wait 7", "show");
        Assert.Contains("Backgrounds/First: [Back 3]", screen);
        Assert.Contains("Backgrounds/Second: [Back 1]", screen);

        Assert.Contains("open URL: https://example.com/music", game.Do("click MusicBy"));
    }

    [Fact]
    public void SecondStartKeepsGoldWeaponsAndConsumables()
    {
        var first = new Game();
        first.Do("wait 1.1", "click Continue", "click AidKit/Buy", "wait 0.1", "click PurchaseWindow/Buy",
            "click Weapon", "wait 1", "click Weapon 2/Buy");

        var second = new Game(newSave: false);
        var screen = second.Do("wait 1.5", "show");
        // 100 gold minus 30 for the aid kit and 60 for Weapon 2 leaves 10, and a second start with
        // newSave false must show that.
        Assert.Contains("Gold/Amount: \"10\"", screen);
        Assert.Contains("AidKit/Count: \"1\"", screen);
        Assert.DoesNotContain("PrivacyPolicyWindow", screen);
        Assert.Contains("Weapon 2/Buy/State: \"USED\"", second.Do("click Weapon", "wait 1", "show"));
        Assert.DoesNotContain("Exception", first.Log + second.Log);
    }
}
