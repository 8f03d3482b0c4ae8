using System.Linq;
using UnityEngine;
using Xunit;

public class GameJobs : Session
{
    /// <summary>
    /// The README's session: a run that ends on the lower ground is saved and shown in the menu.
    /// </summary>
    [Fact]
    public void GameOver()
    {
        StartRun();
        Play("wait 3", "touch Gem", "PlayerController.Dash");
        Play("touch LowerGround");
        Assert.Contains("RunGems=1, RunScore=3", screen);
        Assert.Contains("panels: GameOverPanel", screen);
        Assert.Contains("position (0, 0, 90), velocity (0, -5, 0)", Play("wait 1"));
        Assert.Contains("Gems=101, CandyBongs=0, Dash=29", Play("GameController.Home"));
    }
}
