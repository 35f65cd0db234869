/*
 * Runs the level-complete screen each time the object is enabled: it hides the listed UI
 * components, plays the completion sound, adds the level's cash and gold rewards to the saved
 * totals, and advances the saved progress count for the level's type. Two coroutines then count
 * the cash and gold figures up on screen. The cash one ends by pausing time, showing an
 * interstitial and revealing the continue button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class LevelCompleteController : MonoBehaviour
{
    public int rewardedCash;
    public int rewardedGold;

    /// <summary>
    /// cashCounter and goldCounter are never reset, so a later enable continues from the previous totals.
    /// </summary>
    int cashCounter;
    public TextMeshProUGUI cash_TM;
    public TextMeshProUGUI gold_TM;

    public GameObject btnContinue;

    public GameObject[] UIComponents;

    void OnEnable()
    {
        DisableAllComponents();

        AudioManager.Instance.MissionCompleteSoundEffect();

        rewardedCash = GameplayEventTrigerer.Instance.rewardedCash;
        rewardedGold = GameplayEventTrigerer.Instance.rewardedGold;

        

        // Rewards are saved at once, before the counting animation starts. A missing key reads as
        // 0, so the first reward starts from zero.
        PlayerPrefs.SetInt("haveCash",PlayerPrefs.GetInt("haveCash")+rewardedCash);
        PlayerPrefs.SetInt("haveGold",PlayerPrefs.GetInt("haveGold")+rewardedGold);

        if(GameplayEventTrigerer.Instance.levelType == 0)
        {
            // Progress moves only when the finished level is at or beyond the saved count, so
            // replaying an earlier level adds nothing; e.g. levelID 2 with a saved count of 2
            // raises it to 3.
            if(GameplayEventTrigerer.Instance.levelID >= PlayerPrefs.GetInt("C_TutorialMission")) {
                PlayerPrefs.SetInt("C_TutorialMission",PlayerPrefs.GetInt("C_TutorialMission")+1);
            }
        }
        else if(GameplayEventTrigerer.Instance.levelType == 1)
        {
            print("in Survivor " + GameplayEventTrigerer.Instance.levelID + "  mission count " +  PlayerPrefs.GetInt("C_SurvivalMission"));
            if(GameplayEventTrigerer.Instance.levelID >= PlayerPrefs.GetInt("C_SurvivalMission")) {
                PlayerPrefs.SetInt("C_SurvivalMission",PlayerPrefs.GetInt("C_SurvivalMission")+1);
                print("Mission count " + PlayerPrefs.GetInt("C_SurvivalMission"));
            }
            
        }
        else if(GameplayEventTrigerer.Instance.levelType == 2)
        {
            if(GameplayEventTrigerer.Instance.levelID >= PlayerPrefs.GetInt("C_RescueMission")) {
                PlayerPrefs.SetInt("C_RescueMission",PlayerPrefs.GetInt("C_RescueMission")+1);
            }

            // Each Civilian-tagged object found and active adds one to the saved civilionCounter.
            GameObject[] civilions = GameObject.FindGameObjectsWithTag("Civilian");
            for(int i=0; i<civilions.Length; i++)
            {
                if(civilions[i].activeSelf)
                {
                    PlayerPrefs.SetInt("civilionCounter",PlayerPrefs.GetInt("civilionCounter")+1);
                }
            }
        }

        StartCoroutine(CoinsCounter(rewardedCash,cash_TM));
        StartCoroutine(GoldsCounter(rewardedGold,gold_TM));
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Every entry in UIComponents must be assigned, or SetActive fails partway through the list.
    /// </summary>
    public void DisableAllComponents()
    {
        for(int i=0; i<UIComponents.Length; i++)
        {
            UIComponents[i].SetActive(false);
        }
    }

    IEnumerator CoinsCounter(int maxCoins,TextMeshProUGUI coins_text)
    {
        yield return new WaitForSeconds(0.5f);
        // Steps of 10 can pass the target: a reward of 25 counted from 0 shows 10, 20, 30. The
        // 0.001 s wait still yields at least one frame per step.
        while(cashCounter<maxCoins)
        {
            cashCounter+=10;
            AudioManager.Instance.CoinSoundEffect();
            coins_text.text = cashCounter.ToString();

            yield return new WaitForSeconds(0.001f);
        }
        // Pauses the game once the cash count ends; GoldsCounter waits in real time, so it
        // still counts to its end.
        Time.timeScale = 0;
        ConsoliAds.Instance.ShowInterstitial(2);
        btnContinue.SetActive(true);
        yield return null;
    }

    int goldCounter;
    IEnumerator GoldsCounter(int maxGolds,TextMeshProUGUI golds_text)
    {
        yield return new WaitForSeconds(0.5f);
        // Counts up by one per step, about ten steps a second.
        while(goldCounter<maxGolds)
        {
            goldCounter++;
            AudioManager.Instance.CoinSoundEffect();
            golds_text.text = goldCounter.ToString();

            yield return new WaitForSecondsRealtime(0.1f);
        }
        yield return null;
    }
}
