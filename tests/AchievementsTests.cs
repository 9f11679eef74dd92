/*
 * Checks the counters behind Managers.Achievements. Races and flips complete tiers at fixed
 * counts, and air flips need an exact count. An unlock opens the popup and reaches the save file
 * at once, and a reward pays only on its first collection. Restart, which has the managers read
 * the save files again, brings the state back until ResetAchiProgress clears it.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class AchievementsTests : GameTest
{
    [Fact]
    public void UnlockShowsThePopupAndTheRewardIsCollectedOnce()
    {
        var achievements = Managers.Achievements;
        for (int race = 0; race < 3; race++) achievements.AddRace();
        var popup = GameObject.Find("AchievementsPopup").GetComponent<AchievementsPopup>();
        Assert.True(popup.window.activeSelf);
        Assert.Equal("Racer", popup.titleLabel.text);
        Assert.Equal("Achievement unlocked", popup.descriptionLabel.text);
        // This is read before any restart, so the unlock has already been written; the tenth line
        // of the achievements file is the one checked.
        Assert.Equal("True 3 True", File.ReadAllLines(Managers.Progress.FileAchiPath)[9]);

        Load("Achievements");
        var view = Find<AchievementsView>();
        var racer = GameObject.Find("Racer");
        // Three races are short of the six Lightning needs, and Find gives null for it in this
        // scene.
        Assert.Null(GameObject.Find("Lightning"));
        view.SendMessage("Collect", racer);
        Assert.Equal(100, Managers.Progress.Coins);
        Assert.Equal("100", view.coinsLabel.text);
        Assert.False(racer.activeSelf);
        view.SendMessage("Collect", racer);
        Assert.Equal(100, Managers.Progress.Coins);

        Restart();
        Assert.True(Managers.Achievements.Racer.isComplete);
        Assert.False(Managers.Achievements.Racer.needToCollected);
        Assert.Equal(100, Managers.Progress.Coins);
    }

    [Fact]
    public void RacesAndFlipsCompleteTheirTiersInTurn()
    {
        var achievements = Managers.Achievements;
        for (int race = 1; race <= 12; race++)
        {
            achievements.AddRace();
            // Each race is checked at the boundary: Racer completes at 3, Lightning at 6 and
            // Champion at 12.
            Assert.Equal(race >= 3, achievements.Racer.isComplete);
            Assert.Equal(race >= 6, achievements.Lightning.isComplete);
            Assert.Equal(race >= 12, achievements.Champion.isComplete);
        }
        for (int flip = 1; flip <= 100; flip++)
        {
            achievements.AddFlip();
            Assert.Equal(flip >= 20, achievements.RookieStuntman.isComplete);
            Assert.Equal(flip >= 50, achievements.SemiProStuntman.isComplete);
            Assert.Equal(flip >= 100, achievements.StuntMaster.isComplete);
        }
    }

    [Fact]
    public void FlipsInTheAirNeedTheExactCount()
    {
        var achievements = Managers.Achievements;
        // Neither 5 nor 3 is two, so DoubleFlip stays open; the later jump of 3 completes
        // TripleFlip and leaves QuadrupleFlip's count at 3, not 5.
        achievements.AddFlip(5);
        achievements.AddFlip(3);
        Assert.False(achievements.DoubleFlip.isComplete);
        Assert.True(achievements.TripleFlip.isComplete);
        Assert.False(achievements.QuadrupleFlip.isComplete);
        Assert.Equal(3, achievements.QuadrupleFlip.current);
    }

    [Fact]
    public void ProgressIsSavedLoadedBackAndReset()
    {
        Managers.Achievements.AddStars(7);
        Managers.Progress.Coins = 1200;
        // Nothing is checked before the restart, so the RichMan unlock from 1200 coins and the 7
        // stars are known only from what was read back.
        Restart();
        var achievements = Managers.Achievements;
        Assert.True(achievements.RichMan.isComplete);
        Assert.True(achievements.RichMan.needToCollected);
        Assert.Equal(7, achievements.StarCollector.current);
        Assert.True(achievements.HaveNeedToCollect());

        achievements.ResetAchiProgress();
        Assert.False(achievements.RichMan.isComplete);
        Assert.Equal(0, achievements.StarCollector.current);
        Assert.False(achievements.HaveNeedToCollect());
    }
}
