using DG.Tweening;
using ShowDebug;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BitBenderGames;
using TMPro;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
/// <summary>
/// Runs the tutorial chosen by PlayerPrefs "C_TutorialMission". Value 0 is the find-agent and fire
/// lesson, and value 1 is the zoom, shield and missile lesson. Each step is chained with Invoke by
/// method name, so renaming a step method silently breaks the chain.
/// </summary>
public class TutorialHandler : MonoBehaviour
{
    public static TutorialHandler Instance;
    public GameObject[] btnFires;  // Array of buttons for fire actions
    public GameObject shields;  // Shields GameObject
    public GameObject Agent;  // Agent GameObject
    public GameObject agent_pos;
    public GameObject Drone;  // Drone GameObject
    public GameObject drone_pos;

    [Header("Speech Dialog")]
    public GameObject speechDialog;  // Speech dialog GameObject
    public TextMeshProUGUI message;  // Message TextMeshPro component
    public string[] messagesString;  // Array of messages
    public GameObject agentIndicator;  // Agent indicator GameObject
    public GameObject dragFingerTutorial;  // Drag finger tutorial GameObject
    public GameObject screenMoveTutorial;  // Screen move tutorial GameObject


    [Header("Tutorial_1")]
    public GameObject zombieSpawner;

    public List<Transform> agentPathPoints;

    // Start is called before the first frame update
    void Start()
    {

        // Assigned before any timers are scheduled, so scripts reaching Instance find this
        // handler.
        Instance = this;
        Agent.GetComponent<AgentMovement>().destinatiionPaths = agentPathPoints;
        Agent.transform.position = agent_pos.transform.position;
        Drone.transform.position = drone_pos.transform.position;

        // Mission 0 keeps camera touch off until setSecondDialogMessage runs at 6 s, so the view
        // cannot move before the player is told to drag.
        if (PlayerPrefs.GetInt("C_TutorialMission") == 0)
        {
            for (int i = 0; i < btnFires.Length; i++)  // Disable all fire buttons initially
            {
                btnFires[i].SetActive(false);
            }

            shields.SetActive(false);
            ControlAgentAbilities(false);
            HandleTouchControl(false);
            message.text = messagesString[0];  // Display the agent find message
            agentIndicator.SetActive(true);  // Enable the agent indicator
            Invoke("EnableSpeechDialog", 1f);

            Invoke("setSecondDialogMessage", 6f);  // Set the second dialog message
        }
        else if (PlayerPrefs.GetInt("C_TutorialMission") == 1)
        {
            for (int i = 0; i < btnFires.Length; i++)  // Disable all fire buttons initially
            {
                btnFires[i].SetActive(false);
            }
            // Only fire buttons 0 and 3 are shown here. Button 1 is added later by
            // EnableMissileTutorial.
            btnFires[0].SetActive(true);
            btnFires[3].SetActive(true);
            shields.SetActive(false);  // Disable the shield initially
            ControlAgentAbilities(false);
            message.text = messagesString[3];  // Display a specific message
            speechDialog.SetActive(true);
            screenMoveTutorial.SetActive(true);  // Enable the screen move tutorial
            Invoke("DisablerSpeechDialog", 6f);
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setSecondDialogMessage()  // Sets the second dialog message
    {
        agentIndicator.SetActive(false);  // Disable the agent indicator
        message.text = messagesString[1];  // Display the second dialog message
        dragFingerTutorial.SetActive(true);  // Enable the drag finger tutorial
        HandleTouchControl(true);  // Enable touch control
    }

    void TriggerIdleAnim()
    {
    }

    /// <summary>
    /// The saved mission value is read when this is called. Any value other than 0 or 1 schedules
    /// nothing.
    /// </summary>
    public void IsAgentOnScreen()  // Triggered when the agent is on the screen
    {
        if (PlayerPrefs.GetInt("C_TutorialMission") == 0)
        {
            Invoke("SetAgentHereMessage", 2f);  // Set the agent found message
        }
        else if (PlayerPrefs.GetInt("C_TutorialMission") == 1)
        {
            Invoke("EnablePinchTutoial", 2f);  // Enable the Pinch zoom tutorial
        }
    }

    public void IsAgentOffScreen()  // Triggered when the agent is off the screen
    {
    }

    private void SetAgentHereMessage()
    {
        message.text = "WELLDONE! AGENT FOUND.";
        Invoke("SetFireMessage", 3f);
    }

    public void SetFireMessage()
    {
        dragFingerTutorial.SetActive(false);
        message.text = messagesString[2];
        zombieSpawner.SetActive(true);
        Invoke("SetCommandToFire", 3f);
    }
    private void SetCommandToFire()
    {
        message.text = messagesString[3];
        btnFires[0].SetActive(true);  // Enable fire button 1
        btnFires[3].SetActive(true);  // Enable fire button 4
        Invoke("DisablerSpeechDialog", 3f);
    }
    private void EnablePinchTutoial()
    {
        if (screenMoveTutorial.activeSelf)  // Check if the screen move tutorial is active
        {
            screenMoveTutorial.SetActive(false);
        }

        message.text = messagesString[0];
        speechDialog.SetActive(true);
        dragFingerTutorial.SetActive(true);  // Enable the drag finger tutorial

        // Timings count from this step. The speech hides at 7 s, the shield step starts at 16 s,
        // and the missile step starts 20 s after that, at 36 s.
        Invoke("DisablerSpeechDialog", 7f);
        Invoke("EnableShieldTutorial", 16f);
    }
    private void EnableShieldTutorial()
    {
        shields.SetActive(true);  // Enable the shield
        shields.GetComponent<Animator>().SetBool("isShield", true);
        message.text = messagesString[1];
        speechDialog.SetActive(true);

        Invoke("DisablerSpeechDialog", 7f);
        Invoke("EnableMissileTutorial", 20f);
    }
    private void EnableMissileTutorial()
    {
        btnFires[1].SetActive(true);  // Enable fire button 2
        message.text = messagesString[2];
        speechDialog.SetActive(true);

        Invoke("DisablerSpeechDialog", 7f);

    }

    public void EnableSpeechDialog()
    {
        speechDialog.SetActive(true);
    }

    public void DisablerSpeechDialog()
    {
        speechDialog.SetActive(false);  // Disable the speech dialog
        // Whenever either finger hint is showing, both are hidden together.
        if (dragFingerTutorial.activeSelf || screenMoveTutorial.activeSelf)  // Check if any tutorial is active
        {
            dragFingerTutorial.SetActive(false);  // Disable the drag finger tutorial
            screenMoveTutorial.SetActive(false);  // Disable the screen move tutorial
        }
    }

    public void HandleTouchControl(bool status)
    {
        Drone.GetComponent<TouchInputController>().enabled = status;  // Enable or disable user camera control script
        Drone.GetComponent<MobileTouchCamera>().enabled = status;  // Enable or disable touch control script
    }

    /// <summary>
    /// This only ever switches the agent on. status is not read.
    /// </summary>
    public void ControlAgentAbilities(bool status)
    {
        if (!Agent.activeSelf)  // Check if the agent is not active
        {
            Agent.SetActive(true);  // Enable the agent
        }

    }
}
