/*
 * Moves game progress between a GameData object and the live scene. Start has JsonLoader fill its
 * static loadedData, and Load copies those values into GameManager, into the venue objects already
 * in venuesList, and into new upgrade and singer cards that it instantiates and registers with
 * UIManager. Every frame, Update copies the scene back into the same currentData object with
 * saveData and hands it to JsonLoader.Save. Venues are matched to save records by list position.
 * Upgrade and singer cards are matched through initialID minus one. GameManager and UIManager
 * instances must already be set when Start runs, because Load dereferences both.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class ItemsManager : MonoBehaviour
{
    /// <summary>
    /// Singleton reference. The first ItemsManager to run Awake claims it, and any later copy
    /// destroys its own GameObject.
    /// </summary>
    public static ItemsManager Instance { get; private set; }

    /// <summary>
    /// Load sets entryTime to the local time at load. exitTime is read from the save data, and
    /// saveData writes back whatever value it holds.
    /// </summary>
    public DateTime entryTime;
    public DateTime exitTime;

    public GameData currentData;

    /// <summary>
    /// These are record counts read from the save. Load walks this many entries of venueUpgradeData
    /// and singerUpgradeData, so neither count may exceed its array's length.
    /// </summary>
    public int venuesUpgradesNumber;
    public int singersUpgradesNumber;

    /// <summary>
    /// VenueItem.ResetTimer adds each payout to both totals. Only lifetimeEarnings is copied into
    /// the save data.
    /// </summary>
    public float sessionEarnings;
    public float lifetimeEarnings;
    public float totalProductivity;

    /// <summary>
    /// Each entry must carry a VenueItem. Position i pairs with gameData.venuesList[i], and the
    /// singer and upgrade cards look a venue up at venueID - 1, so the order of this list matters.
    /// </summary>
    public List<GameObject> venuesList;
    public List<GameObject> singersList;
    public List<GameObject> upgradesList;

    /// <summary>
    /// This global flag is stored in the save, and SingerItem.Buy sets it to true.
    /// </summary>
    public bool autoEarn;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    public void Start()
    {
        // LoadGameData fills the static JsonLoader.loadedData, so it has to run before Load reads
        // that field.
        JsonLoader.LoadGameData();
        Load(JsonLoader.loadedData);     
    }

    private void Update()
    {
        // Writes the whole save file on every frame. saveData changes currentData in place and
        // returns that same object.
        JsonLoader.Save(saveData(currentData));
    }

    /// <summary>
    /// gameData becomes currentData, so every later save writes into this same instance.
    /// </summary>
    public void Load(GameData gameData)
    {
        currentData = gameData;
        autoEarn = gameData.autoEarn;

        GameManager.Instance.money = gameData.totalMoney;
        ItemsManager.Instance.lifetimeEarnings = gameData.lifeTimeEarnings;

        entryTime = DateTime.Now;
        exitTime = gameData.exitTime;

        singersUpgradesNumber = gameData.numberOfSingerUpgrades;
        venuesUpgradesNumber = gameData.numberOfVenueUpgrades;

        // This loop runs venuesList.Count times, so gameData.venuesList needs at least that many
        // records. Each VenueItem takes its saved name, ID, icon, lock state, prices, revenue,
        // timer and AutoEarn flag.
        for (int i = 0; i < venuesList.Count; i++)
        {
            venuesList[i].GetComponent<VenueItem>().name = gameData.venuesList[i].venueName;
            venuesList[i].GetComponent<VenueItem>().venueID = gameData.venuesList[i].venueID;
            // The sprite is loaded from Resources under "Icons/" plus the stored image name.
            // setIcon is called straight after so the card shows the new sprite.
            venuesList[i].GetComponent<VenueItem>().image = Resources.Load<Sprite>("Icons/" + gameData.venuesList[i].image);
            venuesList[i].GetComponent<VenueItem>().setIcon();
            venuesList[i].GetComponent<VenueItem>().isLocked = gameData.venuesList[i].isLocked;
            venuesList[i].GetComponent<VenueItem>().unlockPrice = gameData.venuesList[i].unlockPrice;
            venuesList[i].GetComponent<VenueItem>().currentRevenue = gameData.venuesList[i].currentRevenue;
            venuesList[i].GetComponent<VenueItem>().initialRevenue = gameData.venuesList[i].initialRevenue;
            venuesList[i].GetComponent<VenueItem>().currentProductivity = gameData.venuesList[i].currentProductivity;
            venuesList[i].GetComponent<VenueItem>().currentCoefficient = gameData.venuesList[i].currentCoefficient;
            venuesList[i].GetComponent<VenueItem>().initialTimerValue = gameData.venuesList[i].initialTimeValue;
            venuesList[i].GetComponent<VenueItem>().currentMultiplierPrice = gameData.venuesList[i].currentMultiplierPrice;
            venuesList[i].GetComponent<VenueItem>().currentMultiplierNo = gameData.venuesList[i].currentMultiplierAmount;
            venuesList[i].GetComponent<VenueItem>().AutoEarn = gameData.venuesList[i].AutoEarn;
        }

        // Only upgrades not yet bought get a card. A bought record stays in the data but gets no
        // UI, so saveData never rewrites it again.
        for (int i = 0; i < venuesUpgradesNumber; i++)
        {
            if (!gameData.venueUpgradeData[i].isBought)
            {
                // The card is created at the origin and then parented with worldPositionStays
                // false. UIManager.UpdateUI repositions it every frame anyway.
                GameObject venueUpgrade = Instantiate(UIManager.Instance.venueUpgradesPrefab, new Vector3(0, 0, 0), Quaternion.identity);

                venueUpgrade.GetComponent<VenueUpgradeItem>().name = gameData.venueUpgradeData[i].venueUpgradeName;
                venueUpgrade.GetComponent<VenueUpgradeItem>().venueID = gameData.venueUpgradeData[i].venueID;
                venueUpgrade.GetComponent<VenueUpgradeItem>().image = Resources.Load<Sprite>("Icons/" + gameData.venueUpgradeData[i].image);
                venueUpgrade.GetComponent<VenueUpgradeItem>().setIcon();
                venueUpgrade.GetComponent<VenueUpgradeItem>().descriptionText = gameData.venueUpgradeData[i].description;
                venueUpgrade.GetComponent<VenueUpgradeItem>().isAvailable = gameData.venueUpgradeData[i].isAvailable;
                venueUpgrade.GetComponent<VenueUpgradeItem>().unlockPrice = gameData.venueUpgradeData[i].unlockPrice;
                venueUpgrade.GetComponent<VenueUpgradeItem>().initialID = gameData.venueUpgradeData[i].initialID;

                venueUpgrade.transform.SetParent(UIManager.Instance.venueUpgradesPanel.transform, false);

                // Registering the card lets UIManager stack it, and it is the only way saveData
                // can find the card again.
                UIManager.Instance.upgradeListUI.Add(venueUpgrade);
            }
            
        }
        // Singer records follow the same rule as the venue upgrades: a card is built only for
        // entries whose isBought is false.
        for (int i = 0; i < singersUpgradesNumber; i++)
        {
            if (!gameData.singerUpgradeData[i].isBought)
            {
                GameObject singer = Instantiate(UIManager.Instance.singersPrefab, new Vector3(0, 0, 0), Quaternion.identity);

                singer.GetComponent<SingerItem>().name = gameData.singerUpgradeData[i].singerUpgradeName;
                singer.GetComponent<SingerItem>().venueID = gameData.singerUpgradeData[i].venueID;
                singer.GetComponent<SingerItem>().image = Resources.Load<Sprite>("Icons/" + gameData.singerUpgradeData[i].image);
                singer.GetComponent<SingerItem>().setIcon();
                singer.GetComponent<SingerItem>().descriptionText = gameData.singerUpgradeData[i].description;
                singer.GetComponent<SingerItem>().isAvailable = gameData.singerUpgradeData[i].isAvailable;
                singer.GetComponent<SingerItem>().unlockPrice = gameData.singerUpgradeData[i].unlockPrice;
                singer.GetComponent<SingerItem>().isBought = gameData.singerUpgradeData[i].isBought;
                singer.GetComponent<SingerItem>().initialID = gameData.singerUpgradeData[i].initialID;

                singer.transform.SetParent(UIManager.Instance.singersPanel.transform, false);

                UIManager.Instance.singersListUI.Add(singer);
            }
            
        }
    }

    /// <summary>
    /// Writes money, earnings, exitTime, autoEarn, every venue and every tracked card into the
    /// given object, then returns that object.
    /// </summary>
    public GameData saveData(GameData gameData)
    {
        gameData.totalMoney = GameManager.Instance.money;
        gameData.lifeTimeEarnings = ItemsManager.Instance.lifetimeEarnings;

        gameData.exitTime = exitTime;

        gameData.autoEarn = autoEarn;

        for (int i = 0; i < venuesList.Count; i++)
        {
            gameData.venuesList[i].venueName = venuesList[i].GetComponent<VenueItem>().name;
            gameData.venuesList[i].venueID = venuesList[i].GetComponent<VenueItem>().venueID;
            gameData.venuesList[i].isLocked = venuesList[i].GetComponent<VenueItem>().isLocked;
            gameData.venuesList[i].unlockPrice = venuesList[i].GetComponent<VenueItem>().unlockPrice;
            gameData.venuesList[i].currentRevenue = venuesList[i].GetComponent<VenueItem>().currentRevenue;
            gameData.venuesList[i].initialRevenue = venuesList[i].GetComponent<VenueItem>().initialRevenue;
            gameData.venuesList[i].currentProductivity = venuesList[i].GetComponent<VenueItem>().currentProductivity;
            gameData.venuesList[i].currentCoefficient = venuesList[i].GetComponent<VenueItem>().currentCoefficient;
            gameData.venuesList[i].currentMultiplierPrice = venuesList[i].GetComponent<VenueItem>().currentMultiplierPrice;
            gameData.venuesList[i].currentMultiplierAmount = venuesList[i].GetComponent<VenueItem>().currentMultiplierNo;
            gameData.venuesList[i].initialTimeValue = venuesList[i].GetComponent<VenueItem>().initialTimerValue;
            gameData.venuesList[i].AutoEarn = venuesList[i].GetComponent<VenueItem>().AutoEarn;
        }

        // Cards may sit in any order, so each card writes into the slot given by its 1-based
        // initialID. For example, initialID 3 updates venueUpgradeData[2].
        for (int i = 0; i < UIManager.Instance.upgradeListUI.Count; i++)
        {
            gameData.venueUpgradeData[UIManager.Instance.upgradeListUI[i].GetComponent<VenueUpgradeItem>().initialID -1].venueUpgradeName = UIManager.Instance.upgradeListUI[i].GetComponent<VenueUpgradeItem>().name;
            gameData.venueUpgradeData[UIManager.Instance.upgradeListUI[i].GetComponent<VenueUpgradeItem>().initialID -1].venueID = UIManager.Instance.upgradeListUI[i].GetComponent<VenueUpgradeItem>().venueID;
            gameData.venueUpgradeData[UIManager.Instance.upgradeListUI[i].GetComponent<VenueUpgradeItem>().initialID -1].description = UIManager.Instance.upgradeListUI[i].GetComponent<VenueUpgradeItem>().descriptionText;
            gameData.venueUpgradeData[UIManager.Instance.upgradeListUI[i].GetComponent<VenueUpgradeItem>().initialID -1].isAvailable = UIManager.Instance.upgradeListUI[i].GetComponent<VenueUpgradeItem>().isAvailable;
            gameData.venueUpgradeData[UIManager.Instance.upgradeListUI[i].GetComponent<VenueUpgradeItem>().initialID -1].unlockPrice = UIManager.Instance.upgradeListUI[i].GetComponent<VenueUpgradeItem>().unlockPrice;
            gameData.venueUpgradeData[UIManager.Instance.upgradeListUI[i].GetComponent<VenueUpgradeItem>().initialID -1].isBought = UIManager.Instance.upgradeListUI[i].GetComponent<VenueUpgradeItem>().isBought;

            // A bought card is removed from tracking only after isBought true has been stored.
            // Later saves then leave that record alone, and the next Load will not recreate the
            // card.
            if (UIManager.Instance.upgradeListUI[i].GetComponent<VenueUpgradeItem>().isBought)
            {
                UIManager.Instance.upgradeListUI.Remove(UIManager.Instance.upgradeListUI[i]);
            }
        }

        // Singer cards are written back the same way, through singerUpgradeData[initialID - 1].
        for (int i = 0; i < UIManager.Instance.singersListUI.Count; i++)
        {
            gameData.singerUpgradeData[UIManager.Instance.singersListUI[i].GetComponent<SingerItem>().initialID -1].singerUpgradeName = UIManager.Instance.singersListUI[i].GetComponent<SingerItem>().name;
            gameData.singerUpgradeData[UIManager.Instance.singersListUI[i].GetComponent<SingerItem>().initialID -1].venueID = UIManager.Instance.singersListUI[i].GetComponent<SingerItem>().venueID;
            gameData.singerUpgradeData[UIManager.Instance.singersListUI[i].GetComponent<SingerItem>().initialID -1].description = UIManager.Instance.singersListUI[i].GetComponent<SingerItem>().descriptionText;
            gameData.singerUpgradeData[UIManager.Instance.singersListUI[i].GetComponent<SingerItem>().initialID -1].isAvailable = UIManager.Instance.singersListUI[i].GetComponent<SingerItem>().isAvailable;
            gameData.singerUpgradeData[UIManager.Instance.singersListUI[i].GetComponent<SingerItem>().initialID -1].unlockPrice = UIManager.Instance.singersListUI[i].GetComponent<SingerItem>().unlockPrice;
            gameData.singerUpgradeData[UIManager.Instance.singersListUI[i].GetComponent<SingerItem>().initialID -1].isBought = UIManager.Instance.singersListUI[i].GetComponent<SingerItem>().isBought;

            // Removing a bought singer card here keeps its stored isBought true, so the card is
            // not rebuilt on the next load.
            if (UIManager.Instance.singersListUI[i].GetComponent<SingerItem>().isBought)
            {
                UIManager.Instance.singersListUI.Remove(UIManager.Instance.singersListUI[i]);
            }
        }

        return gameData;
    }
}
