/*
 * Serializable shapes of the game data that JsonUtility reads from gameData.json: overall totals,
 * flags and upgrade counts, plus lists of per-venue and per-upgrade records.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GameData
{
    public float totalMoney;
    public float lifeTimeEarnings;
    public DateTime exitTime;
    public bool autoEarn;

    public int numberOfVenueUpgrades;
    public int numberOfSingerUpgrades;

    /// <summary>
    /// Start only counts these entries to decide how many venue objects to build.
    /// </summary>
    public List<VenueData> venuesList;
    public List<VenueUpgradeData> venueUpgradeData;
    public List<SingerUpgradeData> singerUpgradeData;
}

/// <summary>
/// Per-venue values: name, image, lock state and unlock price, revenue, productivity, coefficient,
/// timer start and multiplier price and amount.
/// </summary>
[Serializable]
public class VenueData
{
    public string venueName;
    public int venueID;
    public string image;
    public bool isLocked;
    public float unlockPrice;
    public float currentRevenue;
    public float initialRevenue;
    public float currentProductivity;
    public float currentCoefficient;
    public float initialTimeValue;
    public float currentMultiplierPrice;
    public int currentMultiplierAmount;
    public bool AutoEarn;
}

/// <summary>
/// Fields shared by both upgrade kinds; each subclass adds only its own name field.
/// </summary>
[Serializable]
public class UpgradeData
{
    public int venueID;
    public string image;
    public string description;
    public bool isAvailable;
    public float unlockPrice;
    public int initialID;
    public bool isBought;
}

[Serializable]
public class VenueUpgradeData : UpgradeData
{
    public string venueUpgradeName;
}

[Serializable]
public class SingerUpgradeData : UpgradeData
{
    public string singerUpgradeName;
}
