/*
 * Sets up a game scene in code and drives it from typed commands, returning the screen as text.
 * Start walks up from the executable's folder to the one holding src/Assets and makes src the
 * working directory. It then creates the manager objects, one venue object per entry in
 * gameData.json, and the singer and upgrade shop-entry prefabs, filling each component's UI fields
 * with child objects. Command turns a line into a click, a sound call or a wait, runs frames, and
 * returns Screen's text. Command and Screen read the managers' static Instance properties, so
 * Start must run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// Plays Unity's part: opens the Unity project (src/), builds in code the objects that the game's scene holds,
// runs its frames, passes the player's clicks to the scene's buttons and reads what the screen shows.
public static class GameScene
{
    /// <summary>
    /// Seconds passed to each Engine.Frame call; wait turns seconds into a frame count by dividing
    /// by this.
    /// </summary>
    public const float FrameTime = 0.1f;

    /// <summary>
    /// Returned for a malformed line or a target that does not exist, and then no frame runs.
    /// </summary>
    const string Help = "Commands: unlock V, run V, buy V, singer N, upgrade N, sound, wait S, quit\n";

    public static void Start()
    {
        var folder = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(folder.FullName, "src", "Assets")))
        {
            folder = folder.Parent;
        }
        // Relative paths resolve against src from here on.
        Directory.SetCurrentDirectory(Path.Combine(folder.FullName, "src"));
        Engine.Clear();

        GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        gameManager.moneyTextObject = Child<Text>(gameManager.gameObject, "Money");

        ItemsManager itemsManager = new GameObject("ItemsManager").AddComponent<ItemsManager>();
        GameData data = JsonUtility.FromJson<GameData>(File.ReadAllText(Application.streamingAssetsPath + "/gameData.json"));
        // Only the number of venue entries is used; the lambda ignores each entry, so three venues
        // in the JSON give three fresh, unfilled venue objects.
        itemsManager.venuesList = data.venuesList.Select(venue => Venue()).ToList();

        UIManager uiManager = new GameObject("UIManager").AddComponent<UIManager>();
        uiManager.singersPrefab = ShopEntry(typeof(SingerItem));
        uiManager.venueUpgradesPrefab = ShopEntry(typeof(VenueUpgradeItem));
        uiManager.singersPanel = Child<Image>(uiManager.gameObject, "SingersPanel");
        uiManager.singersPanelReference = Child<Text>(uiManager.singersPanel, "SingersTitle");
        uiManager.venueUpgradesPanel = Child<Image>(uiManager.gameObject, "UpgradesPanel");
        uiManager.upgradesPanelReference = Child<Text>(uiManager.venueUpgradesPanel, "UpgradesTitle");
        uiManager.singersPanelReference.GetComponent<RectTransform>().rect.height = 50;
        uiManager.upgradesPanelReference.GetComponent<RectTransform>().rect.height = 50;
        uiManager.offsetToReference = 10;
        uiManager.offsetValue = 5;

        SoundManager soundManager = new GameObject("SoundManager").AddComponent<SoundManager>();
        soundManager.backgroundAudioSource = Audio(soundManager.gameObject, "music");
        soundManager.unlockAudioSource = Audio(soundManager.gameObject, "unlock");
        soundManager.buySoundAudioSource = Audio(soundManager.gameObject, "buy");

        new GameObject("JsonLoader").AddComponent<JsonLoader>();
        new GameObject("BuyButton").AddComponent<BuyButton>();

        // One frame runs before the first Screen, so the texts it reads have had a frame to be
        // written.
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Both panels sit under the venue object. The locked panel is itself a Button, so "unlock"
    /// clicks it. The run and buy buttons sit inside the unlocked panel, so Click ignores them
    /// while that panel is inactive.
    /// </summary>
    static GameObject Venue()
    {
        VenueItem venue = new GameObject("Venue").AddComponent<VenueItem>();
        GameObject locked = venue.lockedUIObject = Child<Button>(venue.gameObject, "LockedPanel");
        GameObject unlocked = venue.unlockedUIObject = Child<Image>(venue.gameObject, "UnlockedPanel");
        venue.lockedVenueTitleObject = Child<Text>(locked, "LockedTitle");
        venue.lockedPriceTextObject = Child<Text>(locked, "UnlockPrice");
        venue.iconObject = Child<Image>(venue.gameObject, "Icon");
        venue.nameText = Child<Text>(unlocked, "Name");
        venue.venueButton = Child<Button>(unlocked, "VenueButton");
        venue.currentRevenueTextObject = Child<Text>(unlocked, "Revenue");
        venue.multiplierNoTextObject = Child<Text>(unlocked, "Level");
        venue.multiplierFillObject = Child<Image>(unlocked, "LevelFill");
        venue.buyButton = Child<Button>(unlocked, "BuyButton");
        venue.multiplierToBuyTextObject = Child<Text>(venue.buyButton, "BuyAmount");
        venue.multiplierPriceTextObject = Child<Text>(venue.buyButton, "BuyPrice");
        venue.timerObject = Child<Text>(unlocked, "Timer");
        venue.clockFillObject = Child<Image>(unlocked, "ClockFill");
        venue.timerLineObject = Child<Image>(unlocked, "TimerLine");
        return venue.gameObject;
    }

    // A singer or venue upgrade prefab: the item's panel is the entry itself.
    static GameObject ShopEntry(Type itemType)
    {
        var entry = new GameObject(itemType.Name);
        entry.GetComponent<RectTransform>().rect.height = 100;
        // The type is only known at run time, so the fields are set through dynamic; a type
        // lacking one of these fields throws at that assignment.
        dynamic item = entry.AddComponent(itemType);
        item.panel = entry;
        item.nameText = Child<Text>(entry, "Name");
        item.descriptionObject = Child<Text>(entry, "Description");
        item.priceText = Child<Text>(entry, "Price");
        item.iconObject = Child<Image>(entry, "Icon");
        item.buyButton = Child<Button>(entry, "BuyButton");
        // The caller gets what MakePrefab returns, not entry itself.
        return Engine.MakePrefab(entry);
    }

    static GameObject Child<T>(GameObject parent, string name) where T : Component, new()
    {
        var child = new GameObject(name);
        child.AddComponent<T>();
        // Passing false keeps the child's local position, rotation and scale as they are rather
        // than preserving its world placement.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static AudioSource Audio(GameObject parent, string clip)
    {
        AudioSource source = Child<AudioSource>(parent, clip).GetComponent<AudioSource>();
        // The clip carries only its name; Screen reads just the music source's isPlaying.
        source.clip = new AudioClip { name = clip };
        return source;
    }

    // One typed line is one click; then one frame runs (S seconds of frames for wait) and the screen is read.
    public static string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float number = 0;
        // "sound" must stand alone; every other command needs exactly one argument that parses as
        // a number. "wait 2.5" passes, while "run" and "sound on" return Help.
        if (words.Length != (words.FirstOrDefault() == "sound" ? 1 : 2) || (words.Length == 2 && !float.TryParse(words[1], out number)))
        {
            return Help;
        }

        // Arguments are 1-based, so "run 2" gives index 1. For "sound" or "wait 0.5" the index is
        // -1, and ElementAtOrDefault then yields null without throwing.
        int index = (int)number - 1;
        GameObject venueObject = ItemsManager.Instance.venuesList.ElementAtOrDefault(index);
        VenueItem venue = venueObject == null ? null : venueObject.GetComponent<VenueItem>();
        int frames = 1;
        switch (words[0])
        {
            // When no venue exists at that index, the guard fails, the line falls to default and
            // returns Help.
            case "unlock" when venue != null:
                Click(venue.lockedUIObject, venue.Unlock);
                break;
            case "run" when venue != null:
                Click(venue.venueButton, venue.ManualEarn);
                break;
            case "buy" when venue != null:
                Click(venue.buyButton, venue.Buy);
                break;
            // The range check keeps list indexing from throwing on "singer 0" or a number past the
            // end.
            case "singer" when index >= 0 && index < UIManager.Instance.singersListUI.Count:
                ClickShopEntry(UIManager.Instance.singersListUI[index].GetComponent<Item>());
                break;
            case "upgrade" when index >= 0 && index < UIManager.Instance.upgradeListUI.Count:
                ClickShopEntry(UIManager.Instance.upgradeListUI[index].GetComponent<Item>());
                break;
            case "sound":
                SoundManager.Instance.TriggerSound();
                SoundManager.Instance.PlayBackgroundSound();
                break;
            case "wait" when number > 0:
                // "wait 2" gives 2 / 0.1 = 20 frames; "wait 0.04" rounds to 0 frames, so the
                // screen is returned without running a frame.
                frames = (int)Math.Round(number / FrameTime);
                break;
            default:
                return Help;
        }

        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(FrameTime);
        }
        return Screen();
    }

    static void ClickShopEntry(Item item)
    {
        // Item has no buyButton field, so it is read through dynamic from the concrete item type
        // that ShopEntry filled.
        Click((GameObject)((dynamic)item).buyButton, item.Buy);
    }

    // A click reaches a button only while it and the panels it sits in are active, and it is interactable.
    static void Click(GameObject button, Action onClick)
    {
        // The walk starts at the button itself and checks activeSelf on each ancestor, so one
        // inactive panel anywhere above blocks the click.
        for (Transform transform = button.transform; transform != null; transform = transform.parent)
        {
            if (!transform.gameObject.activeSelf)
            {
                return;
            }
        }
        // The object must carry a Button component; the locked panel and every button made in
        // Venue and ShopEntry do.
        if (button.GetComponent<Button>().interactable)
        {
            onClick();
        }
    }

    public static string Screen()
    {
        var screen = new StringBuilder();
        screen.AppendLine("--------");
        // Money comes from the displayed text, which GameManager rewrites in Update, so it shows
        // the value as of the last frame.
        screen.AppendLine("Money: " + Read(GameManager.Instance.moneyTextObject) + "   (lifetime " + ScaleValue.scaleValue(ItemsManager.Instance.lifetimeEarnings) + ", this session " + ScaleValue.scaleValue(ItemsManager.Instance.sessionEarnings) + ")");
        screen.AppendLine("Music: " + (SoundManager.Instance.backgroundAudioSource.isPlaying ? "on" : "off"));
        for (int i = 0; i < ItemsManager.Instance.venuesList.Count; i++)
        {
            VenueItem venue = ItemsManager.Instance.venuesList[i].GetComponent<VenueItem>();
            screen.Append("Venue " + (i + 1) + ": ");
            // An active locked panel selects the short locked line; otherwise the unlocked panel's
            // fields are read.
            screen.AppendLine(venue.lockedUIObject.activeSelf
                ? Read(venue.lockedVenueTitleObject) + " [locked] unlock for " + Read(venue.lockedPriceTextObject) + ", icon " + Icon(venue)
                : Read(venue.nameText) + " revenue " + Read(venue.currentRevenueTextObject) + ", level " + Read(venue.multiplierNoTextObject) + " (bar " + Fill(venue.multiplierFillObject)
                    + "), buy " + Read(venue.multiplierToBuyTextObject) + " for " + Read(venue.multiplierPriceTextObject) + " " + Enabled(venue.buyButton)
                    + ", timer " + Read(venue.timerObject) + " (clock " + Fill(venue.clockFillObject) + "), icon " + Icon(venue));
        }
        Shop(screen, "Singers", UIManager.Instance.singersListUI);
        Shop(screen, "Venue upgrades", UIManager.Instance.upgradeListUI);
        return screen.ToString();
    }

    static void Shop(StringBuilder screen, string title, List<GameObject> entries)
    {
        screen.AppendLine(title + ":");
        for (int i = 0; i < entries.Count; i++)
        {
            // dynamic lets descriptionObject and buyButton resolve on the concrete item type,
            // since Item does not declare them.
            dynamic item = entries[i].GetComponent<Item>();
            // The world y position shows where each entry sits in its list.
            screen.AppendLine("  " + (i + 1) + ". " + Read(item.nameText) + " - " + Read(item.descriptionObject) + " - price " + Read(item.priceText)
                + ", icon " + Icon(item) + " " + Enabled(item.buyButton) + ", y " + entries[i].transform.position.y);
        }
    }

    static string Read(GameObject textObject)
    {
        return textObject.GetComponent<Text>().text;
    }

    static string Fill(GameObject imageObject)
    {
        // A fillAmount of 0.456 prints as 46%.
        return (int)Math.Round(imageObject.GetComponent<Image>().fillAmount * 100) + "%";
    }

    static string Enabled(GameObject button)
    {
        return button.GetComponent<Button>().interactable ? "[buy enabled]" : "[buy disabled]";
    }

    static string Icon(Item item)
    {
        Sprite sprite = item.iconObject.GetComponent<Image>().sprite;
        return sprite == null ? "none" : sprite.name;
    }
}
