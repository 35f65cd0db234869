/*
 * Builds the main menu state from PlayerPrefs. Awake shows the consent panel, locks or closes the
 * three mission buttons from saved progress and the "SIsLocked"/"RIsLocked" flags, and may show a
 * one-time rescue unlock dialog. OnEnable plays menu audio, shows the header through
 * LevelSelectionManager.Instance, which must already be assigned, and writes the 1-based mission
 * labels. Start shows the saved currency and highlights the saved agent. BtnAgentSelection either
 * switches the agent and saves it, or previews a locked agent with its price.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro; 

public class MainMenuHandler : MonoBehaviour
{
    #region Variables
    public MMAudioManager audioManager;
    /// <summary>
    /// Each agent sprite array is indexed 0 to 2 by agent and is parallel to btnAgents.
    /// </summary>
    public Sprite[] agentsSprites;
    public Sprite[] agentsSelectedSprites;
    public Sprite[] agentsUnSelectedSprites;

    public Image[] btnAgents;
    public Image selectedAgentImage;

    /// <summary>
    /// Assigned in Start, not Awake, so it is still unset while other objects run their Awake.
    /// </summary>
    public static MainMenuHandler Instance;

    public TextMeshProUGUI cashTM;
    public TextMeshProUGUI goldTM;

    public TextMeshProUGUI S_missionCounter;
    public TextMeshProUGUI R_MissionCounter;
    public TextMeshProUGUI T_Counter;

    public GameObject btnUnlock;
    public TextMeshProUGUI buyingAmount;

    /// <summary>
    /// Stores the 1-based agentID last passed to BtnAgentSelection. The saved "SAgent" value is
    /// 0-based.
    /// </summary>
    public int onClickID;

    public GameObject selectedLogo;

    [Header("Mission Button")]
    public Button[] btnMission;

    public TextMeshProUGUI civilianCounter;

    public GameObject dialog;
    public Sprite rescueMissionUnlock;

    [Header("GDPR")]
    public GameObject GDPR;

    #endregion
    private void Awake()
    {
        // A missing key reads as 0, so the consent panel appears on first launch.
        if(PlayerPrefs.GetInt("userConsent") == 0)
        {
            GDPR.SetActive(true);
        }



        // Two finished tutorial missions close the tutorial button and set SIsLocked to 1. That
        // is the flag checked below to lock survival when it is 0.
        if (PlayerPrefs.GetInt("C_TutorialMission") > 1)
        {
            btnMission[0].interactable = false;
            btnMission[0].gameObject.transform.GetChild(1).gameObject.SetActive(true);
            PlayerPrefs.SetInt("SIsLocked", 1);
            T_Counter.text = string.Empty;
        }


        // Survival closes at progress 9 or more. Rescue, below, needs strictly more than 9, that
        // is 10.
        if (PlayerPrefs.GetInt("C_SurvivalMission") >= 9)
        {
            btnMission[1].interactable = false;
            btnMission[1].gameObject.transform.GetChild(2).gameObject.SetActive(true);
            S_missionCounter.text = string.Empty;

        }

        if (PlayerPrefs.GetInt("C_RescueMission") > 9)
        {
            btnMission[2].interactable = false;
            btnMission[2].gameObject.transform.GetChild(2).gameObject.SetActive(true);
            R_MissionCounter.text = string.Empty;

        }
        // Survival progress 7 unlocks rescue; the branch below then shows the unlock dialog once.
        if (PlayerPrefs.GetInt("C_SurvivalMission") == 7 && PlayerPrefs.GetInt("RIsLocked") == 0)
        {
            PlayerPrefs.SetInt("RIsLocked", 1);
        }

        // "SIsLocked" is set to 1 only in the tutorial branch above. Survival therefore stays
        // locked until tutorial progress exceeds 1.
        if (PlayerPrefs.GetInt("SIsLocked") == 0)
        {
            btnMission[1].interactable = false;
            btnMission[1].gameObject.transform.GetChild(1).gameObject.SetActive(true);
            S_missionCounter.text = string.Empty;
            // Stops any coroutines started by this component.
            StopAllCoroutines();
        }

        // "RIsLocked" moves through three states: 0 is locked, 1 is just unlocked, and 2 is
        // unlocked with the dialog already shown. Example: the first Awake with survival at 7
        // moves 0 to 1 above, then this branch moves it to 2 and opens the dialog. Later launches
        // match neither branch.
        if (PlayerPrefs.GetInt("RIsLocked") == 0)
        {
            btnMission[2].interactable = false;
            btnMission[2].gameObject.transform.GetChild(1).gameObject.SetActive(true);
            R_MissionCounter.text = string.Empty;
        }
        else if (PlayerPrefs.GetInt("RIsLocked") == 1)
        {
            print("IN "+PlayerPrefs.GetInt("RIsLocked"));
            PlayerPrefs.SetInt("RIsLocked", 2);
            print("OUT "+PlayerPrefs.GetInt("RIsLocked"));
            dialog.transform.GetChild(0).GetComponent<Image>().sprite = rescueMissionUnlock;
            dialog.SetActive(true);
        }

        // Reads the key exactly as stored, "civilionCounter"; a missing key shows 0.
        civilianCounter.text = PlayerPrefs.GetInt("civilionCounter").ToString();
    }
    /// <summary>
    /// Runs after Awake and rewrites every label, which would undo Awake's blanking. The checks
    /// below therefore blank the same closed or locked entries again. Progress is shown plus one,
    /// so saved 0 reads "MISSION 1".
    /// </summary>
    private void OnEnable()
    {
        audioManager.PlayMMSound();
        LevelSelectionManager.Instance.SetMMHeaderState(true);
        S_missionCounter.text = "MISSION " + (PlayerPrefs.GetInt("C_SurvivalMission") + 1).ToString();
        R_MissionCounter.text = "MISSION " + (PlayerPrefs.GetInt("C_RescueMission") + 1).ToString();
        T_Counter.text = "TUTORIAL "+(PlayerPrefs.GetInt("C_TutorialMission") + 1).ToString();

        if (PlayerPrefs.GetInt("C_TutorialMission") > 1)
        {
            T_Counter.text = string.Empty;
        }


        if (PlayerPrefs.GetInt("C_SurvivalMission") >= 9 || PlayerPrefs.GetInt("SIsLocked") == 0)
            S_missionCounter.text = string.Empty;
        if (PlayerPrefs.GetInt("C_RescueMission") > 9 || PlayerPrefs.GetInt("RIsLocked") == 0)
        {
            R_MissionCounter.text = string.Empty;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // "SAgent" holds 0 to 2, and a missing key reads as 0, the first agent. Any other stored
        // value leaves every agent button unhighlighted.
        Instance = this;

        cashTM.text = PlayerPrefs.GetInt("haveCash").ToString();
        goldTM.text = PlayerPrefs.GetInt("haveGold").ToString();

        selectedLogo.SetActive(true);
        if (PlayerPrefs.GetInt("SAgent") == 0)
        {
            selectedAgentImage.sprite = agentsSprites[0];
            btnAgents[0].sprite = agentsSelectedSprites[0];
        }
        else if(PlayerPrefs.GetInt("SAgent") == 1)
        {
            selectedAgentImage.sprite = agentsSprites[1];
            btnAgents[1].sprite = agentsSelectedSprites[1];
        }
        else if (PlayerPrefs.GetInt("SAgent") == 2)
        {
            selectedAgentImage.sprite = agentsSprites[2];
            btnAgents[2].sprite = agentsSelectedSprites[2];
        }
    }


    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Takes agentID 1 to 3 and saves it as "SAgent" 0 to 2. Agent 1 is always selectable. Agents 2
    /// and 3 need a nonzero "Agent2" or "Agent3" key. Otherwise the unlock button and price appear
    /// and the agent is previewed without being saved. Example: a locked agentID 3 shows "$10,000"
    /// and leaves "SAgent" unchanged.
    /// </summary>
    public void BtnAgentSelection(int agentID)
    {
        onClickID = agentID;

        if (agentID == 1)
        {
            btnAgents[0].sprite = agentsSelectedSprites[0];
            btnAgents[1].sprite = agentsUnSelectedSprites[1];
            btnAgents[2].sprite = agentsUnSelectedSprites[2];
            // The sprite is only swapped when it differs from the target.
            if (selectedAgentImage.sprite != agentsSprites[0])
            {
                selectedAgentImage.sprite = agentsSprites[0];
            }
            
            selectedLogo.SetActive(true);
            btnUnlock.SetActive(false);

            PlayerPrefs.SetInt("SAgent", 0);
        }
        else if (agentID == 2)
        {
            if (PlayerPrefs.GetInt("Agent2") != 0)
            {
                btnAgents[0].sprite = agentsUnSelectedSprites[0];
                btnAgents[1].sprite = agentsSelectedSprites[1];
                btnAgents[2].sprite = agentsUnSelectedSprites[2];
                if (selectedAgentImage.sprite != agentsSprites[1])
                {
                    selectedAgentImage.sprite = agentsSprites[1];
                }
               
                selectedLogo.SetActive(true);
                btnUnlock.SetActive(false);
                PlayerPrefs.SetInt("SAgent", 1);
            }
            else
            {
                // Hiding the selected logo alongside the preview sprite shows that this agent is
                // only previewed.
                selectedLogo.SetActive(false);
                btnUnlock.SetActive(true);
                buyingAmount.text = "$7,000";
                if (selectedAgentImage.sprite != agentsSprites[1])
                {
                    selectedAgentImage.sprite = agentsSprites[1];
                }
                

            }
        }
        else if (agentID == 3)
        {
            if (PlayerPrefs.GetInt("Agent3") != 0)
            {
                btnAgents[0].sprite = agentsUnSelectedSprites[0];
                btnAgents[1].sprite = agentsUnSelectedSprites[1];
                btnAgents[2].sprite = agentsSelectedSprites[2];
                if (selectedAgentImage.sprite != agentsSprites[2])
                {
                    selectedAgentImage.sprite = agentsSprites[2];
                }
               
                selectedLogo.SetActive(true);
                btnUnlock.SetActive(false);
                PlayerPrefs.SetInt("SAgent", 2);
            }
            else
            {
                selectedLogo.SetActive(false);
                btnUnlock.SetActive(true);
                buyingAmount.text = "$10,000";

                if (selectedAgentImage.sprite != agentsSprites[2])
                {
                    selectedAgentImage.sprite = agentsSprites[2];
                }
                

            }
        }
        
    }
}
