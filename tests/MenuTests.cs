/*
 * Checks the main menu and the level-selection screen: each test sets the RemoveAds and
 * UnlockedLevels prefs, loads a scene and presses its buttons. It then reads what the game prints
 * through Capture.Output, such as analytics events, ad requests and opened store addresses. A
 * scene change started by a button is expected to finish within six frames.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Progress must be saved before the scene loads, as the level buttons are set up from it.
    /// </summary>
    static LevelSelection OpenLevelSelection(int unlockedLevels)
    {
        PlayerPrefs.SetInt("UnlockedLevels", unlockedLevels);
        Scenes.Load("LevelSelection");
        return Scenes.Find<LevelSelection>();
    }

    static int[] OpenButtons(LevelSelection selection)
    {
        return Enumerable.Range(0, selection.levelBtns.Length).Where(i => selection.levelBtns[i].GetComponent<Button>().interactable).ToArray();
    }

    [Fact]
    public void MainMenuSendsItsEventShowsTheBannerAndPlayLoadsLevelSelection()
    {
        // Ads are left on, so opening the menu asks for a banner.
        PlayerPrefs.SetInt("RemoveAds", 0);
        string opened = Capture.Output(() => Scenes.Load("MainMenu"));
        Assert.Contains("Analytics: Start \"Main Menu\"", opened);
        Assert.Contains("banner asked for", opened);

        var menu = Scenes.Find<MainMenu>();
        string pressed = Capture.Output(() =>
        {
            menu.RateUsButton();
            menu.MoreGamesButton();
            menu.RemoveAdsButton();
        });
        Assert.Contains("details?id=", pressed);
        Assert.Contains("developer?id=", pressed);
        // Without a purchase, the remove-ads button prints not bought and leaves RemoveAds at 0.
        Assert.Contains("not bought", pressed);
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));

        menu.PlayButton();
        Engine.Run(3);
        // Loading fills partly within 3 frames, and by 6 the menu is destroyed and LevelSelection
        // is loaded.
        Assert.True(menu.LoadingFiller.fillAmount > 0);
        Engine.Run(3);
        Assert.False(menu);
        Assert.NotEmpty(Object.FindObjectsOfType<LevelSelection>());
    }

    [Fact]
    public void LevelSelectionPagesAndChoosesALevelAndGoesBack()
    {
        PlayerPrefs.SetInt("RemoveAds", 0);
        var selection = OpenLevelSelection(3);
        selection.LeftClick();
        Assert.True(selection.levelContainers[1].activeSelf);
        Assert.False(selection.levelContainers[0].activeSelf);

        // Choosing index 2 stores it as currentLevel, shows the loading dialog and asks for
        // interstitial placement 1.
        string chosen = Capture.Output(() => selection.SelectLevel(2));
        Assert.Equal(2, LevelSelection.currentLevel);
        Assert.True(selection.LoadingDailog.gameObject.activeSelf);
        Assert.Contains("interstitial asked for, placement 1", chosen);

        selection = OpenLevelSelection(3);
        selection.BackToMenu();
        Engine.Run(6);
        Assert.NotEmpty(Object.FindObjectsOfType<MainMenu>());
    }

    [Fact]
    public void UnlockedLevelsIsTheIndexOfTheHighestOpenButton()
    {
        // UnlockedLevels n opens buttons 0 to n, so 0 opens only the first button and 5 opens six.
        Assert.Equal(new[] { 0 }, OpenButtons(OpenLevelSelection(0)));
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, OpenButtons(OpenLevelSelection(5)));
    }

    [Fact]
    public void ArrowsShowOnlyWhereThereIsAnotherPage()
    {
        var selection = OpenLevelSelection(0);
        Assert.True(selection.leftBtn.activeSelf);
        Assert.False(selection.rightBtn.activeSelf);
        // Page 2 is the last page: after two LeftClicks from page 0 the left arrow hides, and two
        // RightClicks bring back the first page's arrows.
        selection.LeftClick();
        selection.LeftClick();
        Assert.False(selection.leftBtn.activeSelf);
        Assert.True(selection.rightBtn.activeSelf);
        Assert.True(selection.levelContainers[2].activeSelf);
        selection.RightClick();
        selection.RightClick();
        Assert.True(selection.leftBtn.activeSelf);
        Assert.False(selection.rightBtn.activeSelf);
    }

    [Fact]
    public void NoBannerAndNoInterstitialOnceAdsAreRemoved()
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
        string played = Capture.Output(() =>
        {
            Scenes.Load("MainMenu");
            OpenLevelSelection(0).SelectLevel(0);
        });
        // RemoveAds is reset before the assertion because PlayerPrefs is static, so a failing
        // assert would otherwise leave ads off for later tests.
        PlayerPrefs.SetInt("RemoveAds", 0);
        Assert.DoesNotContain("Ads:", played);
    }
}
