/*
 * Base for shop items: it holds an item's id, sprite, price and availability, plus the UI objects
 * that show its name, price and icon. Subclasses supply initialization, the purchase check and the
 * purchase. setIcon copies image onto the icon's Image.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class Item : MonoBehaviour
{
    [Header("Item")]
    public int venueID;
    public Sprite image;
    public float unlockPrice;
    public bool isAvailable;

    [Header("Item UI")]
    public GameObject nameText;
    public GameObject priceText;
    public GameObject iconObject;

    public void setIcon()
    {
        iconObject.GetComponent<Image>().sprite = image;
    }

    public abstract void InitializeValues();

    public abstract bool CanBuy();

    public abstract void Buy();
}
