/*
 * Drives whole levels through the Game harness's text commands (walk, look, wait, click, slide,
 * show) and checks the screen dump, the log and live scene objects. Each test builds a new Game,
 * enters the level and then follows one strand of play: spawning, shooting, pickups, consumables,
 * winning, losing, settings or saved level states. Screen lines read as path: "text" or path:
 * [sprite], and game.Show(path) returns one such line or an empty string when nothing matches.
 * Every test ends by checking that the log holds no exception.
 */
using System.Linq;
using DefaultNamespace;
using Enemy;
using Player;
using Ui;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// FindObjectsOfType skips inactive objects, so a pooled item that has been parked does not
    /// count here.
    /// </summary>
    private static bool Has(string name) => Object.FindObjectsOfType<Transform>().Any(t => t.name == name);

    [Fact]
    public void StartPlacesThePlayerTurnsOnTheFirstTriggerAndFillsTheHud()
    {
        var game = new Game();
        game.EnterLevel();
        var screen = game.Do("show");
        Assert.Contains("HUD/Gold/Amount: \"0\"", screen);
        Assert.Contains("HUD/Headshots/Count: \"0/2\"", screen);
        Assert.Contains("HUD/HealthGoal/Text: \"> 50%\"", screen);
        Assert.Contains("playing: BattleMusic2 (loop)", screen);
        var player = GameObject.FindGameObjectWithTag("Player").transform;
        // The player starts at x 0, z -2; y is left out so terrain height does not matter.
        Assert.Equal((0f, -2f), (player.position.x, player.position.z));
        Assert.Equal(new[] {true, false},
            Object.FindObjectsOfType<ActivationTrigger>().Select(t => t.GetComponent<BoxCollider>().enabled));
        var pooled = PrefabPoolingSystem.GetAllPrespownGO();
        // The pool is filled before play starts: seven monsters and twenty damage texts are
        // already made and parked.
        Assert.Equal(7, pooled.Count(go => go.GetComponent<EnemyHealth>() != null));
        Assert.Equal(20, pooled.Count(go => go.GetComponent<DamageTextEffect>() != null));

        game.Do("walk Trigger1", "wait 0.1");
        var map = Object.FindObjectOfType<MiniMapView>().transform.position;
        // After a tenth of a second the minimap sits over the player in x and z.
        Assert.Equal((player.position.x, player.position.z), (map.x, map.z));
        Assert.DoesNotContain("Exception", game.Log);
    }

    [Fact]
    public void WavesComeOutOfPortalsInBatchesAndTheBossAfterItsDelay()
    {
        var game = new Game();
        game.EnterLevel();
        Assert.Contains("HUD/NextWave/Text: \"Next wave: 2\"", game.Do("walk Trigger1", "look Evacuation1", "wait 0.1", "show"));
        var screen = game.Do("wait 3", "show");
        // The counter shows 3 while only two monsters exist, so it counts the whole batch,
        // including those still to come out of the portals.
        Assert.Contains("HUD/Monsters/Count: \"3\"", screen);
        Assert.Equal(2, Object.FindObjectsOfType<PortalView>().Length);
        Assert.Equal(2, Object.FindObjectsOfType<EnemyHealth>().Length);
        game.Do("wait 3");
        // The third monster comes out three seconds later, and the portals close once the batch is
        // out.
        Assert.Equal(3, Object.FindObjectsOfType<EnemyHealth>().Length);
        game.Do("wait 3.5");
        Assert.Empty(Object.FindObjectsOfType<PortalView>());

        // Fight runs until the HUD again announces a next wave, that is, until the first wave is
        // cleared.
        game.Fight(30, until: () => game.Show("NextWave/Text").Contains("Next wave"));
        screen = game.Do("wait 2.5", "show");
        // After 2.5 seconds the boss countdown reads 4; the boss appears within the next 4 seconds
        // and the timer leaves the HUD.
        Assert.Contains("HUD/BossTimer/Text: \"4\"", screen);
        Assert.DoesNotContain(Object.FindObjectsOfType<EnemyHealth>(), m => m.name == "Boss(Clone)");
        game.Do("wait 4");
        Assert.Contains(Object.FindObjectsOfType<EnemyHealth>(), m => m.name == "Boss(Clone)");
        Assert.DoesNotContain("HUD/BossTimer", game.Do("show"));
        Assert.DoesNotContain("Exception", game.Log);
    }

    [Fact]
    public void ShootingHurtsMonstersWithHeadshotsCountedAndKillsDropItems()
    {
        var game = new Game();
        game.EnterLevel();
        game.Do("walk Trigger1", "wait 4", "look Head[1]", "wait 0.1");
        var screen = game.Do("show");
        // The bar figures fit a monster of 60 points: a 30 head hit leaves 50%, and the later 20
        // body hit leaves 10 of 60, shown as 17%.
        Assert.Contains("DamageText(Clone): \"30\"", screen);
        Assert.Contains("HUD/Headshots/Count: \"1/2\"", screen);
        Assert.Contains("HUD/EnemyHealth/Bar: [Enemy Hp 50%]", screen);
        Assert.Contains("playing: Shoot_Revolver", screen);
        Assert.Contains(Object.FindObjectsOfType<ObjectDestroyer>(), o => o.name == "Blood(Clone)");

        // A body shot does not raise the headshot count, which stays at 1 of the 2 the level asks
        // for.
        Assert.Contains("HUD/Headshots/Count: \"1/2\"", game.Do("look Zombie(Clone)", "wait 0.4", "show"));
        screen = game.Do("look Zombie(Clone)", "wait 0.2", "show");
        Assert.Contains("DamageText(Clone): \"20\"", screen);
        Assert.Contains("HUD/EnemyHealth/Bar: [Enemy Hp 17%]", screen);
        screen = game.Do("look Zombie(Clone)", "wait 0.5", "show");
        // The third hit kills the monster, so the count drops from 3 to 2, the enemy bar hides and
        // gold drops.
        Assert.Contains("HUD/Monsters/Count: \"2\"", screen);
        Assert.DoesNotContain("HUD/EnemyHealth", screen);
        Assert.True(Has("Gold(Clone)"));

        // Damage texts near the camera are shrunk to 60%, each time they are used again too.
        game.Do("look Evacuation1", "wait 10");
        game.Fight(4);
        var texts = PrefabPoolingSystem.GetAllPrespownGO().Where(go => go.GetComponent<DamageTextEffect>() != null).ToList();
        // At least one text must be exactly 0.6, and none may fall below it, so repeated use must
        // not shrink a text twice.
        Assert.Contains(texts, t => System.Math.Abs(t.transform.localScale.x - 0.6f) < 0.001f);
        Assert.All(texts, t => Assert.True(t.transform.localScale.x > 0.599f));
        Assert.DoesNotContain("Exception", game.Log);
    }

    [Fact]
    public void AWaveEntryOfNoMonstersLetsThePortalsClose()
    {
        // This edits the shared wave data in place, so the finally block must take the added entry
        // off again, or other tests would see a fifth entry.
        var entries = Scenes.GameData.Waves.Get("Wave1_1").ContentWaves;
        entries.Add(new WaveContent {PrefabEnemy = TypeEnemy.Shooter, EnemyAmount = 0});
        try
        {
            var game = new Game();
            game.EnterLevel();
            game.Do("walk Trigger1", "look Evacuation1", "wait 12");
            // The zero-sized entry adds no monster, and the portals still close after the real
            // batches.
            Assert.Equal(3, Object.FindObjectsOfType<EnemyHealth>().Length);
            Assert.Empty(Object.FindObjectsOfType<PortalView>());
            Assert.DoesNotContain("Exception", game.Log);
        }
        finally
        {
            entries.RemoveAt(entries.Count - 1);
        }
    }

    [Fact]
    public void MonstersHitThePlayerUntilTheLoseWindowOpens()
    {
        var game = new Game();
        game.EnterLevel();
        game.Do("walk Trigger1", "wait 0.1", "walk SpawnPoint3", "look Evacuation1");
        // The player stands at a spawn point and does not shoot, so monsters reach and hit them
        // within 30 seconds.
        game.WaitFor(() => game.Do("show").Contains("Indicators/Hit"), 30);
        var screen = game.Do("show");
        Assert.Contains("playing: MonsterAttack1", game.Log);
        Assert.DoesNotContain("HUD/Health/Text: \"100%\"", screen);
        // The health-goal star stays on while health is above the 50% goal shown in the HUD.
        Assert.Contains("HealthGoal/Star: [StarOn]", screen);

        game.WaitFor(() => game.Show("HealthGoal/Star").Contains("StarOff"), 30);
        // The low-health indicator is still hidden when the star goes off and only shows once
        // health falls further.
        Assert.Equal("", game.Show("Indicators/Low Health"));
        game.WaitFor(() => game.Show("Indicators/Low Health") != "", 30);
        Assert.Equal("", game.Show("EndLevelWindow/Result"));

        game.WaitFor(() => game.Show("EndLevelWindow/Result").Contains("YOU LOSE"), 30);
        screen = game.Do("show");
        Assert.Contains("HUD/Health/Text: \"0%\"", screen);
        Assert.Contains("paused", screen);
        // A lost level offers no Next button, only the paused end window.
        Assert.DoesNotContain("EndLevelWindow/Next", screen);
        Assert.DoesNotContain("Exception", game.Log);
    }

    [Fact]
    public void TheShooterFiresBulletsAndTheFlyerFliesDownAtThePlayer()
    {
        // Saved states of 30 for level 1 and 1 for level 2 make the game start on Level2.
        var game = new Game(true, ("LevelState_1", 30), ("LevelState_2", 1));
        game.EnterLevel();
        Assert.Equal("Level2", GameManager.Instance.Level.NameLevel);
        // The map turns with the player's start heading, 90 degrees here: its top points to -x.
        Assert.Equal(-1f, Object.FindObjectOfType<MiniMapView>().transform.TransformDirection(Vector3.up).x, 3);
        game.Do("walk Trigger1", "look Evacuation1");
        var player = GameObject.FindGameObjectWithTag("Player").transform.position;
        game.WaitFor(() => Object.FindObjectOfType<FlyingCharacterController>() != null, 12);
        var flyer = Object.FindObjectOfType<FlyingCharacterController>().transform;
        var start = flyer.position;
        // The flyer spawns more than 5 units up and has to come down to within 3 units of the
        // player.
        Assert.True(start.y > 5);

        game.WaitFor(() => Object.FindObjectOfType<BulletView>() != null, 15);
        game.WaitFor(() => (flyer.position - player).magnitude < 3, 15);
        Assert.True((flyer.position - player).magnitude < 3);
        Assert.DoesNotContain("HUD/Health/Text: \"100%\"", game.Do("show"));
        Assert.DoesNotContain("Exception", game.Log);
    }

    [Fact]
    public void PickupsAddGoldAidKitsAndPowerUps()
    {
        var game = new Game();
        game.EnterLevel();
        // An aid kit lies in the level from the start, so walking onto it gives the first kit.
        var screen = game.Do("walk AidKit(Clone)", "wait 0.1", "show");
        Assert.Contains("HUD/AidKit/Amount: \"1\"", screen);
        Assert.DoesNotContain("HUD/AidKit: can't be clicked", screen);
        Assert.Equal(1, Global.AidKitAmount);
        // Using the kit takes the count back to 0 both in the HUD and in the global store.
        Assert.Contains("HUD/AidKit/Amount: \"0\"", game.Do("click HUD/AidKit", "show"));
        Assert.Equal(0, Global.AidKitAmount);

        game.Do("walk Trigger1");
        game.Fight(30, until: () => Has("Gold(Clone)"));
        var gold = Object.FindObjectsOfType<ItemView>().Single(i => i.name == "Gold(Clone)").gameObject;
        screen = game.Do("walk Gold(Clone)", "wait 0.1", "show");
        Assert.DoesNotContain("HUD/Gold/Amount: \"0\"", screen);
        // The player starts with 100 gold, so picking up the drop must add to it.
        Assert.True(Global.GoldAmount > 100);

        // The next kill's gold is the same object again, and it stays its own 15 seconds.
        game.Do("look Evacuation1", "wait 2");
        game.Fight(30, until: () => gold.activeSelf);
        game.Do("look Evacuation1", "wait 0.5");
        // Together with the 0.5 second wait, 13.5 seconds stays under the 15 second lifetime, so
        // the gold must still be active when this loop ends.
        game.Fight(13.5f, until: () => !gold.activeSelf);
        Assert.True(gold.activeSelf);

        game.Fight(60, until: () => Has("Power(Clone)"));
        screen = game.Do("walk Power(Clone)", "wait 0.1", "show");
        Assert.Contains("HUD/Power/Amount: \"1\"", screen);
        Assert.Equal(1, Global.PowerAmount);
        Assert.DoesNotContain("Exception", game.Log);
    }

    [Fact]
    public void AidKitHealsAndPowerDoublesTheDamageThenBothCoolDown()
    {
        var game = new Game();
        // Dismisses the privacy window and buys one aid kit and one power in the lobby before the
        // level starts.
        game.Do("wait 1.1", "click Continue", "click AidKit/Buy", "wait 0.1", "click PurchaseWindow/Buy",
            "click Power/Buy", "wait 0.1", "click PurchaseWindow/Buy");
        game.EnterLevel();
        game.Do("walk Trigger1", "look Evacuation1");
        while (game.Show("HUD/Health/Text").Contains("100%")) game.Do("wait 0.5");
        game.Do("wait 2");

        // Takes the number between the quotes and strips the percent sign, for example "75%" gives
        // 75.
        var before = int.Parse(game.Show("HUD/Health/Text").Split('"')[1].TrimEnd('%'));
        var screen = game.Do("click HUD/AidKit", "show");
        // The heal adds 25 points with 100 as the cap: 60 becomes 85 and 90 becomes 100.
        Assert.Contains($"HUD/Health/Text: \"{System.Math.Min(100, before + 25)}%\"", screen);
        Assert.Contains("HUD/AidKit/Amount: \"0\"", screen);
        // One second into the cooldown the bar shows 90%; after the 10.5 second fight below, both
        // the heal effect and the cooldown are gone.
        Assert.Contains("HUD/AidKit/Cooldown: [Cooldown 90%]", game.Do("wait 1", "show"));
        Assert.True(Has("AidKitEffect"));

        screen = game.Do("click HUD/Power", "look Zombie(Clone)", "wait 0.1", "show");
        // With power on, a body hit does 40 instead of 20, and the button locks while the boost
        // lasts.
        Assert.Contains("DamageText(Clone): \"40\"", screen);
        Assert.Contains("HUD/Power: can't be clicked", screen);

        game.Fight(10.5f);
        Assert.False(Has("AidKitEffect"));
        screen = game.Do("show");
        Assert.Contains("HUD/AidKit: can't be clicked", screen);
        Assert.DoesNotContain("HUD/AidKit/Cooldown", screen);
        before = int.Parse(game.Show("HUD/Health/Text").Split('"')[1].TrimEnd('%'));
        // With no kits left, clicking leaves health as it was.
        Assert.Contains($"HUD/Health/Text: \"{before}%\"", game.Do("click HUD/AidKit", "show"));
        Assert.DoesNotContain("Exception", game.Log);
    }

    [Fact]
    public void WalkingIntoTheEvacuationPointWinsWithStarsGoldAndDropsAndNextLoadsTheNextLevel()
    {
        var game = new Game();
        game.EnterLevel();
        game.Do("walk Trigger1");
        // Aiming at heads earns the headshot star, so the evacuation win below gives all three
        // stars.
        game.Fight(120, atHeads: true, until: () => game.Show("NextWave/Text").Contains("End level"));
        Assert.True(Object.FindObjectsOfType<EvacuationPoint>().Single(p => p.name == "Evacuation1")
            .GetComponent<CapsuleCollider>().enabled);
        var gold = Global.GoldAmount;
        var inLevel = int.Parse(game.Show("HUD/Gold/Amount").Split('"')[1]);

        var screen = game.Do("walk Evacuation1", "wait 0.1", "show");
        Assert.Contains("EndLevelWindow/Result: \"VICTORY\"", screen);
        Assert.Equal(3, screen.Split('\n').Count(l => l.Contains("EndLevelWindow/Stars/Star") && l.Contains("[star on]")));
        // The win adds a reward of 20 gold to both the level's gold and the global total.
        Assert.Contains($"Rewards/Gold/Amount: \"{inLevel + 20}\"", screen);
        Assert.Equal(gold + 20, Global.GoldAmount);
        Assert.Contains("Rewards/Drop 1: [Health]", screen);
        Assert.Contains("Rewards/Drop 2: [Power]", screen);
        Assert.Equal(int.Parse(game.Show("Rewards/Drop 1/Amount").Split('"')[1]), Global.AidKitAmount);
        // Three stars store 30 for level 1, and level 2 is stored as opened with 1.
        Assert.Equal(30, PlayerPrefs.GetInt("LevelState_1"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelState_2"));
        Assert.Contains("playing: StarEndLevel", game.Do("wait 0.7", "show"));

        game.Do("click EndLevelWindow/Next", "wait 0.1");
        Assert.Equal(2, Global.CurrentLevel);
        Assert.Equal("Level2", GameManager.Instance.Level.NameLevel);
        Assert.DoesNotContain("paused", game.Do("show"));
        Assert.DoesNotContain("Exception", game.Log);
    }

    [Fact]
    public void TheEndLevelTimerWinsTooThenReplayPlaysAgainAndMenuShowsTheLevelDone()
    {
        var game = new Game();
        game.EnterLevel();
        game.Do("walk Trigger1");
        game.Fight(120, until: () => game.Show("NextWave/Text").Contains("End level"));
        // Not using the evacuation point lets the end-of-level timer win after 20 seconds; with no
        // headshots only two stars light.
        var screen = game.Do("wait 20", "show");
        Assert.Contains("EndLevelWindow/Result: \"VICTORY\"", screen);
        Assert.Equal(2, screen.Split('\n').Count(l => l.Contains("EndLevelWindow/Stars/Star") && l.Contains("[star on]")));

        screen = game.Do("click EndLevelWindow/Replay", "wait 0.5", "show");
        Assert.Equal("Level1", GameManager.Instance.Level.NameLevel);
        // Replay restarts Level1 with the headshot count reset and no end window.
        Assert.Contains("HUD/Headshots/Count: \"0/2\"", screen);
        Assert.DoesNotContain("EndLevelWindow", screen);

        // The replay ends on the timer too, and the menu then shows level 1 complete, level 2
        // opened and level 3 locked.
        game.Do("walk Trigger1", "look Evacuation1", "wait 40", "click EndLevelWindow/Menu", "wait 0.1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(new[] {"COMPLETE", "OPENED", "LOCKED"}, Object.FindObjectsOfType<LevelInfoView>()
            .Select(v => v.GetComponentsInChildren<UnityEngine.UI.Text>().Single().text));
        Assert.DoesNotContain("Exception", game.Log);
    }

    [Fact]
    public void SettingsPauseTheLevelSetTheCameraAndMenuGoesToTheLobby()
    {
        var game = new Game();
        game.EnterLevel();
        var screen = game.Do("click HUD/Settings", "show");
        Assert.Contains("paused", screen);
        Assert.Contains("SettingsWindow/Menu: [Menu]", screen);
        game.Do("slide Sensitivity 6");
        var look = Object.FindObjectOfType<FirstPersonController>().MMouseLook;
        // The slider sets X sensitivity to the value and Y to half of it.
        Assert.Equal((6f, 3f), (look.XSensitivity, look.YSensitivity));
        Assert.DoesNotContain("paused", game.Do("click SettingsWindow/Close", "show"));

        game.Do("click HUD/Settings", "click ThirdPerson", "slide Sensitivity 4", "click SettingsWindow/Menu", "wait 0.5");
        // The camera choice is stored as the string "False", not as a bool.
        Assert.Equal("False", Global.IsFpsCamera);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("playing: Lobby (loop)", game.Do("show"));

        // Going back in from the lobby must give a working level again, with the HUD rebuilt.
        game.Do("click BottomPanel/Play", "wait 1", "click LevelWindow/Play", "wait 1");
        Assert.Contains("HUD/Headshots/Count: \"0/2\"", game.Do("show"));
        Assert.DoesNotContain("Exception", game.Log);
    }

    [Fact]
    public void TheLobbyLoadingAgainKeepsOneStatePerLevel()
    {
        var game = new Game();
        game.EnterLevel();
        game.Do("click HUD/Settings", "click SettingsWindow/Menu", "wait 0.5");
        // Loading the lobby again must leave one state for each of the three levels, with no
        // duplicates.
        Assert.Equal(3, LevelController.Instance.LevelsStates.Count);

        Global.CurrentLevel = 3;
        LevelController.Instance.SetCurrentLevelDone(3);
        Assert.Equal(30, LevelController.Instance.LevelsStates[2].State);
        LevelController.Instance.SetCurrentLevelDone(2);
        LevelController.Instance.SetCurrentLevelDone();
        // A later call for a lower level does not lower level 3's state of 30.
        Assert.Equal(30, LevelController.Instance.LevelsStates[2].State);
        Assert.DoesNotContain("Exception", game.Log);
    }
}
