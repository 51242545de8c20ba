/*
 * Tests play itself: enemy spawning and speed-up, shooting, scoring and levels, bonuses, health
 * and shield charges, and rank. Each test enters a fresh game, routes spawns with Lanes (the
 * Earth's lane to hit it, a side lane to miss it), and advances time with waits. Kills come from
 * taps, timed so that each shot meets the next enemy on the Earth's lane.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : Play
{
    [Fact]
    public void EnemiesSpawnAtASpawnPointAndFlyFasterEveryTwentySeconds()
    {
        InGame();
        Do("wait 1.6");
        // Exactly one enemy or bonus exists 1.6 s into the game.
        GameObject enemy = Engine.Objects.Single(g => g.name == "Enemy(Clone)" || g.name == "Bonus(Clone)");
        Assert.Contains(enemy.transform.position.x, new[] { 0f, 3f });
        Assert.InRange(enemy.transform.position.y, -8.73f, -8.2f);
        Assert.Equal(-8, enemy.transform.position.z);
        // The rest fly past the Earth, so no game over stops the spawning.
        Lanes("Enemy", "SideLane");
        // 0.1 + 1.6 + 18.3 s into the game the speed is still 2. 0.2 s later it is 2.25, so each
        // twenty-second step adds 0.25.
        Do("wait 18.3");
        Assert.Equal(2f, MoveMonster.speed);
        Do("wait 0.2");
        Assert.Equal(2.25f, MoveMonster.speed);
        MoveMonster.speed = 7;
        Do("wait 0.1");
        // A speed set above the limit is brought back to 5 within a frame.
        Assert.Equal(5f, MoveMonster.speed);
        // At speed 3 an enemy comes every 0.5 s.
        MoveMonster.speed = 3;
        GameObject[] old = Engine.Objects.ToArray();
        Do("wait 1.1");
        // At 0.5 s per enemy, a 1.1 s window holds two new spawns.
        Assert.Equal(2, Engine.Objects.Except(old).Count(g => g.name == "Enemy(Clone)" || g.name == "Bonus(Clone)"));
    }

    [Fact]
    public void ATapShootsFromTheGunWithItsSoundOnlyWhileSoundWasOnAtStart()
    {
        InGame();
        Do("tap 100");
        GameObject shot = GameObject.FindGameObjectWithTag("Bullet");
        // The shot starts from the gun at x 0, whatever the tap's x.
        Assert.Equal(0, shot.transform.position.x);
        Assert.True(shot.transform.position.y < 4.77f);
        Assert.Contains("Sound shot from Gun", Log);
        Do("press load PressSound", "press Window resart", "wait 0.1", "tap 0");
        // With sound off before the restart, the later tap is silent, so only the first shot's
        // line is logged.
        Assert.Single(Log.Split('\n'), l => l.StartsWith("Sound shot"));
    }

    [Fact]
    public void KillsScoreDoublingPointsAndEveryTenthRaisesTheLevel()
    {
        InGame();
        Lanes("Enemy", "Lane");
        Do("wait 0.1");
        // Each 1.47 s wait lets the next enemy reach the gun's line before the tap.
        for (int i = 0; i < 10; i++) Do("wait 1.47", "tap 0");
        Do("wait 0.7");
        Assert.Equal(10, ScoreManager.score);
        Assert.Equal(1, MoveMonster.level);
        Assert.NotNull(GameObject.Find("LevelUp(Clone)"));
        Assert.Equal("level1", Find<Image>("Level").sprite.name);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Do("wait 0.8", "tap 0", "wait 0.7");
        // After level 1 a kill scores 2, so the eleventh kill takes 10 to 12. The LevelUp object
        // is gone by then.
        Assert.Equal(12, ScoreManager.score);
        Assert.Null(GameObject.Find("LevelUp(Clone)"));
    }

    [Fact]
    public void ABonusPassingIntoTheBoundsTurnsCameraAndHudAround()
    {
        InGame();
        Lanes("Bonus", "SideLane");
        Do("wait 12");
        // The camera and the HUD both end up with their x axis pointing to −1, a half turn. The
        // bonus never touched the Earth's health.
        Assert.Equal(-1, (Camera.main.transform.rotation * new Vector3(1, 0, 0)).x, 3);
        Assert.Equal(-1, (GameObject.Find("HUD(player)").transform.rotation * new Vector3(1, 0, 0)).x, 3);
        Assert.Equal(5, Find<Heart>("Earth").curHealth);
    }

    [Fact]
    public void AHitCostsHealthAndAShotBonusHealsUpToMaxHealth()
    {
        InGame();
        Lanes("Enemy", "Lane");
        Do("wait 8.5");
        Heart heart = Find<Heart>("Earth");
        Assert.Equal(4, heart.curHealth);
        Assert.Equal("health4", Find<Image>("Health").sprite.name);
        Assert.Contains("Sound hit from Earth", Log);
        Lanes("Bonus", "Lane");
        for (int i = 0; i < 2; i++) Do("wait 1.5", "tap 0", "wait 0.3");
        // From 4, two shot bonuses would give 6 but are capped at the maximum of 5.
        Assert.Equal(5, heart.curHealth);
    }

    [Fact]
    public void ShieldChargesAreSpentBeforeHealth()
    {
        PlayerPrefs.SetInt("immortal", 2);
        InGame();
        Lanes("Enemy", "Lane");
        Heart heart = Find<Heart>("Earth");
        Do("wait 8.5");
        // The first hit takes a charge instead of health.
        Assert.Equal((5, 1), (heart.curHealth, heart.immortality2));
        Do("wait 3");
        // A later hit costs health once the charges are used. The saved count follows the charges
        // down to zero.
        Assert.Equal((4, 0), (heart.curHealth, heart.immortality2));
        Assert.Equal(0, PlayerPrefs.GetInt("immortal"));
    }

    [Fact]
    public void RankComesFromScoreThresholdsAndIsKept()
    {
        InGame();
        ScoreManager.score = 120;
        Do("wait 0.1");
        Assert.Equal(2, ScoreManager.rank);
        Assert.Equal(2, PlayerPrefs.GetInt("player"));
        Assert.Equal("rank2", Find<Image>("Rank").sprite.name);
        // The score text is padded with two leading spaces.
        Assert.Equal("  120", Find<Text>("Score").text);
        Assert.Equal("New Best Score: 120", Find<Text>("Best").text);
        Do("press Window resart", "wait 0.1");
        Assert.Equal("rank2", Find<Image>("Rank").sprite.name);
    }
}
