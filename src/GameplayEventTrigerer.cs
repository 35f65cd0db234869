/*
 * Drives the gameplay HUD through a scene-wide Instance. Awake copies the chosen mission's type,
 * rewards and ID from the tagged LevelSelectionManager object, and reads the saved agent, shield
 * and big-missile state from PlayerPrefs. Start then applies the saved sensitivity and sound
 * settings. UI events call the public methods to spend shields, refill the missile, toggle sound,
 * step sensitivity, pause and load scenes, while coroutines on WaitForSeconds animate the shield
 * and missile fill bars. One speechDialog and messageText pair is reused for every agent message,
 * and Invoke timers hide it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class GameplayEventTrigerer : MonoBehaviour
{
    public bool isFireClicked;

    /// <summary>
    /// Every Awake overwrites this, so it points at the most recently awakened copy of the
    /// component.
    /// </summary>
    [HideInInspector]
    public static GameplayEventTrigerer Instance;

    public GameObject LoadingScreen;
    public GameObject pauseScreen;

    [Header("Mission Complete")]
    public GameObject MissionCompleteScreen;
    public string[] agentAppreciateMessage;

    private LevelSelectionManager levelManager;
    public int levelType;
    public int rewardedCash;
    public int rewardedGold;
    public int levelID;

    // Sound Setting
    public Image btnSound;
    public Sprite[] btnSoundSprites;

    // Sensivity Setting
    public string[] sensivityTypes;
    public Button[] sensivityBtns;
    public int sensivityID;
    public TextMeshProUGUI sensivityText;
    public CameraRotation cRotation;
    public BitBenderGames.MobileTouchCamera MTCamera;

    // Agent Message On Hurt
    [Header("Agent Hurt Trigger Dialog")]
    public string[] hurtMessages;
    public GameObject speechDialog;
    public TextMeshProUGUI messageText;

    [Header("agent Health")]
    public Sprite[] agentImages;
    public Image AgentLogoImage;

    // Agent Dialog Set
    [Header("Dialogs Setting")]
    public Sprite[] agentDialog;
    public Image startUpDialog;

    [Header("On Start")]
    public string[] onStartMessages;

    //CrossHair Animator
    [Header("CrossHair")]
    public Animator crossHairAnimator;

    [Header("Agent")]
    public bl_Hud agentIndicator;
    
    // In Gameplay Messages
    [Header("InGame")]
    public string[] inGameplayMessgaes;

    // Mission Failed
    [Header("Mission Failed")]
    public GameObject failedPanel;

    // Agent Shield Setting
    [Header("Agent Shield")]    
    public GameObject Agent;

    public Image shieldBar;
    public int shieldType;
    /// <summary>
    /// Seconds between each 0.1 drop of the shield bar. They are read in reverse of shieldID:
    /// shield 0 uses shieldTimer[2] and shield 2 uses shieldTimer[0].
    /// </summary>
    public float[] shieldTimer;
    /// <summary>
    /// Indexed by shieldID, paired with the PlayerPrefs keys shieldG (0), shieldS (1) and shieldB
    /// (2).
    /// </summary>
    public TextMeshProUGUI[] shieldCounter;
    public Button[] shieldButton;
    public string[] shieldText;
    public GameObject shield;

    [Header("BMissile")]
    public GameObject BMissile;
    public Image BigMissileReFillTimer;
    public GameObject bigMissileDisbler;
    public TextMeshProUGUI bigMissileCounter;
    /// <summary>
    /// Refill progress from 0 to 1, copied into BigMissileReFillTimer.fillAmount on each step.
    /// </summary>
    private float bigMissileFillValue;
    /// <summary>
    /// A single field for shield progress, so a countdown started while another runs resets the
    /// value both coroutines step down.
    /// </summary>
    private float currCountdownValue;

    [Header ("Is Agent offScreen or OnScreen")]
    public bool isOffScreen = true;

    //Shield Triggered 
    private bool isShieldsOpen;
    private AsyncOperation asyncLoadGameplay;
    private AsyncOperation asyncLoadLevel;

    void Awake()
    {
        Instance = this;
        // If no object carries the tag, the find returns null and GetComponent fails, so this
        // scene needs that object to already exist.
        levelManager = GameObject.FindGameObjectWithTag ("LevelSelectionManager").GetComponent<LevelSelectionManager>();
        levelType = levelManager.selectedMissionTypeID;
        rewardedCash = levelManager.rewardedCash;
        rewardedGold = levelManager.rewardedGold;
        levelID = levelManager.selectedMissionID;

        // Loading SelectedAgent
        if (PlayerPrefs.GetInt("SAgent") == 0)
        {
            // One SAgent index picks both the dialog backgrounds and the logo. A missing key reads
            // as 0, and values outside 0-2 leave the Inspector sprites in place.
            speechDialog.GetComponent<Image>().sprite = agentDialog[0];
            startUpDialog.GetComponent<Image>().sprite = agentDialog[0];
            AgentLogoImage.sprite = agentImages[0];
        }
        else if (PlayerPrefs.GetInt("SAgent") == 1)
        {
            speechDialog.GetComponent<Image>().sprite = agentDialog[1];
            startUpDialog.GetComponent<Image>().sprite = agentDialog[1];
            AgentLogoImage.sprite = agentImages[1];
        }

        else if (PlayerPrefs.GetInt("SAgent") == 2)
        {
            speechDialog.GetComponent<Image>().sprite = agentDialog[2];
            startUpDialog.GetComponent<Image>().sprite = agentDialog[2];
            AgentLogoImage.sprite = agentImages[2];
        }

        // Loading Selected Shield Counters
        shieldCounter[0].text = PlayerPrefs.GetInt("shieldG").ToString();
        shieldCounter[1].text = PlayerPrefs.GetInt("shieldS").ToString();
        shieldCounter[2].text = PlayerPrefs.GetInt("shieldB").ToString();

        // Only count text of exactly "0" disables a button. Missing keys read as 0, so shields
        // never saved start disabled.
        if(shieldCounter[0].text == "0")
        {
            shieldButton[0].interactable = false;
        }
        if (shieldCounter[1].text == "0")
        {
            shieldButton[1].interactable = false;
        }
        if (shieldCounter[2].text == "0")
        {
            shieldButton[2].interactable = false;
        }

        // Loading Big Missile Status
        if (PlayerPrefs.GetInt("BMissileStatus") == 0)
        {
            // A BMissileStatus of 0, including a missing key, hides the big missile control for
            // the whole level.
            BMissile.SetActive(false);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Time.timeScale is global and survives scene loads, so a scene loaded while paused would
        // otherwise start frozen.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1f;
        }
        // Mission type 0 gets no opening message; other types still need C_SurvivalMission to be
        // non-zero inside ShowOnStartMessage.
        if (LevelSelectionManager.Instance.selectedMissionTypeID != 0)
        {
            ShowOnStartMessage();
        }
       
        //Loading Agent Sensivity
        sensivityID = PlayerPrefs.GetInt("sensivity");
        // sensivityID must be 0-2 to index sensivityTypes. Only the label is restored here; the
        // sensitivity buttons keep their interactable state from the scene.
        sensivityText.text = sensivityTypes[sensivityID];

        //Loading Agent Sound Settings
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            // A missing sound key reads as 0, so a first run starts muted with sprite 0 shown.
            // Values other than 0 or 1 change nothing.
            btnSound.sprite = btnSoundSprites[0];
            AudioManager.Instance.source.mute = true;
            AudioManager.Instance.source1.mute = true;
        }
        else if (PlayerPrefs.GetInt("sound") == 1)
        {
            btnSound.sprite = btnSoundSprites[1];
            AudioManager.Instance.source.mute = false;
            AudioManager.Instance.source1.mute = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ReloadReloadBMissile()
    {
        // A parameterless wrapper, so a UI event can start the refill from empty.
        StartCoroutine(ReloadBigMissile(0f));
    }

    /// <summary>
    /// The fill rises by 0.02 every 0.3 s. Starting at 0, it takes about 50 steps, roughly 15
    /// seconds, to reach 1.
    /// </summary>
    public IEnumerator ReloadBigMissile(float countdownValue = 0f)
    {
        bigMissileFillValue = countdownValue;
        while (bigMissileFillValue < 1f)
        {
            print("IN Loop");
            // WaitForSeconds runs on scaled time, so the pause screen's timeScale of 0 also
            // freezes this refill.
            yield return new WaitForSeconds(0.3f);
            bigMissileFillValue += 0.02f;
            BigMissileReFillTimer.fillAmount = bigMissileFillValue;

            // When the fill is reached, the bar is clamped to full, the blocking overlay is hidden
            // and the counter shows the saved haveBigMissiles value. That count is not changed
            // here.
            if (bigMissileFillValue >= 1f)
            {
                BigMissileReFillTimer.fillAmount = 1f;
                bigMissileDisbler.SetActive(false);
                bigMissileCounter.text = PlayerPrefs.GetInt("haveBigMissiles").ToString();
            }

        }
        print("Out Loop");
    }

    public void IsFiringBnOnClick(bool status)
    {
        isFireClicked = status;
    }

    /// <summary>
    /// Spends one shield of the given type, puts the agent into shield mode and starts the bar
    /// countdown. The shield stays on until StartCountdown finishes.
    /// </summary>
    public void TriggerShield(int shieldID)
    {

        shieldType = shieldID;
        var agentController = Agent.GetComponent<AgentMovement>();
        agentController.shieldType = shieldID;
        agentController.isShieldActivated = true;
        // Sense stays off until the countdown reaches zero, where StartCountdown turns it back on.
        Agent.GetComponent<Sense>().enabled = false;
        float currFillTime = 0f;

        shieldBar.gameObject.SetActive(true);
        if (levelType == 2)
        {
            // In level type 2, child index 3 of each found civilian is switched on. A civilian
            // with fewer than four children throws here.
            var civilians = GameObject.FindGameObjectsWithTag("Civilian");
            for (int i = 0; i < civilians.Length; i++)
            {
                if (civilians[i].gameObject.activeSelf == true)
                {
                    civilians[i].gameObject.transform.GetChild(3).gameObject.SetActive(true);
                    print(civilians[i].gameObject.name);
                }
            }
        }

        shield.SetActive(true);

        // The walk trigger is set only when the base layer is not already in "walk", and the
        // NavMeshAgent is resumed at the same time.
        if (!Agent.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("walk"))
        {
            Agent.GetComponent<Animator>().SetTrigger("walk");
            Agent.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = false;
        }

        // Basic Shield
        if (shieldID == 0)
        {
            // The label and the save both come from the count read before this call, so both end
            // one lower. Only the button's interactable flag stops this from running at 0.
            shieldCounter[0].text = (PlayerPrefs.GetInt("shieldG") - 1).ToString();
            PlayerPrefs.SetInt("shieldG", PlayerPrefs.GetInt("shieldG") - 1);
            // Shield 0 reads shieldTimer[2], the reverse of its own index, so it gets the last
            // configured drop interval.
            currFillTime = shieldTimer[2];

            if (PlayerPrefs.GetInt("shieldG") == 0)
            {
                shieldButton[0].interactable = false;
            }
        }
        // Super Shield
        else if (shieldID == 1)
        {
            shieldCounter[1].text = (PlayerPrefs.GetInt("shieldS") - 1).ToString();
            PlayerPrefs.SetInt("shieldS", PlayerPrefs.GetInt("shieldS") - 1);
            currFillTime = shieldTimer[1];

            if (PlayerPrefs.GetInt("shieldS") == 0)
            {
                shieldButton[1].interactable = false;
            }
        }
        //Big Shield
        else if (shieldID == 2)
        {
            shieldCounter[2].text = (PlayerPrefs.GetInt("shieldB") - 1).ToString();
            PlayerPrefs.SetInt("shieldB", PlayerPrefs.GetInt("shieldB") - 1);
            currFillTime = shieldTimer[0];

            if (PlayerPrefs.GetInt("shieldB") == 0)
            {
                shieldButton[2].interactable = false;
            }
        }


        // Showing Agent Dialog on trigger of Shield Dialog
        speechDialog.SetActive(false);
        // The dialog was just hidden, so showing it again re-enables it even if another message
        // was up, and its OnEnable logic runs again.
        messageText.text = shieldText[Random.Range(0, shieldText.Length)];
        speechDialog.SetActive(true);

        // An earlier 5-second SpeechDialogDisabler that is still pending can hide this message
        // before its own 3 seconds are up.
        Invoke("SpeechDialogDisabler", 3f);
        AudioManager.Instance.OnMissionCompleteVoiceOver();

        //Shield Fill (Countdown)
        StartCoroutine(StartCountdown(1, currFillTime));
    }

    /// <summary>
    /// Starting at countdownValue, the bar drops by 0.1 each wait. With 1 and a time of 0.5, it
    /// empties after about ten steps, roughly 5 seconds.
    /// </summary>
    public IEnumerator StartCountdown(float countdownValue = 1f, float time = 0f)
    {

        currCountdownValue = countdownValue;
        while (currCountdownValue > 0)
        {
            yield return new WaitForSeconds(time);
            currCountdownValue-= 0.1f;
            shieldBar.fillAmount = currCountdownValue;
            // When the value reaches zero, the shield visuals and bar are hidden, and the bar is
            // reset to full for the next use.
            if (currCountdownValue <= 0)
            {
                shield.SetActive(false);
                shieldBar.gameObject.SetActive(false);
                shieldBar.fillAmount = 1f;
                Agent.GetComponent<AgentMovement>().shieldType = 0;
                // isShieldActivated stays true for one more second after shieldType has returned
                // to 0 and the visuals are gone.
                Invoke("DisableShield",1f);
                Agent.GetComponent<Sense>().enabled = true;
            }

        }
    }

    void DisableShield()
    {
        Agent.GetComponent<AgentMovement>().isShieldActivated = false;
    }

    public void btnShieldOnClick(GameObject btn)
    {
        // isShieldsOpen is the only record of the panel state. Passing different button objects
        // still flips the one shared flag.
        if (isShieldsOpen == false)
        {
            btn.GetComponent<Animator>().SetBool("isShield", true);
            isShieldsOpen = true;
        }
        else
        {
            btn.GetComponent<Animator>().SetBool("isShield", false);
            isShieldsOpen = false;
        }
    }
    public void ShowInGameDialogs()
    {
        // Skipped while any message is showing, so in-game chatter never replaces a shield, hurt
        // or start message.
        if (speechDialog.activeSelf == false)
        {
            messageText.text = inGameplayMessgaes[Random.Range(0,inGameplayMessgaes.Length)];
            speechDialog.SetActive(true);
            AudioManager.Instance.OnMissionCompleteVoiceOver();
            // The voice-over is stopped and the dialog hidden together, 5 seconds later.
            Invoke("StopAudioSource",5f);
            Invoke("SpeechDialogDisabler", 5f);
        }
    }

    public void isFiring(int clickID)
    {
        // ID 1 is the gatling gun and ID 2 the rocket; any other ID does nothing.
        if (clickID == 1)
        {
            //Gatling Gun On Firing
            CrossHairHandle.Instance.OnGatlingEffect();
            crossHairAnimator.SetFloat("Direction", 0.7f);
            crossHairAnimator.Play("CrossHairAnim", 1, float.PositiveInfinity);
        }
        else if (clickID == 2)
        {
            //Rocket On Firing
            CrossHairHandle.Instance.OnMissileEffect();
            CrossHairHandle.Instance.MissileTriggerEffect();
        }
    }
    public void isNotFiring(int clickID)
    {
        // Both weapons release the crosshair the same way, with a negative Direction and the state
        // replayed on layer -1.
        if (clickID == 1 || clickID == 2)
        {
            //Gatling Gun 
            //Rocket On Firing

            crossHairAnimator.SetFloat("Direction", -0.3f);
            crossHairAnimator.Play("CrossHairAnim", -1, float.NegativeInfinity);
        }
    }

    public void ShowAppreciationMessage()
    {
        // Because the dialog is hidden first, the check below always passes, so this message
        // replaces whatever was showing. The complete screen follows 5 seconds later.
        speechDialog.SetActive(false);
        if (speechDialog.activeSelf == false)
        {
            messageText.text = agentAppreciateMessage[Random.Range(0, agentAppreciateMessage.Length)];
            speechDialog.SetActive(true);
            AudioManager.Instance.OnMissionCompleteVoiceOver();
            Invoke("ShowMissionCompleteScreen", 5f);
        }
    }

    public void ShowOnStartMessage()
    {
        // Needs both a hidden dialog and a non-zero C_SurvivalMission value, so an unset key
        // suppresses the opening message.
        if (speechDialog.activeSelf == false && PlayerPrefs.GetInt("C_SurvivalMission") != 0)
        {
            messageText.text = onStartMessages[Random.Range(0, onStartMessages.Length)];
            speechDialog.SetActive(true);
            AudioManager.Instance.OnMissionCompleteVoiceOver();
            Invoke("StopAudioSource", 5f);
            Invoke("SpeechDialogDisabler", 5f);
        }
    }

    void StopAudioSource()
    {
        // Stops only AudioManager's source; source1 keeps playing.
        AudioManager.Instance.source.Stop();
    }
    public void ShowHurtDialog(int ID)
    {
        if (speechDialog.activeSelf == false)
        {
            // ID indexes hurtMessages directly, so the caller must pass a valid index. There is no
            // voice-over, and the dialog hides after 3 seconds.
            messageText.text = hurtMessages[ID];
            speechDialog.SetActive(true);
            Invoke("SpeechDialogDisabler", 3f);
        }
    }

    void SpeechDialogDisabler()
    {
        speechDialog.SetActive(false);
    }


    public void BtnSoundOnCLick()
    {
        // The sound state lives in which sprite is shown; a sprite matching neither entry leaves
        // the click with no effect.
        if (btnSound.sprite == btnSoundSprites[0])
        {
            AudioManager.Instance.PlayButtonClick(0);
            btnSound.sprite = btnSoundSprites[1];
            PlayerPrefs.SetInt("sound", 1);
            AudioManager.Instance.source.mute = false;
            AudioManager.Instance.source1.mute = false;

        }
        else if (btnSound.sprite == btnSoundSprites[1])
        {
            AudioManager.Instance.PlayButtonClick(1);
            btnSound.sprite = btnSoundSprites[0];
            PlayerPrefs.SetInt("sound", 0);
            AudioManager.Instance.source.mute = true;
            AudioManager.Instance.source1.mute = true;
        }
    }

    public void OnSensivityClick(int clickID)
    {
        //for Handling sensivity
        if (clickID == 1)
        {
            // ID 1 lowers sensitivity. The value is saved only when it actually changes. Going
            // from 1 to 0 disables the decrease button, and any decrease re-enables the increase
            // button.
            AudioManager.Instance.PlayButtonClick(0);
            if (sensivityID > 0)
            {
                if (sensivityBtns[1].IsInteractable() == false)
                {
                    sensivityBtns[1].interactable = true;
                }
                sensivityID--;
                sensivityText.text = sensivityTypes[sensivityID];
                if (sensivityID == 0)
                {
                    sensivityBtns[0].interactable = false;
                }
                PlayerPrefs.SetInt("sensivity",sensivityID);
            }

        }

        //For increasing Sensivity
        else if (clickID == 2)
        {
            AudioManager.Instance.PlayButtonClick(1);
            // ID 2 raises sensitivity, capped at 2, and saves on every click. For example, going
            // from 1 to 2 disables the increase button at index 1.
            if (sensivityBtns[0].IsInteractable() == false)
            {
                sensivityBtns[0].interactable = true;
            }
            if (sensivityID < 2)
            {
                sensivityID++;
                sensivityText.text = sensivityTypes[sensivityID];
                if (sensivityID == 2)
                {
                    sensivityBtns[1].interactable = false;
                }
            }
            PlayerPrefs.SetInt("sensivity", sensivityID);

        }

    }

    public void ShowLoadingScreen()
    {
        AudioManager.Instance.PlayButtonClick(1);
        LoadingScreen.SetActive(true);
    }

    public void ShowMissionCompleteScreen()
    {
        AudioManager.Instance.PlayButtonClick(1);
        // Game time is not stopped here; only camera control and the agent HUD are switched off.
        MissionCompleteScreen.SetActive(true);
        AudioManager.Instance.source.Stop();        
        cRotation.enabled = false;
        MTCamera.enabled = false;
        agentIndicator.enabled = false;
    }

    public void ShowMissionFailedScreen()
    {
        AudioManager.Instance.source.Stop();
        AudioManager.Instance.MissionFailedSoundEffect();
        failedPanel.SetActive(true);
        cRotation.enabled = false;
        MTCamera.enabled = false;
        agentIndicator.enabled = false;
    }

    public void btnMain()
    {
        // The tagged manager object is destroyed before Main loads, and the load runs on this
        // component's own coroutine.
        Destroy(GameObject.FindWithTag("LevelSelectionManager").gameObject);
        AudioManager.Instance.PlayButtonClick(1);
        StartCoroutine(LoadLevel());
    }

    public void ShowPauseScreen()
    {
        AudioManager.Instance.PlayButtonClick(1);
        pauseScreen.SetActive(true);
        cRotation.enabled = false;
        MTCamera.enabled = false;
        // Invoke timers and WaitForSeconds use scaled time, so shield, missile and dialog timers
        // all freeze until ResumeGameplay restores 1.
        Time.timeScale = 0;
    }

    public void ResumeGameplay()
    {
        AudioManager.Instance.PlayButtonClick(1);
        pauseScreen.SetActive(false);
        MTCamera.enabled = true;
        cRotation.enabled = true;
        // agentIndicator is not toggled by pause or resume, so it keeps running through both.
        Time.timeScale = 1;
    }

    public void BtnRetry()
    {
        StartCoroutine(LoadLevel_GP());
    }

    IEnumerator LoadLevel_GP()
    {
        ShowLoadingScreen();
        // Single mode replaces every loaded scene. The loop only yields each frame until loading
        // finishes; the loading screen shown above covers the wait.
        asyncLoadGameplay = SceneManager.LoadSceneAsync("Gameplay", LoadSceneMode.Single);

        //When the Scene is done loading, Start
        while (!asyncLoadGameplay.isDone)
            yield return null;
    }
    IEnumerator LoadLevel()
    {
        ShowLoadingScreen();
        asyncLoadLevel = SceneManager.LoadSceneAsync("Main", LoadSceneMode.Single);

        //When the Scene is done loading, Start
        while (!asyncLoadLevel.isDone)
            yield return null;
    }
}
