/*
 * Walks the tutorial agent to a single destination. On arrival it stops the agent, plays idle and,
 * after 2 seconds, shows the start panel with a voice-over. The panel closes on its own after 3
 * seconds or through StartPanelBtnOKClick. Either way the helicopter cameras are hidden, the
 * mission spawner is enabled and the mission controller's gameplay starts.
 */
using UnityEngine;
using UnityEngine.AI;
using TMPro;


public class TutorialController : MonoBehaviour
{
    [HideInInspector] public NavMeshAgent agent;
    [HideInInspector] public Animator animator;
    public Transform destination;
    public bool isReached;
    public GameObject startGameplayPanel;
    public MissionController mission1Controller;

    public GameObject heliCameras;

    public GameObject spawnerMission1;

    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
    }
    void Start()
    {
        try
        {
            agent.SetDestination(destination.position);
        }
        catch
        {
            print("Paths arenot assign");
        }
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("walk"))
        {
            animator.SetTrigger("walk");
            print("T0Walk");
        }

    }
    void Update()
    {

        // Check if we've reached the destination
        if (!agent.pathPending && !isReached)
        {
            // Arrival needs a computed path, remaining distance within the stopping distance, and
            // either no path or zero velocity; isReached keeps the panel from being scheduled
            // again.
            if (agent.remainingDistance <= agent.stoppingDistance)
            {
                if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f)
                {

                    agent.isStopped = true;
                    animator.SetTrigger("idle");
                    // ShowPanel is invoked by name, so renaming it breaks the delay.
                    Invoke("ShowPanel", 2f);

                    isReached = true;
                }
            }
        }
    }
    private void ShowPanel()
    {
        startGameplayPanel.SetActive(true);
        AudioManager.Instance.OnMissionCompleteVoiceOver();
        Invoke("HidePanel", 3f);

    }
    private void HidePanel()
    {
        startGameplayPanel.SetActive(false);
        heliCameras.SetActive(false);
        spawnerMission1.SetActive(true);
        mission1Controller.ActivateGameplay();
    }
    private void ShowStartMessage()
    {
        GameplayEventTrigerer.Instance.ShowOnStartMessage();
    }
    public void StartPanelBtnOKClick()
    {
        startGameplayPanel.SetActive(false);
        heliCameras.SetActive(false);
        spawnerMission1.SetActive(true);
        mission1Controller.ActivateGameplay();
    }
}
