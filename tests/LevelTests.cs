/*
 * Plays inside a level by sending the host text commands (clicks, presses, waits) and checks the
 * scene, components and saved prefs that result. Each test starts from GameTest's fresh menu and
 * enters a level through Level or ToTheBomb. It then alternates Run commands with assertions on
 * objects found by name, where absence shows up as a null from Find. Prefs written by one step
 * persist into the next within a test, which the win test relies on. Answer and ToTheBomb serve
 * the bomb test.
 */
using System.Reflection;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Looked up afresh on every access, so after Level reloads a scene it refers to the new
    /// level's player, not the old one.
    /// </summary>
    static _Player Player => Get<_Player>("Player");

    [Fact]
    public void PlayerRunsToTheStopPointAndMoveStartsAndStopsEveryone()
    {
        Level();
        var ally = Get<_Bot>("Ally1");
        // After three seconds the player should have stopped near z 20 with run target 1, and the
        // ally about two units behind at 18.
        Run("click Move", "wait 3");
        Assert.False(Player.CanRun);
        Assert.Equal(1, Player.NamRunTarget);
        Assert.Equal(20, Player.transform.position.z, 0.5);
        Assert.False(ally.CanRun);
        Assert.Equal(18, ally.transform.position.z, 0.5);
        Run("click Sit");
        Assert.True(Player.IsSit);
        Assert.True(Player.anim.GetBool("Sit Idle"));

        // A second Move restarts both, so 0.3 s later the player is standing and past z 21. A
        // third Move halts both again, so Move works as a toggle.
        Run("click Move", "wait 0.3");
        Assert.True(Player.CanRun);
        Assert.True(ally.CanRun);
        Assert.False(Player.IsSit);
        Assert.True(Player.transform.position.z > 21);
        Run("click Move");
        Assert.False(Player.CanRun);
        Assert.False(ally.CanRun);
    }

    [Fact]
    public void FiringAtThePickedEnemyKillsItAndHealthComesBack()
    {
        Level();
        // Both allies are switched off so that they take no part in the fight.
        Find("Ally1").SetActive(false);
        Find("Ally2").SetActive(false);
        // Two presses of Enemy are expected to leave Enemy2 as the player's look target.
        Run("click Enemy", "click Enemy");
        var enemy = Find("Enemy2");
        Assert.Same(enemy, Player.IsNowLookTarget);
        Run("press Fire", "wait 0.2");
        Assert.NotNull(Find("MuzzleFlash0"));
        Assert.NotNull(Find("FireSound0"));
        // Until fails the test if Enemy2 survives 30 game seconds of fire. A destroyed enemy
        // compares equal to null through the stub's == operator.
        Until(() => enemy == null, 30);
        Run("release Fire", "wait 0.1");
        Assert.NotNull(Find("EnemyDead"));
        // Enemy1 was never picked, so it is expected untouched at 100.
        Assert.Equal(100, Get<_Health>("Enemy1").Health);
        Assert.Null(Find("MuzzleFlash0"));

        var health = Get<_Health>("Player");
        // From 90 the health is expected at 92 or 93 after 3 s, and back at 100 by 13 s.
        health.Health = 90;
        Run("wait 3");
        Assert.InRange(health.Health, 92, 93);
        Run("wait 10");
        Assert.Equal(100, health.Health);

        // The list shrinks below the picked index, and the button still wraps round it.
        Run("click Enemy", "click Enemy", "click Enemy");
        var tank = Find("Tank");
        Assert.Same(tank, Player.IsNowLookTarget);
        tank.SetActive(false);
        Run("wait 1", "click Enemy");
        Assert.Same(Find("Enemy1"), Player.IsNowLookTarget);
    }

    [Fact]
    public void SoldiersFightAndLeaveTheirDeadBodies()
    {
        Level();
        var enemy = Get<_Bot>("Enemy1");
        bool sat = false, stood = false, aimedAtPlayer = false, aimedAtAlly = false;
        // The flags accumulate across frames. The check passes once Enemy1 has at some point
        // within 20 s sat, stood, aimed at the player and aimed at a Bot-tagged ally, not all at
        // once.
        Until(() =>
        {
            sat |= enemy.IsSit;
            stood |= !enemy.IsSit;
            aimedAtPlayer |= enemy.IsNowLookTarget == Find("Player");
            aimedAtAlly |= enemy.IsNowLookTarget != null && enemy.IsNowLookTarget.tag == "Bot";
            return sat && stood && aimedAtPlayer && aimedAtAlly;
        }, 20);
        Run("wait 10");
        Assert.True(Get<_Health>("Ally1").Health < 100 || Get<_Health>("Ally2").Health < 100);
        // An enemy counts as hurt if it is gone or below full health, which is taken as 200 for
        // the Tank and 100 for the others.
        Assert.True(new[] { "Enemy1", "Enemy2", "Tank" }.Any(e => Find(e) == null || Get<_Health>(e).Health < (e == "Tank" ? 200 : 100)));

        Get<_Health>("Ally1").Health = 0;
        Get<_Health>("Tank").Health = 0;
        Run("wait 0.1");
        Assert.Null(Find("Ally1"));
        Assert.Null(Find("Tank"));
        Assert.NotNull(Find("AllyDead"));
        Assert.NotNull(Find("TankDead"));
    }

    [Fact]
    public void WinningAtTheEndPointAwardsOnceAndSavesTheNextLevel()
    {
        Level();
        // Starting at z 78 with run target 3, one Move and a second of running must reach the end
        // point.
        Player.transform.position = new Vector3(0, 0, 78);
        Player.NamRunTarget = 3;
        Run("click Move", "wait 1");
        Assert.NotNull(Find("WinInterface"));
        Assert.Null(Find("PlayInterface"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("2", Text("NextLevel"));
        // Winning level 1 is expected to pay 100 coins, save 2 as the next Scene and show exactly
        // one advert.
        Assert.Equal(100, PlayerPrefs.GetInt("Coints"));
        Assert.Equal(2, PlayerPrefs.GetInt("Scene"));
        Assert.Equal(1, Adverts);
        Run("click Next");
        Assert.Equal(2, Engine.LoadedScene);

        // Coins carry over from the first win, so level 3 takes them from 100 to 200. Beating it
        // sets ComleteGame and wraps the saved Scene back to 1.
        Level(3);
        Player.transform.position = new Vector3(0, 0, 78);
        Player.NamRunTarget = 3;
        Run("click Move", "wait 1");
        Assert.Equal(200, PlayerPrefs.GetInt("Coints"));
        Assert.Equal(1, PlayerPrefs.GetInt("Scene"));
        Assert.Equal(1, PlayerPrefs.GetInt("ComleteGame"));
        Run("click Menu");
        Assert.Equal(0, Engine.LoadedScene);
    }

    [Fact]
    public void DeathDropsTheBodyTurnsTheCameraAndShowsGameOver()
    {
        // ChTake 1 is expected to dress the body in Skin1 instead of Skin0.
        PlayerPrefs.SetInt("ChTake", 1);
        Level();
        Get<_Health>("Player").Health = 0;
        Run("wait 0.1");
        Assert.Null(Find("Player"));
        var body = Find("PlayerDead");
        Assert.NotNull(Find("Skin1"));
        Assert.Null(Find("Skin0"));
        Assert.Equal(1, Adverts);
        Run("wait 1");
        // The game-over panel must appear between 1 and 1.5 s after death.
        Assert.Null(Find("GameOverInterface"));
        Assert.True(body.transform.position.z > 3);
        var camera = Find("MainCamera").transform;
        // A dot product of 1, within 0.01, between the camera's forward and the unit direction to
        // Head means the camera points straight at the head.
        Assert.Equal(1, Vector3.Dot(camera.forward, (Find("Head").transform.position - camera.position).normalized), 0.01);
        Run("wait 0.5");
        Assert.NotNull(Find("GameOverInterface"));
        Assert.Equal(0, Time.timeScale);
        // The field is internal to the stub, so it is read by reflection. The list itself is held,
        // which lets Assert.Single see its contents a second later.
        var running = (System.Collections.ICollection)typeof(MonoBehaviour).GetField("coroutines", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Get<GameManager>("MainCamera"));
        Run("wait 1");
        Assert.Single(running);
        // Restart reloads level 1 with a new Player.
        Run("click Restart");
        Assert.Equal(1, Engine.LoadedScene);
        Assert.NotNull(Find("Player"));
    }

    [Fact]
    public void PauseStopsTimeUntilResumeAndOffersRestartAndMenu()
    {
        Level();
        Run("click Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Find("PauseInterface"));
        Assert.Null(Find("PlayInterface"));
        Run("click Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find("PauseInterface"));
        Assert.NotNull(Find("PlayInterface"));

        // Even after a second of running, Restart from the pause menu puts the player back at z 0.
        Run("click Move", "wait 1", "click Pause", "click Restart");
        Assert.Equal(0, Player.transform.position.z);
        Run("click Pause", "click Menu");
        Assert.Equal(0, Engine.LoadedScene);
    }

    [Fact]
    public void HudShowsHealthCountdownAndLevelAndTheCountdownKills()
    {
        Level(2);
        Assert.Equal("100", Text("Health"));
        Assert.Equal("90", Text("Timer"));
        Assert.Equal("2", Text("Level"));
        Run("wait 4");
        Assert.Equal("88", Text("Timer"));
        Get<GameManager>("MainCamera").TimeToSave = 1;
        // With TimeToSave set to 1, the player is expected alive at 1.9 s and gone by 2.1 s.
        Run("wait 1.9");
        Assert.NotNull(Find("Player"));
        Run("wait 0.2");
        Assert.Null(Find("Player"));
    }

    [Fact]
    public void LevelPartsShowWithinTheViewRadiusOnly()
    {
        Level();
        Assert.NotNull(Find("Part2"));
        Assert.Null(Find("Part3"));
        // At z 50 the shown parts change: Part1 leaves view range and Part3 enters it.
        Player.transform.position = new Vector3(0, 0, 50);
        Run("wait 0.1");
        Assert.Null(Find("Part1"));
        Assert.NotNull(Find("Part3"));
    }

    [Fact]
    public void SavedSkinAndWeaponAreApplied()
    {
        PlayerPrefs.SetInt("ChTake", 1);
        PlayerPrefs.SetInt("WTake", 2);
        Level();
        // Skin 1 raises health to 120. Weapon 2 sets damage 25 for the player and allies and
        // supplies the spawn point, flash and sound numbered 2.
        Assert.Equal(120, Get<_Health>("Player").Health);
        Assert.Equal(25, Player.MaxDamage);
        Assert.Equal("BulletSpawn2", Player.FireBulletSpawn.name);
        Assert.Equal("MuzzleFlash2", Player.MazzleFlash.name);
        Assert.Equal("FireSound2", Player.FireSound.name);
        Assert.NotNull(Find("Skin1"));
        Assert.NotNull(Find("Weapon2"));
        Assert.Null(Find("Weapon0"));
        Assert.Equal(25, Get<_Bot>("Ally1").MaxDamage);
    }

    [Fact]
    public void ThornsAndTheLaserKillOnlyWhileOn()
    {
        Level();
        var thorns = Get<Thorns>("Thorns");
        // The player is placed on the thorns once they are off. It must survive a second and then
        // die when they come back on within 4 s.
        Until(() => !thorns.active, 5);
        Player.transform.position = thorns.transform.position;
        Run("wait 1");
        Assert.NotNull(Find("Player"));
        Assert.Null(Find("Spikes"));
        Until(() => Find("Player") == null, 4);
        Assert.True(thorns.active);

        Level();
        var laser = Get<RaycastLazer>("Laser");
        Until(() => !laser.Active, 5);
        // z 54 is where the laser is expected to reach the player.
        Player.transform.position = new Vector3(0, 0, 54);
        Run("wait 1");
        Assert.NotNull(Find("Player"));
        Until(() => Find("Player") == null, 4);
        Assert.True(laser.Active);
    }

    /// <summary>
    /// Clicks one button per decimal digit, so 47 sends click B4 then click B7.
    /// </summary>
    void Answer(int number)
    {
        foreach (var digit in number.ToString())
            Run("click B" + digit);
    }

    /// <summary>
    /// Enters level 1 with the bomb's timer set, then runs the player from z 60 with target 3. The
    /// assertion confirms it stopped at the bomb. The default 30 matches the BombTime text checked
    /// later.
    /// </summary>
    void ToTheBomb(float timeToDead = 30)
    {
        Level();
        Get<Bomb>("Bomb").TimeToDead = timeToDead;
        Player.NamRunTarget = 3;
        Player.transform.position = new Vector3(0, 0, 60);
        Run("click Move", "wait 1");
        Assert.False(Player.CanRun);
    }

    [Fact]
    public void BombIsDefusedByTheRightAnswerAndKillsOnAWrongOneOrInTime()
    {
        ToTheBomb();
        var bomb = Get<Bomb>("Bomb");
        // The panel text is built from the bomb's three numbers, and ConclusionTest holds the
        // answer that defuses it.
        Assert.Equal($"{bomb.Nam1} + {bomb.Nam2} * {bomb.Nam3}", Text("BombPanel"));
        Assert.Equal("30", Text("BombTime"));
        Run("wait 1");
        Assert.Equal("29", Text("BombTime"));
        Answer(bomb.ConclusionTest);
        Assert.Null(Find("Bomb"));
        Assert.Null(Find("BombPanel"));
        Run("click Move", "wait 1");
        // Once defused, the path is open, and a second's run takes the player past z 68.
        Assert.True(Player.transform.position.z > 68);

        ToTheBomb();
        bomb = Get<Bomb>("Bomb");
        Answer(bomb.ConclusionTest + 1);
        // A wrong answer kills after about 3 s: the player is alive at 2.9 s and gone at 3.1 s.
        Run("wait 2.9");
        Assert.NotNull(Find("Player"));
        Run("wait 0.2");
        Assert.Null(Find("Player"));
        Assert.Null(Find("Bomb"));

        ToTheBomb(2);
        // With TimeToDead 2 the player is expected alive 4.4 s after arriving and dead by 4.8 s.
        Run("wait 4.4");
        Assert.NotNull(Find("Player"));
        Run("wait 0.4");
        Assert.Null(Find("Player"));
    }

    [Fact]
    public void CameraFollowsThePlayer()
    {
        Level();
        Run("click Move", "wait 1", "click Move");
        Assert.True(Player.transform.position.z > 5);
        // The camera must sit exactly 6 units behind the player on z.
        Assert.Equal(Player.transform.position - new Vector3(0, 0, 6), Find("MainCamera").transform.position);
    }

    [Fact]
    public void BulletsFlyAndExpireFootstepsSoundWhileRunningAndVoicesSpeak()
    {
        Level();
        var bullet = Find("Bullet");
        var from = bullet.transform.position;
        Run("wait 0.03");
        // One 0.03 s step is expected to move the bullet one unit.
        Assert.Equal(1, Vector3.Distance(from, bullet.transform.position), 0.01);
        var sound = Find("ShotSound");
        Run("wait 1");
        // Within a second both the bullet and its shot sound are expected to be gone.
        Assert.True(bullet == null && sound == null);

        Assert.Null(Find("Step0") ?? Find("Step1"));
        Run("click Move", "wait 0.2");
        Assert.NotNull(Find("Step0") ?? Find("Step1"));

        // Gives the first of Voice0 to Voice9 that is present, or null when none is.
        GameObject Voice() => Enumerable.Range(0, 10).Select(i => Find("Voice" + i)).FirstOrDefault(v => v != null);
        // Waits for any voice to end and expects none at the 25 s mark. Then a new one must start
        // within the next 25 s.
        Until(() => Voice() == null, 4);
        Run("wait 25");
        Assert.Null(Voice());
        Until(() => Voice() != null, 25);
    }

    [Fact]
    public void EachAdvertRequestShowsOneAdvert()
    {
        Level();
        var ad = Get<AdGame>("MainCamera");
        // Each time Show is set, the count of "Advert shown" lines in the console must rise by
        // exactly one.
        ad.Show = true;
        Run("wait 0.5");
        Assert.Equal(1, Adverts);
        ad.Show = true;
        Run("wait 0.5");
        Assert.Equal(2, Adverts);
    }
}
