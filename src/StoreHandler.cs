using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
/// <summary>
/// Store screen. selectionID picks the category: 0 cash, 1 gold, 2 missiles, 3 shields. Balances
/// live in PlayerPrefs and are shown through animated counters.
/// </summary>
public class StoreHandler : MonoBehaviour
{
    public TextMeshProUGUI haveCash;  // Text to display the current amount of cash the player has.
    public TextMeshProUGUI haveGold;  // Text to display the current amount of gold the player has.
    public TextMeshProUGUI haveMissile; // Text to display the number of missiles the player has.
    public TextMeshProUGUI haveShield; // Text to display the number of shields the player has.

    public GameObject[] storeItems; // An array of GameObjects representing different items in the store.


    public int rewardedAmount_; // The amount of money or items rewarded to the player for a purchase.
    public int buyingAmount_;  // The amount of money or items the player needs to spend for a purchase.
    [Header("Confirmation Dialog")]
    public GameObject dialog; // GameObject representing the confirmation dialog.
    public Image logo; // Image to display the logo of the item being purchased.
    public TextMeshProUGUI rewardedAmount; // Text to display the amount being rewarded to the player.
    public Sprite[] itemsImages; // An array of Sprites representing different item images.
    public int clickedID;// The ID of the item being purchased.
    public GameObject notEnoughAmountDialog; // GameObject representing a dialog indicating not enough money
    public Image dialogImage; // Image to display in the not enough amount dialog.
    public Sprite[] noAmountSprites; // An array of Sprites representing different images for the not enough amount dialog.

    [Header("Item Selection")]
    public Image[] storeItemsImages; // An array of Images representing different store items.
    public Sprite[] itemsSprites; // An array of Sprites representing different item images for selection.
    public int selectionID = 0;      // The ID of the selected item type.

    [Header("Data of Items")]

    // Arrays representing different store item data.
    public string[] storeCashRewardAmount;
    public string[] storeCashBuyingAmount;

    public string[] storeGoldRewardAmount;
    public string[] storeGoldBuyingAmount;

    public string[] storeMissileRewardAmount;
    public string[] storeMissileBuyingAmount;

    public string[] storeShieldRewardAmount;
    public string[] storeShieldBuyingAmount;

    public TextMeshProUGUI[] storeItemsBuyingAmountTM; // Text to display the buying amount for store items.
    public TextMeshProUGUI[] storeItemsRewardAmountTM; // Text to display the reward amount for store items.

    [Header("btn selection")]
    public Image[] btnSelectionItem; // An array of Images representing buttons for item selection.
    public Sprite[] btnSelectionSprites; // An array of Sprites representing button selection states.


    /// <summary>
    /// Shared by every CoinsCounter run and reset to 0 only when a run's loop ends.
    /// </summary>
    [System.NonSerialized] public int cashSpent = 0;  // Cash counted down so far.
    void OnEnable()// Called when the script instance is enabled.
    {
        haveCash.text =  PlayerPrefs.GetInt("haveCash").ToString();
        haveGold.text =  PlayerPrefs.GetInt("haveGold").ToString();
        // The missile total is the sum of two keys and the shield total the sum of three. A
        // missing key reads as 0.
        haveMissile.text =  (PlayerPrefs.GetInt("haveMissiles")+ PlayerPrefs.GetInt("haveBigMissiles")).ToString();
        haveShield.text = (PlayerPrefs.GetInt("shieldB")+ PlayerPrefs.GetInt("shieldS") + PlayerPrefs.GetInt("shieldG")).ToString();
        // Opening on the cash category keeps the slot texts, tab sprites and selectionID in step.
        BtnOnTypeClick(0);
    }
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
        
    }
    public void BtnOnTypeClick(int clickID)
    {
        // The integer Random.Range excludes its upper bound, so the sound index stays inside the
        // array.
        MMAudioManager.Instance.PlayBtnClickSoundEffect(Random.Range(0, MMAudioManager.Instance.clickSoundEffect.Length));
        selectionID = clickID;

        // Determine the type of store item based on the clickID and set relevant data accordingly.
        if (clickID == 0)
        {
            // Cash-related item data.
            SetItemData(clickID, storeCashRewardAmount, storeCashBuyingAmount);
        }
        else if (clickID == 1)
        {
            // Gold-related item data.
            SetItemData(clickID, storeGoldRewardAmount, storeGoldBuyingAmount);
        }
        else if (clickID == 2)
        {
            // Missile-related item data.
            SetItemData(clickID, storeMissileRewardAmount, storeMissileBuyingAmount);
        }
        else if (clickID == 3)
        {
            // Shield-related item data.
            SetItemData(clickID, storeShieldRewardAmount, storeShieldBuyingAmount);
        }
    }
    // Method to set item data based on the provided itemID and arrays of reward and buying amounts.
    void SetItemData(int itemID, string[] r_data, string[] b_data)
    {
        // itemsSprites index per slot is the category ID, except missile slots 2 and 3, which use
        // 4, and shield slots 0 to 3, which use 5, 6, 3 and 7.
        int spriteID = 0;
        // The loop runs over storeItemsImages.Length, so both text arrays and both data arrays
        // need at least that many entries or indexing throws.
        for (int i = 0; i < storeItemsImages.Length; i++)
        {
            spriteID = itemID;
            storeItemsBuyingAmountTM[i].text = b_data[i];       // Set the buying amount text for each item in the store.
            storeItemsRewardAmountTM[i].text = r_data[i];       // Set the reward amount text for each item in the store.

            if (itemID == 2)
            {
                if (i == 2 || i == 3)
                {
                    spriteID = 4;
                }
            }
            else if (itemID == 3)
            {
                if (i == 0)
                {
                    spriteID = 5;
                }
                else if (i == 1)
                {
                    spriteID = 6;
                }
                else if (i == 2)
                {
                    spriteID = 3;
                }
                else if (i == 3)
                {
                    spriteID = 7;
                }
            }
            storeItemsImages[i].sprite = itemsSprites[spriteID];      // Set the sprite for each item in the store based on the selection and itemID.
        }

        // Loop through the btnSelectionItem array and set sprites accordingly.
        for ( int i =0; i< btnSelectionItem.Length; i++)
        {
           // The selected tab gets btnSelectionSprites[1] and every other tab gets [0].
           if( i == itemID)
            {
                btnSelectionItem[i].sprite = btnSelectionSprites[1];
            }
            else
            {
                btnSelectionItem[i].sprite = btnSelectionSprites[0];
            }
        }
    }

    public  void BtnOnStoreItemClick(int itemID)
    {
        MMAudioManager.Instance.PlayBtnClickSoundEffect(Random.Range(0, MMAudioManager.Instance.clickSoundEffect.Length));
        clickedID = itemID;
        // Amounts are read back from the slot texts, so after commas and "x" are removed they must
        // be plain integers, or int.Parse throws. "1,500" gives 1500 and "x3" gives 3. Child 0
        // holds the reward and child 1 the price.
        rewardedAmount_ = int.Parse(storeItems[itemID].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text.Replace(",", string.Empty).Replace("x",string.Empty)); // Parse and store the reward amount.
        buyingAmount_ =int.Parse(storeItems[itemID].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text.Replace(",", string.Empty).Replace("x", string.Empty)); // Parse and store the buying amount.
        rewardedAmount.text= storeItems[itemID].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text;

        if (selectionID == 0)
        {
            logo.sprite = itemsImages[0];
        }
        else if (selectionID == 1)
        {
            logo.sprite = itemsImages[1];
        }
        else if (selectionID == 2)
        {
            // Missile slots 2 and 3 share one logo, and slots 0 and 1 share another.
            if(itemID == 2 || itemID == 3) 
            { 
                logo.sprite = itemsImages[3];
            }
            else
            {
                logo.sprite = itemsImages[2];
            }
          
        }
        else if (selectionID == 3)
        {
            if(itemID == 0)
            {
                logo.sprite = itemsImages[4];
            }
            else if (itemID == 1)
            {
                logo.sprite = itemsImages[5];
            }
            else if(itemID == 2)
            {
                logo.sprite = itemsImages[6];
            }
            else if(itemID == 3)
            {
                logo.sprite = itemsImages[7];
            }
           
        }
        dialog.SetActive(true); // Show the confirmation dialog.
    }
    public void btnOnYesClick()
    {
        MMAudioManager.Instance.PlayBtnClickSoundEffect(Random.Range(0, MMAudioManager.Instance.clickSoundEffect.Length));
        int haveCashPrefs =  PlayerPrefs.GetInt("haveCash");
        int haveGoldPrefs =  PlayerPrefs.GetInt("haveGold");



        // The price is checked against the balance read above. The saved value changes at once,
        // while the text catches up later through the counter coroutines.
        if (selectionID == 0)
        {
            if (haveGoldPrefs >= buyingAmount_)
            {
                // Cash is bought with gold. The other three categories are paid with cash.
                StartCoroutine(GoldCounter(buyingAmount_, haveGold));
                PlayerPrefs.SetInt("haveGold", PlayerPrefs.GetInt("haveGold") - buyingAmount_);
                StartCoroutine(AddCashCounter(rewardedAmount_, haveCash));
                PlayerPrefs.SetInt("haveCash",PlayerPrefs.GetInt("haveCash") + rewardedAmount_);
                SucessfullyBuyDialog();
            }
            else
            {
                dialog.SetActive(false);
                dialogImage.sprite = noAmountSprites[0];
                notEnoughAmountDialog.SetActive(true);
            }
        }
        else if(selectionID == 1)

        {
            if (haveCashPrefs >= buyingAmount_)
            {
                StartCoroutine(CoinsCounter(buyingAmount_, haveCash));
                PlayerPrefs.SetInt("haveCash", PlayerPrefs.GetInt("haveCash") - buyingAmount_);
                StartCoroutine(AddGoldCounter(rewardedAmount_, haveGold));
                PlayerPrefs.SetInt("haveGold",PlayerPrefs.GetInt("haveGold") + rewardedAmount_);
                SucessfullyBuyDialog();
            }
            else
            {
                dialog.SetActive(false);
                dialogImage.sprite = noAmountSprites[1];
                notEnoughAmountDialog.SetActive(true);

            }
        }
        else if(selectionID == 2)
        {
            if (haveCashPrefs >= buyingAmount_)
            {
                StartCoroutine(CoinsCounter(buyingAmount_, haveCash));
                PlayerPrefs.SetInt("haveCash", PlayerPrefs.GetInt("haveCash") - buyingAmount_);
                // Slots 0 and 1 add to "haveMissiles" and slots 2 and 3 to "haveBigMissiles". Both
                // animate the same missile text.
                if (clickedID == 0 || clickedID == 1)
                {
                    StartCoroutine(AddMissileCounter(rewardedAmount_, haveMissile));
                    PlayerPrefs.SetInt("haveMissiles",PlayerPrefs.GetInt("haveMissiles") + rewardedAmount_);
                }
                else
                {
                    StartCoroutine(AddMissileCounter(rewardedAmount_, haveMissile));
                    PlayerPrefs.SetInt("haveBigMissiles",PlayerPrefs.GetInt("haveBigMissiles") + rewardedAmount_);
                }
                SucessfullyBuyDialog();
            }
            else
            {
                dialog.SetActive(false);
                dialogImage.sprite = noAmountSprites[1];
                notEnoughAmountDialog.SetActive(true);
            }
        }
        else if(selectionID == 3)
        {
            if (haveCashPrefs >= buyingAmount_)
            {
                StartCoroutine(CoinsCounter(buyingAmount_, haveCash));
                PlayerPrefs.SetInt("haveCash", PlayerPrefs.GetInt("haveCash") - buyingAmount_);
                // The shield text rises by the full reward for every slot, including slot 3, where
                // each stored kind gets reward minus 2.
                StartCoroutine(AddMissileCounter(rewardedAmount_, haveShield));
                if (clickedID == 0)
                {
                    PlayerPrefs.SetInt("shieldB",PlayerPrefs.GetInt("shieldB") + rewardedAmount_);
                }
                else if (clickedID == 1)
                {
                    PlayerPrefs.SetInt("shieldS",PlayerPrefs.GetInt("shieldS") + rewardedAmount_);
                }
                else if(clickedID == 2)
                {
                    PlayerPrefs.SetInt("shieldG",PlayerPrefs.GetInt("shieldG") + rewardedAmount_);
                }
                else if (clickedID == 3)
                {
                    // Slot 3 adds the reward minus 2 to each of the three shield kinds. A reward
                    // of 5 stores 3 in each, 9 in all.
                    PlayerPrefs.SetInt("shieldB",PlayerPrefs.GetInt("shieldB") + rewardedAmount_-2);
                    PlayerPrefs.SetInt("shieldS",PlayerPrefs.GetInt("shieldS") + rewardedAmount_-2);
                    PlayerPrefs.SetInt("shieldG",PlayerPrefs.GetInt("shieldG") + rewardedAmount_ - 2);
                }
                SucessfullyBuyDialog();
            }
            else
            {
                dialog.SetActive(false);
                dialogImage.sprite = noAmountSprites[1];
                notEnoughAmountDialog.SetActive(true);
            }
        }

    }

   

    public void btnOnNoClick()
    {
        MMAudioManager.Instance.PlayBtnClickSoundEffect(Random.Range(0, MMAudioManager.Instance.clickSoundEffect.Length));
        dialog.SetActive(false);
    }

    public void SucessfullyBuyDialog()
    {
        // Child 0 is the question panel and child 1 the success panel. SuccessDialogDisbaler swaps
        // them back after 3 seconds, so the next purchase opens on the question.
        dialog.transform.GetChild(0).gameObject.SetActive(false);
        dialog.transform.GetChild(1).gameObject.SetActive(true);
        // Invoke finds the method by its name string, so renaming SuccessDialogDisbaler stops the
        // dialog from closing.
        Invoke("SuccessDialogDisbaler", 3f);
    }
    void SuccessDialogDisbaler()
    {
        dialog.SetActive(false);
        dialog.transform.GetChild(0).gameObject.SetActive(true);
        dialog.transform.GetChild(1).gameObject.SetActive(false);
    }

    [System.NonSerialized]public int goldSpent = 0;
    [System.NonSerialized] public int goldAdded = 0;
    [System.NonSerialized] public int cashAdded = 0;
    [System.NonSerialized] public int itemsAdded = 0;

    /// <summary>
    /// After a 0.5 s pause this counts the shown balance down by 500 every 0.1 s. A price of 1,500
    /// takes three ticks. The text is parsed each tick, so it must hold a plain integer.
    /// </summary>
    IEnumerator CoinsCounter(int buyingAmount, TextMeshProUGUI coins_text)
    {
        yield return new WaitForSeconds(.5f);
        while (cashSpent < buyingAmount)
        {
            cashSpent += 500;
            MMAudioManager.Instance.CoinSoundEffect();
            coins_text.text = (int.Parse(coins_text.text) - 500).ToString();
            yield return new WaitForSeconds(.1f);
        }
        cashSpent = 0;
        yield return null;
    }
    /// <summary>
    /// Works like CoinsCounter, but counts the gold text down in steps of 5.
    /// </summary>
    IEnumerator GoldCounter(int buyingAmount, TextMeshProUGUI coins_text)
    {
        yield return new WaitForSeconds(.5f);
        while (goldSpent < buyingAmount)
        {
            goldSpent += 5;
            MMAudioManager.Instance.CoinSoundEffect();
            coins_text.text = (int.Parse(coins_text.text) - 5).ToString();
            yield return new WaitForSeconds(.1f);
        }
        goldSpent = 0;
        yield return null;
    }
    /// <summary>
    /// Counts the gold text up in steps of 5 every 0.1 s after a 0.5 s pause.
    /// </summary>
    IEnumerator AddGoldCounter(int buyingAmount, TextMeshProUGUI coins_text)
    {
        yield return new WaitForSeconds(.5f);
        while (goldAdded < buyingAmount)
        {
            goldAdded += 5;
            MMAudioManager.Instance.CoinSoundEffect();
            coins_text.text = (int.Parse(coins_text.text) + 5).ToString();
            yield return new WaitForSeconds(.1f);
        }
        goldAdded = 0;
        yield return null;
    }
    /// <summary>
    /// Counts the cash text up in steps of 500 every 0.1 s after a 0.5 s pause.
    /// </summary>
    IEnumerator AddCashCounter(int buyingAmount, TextMeshProUGUI coins_text)
    {
        yield return new WaitForSeconds(.5f);
        while (cashAdded < buyingAmount)
        {
            cashAdded += 500;
            MMAudioManager.Instance.CoinSoundEffect();
            coins_text.text = (int.Parse(coins_text.text) + 500).ToString();
            yield return new WaitForSeconds(.1f);
        }
        cashAdded = 0;
        yield return null;
    }
    /// <summary>
    /// Steps of 1. This counter is used for both the missile text and the shield text.
    /// </summary>
    IEnumerator AddMissileCounter(int buyingAmount, TextMeshProUGUI coins_text)
    {
        yield return new WaitForSeconds(.5f);
        while (itemsAdded < buyingAmount)
        {
            itemsAdded += 1;
            MMAudioManager.Instance.CoinSoundEffect();
            coins_text.text = (int.Parse(coins_text.text) + 1).ToString();
            yield return new WaitForSeconds(.1f);
        }
        itemsAdded = 0;
        yield return null;
    }
}
