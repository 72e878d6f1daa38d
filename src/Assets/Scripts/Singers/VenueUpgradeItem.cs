/*
 * Shop card for an upgrade that doubles one venue's revenue. It uses the same per-frame hiding and
 * the same affordability and lock check as the singer cards, with the venue found at venueID - 1.
 * Buying deducts the price, marks the card bought and doubles the venue's revenue values.
 */
using UnityEngine;
using UnityEngine.UI;

public class VenueUpgradeItem : Item
{
    public GameObject panel;

    public GameObject buyButton;
    public GameObject descriptionObject;

    public string descriptionText;

    public bool isBought;
    public int initialID;

    void Start()
    {
        InitializeValues();
    }
    public override void InitializeValues()
    {
        nameText.GetComponent<Text>().text = name;
        priceText.GetComponent<Text>().text = ScaleValue.scaleValue(unlockPrice);
        descriptionObject.GetComponent<Text>().text = descriptionText;
    }
    private void Update()
    {
        if (isBought)
        {
            panel.SetActive(false);
        }

        updateBuyButton();
    }

    public override bool CanBuy()
    {
        // Money equal to unlockPrice passes, and a locked venue blocks the purchase whatever the
        // money.
        if (unlockPrice <= GameManager.Instance.money && !ItemsManager.Instance.venuesList[venueID - 1].GetComponent<VenueItem>().isLocked)
        {
            return true;
        }
        return false;
    }

    public override void Buy()
    {
        GameManager.Instance.money -= unlockPrice;
        isBought = true;
        panel.SetActive(false);
        // Both values are doubled, so later multiplier levels, which each add initialRevenue, also
        // earn double. For example, initialRevenue 4 and currentRevenue 40 become 8 and 80, and
        // the next level adds 8.
        ItemsManager.Instance.venuesList[venueID - 1].GetComponent<VenueItem>().initialRevenue *= 2;
        ItemsManager.Instance.venuesList[venueID - 1].GetComponent<VenueItem>().currentRevenue *= 2;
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
