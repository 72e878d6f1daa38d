/*
 * Drives the game through GameScene with text commands such as "run 1", "buy 1" or "wait 0.5",
 * then checks the screen text that comes back and the managers' fields. Each test instance points
 * persistentDataPath at a new random temp folder and sends Console output to a StringWriter, which
 * is where one-shot sounds appear as "(sound: name)" lines. Tests run one at a time because they
 * share static state: Engine's object list, PlayerPrefs and the managers' Instance properties.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The play jobs, through the scene that the example builds, each game on a fresh save folder.
public partial class PlayTests
{
    protected StringWriter output = new StringWriter();

    public PlayTests()
    {
        // A new folder for each test instance, so a test never finds a save left by another.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Application.platform = RuntimePlatform.LinuxPlayer;
        // PlayerPrefs is static and kept in memory, so it is reset here; 0 shows as "Music: on",
        // and the sound test sets 1 to start with the music off.
        PlayerPrefs.SetInt("soundStatus", 0);
        Console.SetOut(output);
    }

    /// <summary>
    /// Commands and the screen number venues from 1 and venuesList from 0, so Venue(2) is
    /// venuesList[1].
    /// </summary>
    protected static VenueItem Venue(int number)
    {
        return ItemsManager.Instance.venuesList[number - 1].GetComponent<VenueItem>();
    }

    /// <summary>
    /// Runs the commands in order and keeps only the screen after the last one.
    /// </summary>
    protected static string Play(params string[] commands)
    {
        string screen = "";
        foreach (string command in commands)
        {
            screen = GameScene.Command(command);
        }
        return screen;
    }

    [Fact]
    public void StartShowsVenuesAndStacksShopEntriesInTheirPanels()
    {
        GameScene.Start();

        string screen = GameScene.Screen();
        Assert.Contains("Venue 1: Street Corner revenue 1, level 1", screen);
        Assert.Contains("Venue 2: Jazz Club [locked] unlock for 60, icon venue2", screen);
        Assert.Contains("2. Jazz Trio - Runs the Jazz Club by itself - price 15K, icon singer2 [buy disabled], y -165", screen);
        Assert.Equal(3, UIManager.Instance.upgradeListUI.Count);
        Assert.Same(UIManager.Instance.venueUpgradesPanel.transform, UIManager.Instance.upgradeListUI[0].transform.parent);
        Assert.Equal(-60, UIManager.Instance.upgradeListUI[0].transform.position.y);
    }

    [Fact]
    public void RunningAVenueEarnsItsRevenueWhenTheTimerEnds()
    {
        GameScene.Start();

        // Half a second in, the timer has counted down but not ended, so nothing is paid yet; the
        // next 0.6 seconds end it and pay the revenue of 1.
        Play("run 1", "wait 0.5");
        Assert.Equal(0, GameManager.Instance.money);
        Assert.InRange(Venue(1).currentTimerValue, 0.25f, 0.5f);
        Assert.InRange(Venue(1).clockFillObject.GetComponent<Image>().fillAmount, 0.5f, 0.8f);

        Play("wait 0.6");
        Assert.Equal(1, GameManager.Instance.money);
        Assert.Equal(1, ItemsManager.Instance.lifetimeEarnings);
        Assert.Equal(1, ItemsManager.Instance.sessionEarnings);
        Assert.False(Venue(1).timerStarted);
    }

    [Fact]
    public void BuyingALevelPaysAndRaisesTheVenue()
    {
        GameScene.Start();
        GameManager.Instance.money = 7;

        // The first level costs 4, so 7 - 4 leaves 3, which is below the next price of 4.28; the
        // button is disabled, and the second "buy 1" below leaves the level at 2.
        string screen = Play("wait 0.1", "buy 1");

        Assert.Equal(3, GameManager.Instance.money);
        Assert.Contains("Street Corner revenue 2, level 2 (bar 8%), buy x1 for 4.28 [buy disabled]", screen);
        Assert.Contains("(sound: buy)", output.ToString());
        Play("buy 1");
        Assert.Equal(2, Venue(1).currentMultiplierNo);

        // With currentValue 10, one buy takes the venue from level 2 to 12, and the screen then
        // shows the price of the next ten levels.
        BuyButton.Instance.currentValue = 10;
        GameManager.Instance.money = 50;
        screen = Play("wait 0.1", "buy 1");
        Assert.Contains("level 12 (bar 48%), buy x10 for 84.19", screen);
    }

    [Fact]
    public void UnlockingNeedsTheMoneyAndPaysTheUnlockPrice()
    {
        GameScene.Start();
        GameManager.Instance.money = 100;
        // The unlock price shown for the Jazz Club is 60, so 100 - 60 leaves 40.
        string screen = Play("unlock 2");

        Assert.False(Venue(2).isLocked);
        Assert.Equal(40, GameManager.Instance.money);
        Assert.Contains("Venue 2: Jazz Club revenue 60", screen);
        Assert.Contains("(sound: unlock)", output.ToString());
    }

    [Fact]
    public void ASingerRunsItsVenueByItselfAndLeavesThePanel()
    {
        GameScene.Start();
        GameManager.Instance.money = 1000;

        // Street Busker takes all 1000, and after 3.5 seconds with no run command the venue has
        // earned 3 by itself.
        string screen = Play("wait 0.1", "singer 1");

        Assert.Equal(0, GameManager.Instance.money);
        Assert.DoesNotContain("Street Busker", screen);
        Assert.Contains("Money: 0 ", screen);
        Play("wait 3.5");
        Assert.Equal(3, GameManager.Instance.money);
    }

    [Fact]
    public void AVenueUpgradeDoublesTheRevenueAndLeavesThePanel()
    {
        GameScene.Start();
        GameManager.Instance.money = 300;

        // The upgrade costs 250 (300 - 250 = 50) and doubles the revenue from 1 to 2; two of the
        // three entries are left.
        string screen = Play("wait 0.1", "upgrade 1");

        Assert.Equal(2, Venue(1).currentRevenue);
        Assert.DoesNotContain("Better Speakers", screen);
        Assert.Contains("Money: 50 ", screen);
        Assert.Equal(2, UIManager.Instance.upgradeListUI.Count);
    }

    [Fact]
    public void TheSoundButtonTurnsMusicAndSoundsOffAndOn()
    {
        GameScene.Start();
        GameManager.Instance.money = 10;
        Assert.Contains("Music: on", GameScene.Screen());

        // With the music off, the buy writes no "(sound: buy)" line.
        Assert.Contains("Music: off", Play("sound", "wait 0.1", "buy 1"));
        Assert.DoesNotContain("(sound: buy)", output.ToString());
        Assert.Contains("Music: on", Play("sound"));

        PlayerPrefs.SetInt("soundStatus", 1);
        GameScene.Start();
        Assert.Contains("Music: off", GameScene.Screen());
    }

    [Fact]
    public void TheTimerHalvesAtLevel25ButNotAt75()
    {
        GameScene.Start();
        GameManager.Instance.money = 1000000;
        Play("unlock 2");
        // Level 24 is set so that one buy reaches 25 and the timer ends at 1.5; a buy from 74 to
        // 75 leaves it at 1.5.
        Venue(2).currentMultiplierNo = 24;
        Play("wait 0.1", "buy 2");
        Assert.Equal(1.5f, Venue(2).initialTimerValue);

        Venue(2).currentMultiplierNo = 74;
        Play("buy 2");
        Assert.Equal(1.5f, Venue(2).initialTimerValue);
    }

    [Fact]
    public void ShopEntriesAndUnlocksAreRefusedWithoutTheirConditions()
    {
        GameScene.Start();
        GameManager.Instance.money = 60;
        // With money equal to the shown price of 60, the unlock is still refused.
        Play("unlock 2");
        Assert.True(Venue(2).isLocked);

        GameManager.Instance.money = 20000;
        // Jazz Trio stays disabled and the money unchanged, although 20000 covers its 15K price,
        // while the Jazz Club is still locked.
        string screen = Play("wait 0.1", "singer 2");
        Assert.Contains("Jazz Trio - Runs the Jazz Club by itself - price 15K, icon singer2 [buy disabled]", screen);
        Assert.Equal(20000, GameManager.Instance.money);
        Assert.False(Venue(2).AutoEarn);
    }

    [Fact]
    public void MoneyAndTimeAreShownInShortForms()
    {
        Assert.Equal("950", ScaleValue.scaleValue(950));
        Assert.Equal("1.5K", ScaleValue.scaleValue(1500));
        Assert.Equal("2.25M", ScaleValue.scaleValue(2250000));
        // 3725 seconds is 1 hour, 2 minutes and 5 seconds.
        Assert.Equal("01:02:05", TimeFormat.formatTime(3725));
    }
}
