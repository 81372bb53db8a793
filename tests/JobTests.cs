/*
 * Runs the game through the same commands as the console and checks what the scripts leave behind:
 * component fields, Animator parameters, the log, audio flags and the recorded Android calls. The
 * constructor gives every test a fresh world with MainMenu loaded and one frame run, so each menu
 * script has had Start. Commands run without Main's catch, so a bad command fails the test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in is one world for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    public JobTests()
    {
        // Reset destroys every object, kept ones too, while static fields such as
        // GameManager.instance still hold them. A destroyed object compares equal to null through
        // Object's operator, so the next Awake takes the role again.
        Host.Reset();
        // Reset leaves PlayerPrefs alone, so saved settings are cleared here.
        PlayerPrefs.DeleteAll();
        Program.Register();
        Run("load MainMenu", "frames 1");
    }

    static void Run(params string[] lines) => lines.ToList().ForEach(Program.Run);
    static GameObject Find(string name) => Program.Find(name);
    static object Field(object o, string name) => Program.Field(o, name).GetValue(o);
    static int Count(string name) => Host.objects.Count(o => o.name == name);
    static bool Playing(string name) => Find(name).GetComponent<AudioSource>().isPlaying;
    static MainMenuButtons Menu => Find("Canvas").GetComponent<MainMenuButtons>();
    static MyPlayer Player => Find("Player").GetComponent<MyPlayer>();
    static Vector2 Velocity => Find("Player").GetComponent<Rigidbody2D>().velocity;
    /// <summary>
    /// Reads the last value set; a parameter that was never set throws KeyNotFoundException.
    /// </summary>
    static object Anim(string name) => Find("Player").GetComponent<Animator>().parameters[name];

    [Fact]
    public void MainMenuOpensWithMusicAndTheSoundSetting()
    {
        Assert.True(Playing("MenuMusic"));
        Assert.Same(Menu.soundOn, Menu.soundButton.sprite);
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void SoundMuteFlipsTogetherAndTheNextLaunchReadsItBack()
    {
        Run("click Canvas SoundMute");
        Assert.False(GameManager.instance.isMusicOn);
        Assert.Same(Menu.soundOff, Menu.soundButton.sprite);
        Assert.Equal(0, AudioListener.volume);
        // Reset keeps PlayerPrefs and puts the volume back to 1. The 0 read after the reload
        // therefore comes from the saved setting being applied again when the menu loads, as after
        // a relaunch.
        Host.Reset();
        Run("load MainMenu", "frames 1");
        Assert.False(GameManager.instance.isMusicOn);
        Assert.Same(Menu.soundOff, Menu.soundButton.sprite);
        Assert.Equal(0, AudioListener.volume);
        Run("click Canvas SoundMute");
        Assert.True(GameManager.instance.isMusicOn);
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void SettingsShowsAndHidesTheOptionButtons()
    {
        Run("click Canvas Settings", "frames 1");
        Assert.True(Menu.soundBtn.activeSelf && Menu.noAdsBtn.activeSelf);
        Run("click Canvas Settings", "frames 1");
        Assert.False(Menu.soundBtn.activeSelf || Menu.noAdsBtn.activeSelf);
    }

    [Fact]
    public void PlayLoadsLevelSelectWithTimeRunning()
    {
        // Pausing sets timeScale to 0, as the pause test shows, so this checks that leaving
        // through the main menu and pressing Play has time running again.
        Run("load Level1", "frames 1", "click PauseMenu PauseGame", "click PauseMenu LoadMainMenu", "frames 1", "click Canvas Play");
        Assert.Contains("scene LevelSelect loaded", Debug.logged);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void QuitCallsTheActivityExit()
    {
        Run("click Canvas Quit");
        Assert.Equal(new[] { "exit" }, AndroidJavaObject.calls);
    }

    [Fact]
    public void MenuMusicAndGameManagerSurviveAndTheirCopiesGo()
    {
        var music = MenuMusic.instance;
        var manager = GameManager.instance;
        // Reloading MainMenu builds a new GameManager and MenuMusic. The kept first instances
        // stay, and the new copies are gone by the end of the frame, so each name is counted once.
        Run("load Level1", "frames 1", "load MainMenu", "frames 1");
        Assert.Equal(1, Count("MenuMusic"));
        Assert.Equal(1, Count("GameManager"));
        Assert.Same(music, MenuMusic.instance);
        Assert.Same(manager, GameManager.instance);
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void AdControllerIsKeptOnceAndCallsTheActivityUnlessPingce()
    {
        var ads = myAdController._AdController;
        // The extra AdController built by the second load goes while the kept one stays, and
        // Escape during a frame adds the activity's exit call.
        Run("load MainMenu", "click AdController ShowAD", "click AdController ShowOtherAD", "key Escape", "frames 1");
        Assert.Same(ads, myAdController._AdController);
        Assert.Equal(1, Count("AdController"));
        Assert.Equal(new[] { "ShowAD", "ShowOtherAD", "exit" }, AndroidJavaObject.calls);
        ads.pingce = true;
        // With pingce set, neither click reaches the activity, yet Quit still sets the
        // application's quit flag.
        Run("click AdController ShowAD", "click Canvas Quit");
        Assert.Equal(3, AndroidJavaObject.calls.Count);
        Assert.True(Application.quit);
    }

    [Fact]
    public void LevelStartsWithFullHealthAndGameMusic()
    {
        Run("load Level1", "frames 1");
        Assert.Equal(100, Player.healthSlider.value);
        Assert.Equal(100, Player.healthSlider.maxValue);
        Assert.True(Playing("GameMusic"));
        Assert.False(Playing("MenuMusic"));
    }

    [Fact]
    public void WalkFollowsAxisOrEasedButtonAndStopsWhenDead()
    {
        Run("load Level1", "frames 1", "axis Horizontal -1", "frames 1");
        // Axis -1 gives velocity -5, the negative of movementSpeed; speed reads 1 for a full axis,
        // and localScale.x -1 turns the player left.
        Assert.Equal(-5, Velocity.x);
        Assert.Equal(1f, Anim("speed"));
        Assert.Equal(-1, Find("Player").transform.localScale.x);
        Run("axis Horizontal 0", "click Player BtnMove 1", "frames 1");
        // The button's push is eased, so after one frame only part of the speed has built up,
        // between 0.1 and 1.
        Assert.InRange(Velocity.x, 0.1f, 1);
        Assert.Equal(1, Find("Player").transform.localScale.x);
        Run("click Player BtnStopMove", "frames 1", "click Player makeDead", "axis Horizontal 1", "frames 1");
        Assert.Equal(0, Velocity.x);
    }

    [Fact]
    public void JumpButtonJumpsFromTheGround()
    {
        Run("load Level1", "frames 1", "click Player BtnJump");
        // Jumping from the ground goes through, and velocity.y equals the jumpForce of 10 set in
        // Level1.
        Assert.Equal(10, Velocity.y);
        Assert.Equal(true, Anim("jump"));
        Run("frames 1", "click Player OnDrawGizmos");
        Assert.Equal(1f, Anim("layer 1"));
        Assert.StartsWith("gizmo", Debug.logged.Last());
    }

    [Fact]
    public void JumpIsRefusedWhileAirborne()
    {
        Run("load Level1", "frames 1", "key Space", "frames 1");
        Assert.Equal(true, Anim("jump"));
        // Ten frames after the first jump the player is still off the ground, since this world has
        // no gravity, so both Space and the jump button are refused.
        Run("frames 10", "key Space", "frames 1");
        Assert.Equal(false, Anim("jump"));
        Run("click Player BtnJump");
        Assert.Equal(false, Anim("jump"));
    }

    [Fact]
    public void FireShootsTheWayThePlayerFacesOnlyForZero()
    {
        Run("load Level1", "frames 1", "axis Horizontal -1", "frames 1", "axis Horizontal 0", "click Player startFiring 1", "frames 1");
        Assert.False(Player.startFire);
        Run("click Player startFiring 0", "frames 1");
        Assert.Equal(180, Find("Bullet(Clone)").transform.rotation.eulerAngles.z);
        Assert.True(Playing("FireSound"));
        Assert.Equal(true, Anim("fire"));
        Run("click Player stopFiring");
        Assert.False(Player.startFire);
    }

    [Fact]
    public void FireWaitsForFireRate()
    {
        Run("load Level1", "frames 1", "click Player startFiring 0", "frames 1");
        Assert.Equal(1, Count("Bullet(Clone)"));
        // fireRate 0.2 s is 10 frames of 0.02 s. The first bullet comes at once, none comes in the
        // next 5 frames, and the second comes within the 10 after.
        Run("frames 5");
        Assert.Equal(1, Count("Bullet(Clone)"));
        Run("frames 10");
        Assert.Equal(2, Count("Bullet(Clone)"));
    }

    [Fact]
    public void DamageLowersHealthShowsAndFadesTheOverlayAndIgnoresNonPositive()
    {
        Run("load Level1", "frames 1", "click Player addDamage 0", "click Player addDamage -5");
        Assert.False(Playing("HurtSound"));
        Run("click Player addDamage 30", "frames 1");
        Assert.Equal(70, Player.healthSlider.value);
        Assert.Equal("生命值: 70", Player.healthAmount.text);
        Assert.Equal(0.7f, Player.damageScreen.color.a);
        Assert.True(Playing("HurtSound"));
        Run("frames 10");
        Assert.InRange(Player.damageScreen.color.a, 0.01f, 0.5f);
    }

    [Fact]
    public void DeathShowsTheMenuAndRemovesThePlayerASecondLater()
    {
        Run("load Level1", "frames 1", "click Player addDamage 100");
        Assert.True(Player.dead);
        Assert.Equal(true, Anim("death"));
        Assert.True(Playing("DieSound"));
        Assert.False(Playing("HurtSound"));
        Assert.True(Player.deathMenu.activeSelf);
        Assert.False(Playing("GameMusic"));
        // The player is removed between 49 and 51 frames after the hit, about one second at 0.02 s
        // a frame.
        Run("frames 49");
        Assert.Equal(1, Count("Player"));
        Run("frames 2");
        Assert.Equal(0, Count("Player"));
    }

    [Fact]
    public void PlayerRidesThePlatformUntilItLeaves()
    {
        // Player and Platform both have non-trigger colliders, so touch sends OnCollisionEnter2D
        // to each.
        Run("load Level1", "frames 1", "touch Player Platform");
        var platform = Find("Platform").transform;
        var start = platform.position.x;
        Run("frames 25");
        Assert.Same(platform, Find("Player").transform.parent);
        // As the platform's child, the player moves by the same x as the platform, to three
        // decimals.
        Assert.Equal(platform.position.x - start, Find("Player").transform.position.x, 3);
        Run("leave Player Platform");
        Assert.Null(Find("Player").transform.parent);
    }

    [Fact]
    public void PlatformGoesFromAToBAndBack()
    {
        Run("load Level1", "frames 100");
        // PointA to PointB is 4 units at speed 2, which is two seconds or 100 frames; == allows a
        // gap of 1e-5.
        Assert.True(Find("Platform").transform.position == Find("PointB").transform.position);
        Run("frames 25");
        // Half a second more brings the platform 1 unit back, to x = 8.
        Assert.Equal(8, Find("Platform").transform.position.x, 3);
    }

    [Fact]
    public void HazardTurnsHurtsOncePerRatePushesAndDiesToABullet()
    {
        Run("load Level1", "frames 10");
        // rotSpeed 90 degrees a second over 10 frames of 0.02 s gives 18 degrees.
        Assert.Equal(18, Find("Rotator").transform.rotation.eulerAngles.z, 3);
        Run("touch Player Rotator", "touch Player Rotator");
        // Two touches inside the one-second damageRate hurt once: 100 minus damage 20 leaves 80,
        // with one blood spill and velocity.y equal to pushBackForce 5.
        Assert.Equal(80, Player.healthSlider.value);
        Assert.Equal(1, Count("BloodSpill(Clone)"));
        Assert.Equal(5, Velocity.y);
        Run("click Player startFiring 0", "frames 1", "touch Rotator Bullet(Clone)", "frames 1");
        Assert.Equal(0, Count("Hazard") + Count("Rotator") + Count("Bullet(Clone)"));
        Assert.Equal(1, Count("DevilDie(Clone)"));
    }

    [Fact]
    public void EnemyIdlesPatrolsTurnsAndThrowsWhileThePlayerIsInRange()
    {
        Run("load Level1", "frames 1");
        var enemy = Find("Enemy").GetComponent<Enemy>();
        Assert.IsType<IdleState>(Field(enemy, "currentState"));
        // 110 frames is 2.2 s, past IdleState's 2-second idleDuration.
        Run("frames 110");
        Assert.IsType<PatrolState>(Field(enemy, "currentState"));
        var x = enemy.transform.position.x;
        // The Edge trigger reaches the current state through Enemy.OnTriggerEnter2D, and the enemy
        // turns back left.
        Run("touch Enemy EdgeRight", "frames 10");
        Assert.True(enemy.transform.position.x < x);
        Run("frames 250");
        Assert.IsType<IdleState>(Field(enemy, "currentState"));
        // The touch sets Target, since the player is tagged Player.
        Run("frames 100", "touch Player Enemy", "frames 1");
        Assert.IsType<RangedState>(Field(enemy, "currentState"));
        Run("frames 60");
        // With throwInterval 1, the 60 frames (1.2 s) hold the immediate first throw and one more
        // a second later.
        Assert.Equal(2, Count("Knife(Clone)"));
        Run("leave Player Enemy", "frames 1");
        Assert.IsType<PatrolState>(Field(enemy, "currentState"));
    }

    [Fact]
    public void PauseFreezesAndResumeReplayMainMenuUndoIt()
    {
        Run("load Level1", "frames 1", "click PauseMenu PauseGame");
        var pause = Find("PauseMenu").GetComponent<PauseMenu>();
        var buttons = new[] { pause.leftButton, pause.rightButton, pause.pauseButton, pause.jumpButton, pause.fireButton };
        Assert.True(pause.pauseMenuScreen.activeSelf);
        Assert.DoesNotContain(buttons, b => b.activeSelf);
        Assert.False(Playing("GameMusic"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new[] { "ShowAD" }, AndroidJavaObject.calls);
        Run("click PauseMenu ResumeGame");
        Assert.False(pause.pauseMenuScreen.activeSelf);
        Assert.All(buttons, b => Assert.True(b.activeSelf));
        Assert.True(Playing("GameMusic"));
        Assert.Equal(1, Time.timeScale);
        Run("click PauseMenu PauseGame", "click PauseMenu ReplayLevel");
        Assert.Equal(1, Time.timeScale);
        // Once from the first load and once from ReplayLevel.
        Assert.Equal(2, Debug.logged.Count(l => l == "scene Level1 loaded"));
        Run("click PauseMenu LoadMainMenu");
        Assert.Equal(1, Count("Canvas"));
    }
}
