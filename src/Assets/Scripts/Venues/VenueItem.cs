/*
 * Runs one venue: locked or unlocked, a countdown that pays currentRevenue when it runs out, and
 * multiplier levels bought in batches of BuyButton.Instance.currentValue. Every frame, Update
 * refreshes the lock UI and productivity, advances a running timer, restarts a stopped timer when
 * AutoEarn is set, and refreshes the buy button, the level bar and the texts. Without AutoEarn, a
 * cycle starts only when ManualEarn or SetTimer is called, and it stops after its payout in
 * ResetTimer. Buying levels raises the price geometrically, adds revenue linearly and halves the
 * cycle time at milestone levels.
 */
using UnityEngine;
using UnityEngine.UI;

public class VenueItem : Item
{
    [Header("Initial Values")]
    public float initialRevenue = 0;
    public float initialTimerValue = 0;
    public float initialMultiplierPrice = 0;
    /// <summary>
    /// Buy resets this to false, and nothing else in this class reads it.
    /// </summary>
    public bool isCalled;

    [Header("Current Values")]
    public float currentRevenue;
    public float currentProductivity;
    public float currentCoefficient;
    public float currentTimerValue;
    public int currentMultiplierNo = 0;
    public float currentMultiplierPrice;

    [Header("Locked/Unlocked")]
    public GameObject lockedUIObject;
    public GameObject unlockedUIObject;

    [Header("Timer Objects")]
    public GameObject timerObject;
    public GameObject timerLineObject;

    [Header("Fill Objects")]
    public GameObject clockFillObject;
    public GameObject multiplierFillObject;

    [Header("TextObjects")]
    public GameObject venueTextObject;
    public GameObject currentRevenueTextObject;
    public GameObject multiplierNoTextObject;
    public GameObject multiplierPriceTextObject;
    public GameObject multiplierToBuyTextObject;
    public GameObject lockedPriceTextObject;
    public GameObject lockedVenueTitleObject;

    [Header("Booleans")]
    public bool isLocked;
    public bool timerStarted;
    public bool AutoEarn;

    [Header("Buttons")]
    public GameObject buyButton;
    public GameObject venueButton;

    /// <summary>
    /// Angle counter for the spinning clock hand used for short AutoEarn cycles. It counts down and
    /// wraps back to 360.
    /// </summary>
    public float timerAnimation;

    private void Awake()
    {
    }

    private void Start()
    {
        // The countdown starts cleared. SetTimer loads the full initialTimerValue when a cycle
        // actually begins.
        currentTimerValue = 0;
        UpdateItemGraphics();
    }

    public void Update()
    {
        checkVenueStatus();    

        if (timerStarted)
        {
            RunTimer();
        }

        // With AutoEarn on, ManualEarn restarts the timer on any frame it is stopped, so payouts
        // follow each other back to back.
        if (AutoEarn)
        {
            ManualEarn();
        }

        updateBuyButton();
        MultiplierFill();
        UpdateItemGraphics();
    }

    public void UpdateItemGraphics()
    {
        nameText.GetComponent<Text>().text = name;
        lockedVenueTitleObject.GetComponent<Text>().text = name;
        multiplierNoTextObject.GetComponent<Text>().text = currentMultiplierNo.ToString();
        // The price text shows the cost of the next batch: the current per-level price times the
        // batch size. For example, price 10 with a batch of 5 shows 50, the same amount Buy
        // charges.
        multiplierPriceTextObject.GetComponent<Text>().text = ScaleValue.scaleValue(BuyButton.Instance.currentValue * currentMultiplierPrice);
        multiplierToBuyTextObject.GetComponent<Text>().text = "x" + BuyButton.Instance.currentValue.ToString();
        currentRevenueTextObject.GetComponent<Text>().text = ScaleValue.scaleValue(currentRevenue);
        lockedPriceTextObject.GetComponent<Text>().text = ScaleValue.scaleValue(unlockPrice);
    }

    public void BuySingers(GameObject singer)
    {
        AutoEarn = true;
    }

    public override void InitializeValues() { }

    public void checkVenueStatus()
    {
        if (!isLocked)
        {
            lockedUIObject.SetActive(false);
            unlockedUIObject.SetActive(true);

            // Productivity is recomputed every frame as base revenue per second of the base cycle.
            // For example, initialRevenue 6 over initialTimerValue 3 gives 2. An initialTimerValue
            // of 0 gives a float infinity or NaN, not an exception.
            currentProductivity = initialRevenue / initialTimerValue;
        }
        else if (isLocked)
        {
            lockedUIObject.SetActive(true);
            unlockedUIObject.SetActive(false);
        }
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

    /// <summary>
    /// Compares the whole batch cost with money, and money equal to the cost passes.
    /// </summary>
    public override bool CanBuy()
    {
        return currentMultiplierPrice * BuyButton.Instance.currentValue <= GameManager.Instance.money;
    }

    public override void Buy()
    {
        // Buy does not recheck CanBuy. The charge uses the price from before UpdateMultiplier
        // raises it.
        SoundManager.Instance.PlayBuySound();
        GameManager.Instance.money -= currentMultiplierPrice * BuyButton.Instance.currentValue;
        UpdateMultiplier();
        GameManager.Instance.UpdateValues();
        UpdateItemGraphics();
        isCalled = false;
    }

    /// <summary>
    /// The price is multiplied by currentCoefficient to the power of the batch size. For example,
    /// 10 at coefficient 1.1 for a batch of 10 becomes about 25.94. Revenue grows by initialRevenue
    /// per level. The loop then visits each new level from the old level plus one to the new total.
    /// A level that is a multiple of 25 but not of 75 halves the timer, so 25, 50, 100 and 125
    /// count, while 75 and 150 do not. Going from level 20 to 30 crosses 25 and turns a 4 second
    /// timer into 2.
    /// </summary>
    public void UpdateMultiplier()
    {
        int level = currentMultiplierNo;

        currentMultiplierNo += BuyButton.Instance.currentValue;
        currentMultiplierPrice = currentMultiplierPrice * Mathf.Pow(currentCoefficient, BuyButton.Instance.currentValue);
        currentRevenue += initialRevenue * BuyButton.Instance.currentValue;

       for ( ++level; level <= currentMultiplierNo; level++  )
        {
            if( level % 25 == 0 || level % 50 == 0 || level % 100 == 0)
            {
                if(level % 75 != 0)
                {
                    // Halving applies only while the timer is above 0.5, so 0.8 drops to 0.4 and
                    // then never halves again.
                    if(initialTimerValue > 0.5f)
                    {
                        initialTimerValue = initialTimerValue / 2;

                        currentTimerValue = initialTimerValue;

                        timerObject.GetComponent<Text>().text = TimeFormat.formatTime(initialTimerValue);
                    }
                }
            }
        }
    }

    public void ManualEarn()
    {
        // A call while the countdown is already running does nothing, so extra clicks don't
        // restart or speed up a cycle.
        if (!timerStarted)
        {   
            SetTimer();    
        }
    }

    public void SetTimer()
    {   
        currentTimerValue = initialTimerValue ;
        timerStarted = true;
        RunTimer();       
    }
    
    /// <summary>
    /// Pays currentRevenue once into money, lifetime earnings and session earnings. It then clears
    /// timerStarted, so the next cycle needs ManualEarn or AutoEarn.
    /// </summary>
    public void ResetTimer()
    {
        clockFillObject.GetComponent<Image>().fillAmount = 0;
        currentTimerValue = initialTimerValue;
        timerStarted = false;
        GameManager.Instance.money += currentRevenue;
        ItemsManager.Instance.lifetimeEarnings += currentRevenue;
        ItemsManager.Instance.sessionEarnings += currentRevenue;
        GameManager.Instance.UpdateValues();
        UpdateItemGraphics();
    }

    public void RunTimer()
    {
        // The countdown uses real frame time. Overshoot past zero is dropped because ResetTimer
        // refills the timer to its full value.
        currentTimerValue -= 1f * Time.deltaTime;

        if (currentTimerValue <= 0)
        {
            ResetTimer();
        }

        TimerAnimation();
    }

    public void TimerAnimation()
    {
        timerObject.GetComponent<Text>().text = TimeFormat.formatTime(currentTimerValue);

        // The fill and the hand angle follow the fraction of time elapsed. For example, initial 4
        // and current 1 give a fill of 0.75 and a rotation of -270 degrees.
        if (initialTimerValue > 0.5f)
        {
            clockFillObject.GetComponent<Image>().fillAmount = (initialTimerValue - currentTimerValue) / initialTimerValue;
            timerLineObject.transform.eulerAngles = new Vector3(0, 0, -(360 / initialTimerValue) * (initialTimerValue - currentTimerValue));

        } else if (initialTimerValue <= 0.5f && !AutoEarn)
        {
            // Without AutoEarn, a timer at or below 0.5 is raised to exactly 0.5. The new value
            // stays for later cycles and saves.
            initialTimerValue = 0.5f;
            clockFillObject.GetComponent<Image>().fillAmount = (initialTimerValue - currentTimerValue) / initialTimerValue;
            timerLineObject.transform.eulerAngles = new Vector3(0, 0, -(360 / initialTimerValue) * (initialTimerValue - currentTimerValue));

        }
        else if (initialTimerValue <= 0.5f && AutoEarn)
        {
            // With AutoEarn on and a cycle of 0.5 or less, the clock fill stays full and the hand
            // angle is ten times timerAnimation, which falls by 10 per second.
            timerLineObject.transform.eulerAngles = new Vector3(0, 0, -10 * -timerAnimation);
            timerAnimation -= 10 * Time.deltaTime;

            if (timerAnimation < 0)
            {
                timerAnimation = 360;
            }

            clockFillObject.GetComponent<Image>().fillAmount = 1;
        }
    }

    /// <summary>
    /// The bar shows progress within each block of 100 levels, with a different scale per range.
    /// Level 10 fills 0.4 and 25 fills 1. Level 40 fills 0.8 and 50 fills 1. Level 70 fills 0.7. A
    /// multiple of 100, including 0, shows 0.02.
    /// </summary>
    public void MultiplierFill()
    {
        if(currentMultiplierNo % 100 <= 25 && currentMultiplierNo % 100 > 0)
        {
            multiplierFillObject.GetComponent<Image>().fillAmount = Mathf.Clamp(0.04f * (currentMultiplierNo % 100),0,1);
        }
        else if (currentMultiplierNo % 100 > 25 && currentMultiplierNo % 100 <= 50)
        {
            multiplierFillObject.GetComponent<Image>().fillAmount = Mathf.Clamp(0.02f * (currentMultiplierNo % 100), 0, 1);
        }
        else if (currentMultiplierNo % 100 > 50 && currentMultiplierNo % 100 <= 99)
        {
            multiplierFillObject.GetComponent<Image>().fillAmount = Mathf.Clamp(0.01f * (currentMultiplierNo % 100), 0, 1);
        }
        else if (currentMultiplierNo % 100 == 0)
        {
            multiplierFillObject.GetComponent<Image>().fillAmount = Mathf.Clamp(0.02f, 0, 1);
        }
    }

    /// <summary>
    /// When CanUnlock passes, this plays the sound, deducts unlockPrice and clears isLocked.
    /// checkVenueStatus swaps the locked and unlocked UI on the next frame.
    /// </summary>
    public void Unlock()
    {
        if (CanUnlock())
        {
            clockFillObject.GetComponent<Image>().fillAmount = 0;
            SoundManager.Instance.PlayUnlockSound();
            GameManager.Instance.money -= unlockPrice;
            GameManager.Instance.UpdateValues();
            isLocked = false;
        }
        
    }

    public bool CanUnlock()
    {
        // The check is strict, so money has to exceed the price. With a price of 100, money of
        // exactly 100 returns false.
        return GameManager.Instance.money - unlockPrice > 0;
    }

}
