/*
 * Singleton that holds the card prefabs, their panels and the lists of instantiated singer and
 * upgrade cards. ItemsManager fills and prunes these lists. Every frame, Update stacks each list
 * vertically below its reference object.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public GameObject singersPrefab;
    public GameObject venueUpgradesPrefab;

    public GameObject singersPanel;
    public GameObject singersPanelReference;

    public GameObject venueUpgradesPanel;
    public GameObject upgradesPanelReference;

    public List<GameObject> mainListUI;
    /// <summary>
    /// ItemsManager adds cards here during Load and removes bought ones in saveData. Both the
    /// layout and the saving read these lists.
    /// </summary>
    public List<GameObject> singersListUI = new List<GameObject>();
    public List<GameObject> upgradeListUI = new List<GameObject>();

    public float offsetValue;
    public float offsetToReference;
    public static UIManager Instance { get; private set; }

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

    void Start()
    {
    }

    void Update()
    {
        UpdateUI(singersListUI, singersPanelReference);
        UpdateUI(upgradeListUI, upgradesPanelReference);
    }

    /// <summary>
    /// The first card goes below the reference by the reference's rect height plus
    /// offsetToReference. Each later card goes below the previous one by that card's height plus
    /// offsetValue. For example, a reference at y 500 with height 100 and an offset of 10 puts card
    /// 0 at 390; with card 0 at height 80 and offsetValue 5, card 1 lands at 305. The x position is
    /// always 0. An empty list leaves everything alone.
    /// </summary>
    void UpdateUI(List<GameObject> myList, GameObject referenceObject)
    {
        for(int i = 0; i < myList.Count; i ++)
        {
            if(i == 0)
            {
                myList[i].transform.position = new Vector3(0, referenceObject.transform.position.y - referenceObject.GetComponent<RectTransform>().rect.height - offsetToReference);
            }             
            else
            {
                myList[i].transform.position = new Vector3(0, myList[i-1].transform.position.y - myList[i-1].GetComponent<RectTransform>().rect.height - offsetValue);
            }
            
        }
    }
}
