/*
 * Plays whole runs through the Session helper and checks the reported screen text and live scene
 * objects. It covers running, jumping, dashing, level spawning, pickups, damage, power-ups, game
 * over and pause. Each test starts on an emptied data folder, so StartRun first unlocks and
 * selects a character. Play feeds its commands in order and keeps only the last screen, so checks
 * on screen see the state after the final command.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameJobs : Session
{
    /// <summary>
    /// GameObject.Find returns only active objects, so the Assert.Null checks below also pass for
    /// objects that were deactivated rather than destroyed.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name);
    static PlayerController Player => Find("Player").GetComponent<PlayerController>();
    static string PlayerMaterial => Find("Body").GetComponent<SkinnedMeshRenderer>().material.name;

    [Fact]
    public void Run()
    {
        StartRun(5);
        // Character 5 picks both the body material and the dash effect prefab spawned under the
        // spawner.
        Assert.Equal("Material5", PlayerMaterial);
        Assert.Equal("DashEffect5(Clone)", Find("DashEffectSpawner").transform.GetChild(0).gameObject.name);
        Assert.Contains("DashCount=30", screen);
        // Two seconds at the base moveSpeed of 30 seen in PowerUps give z 60.
        Play("wait 2");
        Assert.Contains("Timer=2", screen);
        Assert.Contains("position (0, 0, 60)", screen);
    }

    [Fact]
    public void Jump()
    {
        StartRun();
        Assert.Contains("velocity (0, 100, 0)", Play("PlayerController.Jump"));
        Assert.Contains("velocity (0, 100.3, 15)", Play("PlayerController.Dash", "PlayerController.Jump"));
        Assert.Contains("velocity (0, 100, 15)", Play("touch Ground", "PlayerController.Jump"));
    }

    [Fact]
    public void Dash()
    {
        StartRun();
        Play("PlayerController.Dash");
        // One dash takes the count from 30 to 29 and leaves the bar at 67.
        Assert.Contains("DashCount=29", screen);
        Assert.Contains("DashBar=67", screen);
        Assert.NotNull(Find("DashEffect0(Clone)"));
        Play("PlayerController.Dash", "PlayerController.Dash", "PlayerController.Dash");
        Assert.Contains("DashCount=27", screen);
        // After four dashes the bar is 1, and the trailing comma keeps this from matching 15 or
        // 100.
        Assert.Contains("DashBar=1,", screen);
        // Hitting a destroyable obstacle while dashing leaves health at 100.
        Play("touch ObstacleDestroy");
        Assert.Contains("Timer=10", screen);
        Assert.Contains("HealthBar=100", screen);
        Play("wait 2");
        Assert.Contains("DashBar=15", screen);
        Assert.Null(Find("DashEffect0(Clone)"));
    }

    [Fact]
    public void Level()
    {
        StartRun();
        Play("touch LevelSpawner", "touch LevelSpawner");
        Transform[] segments = Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.name == "Segment(Clone)").ToArray();
        Assert.Equal(new[] { 114.7f, 229.4f }, segments.Select(s => s.position.z));
        foreach (Transform segment in segments)
        {
            Assert.Equal(1, segment.GetChild(2).childCount);
            Assert.Equal("Grass(Clone)", segment.GetChild(4).GetChild(0).gameObject.name);
        }
        Play("wait 31");
        Assert.Null(Find("ObstacleSpawner"));
        Play("touch Destroyer Gem");
        Assert.Null(Find("Gem"));
    }

    [Fact]
    public void Gems()
    {
        StartRun();
        Assert.Contains("GemCount=1", Play("touch Gem"));
        Play("wait 1");
        Assert.Null(Find("Gem"));
    }

    [Fact]
    public void Obstacles()
    {
        StartRun();
        Assert.Contains("HealthBar=80", Play("touch Obstacle"));
        Play("wait 1");
        // One second after a hit the body shows the blink material, and four seconds after it is
        // back to the character's own.
        Assert.Equal("Blink0", PlayerMaterial);
        Play("wait 3");
        Assert.Equal("Material0", PlayerMaterial);
        Assert.Contains("HealthBar=60", Play("touch ObstacleDestroy"));
        Assert.Null(Find("ObstacleDestroy"));
        Assert.NotNull(Find("DestroyEffect(Clone)"));
        Play("wait 3");
        Assert.Null(Find("DestroyEffect(Clone)"));
        // At 20 per hit, health has now gone 100, 80, 60, 40, 20, 0 with no game over, and only
        // the sixth hit shows the panel.
        Play("touch Obstacle", "touch Obstacle", "touch Obstacle");
        Assert.DoesNotContain("GameOverPanel", screen);
        Assert.Contains("GameOverPanel", Play("touch Obstacle"));
    }

    [Fact]
    public void PowerUps()
    {
        StartRun();
        // A heart after one obstacle brings health from 80 back to 100.
        Assert.Contains("HealthBar=100", Play("touch Obstacle", "touch Heart"));
        Play("touch SpeedUp");
        Assert.Equal(50f, Player.moveSpeed);
        // A second boost during the first keeps the speed up until the second ends.
        Play("wait 1", "touch SpeedUp", "wait 4");
        Assert.Equal(50f, Player.moveSpeed);
        Play("wait 1");
        Assert.Equal(30f, Player.moveSpeed);
    }

    /// <summary>
    /// The README's session: a run that ends on the lower ground is saved and shown in the menu.
    /// </summary>
    [Fact]
    public void GameOver()
    {
        StartRun();
        // Three seconds of running give score 3 and z 90, and the gem and dash later appear in the
        // saved totals as 100 + 1 = 101 gems and 30 − 1 = 29 dash.
        Play("wait 3", "touch Gem", "PlayerController.Dash");
        Play("touch LowerGround");
        Assert.Contains("RunGems=1, RunScore=3", screen);
        Assert.Contains("panels: GameOverPanel", screen);
        Assert.Contains("position (0, 0, 90), velocity (0, -5, 0)", Play("wait 1"));
        Assert.Contains("Gems=101, CandyBongs=0, Dash=29", Play("GameController.Home"));
    }

    [Fact]
    public void PauseResumeHomeRestart()
    {
        StartRun();
        // While paused, a second of waiting leaves the timer at 0.
        Play("GameController.PauseGame", "wait 1");
        Assert.Contains("Timer=0", screen);
        Assert.Contains("PausePanel", screen);
        Play("GameController.ResumeGame", "wait 1");
        Assert.Contains("Timer=1", screen);
        Assert.DoesNotContain("PausePanel", screen);
        // Restarting resets both timer and gems, so one second later Timer reads 1 and GemCount 0.
        Play("touch Gem", "GameController.PauseGame", "GameController.RestartGame", "wait 1");
        Assert.Contains("Timer=1, GemCount=0", screen);
        Assert.Contains("PlayerName=Navely", Play("GameController.Home"));
    }
}
