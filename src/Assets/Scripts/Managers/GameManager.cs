/*
 * Keeps one instance holding the player's money and, on every Update, writes it in short form into
 * the money text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    public float money;

    public GameObject moneyTextObject;

    private void Awake()
    {
        // A later copy destroys its own GameObject, so Instance stays the first one made.
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    private void Update()
    {
        UpdateValues();
    }

    public void UpdateValues()
    {
        moneyTextObject.GetComponent<Text>().text = ScaleValue.scaleValue(money);
    }
}
