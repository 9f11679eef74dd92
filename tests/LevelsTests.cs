/*
 * Drives the Levels scene as a player would: SendMessage clicks, Focus to center a pack and Escape
 * presses, with stars won beforehand through Progress.WinLevel. Checks labels, locks, the loaded
 * scene and what survives a reload or Restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelsTests : GameTest
{
    /// <summary>
    /// Springs the drag panel to x = 740 - 400 × pack (pack 2 gives -60, pack 3 gives -460) and
    /// hands the center trigger the pack's collider, as the physics would.
    /// </summary>
    static void Focus(LevelsGalleryManager gallery, int pack)
    {
        SpringPanel.Begin(gallery.dragPanel, new Vector3(740 - pack * 400, 0, 0), 8f);
        GameObject.Find("CenterTrigger").SendMessage("OnTriggerEnter", GameObject.Find(pack.ToString()).GetComponent<BoxCollider>());
    }

    [Fact]
    public void GalleryShowsPacksLocksAndLevelsAndStartsALevel()
    {
        Load("Levels");
        var gallery = Find<LevelsGalleryManager>();
        // Star labels wrap the earned count in [rrggbb]...[-] color tags; 144 is four packs of 36
        // stars each.
        Assert.Equal("[ffffff]0[-]/144", gallery.starsLabel.text);
        Assert.Equal("0", gallery.coinsLabel.text);
        Assert.Equal("[323289]0[-]/36", GameObject.Find("1").GetComponent<PackIconCheck>().StarsLabel.text);
        Assert.True(GameObject.Find("2").GetComponent<PackIconCheck>().LockGO.activeSelf);

        Focus(gallery, 2);
        GameObject.Find("2").SendMessage("OnClick");
        Assert.True(gallery.windowLock.gameObject.activeSelf);
        Assert.Equal("20", gallery.windowLock.starsLabel.text);
        gallery.windowLock.SendMessage("OnClick");
        Assert.False(gallery.windowLock.gameObject.activeSelf);

        Focus(gallery, 1);
        GameObject.Find("1").SendMessage("OnClick");
        Assert.True(gallery.levelsCam.activeSelf);
        Assert.False(gallery.packsCam.activeSelf);
        Assert.Equal("Office", gallery.levelsLabel.text);
        var icons = gallery.levelsCam.GetComponentsInChildren<LevelIconCheck>();
        Assert.False(icons[0].LockGO.activeSelf);
        Assert.True(icons[1].LockGO.activeSelf);

        // Play on the locked second icon keeps the Levels scene, while Play on the first loads
        // level 1_01.
        gallery.SendMessage("Play", icons[1].gameObject);
        Assert.Equal("Levels", Application.loadedLevelName);
        gallery.SendMessage("Play", icons[0].gameObject);
        Assert.Equal("1_01", Application.loadedLevelName);
    }

    [Fact]
    public void PackOpensOnceAllStarsReachItsNeed()
    {
        for (int level = 1; level <= 6; level++) Managers.Progress.WinLevel(1, level, 3);
        Managers.Progress.WinLevel(1, 7, 1);
        Load("Levels");
        // Six levels at 3 stars plus one at 1 make 19, one short of 20, so pack 2 stays locked
        // until level 7 is won again with 2.
        Assert.True(GameObject.Find("2").GetComponent<PackIconCheck>().LockGO.activeSelf);

        Managers.Progress.WinLevel(1, 7, 2);
        Load("Levels");
        Assert.False(GameObject.Find("2").GetComponent<PackIconCheck>().LockGO.activeSelf);
        var gallery = Find<LevelsGalleryManager>();
        Focus(gallery, 2);
        GameObject.Find("2").SendMessage("OnClick");
        Assert.True(gallery.levelsCam.activeSelf);
        Assert.Equal("Cafeteria", gallery.levelsLabel.text);
    }

    [Fact]
    public void LevelIconShowsItsStarsAndEscapeGoesBackAStep()
    {
        Managers.Progress.WinLevel(1, 1, 2);
        Load("Levels");
        var gallery = Find<LevelsGalleryManager>();
        GameObject.Find("1").SendMessage("OnClick");
        var stars = gallery.levelsCam.GetComponentInChildren<LevelIconCheck>().Stars;
        // Level 1 won with 2 stars shows the first two of its three star objects, and in the level
        // view the label counts 2 of the pack's 36.
        Assert.Equal(new[] { true, true, false }, stars.Select(s => s.activeSelf));
        Assert.Equal("[ffffff]2[-]/36", gallery.starsLabel.text);

        // Escape goes back one step: from levels to packs, then from packs to the Menu scene.
        Input.Press(KeyCode.Escape);
        Application.RunFrame();
        Assert.True(gallery.packsCam.activeSelf);
        Input.Press(KeyCode.Escape);
        Application.RunFrame();
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void ShopAndAchievementsComeBackToTheFocusedPack()
    {
        Load("Levels");
        Focus(Find<LevelsGalleryManager>(), 3);
        Find<LevelsGalleryManager>().ShopButton();
        Assert.Equal("Shop", Application.loadedLevelName);
        Load("Levels");
        // The panel returns to pack 3's spot, -460, after coming back from the Shop, and
        // Achievements keeps 3 as ActivePack.
        Assert.Equal(740 - 3 * 400, Find<LevelsGalleryManager>().dragPanel.transform.localPosition.x);
        Find<LevelsGalleryManager>().AchiButton();
        Assert.Equal("Achievements", Application.loadedLevelName);
        Assert.Equal(3, Managers.Progress.ActivePack);
    }

    [Fact]
    public void CheatOpensEveryLevelAndNewMarkersShowWhatIsWaiting()
    {
        Load("Levels");
        var gallery = Find<LevelsGalleryManager>();
        Assert.False(gallery.cheatButton.activeSelf);
        Assert.False(gallery.shopNewAvailable.activeSelf);
        Assert.False(gallery.achiNewAvailable.activeSelf);

        // 500 coins and the unlock from AddFlip(2) light the shop and achievement markers; every
        // level through pack 4 level 12 opens and stays open after Restart.
        Managers.Progress.Coins = 500;
        Managers.Achievements.AddFlip(2);
        gallery.OpenLevels();
        Application.RunFrame();
        gallery = Find<LevelsGalleryManager>();
        Assert.True(gallery.shopNewAvailable.activeSelf);
        Assert.True(gallery.achiNewAvailable.activeSelf);
        Assert.True(Managers.Progress.Level(4, 12).isOpened);
        Restart();
        Assert.True(Managers.Progress.Level(4, 12).isOpened);
    }
}
