using UnityEngine;

public class BuyButton : MonoBehaviour
{
    public static BuyButton Instance { get; private set; }

    // How many levels one buy of a venue takes.
    public int currentValue = 1;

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
}
