/*
 * Checks the menu side of the game: first and later launches, buying and selecting characters, the
 * store and rewards, ads, sign-in, the leaderboard, music, starting, exiting and the menu's
 * panels. Each test begins on an emptied data folder, so Launch is how saved state is carried into
 * a next start. Ad and leaderboard activity is read from the captured console output rather than
 * from the screen text.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuJobs : Session
{
    [Fact]
    public void FirstLaunch()
    {
        Assert.Contains("Gems=100, CandyBongs=10, Dash=30", screen);
        // The regex allows one index character, so it counts the single-digit select texts, nine
        // of which show UNLOCK on first launch.
        Assert.Equal(9, Regex.Matches(screen, "SelectText.=UNLOCK").Count);
        Assert.Contains("panels: TipsPanel", screen);
        Assert.DoesNotContain("TipsPanel", Play("GameManager.CloseTipsPanel"));
        // Launch reuses the same data folder, so the tips panel appears only on the first launch.
        Assert.DoesNotContain("TipsPanel", Launch());
        Assert.Contains("Gems=100, CandyBongs=10, Dash=30", screen);
    }

    [Fact]
    public void LaterLaunch()
    {
        // The ten default candy bongs buy character 4, the second ChangePlayer selects it, and
        // dash is set to 0; all of this must survive the relaunch.
        Play("GameManager.ChangePlayer 4", "GameManager.BuyPlayer", "GameManager.ChangePlayer 4", "GameManager.UpdateDash 0");
        Launch();
        Assert.Contains("PlayerName=Jively", screen);
        Assert.Equal("Sprite4", GameManager.instance.activePlayerImage.sprite.name);
        Assert.Equal("Material4", GameManager.instance.player.material.name);
        Assert.Contains("SelectText3=UNLOCK, SelectText4=SELECT", screen);
        // The selected character's button takes this blue, while locked character 3 keeps the red
        // on the next line.
        Assert.Equal(new Color(100 / 255f, 102 / 255f, 1f, 1f), GameManager.instance.selectButtons[4].GetComponent<Image>().color);
        Assert.Equal(new Color(1f, 76 / 255f, 67 / 255f, 1f), GameManager.instance.selectButtons[3].GetComponent<Image>().color);
        Assert.Contains("ErrorMessage=Low Dash, Buy some dash from the store", screen);
    }

    [Fact]
    public void Characters()
    {
        Assert.Contains("BuyPanel", Play("GameManager.ChangePlayer 2"));
        Assert.DoesNotContain("BuyPanel", Play("GameManager.CancelBuy"));
        // Buying spends all ten default candy bongs, so the later buy of character 3 fails, closes
        // the buy panel and shows an error.
        Play("GameManager.ChangePlayer 2", "GameManager.BuyPlayer");
        Assert.Contains("SelectText2=SELECT", screen);
        Assert.Contains("CandyBongs=0", screen);
        Assert.Contains("PlayerName=Movely", Play("GameManager.ChangePlayer 2"));
        Play("GameManager.ChangePlayer 3", "GameManager.BuyPlayer");
        Assert.Contains("SelectText3=UNLOCK", screen);
        Assert.Contains("ErrorMessage=You need 10 Candy Bongs to buy player", screen);
        Assert.DoesNotContain("BuyPanel", screen);
    }

    [Fact]
    public void Store()
    {
        Assert.Contains("StorePanel", Play("GameManager.OpenStore"));
        Assert.Contains("ErrorMessage=You need 10000 gems to buy Candy Bong", Play("GameManager.BuyCandyBongs"));
        // After closing the error panel, buying dash turns the 100 starting gems into 5 more dash,
        // 30 to 35.
        Play("GameManager.DeactivateObject ErrorPanel", "GameManager.BuyDash", "GameManager.CloseStore");
        Assert.Contains("Gems=0, CandyBongs=10, Dash=35", screen);
        Assert.DoesNotContain("StorePanel", screen);
        Assert.Contains("ErrorMessage=You need 100 gems to buy Dash", Play("GameManager.BuyDash"));
        // Each reward adds 200 gems, so 50 rewards give the 10000 a candy bong costs, leaving 0
        // gems and 11 candy bongs.
        for (int i = 0; i < 50; i++) Play("GameManager.GetReward");
        Play("GameManager.BuyCandyBongs", "GameManager.CloseStore");
        Assert.Contains("Gems=0, CandyBongs=11, Dash=35", screen);
    }

    [Fact]
    public void Reward()
    {
        Assert.Contains("Gems=300", Play("GameManager.GetReward", "GameManager.CloseStore"));
        Assert.Contains("Ad: rewarded YOUR_REWARD_AD_UNIT_ID shown", output.ToString());
        // Back from a run, the earlier menu's AdsManager must not credit the reward again.
        StartRun();
        Play("GameController.Home", "GameManager.GetReward", "GameManager.CloseStore");
        // 500 is 300 plus a single 200 reward, which shows the reward was credited once.
        Assert.Contains("Gems=500", screen);
    }

    [Fact]
    public void Ads()
    {
        // The banner shows in the menu, hides for a run, and an interstitial follows the game over
        // on lower ground.
        Assert.EndsWith("Ad: banner YOUR_BANNER_AD_UNIT_ID shown", output.ToString().Trim());
        StartRun();
        Assert.EndsWith("Ad: banner YOUR_BANNER_AD_UNIT_ID hidden", output.ToString().Trim());
        Play("touch LowerGround");
        Assert.EndsWith("Ad: interstitial YOUR_INTERSTITIAL_AD_UNIT_ID shown", output.ToString().Trim());
    }

    [Fact]
    public void SignIn()
    {
        // Without PLAY_GAMES_PLAYER sign-in fails; with it set, the user id is that name and is
        // still there after a relaunch.
        Assert.Contains("UserId=Failed to sign in, SignInText=SIGN IN", Play("GameManager.SignIn"));
        Environment.SetEnvironmentVariable("PLAY_GAMES_PLAYER", "Ana");
        Assert.Contains("UserId=Ana, Gems", Play("GameManager.SignIn"));
        Assert.Contains("UserId=Ana, Gems", Launch());
    }

    [Fact]
    public void Leaderboard()
    {
        Environment.SetEnvironmentVariable("PLAY_GAMES_PLAYER", "Bo");
        Play("GameManager.SignIn");
        StartRun();
        // Two seconds of running give a score of 2, posted under the signed-in name.
        Play("wait 2", "touch LowerGround", "GameController.ShowRanking");
        Assert.Contains("YOUR_LEADERBOARD_ID: Bo 2", output.ToString());
        // Clearing the captured output makes the next check see only the menu's own post.
        output.GetStringBuilder().Clear();
        Play("GameController.Home", "GameManager.ShowRanking");
        Assert.Contains("YOUR_LEADERBOARD_ID: Bo 2", output.ToString());
    }

    [Fact]
    public void Music()
    {
        Assert.Contains("MusicStatus=MUSIC OFF", Play("GameManager.ToggleMusic"));
        Assert.Equal(0f, AudioListener.volume);
        StartRun();
        // Music turned off before the run is still off back in the menu, and toggling it again
        // restores volume 1.
        Assert.Contains("MusicStatus=MUSIC OFF", Play("GameController.Home"));
        Assert.Contains("MusicStatus=MUSIC ON", Play("GameManager.ToggleMusic"));
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void Start()
    {
        Play("GameManager.StartGame");
        // Without a selected character no run starts, so no timer appears; after the error is
        // closed, StartRun does start one at 0.
        Assert.Contains("ErrorMessage=Please select your player to start the game", screen);
        Assert.DoesNotContain("Timer", screen);
        Play("GameManager.DeactivateObject ErrorPanel");
        Assert.Contains("Timer=0", StartRun());
    }

    [Fact]
    public void Exit()
    {
        Play("GameManager.ExitGame");
        Assert.False(Example.running);
    }

    [Fact]
    public void Panels()
    {
        Play("GameManager.StartGame");
        Assert.DoesNotContain("ErrorPanel", Play("GameManager.DeactivateObject ErrorPanel"));
        Assert.Contains("ErrorMessage=You need 10000 gems to buy Candy Bong", Play("GameManager.BuyCandyBongs"));
        Assert.Contains("SuccessPanel", Play("GameManager.BuyDash"));
        // Buying dash shows the success panel, and DisableObject.Disable hides it again.
        Assert.DoesNotContain("SuccessPanel", Play("DisableObject.Disable"));
    }
}
