/*
 * Shop card for a singer tied to a venue by a 1-based venueID. Every frame it hides its panel once
 * bought. It enables the buy button only when money covers unlockPrice and the matching venue is
 * unlocked. Buying deducts the price, marks the card bought, turns on AutoEarn for that venue and
 * for ItemsManager, and stores "autoEarn" in PlayerPrefs. ItemsManager.saveData later records
 * isBought and drops the card from UIManager's list.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingerItem : Item
{
    public GameObject panel;

    public GameObject buyButton;
    public GameObject descriptionObject;

    public string descriptionText;
    public int initialID;

    public bool isBought;

    public float moneyPerSecond = 1f;

    public void Start()
    {
        InitializeValues();
    }

    public override void InitializeValues()
    {
        nameText.GetComponent<Text>().text = name;
        // ScaleValue.scaleValue turns the numeric price into its display string.
        priceText.GetComponent<Text>().text = ScaleValue.scaleValue(unlockPrice);
        descriptionObject.GetComponent<Text>().text = descriptionText;
    }

    public void OnEnable()
    {
        // A card loaded as already bought hides as soon as it is enabled, before its first Update.
        if (isBought)
        {
            panel.SetActive(false);
        }
    }

    public void Update()
    {
        if (isBought)
        {
            panel.SetActive(false);
        }

        updateBuyButton();
    }

    public override bool CanBuy()
    {
        // venueID is 1-based, so venueID 2 checks venuesList[1]. Money exactly equal to the price
        // is enough to buy.
        if (unlockPrice <= GameManager.Instance.money && !ItemsManager.Instance.venuesList[venueID-1].GetComponent<VenueItem>().isLocked )
        {
            return true;
        }
        return false;
    }

    public override void Buy()
    {
        // Buy does not recheck CanBuy. It relies on the button being interactable only when CanBuy
        // holds.
        GameManager.Instance.money -= unlockPrice;
        isBought = true;
        panel.SetActive(false);
        // This AutoEarn flag makes the venue restart its timer every frame it is stopped.
        ItemsManager.Instance.venuesList[venueID - 1].GetComponent<VenueItem>().AutoEarn = true;
        ItemsManager.Instance.autoEarn = true;
        PlayerPrefs.SetInt("autoEarn", 1);
    }

    public void IncreaseRevenue()
    {
        // Adds moneyPerSecond once per call, so the amount depends on how often the caller invokes
        // it.
        GameManager.Instance.money += moneyPerSecond;
    }

    public void updateBuyButton()
    {
        if (CanBuy())
        {
            buyButton.GetComponent<Button>().interactable = true;
        }
        else if (!CanBuy())
        {
           buyButton.GetComponent<Button>().interactable = false;
        }
    }
}
