/*
 * Checks that a second GameScene.Start on the same save folder brings back the state that the
 * first run left. A save file holding an ArrayList makes the start throw. On Android the first
 * start still loads the game data, and Save.SaveData writes JSON that JsonUtility reads back.
 */
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

// Saving and resuming.
public partial class PlayTests
{
    [Fact]
    public void AStartAfterAQuitResumesTheGameAsItWasLeft()
    {
        GameScene.Start();
        GameManager.Instance.money = 1400;
        Play("wait 0.1", "buy 1", "upgrade 1", "singer 1", "unlock 2", "wait 0.1");
        float money = GameManager.Instance.money;

        GameScene.Start();

        Assert.Equal(money, GameManager.Instance.money);
        Assert.Equal(2, Venue(1).currentMultiplierNo);
        Assert.Equal(4.28f, Venue(1).currentMultiplierPrice);
        // The level-2 revenue of 2 is doubled to 4 by the upgrade, while initialRevenue keeps the
        // 2.
        Assert.Equal(4, Venue(1).currentRevenue);
        Assert.Equal(2, Venue(1).initialRevenue);
        Assert.True(Venue(1).AutoEarn);
        Assert.False(Venue(2).isLocked);
        Assert.Equal(2, UIManager.Instance.singersListUI.Count);
        Assert.DoesNotContain("Street Busker", GameScene.Screen());
        Assert.DoesNotContain("Better Speakers", GameScene.Screen());
        Assert.Contains("1. Neon Sign", GameScene.Screen());

        using (FileStream file = File.Create(Application.persistentDataPath + "/playerInfo.dat"))
        {
            // An ArrayList is not among SaveBinder's savedTypes, and the start then throws
            // SerializationException.
            new BinaryFormatter().Serialize(file, new ArrayList { money });
        }
        Assert.Throws<SerializationException>(() => GameScene.Start());
    }

    [Fact]
    public void OnAndroidTheFirstStartReadsTheGameDataThroughWWW()
    {
        // On Android the game data is read through WWW, which in the stub reads the file at once.
        Application.platform = RuntimePlatform.Android;

        GameScene.Start();

        Assert.Contains("Venue 3: Concert Hall [locked] unlock for 720", GameScene.Screen());
    }

    [Fact]
    public void SaveDataWritesTheGameDataAsJsonToTheGivenPath()
    {
        GameScene.Start();
        GameManager.Instance.money = 123;
        Play("wait 0.1");

        string path = Application.persistentDataPath + "/saveData.json";

        Save.SaveData(ItemsManager.Instance.currentData, path);

        GameData saved = JsonUtility.FromJson<GameData>(File.ReadAllText(path));
        Assert.Equal(123, saved.totalMoney);
        Assert.Equal("Jazz Club", saved.venuesList[1].venueName);
    }
}
