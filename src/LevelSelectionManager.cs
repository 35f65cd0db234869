/*
 * Runs the mission browser that sits between the main menu and gameplay. BtnMissionOnClick picks a
 * mission type: 0 is tutorial, 1 is survival and 2 is rescue. The type selects a set of four
 * parallel string arrays holding the counter label, description, cash reward and gold reward.
 * OnMissionSelection_Enable starts at the saved progress index, and Next and Previous move
 * selectedMissionID, refresh the labels and hide each button at its end. BtnPlay parses the shown
 * mission's rewards and loads the "Gameplay" scene behind a loading screen. Through
 * DontDestroyOnLoad and the static Instance, the chosen type, index and rewards stay readable
 * after that load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class LevelSelectionManager : MonoBehaviour
{
    #region Singleton Script
    /// <summary>
    /// Awake overwrites this on every run, so it always points at the most recently awakened copy.
    /// </summary>
    [HideInInspector]
    public static LevelSelectionManager Instance = null;
    private static bool isCreated;
    #endregion

    /// <summary>
    /// Indexes the inline array-of-arrays lookups in OnMissionSelection_Enable and BtnPlay, so it
    /// must stay within 0 to 2 there or those lines throw IndexOutOfRangeException.
    /// </summary>
    public int selectedMissionTypeID;
    /// <summary>
    /// Zero-based position inside the current type's arrays. It is seeded from PlayerPrefs and then
    /// moved one step at a time by Next and Previous.
    /// </summary>
    public int selectedMissionID;
    #region variables
    /// <summary>
    /// The four tutorial arrays are read at the same index. Next checks only the counter array's
    /// length, so the other three must be at least as long.
    /// </summary>
    [Header("Tutorial Mission")]
    public string[] tutorialMissionCounter;
    public string[] tutorialMissionDes;

    /// <summary>
    /// Reward strings are shown as they are and also fed to int.Parse, so each entry must be a
    /// plain integer such as "500", or a FormatException is thrown.
    /// </summary>
    public string[] tutorialCash_R;
    public string[] tutorialGold_R;

    /// <summary>
    /// Follows the same parallel-index and integer-string rules as the tutorial arrays.
    /// </summary>
    [Header("Survival Mission")]
    public string[] survivallMissionCounter;
    public string[] survivallMissionDes;

    public string[] survivalCash_R;
    public string[] survivalGold_R;

    /// <summary>
    /// Follows the same parallel-index and integer-string rules as the tutorial arrays.
    /// </summary>
    [Header("Rescue Mission")]
    public string[] rescueMissionCounter;
    public string[] rescueMissionDes;
    public string[] rescueCash_R;
    public string[] rescueGold_R;

    [Header("Reward")]
    public int rewardedCash;
    [Header("Reward")]
    public int rewardedGold;

    [Header("UI Componenets")]
    public GameObject btnNext;
    [Header("UI Componenets")]
    public GameObject btnPrevious;
    public TextMeshProUGUI missionCountText;
    public TextMeshProUGUI missionDesText;
    /// <summary>
    /// Switched on by LoadLevel before the async scene load starts.
    /// </summary>
    public GameObject loadingScreen;
    public GameObject mmHeader;
    /// <summary>
    /// Receives a random entry of demoSprites each time the selection view is set up.
    /// </summary>
    public Image demoImage;
    public Sprite[] demoSprites;

    public TextMeshProUGUI cashTM;
    public TextMeshProUGUI goldTM;

    /// <summary>
    /// Holds the pending scene load that LoadLevel polls once per frame.
    /// </summary>
    private AsyncOperation asyncLoadLevel;

    #endregion

    /// <summary>
    /// DontDestroyOnLoad applies to this component's whole GameObject. That keeps the selection
    /// state alive through the single-mode load of "Gameplay".
    /// </summary>
    private void Awake()
    {
        #region Singleton
        Instance = this;
        Application.targetFrameRate = 60;
        DontDestroyOnLoad(this);
        isCreated = true;
        #endregion
    }

    private void OnEnable()
    {
         
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    #region Level Selection
    /// <summary>
    /// Only stores the type. The labels and buttons are refreshed by OnMissionSelection_Enable,
    /// which relies on this value being set first.
    /// </summary>
    public void BtnMissionOnClick(int missionTypeID)
    {
        selectedMissionTypeID = missionTypeID;
    }
    /// <summary>
    /// Steps forward one mission and refreshes the four labels only while the new index is in
    /// range. Example: with 3 tutorial entries at index 1, the ID becomes 2, the third entry is
    /// shown, and 2 == 3 - 1 hides Next.
    /// </summary>
    public void BtnNextClick()
    {
        // Any forward step leaves the index above 0, so Previous is made visible before the
        // branches run.
        if (!btnPrevious.activeSelf)
        {
            btnPrevious.SetActive(true);
        }

        if (selectedMissionTypeID == 0)
        {
            selectedMissionID++;

            // If the index has moved past the end, the labels keep their previous text even though
            // the ID was still incremented.
            if (selectedMissionID < tutorialMissionCounter.Length)
            {
                missionCountText.text = tutorialMissionCounter[selectedMissionID];
                missionDesText.text = tutorialMissionDes[selectedMissionID];

                cashTM.text = tutorialCash_R[selectedMissionID];
                goldTM.text = tutorialGold_R[selectedMissionID];
            }
            print(selectedMissionID+"  "+ tutorialMissionCounter.Length);

            // At the last index Next is hidden. Anywhere else it is shown again if an earlier step
            // had hidden it.
            if (selectedMissionID == tutorialMissionCounter.Length - 1)
            {
                print("In IF");
                btnNext.SetActive(false);
            }
            else
            {
                if (!btnNext.activeSelf)
                {
                    print("In ELSE");
                    btnNext.SetActive(true);
                }
            }

        }
        else if (selectedMissionTypeID == 1)
        {
            // Uses the same stepping and button logic as the tutorial branch, over the survival
            // arrays.
            selectedMissionID++;

            if (selectedMissionID < survivallMissionCounter.Length)
            {
                missionCountText.text = survivallMissionCounter[selectedMissionID];
                missionDesText.text = survivallMissionDes[selectedMissionID];

                cashTM.text = survivalCash_R[selectedMissionID];
                goldTM.text = survivalGold_R[selectedMissionID];
            }
            print(selectedMissionID + "  " + survivallMissionCounter.Length);

            if (selectedMissionID == survivallMissionCounter.Length - 1)
            {
                print("In IF");
                btnNext.SetActive(false);
            }
            else
            {
                if (!btnNext.activeSelf)
                {
                    print("In ELSE");
                    btnNext.SetActive(true);
                }
            }

        }
        else if (selectedMissionTypeID == 2)
        {
            // Uses the same stepping and button logic as the tutorial branch, over the rescue
            // arrays.
            selectedMissionID++;

            if (selectedMissionID < rescueMissionCounter.Length)
            {
                missionCountText.text = rescueMissionCounter[selectedMissionID];
                missionDesText.text = rescueMissionDes[selectedMissionID];

                cashTM.text = rescueCash_R[selectedMissionID];
                goldTM.text = rescueGold_R[selectedMissionID];
            }
            print(selectedMissionID + "  " + rescueMissionCounter.Length);

            if (selectedMissionID == rescueMissionCounter.Length - 1)
            {
                print("In IF");
                btnNext.SetActive(false);
            }
            else
            {
                if (!btnNext.activeSelf)
                {
                    print("In ELSE");
                    btnNext.SetActive(true);
                }
            }

        }
    }

    /// <summary>
    /// Mirrors BtnNextClick. It shows Next again, decrements the index, refreshes the labels while
    /// the index is 0 or more, and hides Previous at 0. Example: index 1 becomes 0, the first entry
    /// is shown, and Previous disappears.
    /// </summary>
    public void BtnBackPrevious()
    {
        if (!btnNext.activeSelf)
        {
            btnNext.SetActive(true);
        }
        if (selectedMissionTypeID == 0)
        {
            selectedMissionID--;
            // This guard also protects the array read inside the print call on the next line.
            if(selectedMissionID >= 0)
            {
                print("IN IF "+ tutorialMissionCounter[selectedMissionID]+ "  selectedMissionID "+ selectedMissionID);
                missionCountText.text = tutorialMissionCounter[selectedMissionID];
                missionDesText.text = tutorialMissionDes[selectedMissionID];

                cashTM.text = tutorialCash_R[selectedMissionID];
                goldTM.text = tutorialGold_R[selectedMissionID];
            }
            print(selectedMissionID + "  " + tutorialMissionCounter.Length);

            // Only an exact 0 hides Previous. Any other value makes sure it is visible.
            if (selectedMissionID == 0)
            {
                btnPrevious.SetActive(false);
            }
            else
            {
                if (!btnPrevious.activeSelf)
                {
                    btnPrevious.SetActive(true);
                }
            }
        }
        else if (selectedMissionTypeID == 1)
        {
            // Uses the same backward step as the tutorial branch, over the survival arrays.
            selectedMissionID--;
            if (selectedMissionID >= 0)
            {
                print("IN IF "+survivallMissionCounter[selectedMissionID] + "  selectedMissionID " + selectedMissionID);
                missionCountText.text = survivallMissionCounter[selectedMissionID];
                missionDesText.text = survivallMissionDes[selectedMissionID];

                cashTM.text = survivalCash_R[selectedMissionID];
                goldTM.text = survivalGold_R[selectedMissionID];
            }
            print(selectedMissionID + "  " + survivallMissionCounter.Length);

            if (selectedMissionID == 0)
            {
                btnPrevious.SetActive(false);
            }
            else
            {
                if (!btnPrevious.activeSelf)
                {
                    btnPrevious.SetActive(true);
                }
            }
        }
        else if (selectedMissionTypeID == 2)
        {
            // Uses the same backward step as the tutorial branch, over the rescue arrays.
            selectedMissionID--;
            if (selectedMissionID >= 0)
            {
                print("IN IF "+rescueMissionCounter[selectedMissionID] + "  selectedMissionID " + selectedMissionID);
                missionCountText.text = rescueMissionCounter[selectedMissionID];
                missionDesText.text = rescueMissionDes[selectedMissionID];

                cashTM.text = rescueCash_R[selectedMissionID];
                goldTM.text = rescueGold_R[selectedMissionID];
            }
           print(selectedMissionID + "  " + rescueMissionCounter.Length);

            if (selectedMissionID == 0)
            {
                btnPrevious.SetActive(false);
            }
            else
            {
                if (!btnPrevious.activeSelf)
                {
                    btnPrevious.SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// Starts browsing at the player's saved progress for the chosen type and computes that
    /// mission's rewards. BtnPlay sets them again for the mission reached with Next or Previous.
    /// </summary>
    public void OnMissionSelection_Enable()
    {
        // The int overload of Random.Range excludes its upper bound, so the index falls between 0
        // and Length - 1. The array needs at least one sprite.
        demoImage.sprite = demoSprites[Random.Range(0, demoSprites.Length)];

        if (selectedMissionTypeID == 0)
        {
            // GetInt returns 0 for a key that was never saved, so a new player starts at index 0.
            // The stored value is used directly as an index and must be below the array length.
            selectedMissionID = PlayerPrefs.GetInt("C_TutorialMission");
            rewardedCash = int.Parse(tutorialCash_R[selectedMissionID]);
            rewardedGold = int.Parse(tutorialGold_R[selectedMissionID]);
        }
        else if (selectedMissionTypeID == 1)
        {
            selectedMissionID = PlayerPrefs.GetInt("C_SurvivalMission");
            rewardedCash= int.Parse(survivalCash_R[selectedMissionID]) ;
            rewardedGold= int.Parse(survivalGold_R[selectedMissionID]);
        }
        else if (selectedMissionTypeID == 2)
        {
            selectedMissionID = PlayerPrefs.GetInt("C_RescueMission");
            rewardedCash = int.Parse(rescueCash_R[selectedMissionID]);
            rewardedGold = int.Parse(rescueGold_R[selectedMissionID]);
        }

        // Previous shows above the first mission and Next below the last.
        btnPrevious.SetActive(selectedMissionID > 0);
        // Picks the counter array for the current type. Example: survival has 10 entries and saved
        // progress is 9, so 9 > 0 shows Previous and 9 < 9 is false, which hides Next.
        btnNext.SetActive(selectedMissionID < new[] { tutorialMissionCounter, survivallMissionCounter, rescueMissionCounter }[selectedMissionTypeID].Length - 1);

        // Fills the labels for the starting index with the same per-type layout that Next and
        // Previous use.
        if (selectedMissionTypeID == 0)
        {
            missionCountText.text = tutorialMissionCounter[selectedMissionID];
            missionDesText.text = tutorialMissionDes[selectedMissionID];

            cashTM.text = tutorialCash_R[selectedMissionID];
            goldTM.text = tutorialGold_R[selectedMissionID];
        }
        else if (selectedMissionTypeID == 1)
        {
            missionCountText.text = survivallMissionCounter[selectedMissionID];
            missionDesText.text = survivallMissionDes[selectedMissionID];

            cashTM.text = survivalCash_R[selectedMissionID];
            goldTM.text = survivalGold_R[selectedMissionID];
        }
        else if (selectedMissionTypeID == 2)
        {
            missionCountText.text = rescueMissionCounter[selectedMissionID];
            missionDesText.text = rescueMissionDes[selectedMissionID];

            cashTM.text = rescueCash_R[selectedMissionID];
            goldTM.text = rescueGold_R[selectedMissionID];
        }
    }
    /// <summary>
    /// Rewards are read again here because Next or Previous may have moved away from the saved
    /// mission. Example: the saved index is 2 and the player steps to 3, so the rewards come from
    /// index 3.
    /// </summary>
    public void BtnPlay()
    {
        // The mission played pays its own rewards.
        rewardedCash = int.Parse(new[] { tutorialCash_R, survivalCash_R, rescueCash_R }[selectedMissionTypeID][selectedMissionID]);
        rewardedGold = int.Parse(new[] { tutorialGold_R, survivalGold_R, rescueGold_R }[selectedMissionTypeID][selectedMissionID]);
        StartCoroutine(LoadLevel());
    }

    /// <summary>
    /// Shows or hides the shared header object. MainMenuHandler calls this with true on enable.
    /// </summary>
    public void SetMMHeaderState(bool isState)
    {
        mmHeader.SetActive(isState);
    }
    /// <summary>
    /// A single-mode load replaces the open scenes. The coroutine lives on this persistent object
    /// and yields each frame until the operation reports isDone.
    /// </summary>
    IEnumerator LoadLevel()
    {
        loadingScreen.SetActive(true);
        asyncLoadLevel = SceneManager.LoadSceneAsync("Gameplay", LoadSceneMode.Single);
        while (!asyncLoadLevel.isDone)
        {
            yield return null;
        }
    }

    #endregion

}
