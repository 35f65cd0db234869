/*
 * Drives the main menu. Start restores the saved sensitivity and sound settings, shows an
 * interstitial, sets time scale to 1, schedules the agent panel to close, and may show a one-time
 * unlock panel. Buttons call the public handlers to step sensitivity, toggle sound, open store and
 * policy pages, and buy agents. A purchase runs from AgentBuyComfirmationDialog, which fills the
 * dialog according to MainMenuHandler.Instance.onClickID, to AgentBuyOnYesClick, which deducts
 * saved cash and starts CoinsCounter to animate the display and record the unlock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MMEventTriggerr : MonoBehaviour
{
    public Image btnSound;
    public Sprite[] btnSoundSprites;

    public string[] sensivityTypes;
    public Button[] sensivityBtns;
    public int sensivityID;
    public TextMeshProUGUI sensivityText;

    public GameObject selectedAgentImage;

    public TextMeshProUGUI haveCashTM;
    public TextMeshProUGUI haveGoldTM;

    [Header("Agent Buy Dialog")]
    public GameObject dialog;
    public Image agentImage;
    public Sprite[] agentImages;
    public string[] agentAmount;
    public TextMeshProUGUI amount_TM;
    public GameObject btnlock;
    public GameObject slectedImage;
    public GameObject alertDialog;

    [Header("BMissile Unlock panel")]
    public GameObject BUnlockPanel;

    void Start()
    {
        sensivityID = PlayerPrefs.GetInt("sensivity");
        // sensivityID indexes sensivityTypes directly, so the saved value must be a valid index;
        // an unset key gives 0.
        sensivityText.text = sensivityTypes[sensivityID];
        ConsoliAds.Instance.ShowInterstitial(0);
        // An unset key reads as 0, so sound starts muted. Values other than 0 and 1 leave both the
        // sprite and the mute state as they were.
        if(PlayerPrefs.GetInt("sound") == 0) {
            btnSound.sprite = btnSoundSprites[0];
            MMAudioManager.Instance.source.mute = true;
        } else if(PlayerPrefs.GetInt("sound") == 1) {
            btnSound.sprite = btnSoundSprites[1];
            MMAudioManager.Instance.source.mute = false;
        }
        Invoke("UnCollapeAgents",12);
        // The level-complete screen sets Time.timeScale to 0; this puts time back to normal speed.
        Time.timeScale = 1;

        // Shows the unlock panel once: the status flag is set to 1 first, so later starts skip it
        // even while the survival count stays at 5.
        if(PlayerPrefs.GetInt("C_SurvivalMission")==5 && PlayerPrefs.GetInt("BMissileStatus") == 0)
        {
            PlayerPrefs.SetInt("BMissileStatus",1);
            BUnlockPanel.SetActive(true);
        }
    }

    void Update()
    {
        
    }

    public void AgentBuyComfirmationDialog()
    {
        // Click IDs 2 and 3 map to the first and second entries of agentImages and agentAmount.
        // Any other ID opens the dialog with its previous contents.
        if(MainMenuHandler.Instance.onClickID == 2) {
            agentImage.sprite = agentImages[0];
            amount_TM.text = agentAmount[0];
        } else if(MainMenuHandler.Instance.onClickID == 3) {
            agentImage.sprite = agentImages[1];
            amount_TM.text = agentAmount[1];
        }
        dialog.SetActive(true);
    }

    public void AgentBuyOnNoClick()
    {
        dialog.SetActive(false);
    }

    public void AgentBuyOnYesClick()
    {
        print(amount_TM.text.Replace(",",string.Empty) + " $");
        print("You've " + PlayerPrefs.GetInt("haveCash"));

        // The price is read back from the dialog text with commas removed, e.g. "25,000" parses to
        // 25000; text that int.Parse cannot read throws.
        int spentCash = int.Parse(amount_TM.text.Replace(",",string.Empty));
        int haveCash = PlayerPrefs.GetInt("haveCash");

        if(spentCash <= haveCash) {
            //  Agent Buyed
            print("Buyed");

            dialog.SetActive(false);

            
            // Cash is deducted from the save at once. The coroutine only animates the display and
            // then records the unlock.
            PlayerPrefs.SetInt("haveCash", PlayerPrefs.GetInt("haveCash") - spentCash);

            print(spentCash +" buying Amount");

            StartCoroutine(CoinsCounter(spentCash,haveCashTM,MainMenuHandler.Instance.onClickID));
        } else {
            //  trigger error panel
            print("unable to buy you.");
            dialog.SetActive(false);
            alertDialog.SetActive(true);
        }

    }

    public void UnCollapeAgents()
    {
        selectedAgentImage.GetComponent<Animator>().SetBool("isOpen",false);
    }

    public void CollapeAgents()
    {
        selectedAgentImage.GetComponent<Animator>().SetBool("isOpen",true);
        // A close still pending from the start or an earlier open gives way to this one.
        CancelInvoke("UnCollapeAgents");
        Invoke("UnCollapeAgents",12);
    }

    public void OnSensivityClick(int clickID)
    {
        // Button 0 lowers and button 1 raises the level within 0 to 2. Reaching an end disables
        // that end's button, and moving away re-enables it.
        if(clickID == 1)
        {
            if(sensivityID > 0)
            {
                print("in 1");
                if(!sensivityBtns[1].IsInteractable())
                {
                    sensivityBtns[1].interactable = true;
                }
                sensivityID--;
                
                sensivityText.text = sensivityTypes[sensivityID];

                if(sensivityID == 0)
                {
                    sensivityBtns[0].interactable = false;
                }

                PlayerPrefs.SetInt("sensivity",sensivityID);
            }
        }
        else if(clickID == 2)
        {
            print("in 2");
            if(!sensivityBtns[0].IsInteractable())
            {
                sensivityBtns[0].interactable = true;
            }
            if(sensivityID < 2)
            {
                sensivityID++;

                sensivityText.text = sensivityTypes[sensivityID];

                if(sensivityID == 2)
                {
                    sensivityBtns[1].interactable = false;
                }
            }
            PlayerPrefs.SetInt("sensivity",sensivityID);
        }
    }

    public void BtnSoundOnCLick()
    {
        // The current sprite serves as the toggle state, so the array must hold the same sprite
        // assets assigned to the image.
        if(btnSound.sprite == btnSoundSprites[0]) {
            btnSound.sprite = btnSoundSprites[1];
            MMAudioManager.Instance.source.mute = false;
            print("ON");
            PlayerPrefs.SetInt("sound",1);
        } else if(btnSound.sprite == btnSoundSprites[1]) {
            btnSound.sprite = btnSoundSprites[0];
            MMAudioManager.Instance.source.mute = true;
            PlayerPrefs.SetInt("sound",0);
            print("OFF");
        }
    }

    public void GameExit()
    {
        Application.Quit();
    }

    public void OnBtnRateUS()
    {
        MMAudioManager.Instance.PlayBtnClickSoundEffect(0);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.dronegame");
    }

    public void OnBtnMoreGames()
    {
        MMAudioManager.Instance.PlayBtnClickSoundEffect(0);
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }
    
    public void OnBtnPrivacyPolicy()
    {
        MMAudioManager.Instance.PlayBtnClickSoundEffect(0);
        Application.OpenURL("http://www.studio.example/privacy/");
    }

    public int counter;
    IEnumerator CoinsCounter(int buyingAmount,TextMeshProUGUI coins_text, int agentID)
    {
        yield return new WaitForSeconds(0.5f);
        // Takes 1000 off the displayed number every 0.1 s until counter reaches the price, so the
        // display drops by the price rounded up to a thousand; e.g. 2500 takes three steps and
        // removes 3000. The display text must parse as an int.
        while(counter<buyingAmount)
        {
            counter+=1000;
            MMAudioManager.Instance.CoinSoundEffect();
            coins_text.text = (int.Parse(coins_text.text)-1000).ToString();

            yield return new WaitForSeconds(0.1f);
        }
        // Reset so the next purchase counts from zero.
        counter = 0;
        if(agentID == 2)
        {
            PlayerPrefs.SetInt("Agent2",1);
        }
        else if(agentID == 3)
        {
            PlayerPrefs.SetInt("Agent3",1);
        }
        MainMenuHandler.Instance.BtnAgentSelection(agentID);
        btnlock.SetActive(false);
        slectedImage.SetActive(true);
        yield return null;
    }
}
