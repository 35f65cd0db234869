/*
 * Drives the agent along a list of NavMesh waypoints. Each frame it checks for arrival and either
 * moves to the next point or ends the route with an idle animation, an appreciation message and
 * hiding the agent. Sense calls AttackOnTarget to stop and shoot at an enemy and ResumeWalk to
 * continue. EmitBullet spends ammo by spawning pooled bullets toward the stored target. The static
 * Instance is set in Awake, so it points at the most recently awoken agent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using TMPro;
 
public class AgentMovement : MonoBehaviour
{
    //Making an instance
    public static AgentMovement Instance;

    [HideInInspector] public NavMeshAgent agent;
    [HideInInspector] public Animator animator;
    public List<Transform> destinatiionPaths;
    public float distance;
    public bool reachToDes;

    public int tempPos;
    public bool triggerToNextPoint;


    [Header("Agent Bullets")]
    public int agentBulletCounter = 10;
    public int agentBulletDamage = 10;
    public TextMeshProUGUI agentBulletText;
    public bool agentOutOfAmo;
    public GameObject agentMuzzle;
    public float bullet_forward_force = 350f;
    public GameObject bullet;
    public Transform bulletSpawnPoint;
    public PoolingSystem Pooler;

    public bool isDesCompleted;
    public bool isShieldActivated;
    public int shieldType;
    [Header("Zombies Kill Counter")]
    public int zombieKills;

    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        Instance = this;
    }
    void Start()
    {
        try
        {
            // Any exception while setting the first destination, such as an empty or unassigned
            // path list, is caught and only logged.
            agent.SetDestination(destinatiionPaths[tempPos].transform.position);
        }
        catch
        {
            print("Paths arenot assign");
        }

        // Mission type 1 with ID 0 skips the walk trigger at start.
        if (LevelHandler.Instance.Selected_Mission_Type == 1 && LevelHandler.Instance.Selected_Mission_ID == 0)
        {

        }
        else if (!GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("walk"))
        {
            animator.SetTrigger("walk");
        }
        agentBulletText.text = agentBulletCounter.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        distance = Vector3.Distance(destinatiionPaths[tempPos].transform.position, transform.position);
        // Check if we've reached the destination
        if (!agent.pathPending && !reachToDes)
        {
            if (agent.remainingDistance <= agent.stoppingDistance)
            {
                if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f)
                {
                    reachToDes = true;
                    // With two points or fewer the route is over; in mission type 0, while
                    // "C_TutorialMission" is 0, the agent only idles and the route is not
                    // completed.
                    if (destinatiionPaths.Count > 2)
                    {
                        MoveToNextPoint();
                    }
                    else
                    {
                        if (LevelSelectionManager.Instance.selectedMissionTypeID == 0)
                        {
                            if (PlayerPrefs.GetInt("C_TutorialMission") == 0)
                            {

                                animator.SetTrigger("idle");
                            }
                            else
                            {
                                ReachDestination();
                            }


                        }
                        else
                        {

                            ReachDestination();


                        }


                    }




                }
            }
        }


    }

    private void ReachDestination()
    {

        animator.SetTrigger("idle");
        isDesCompleted = true;
        // Invoke finds HideAgent by name, so renaming that method breaks the delayed hide.
        Invoke("HideAgent", 1.2f);
        GameplayEventTrigerer.Instance.ShowAppreciationMessage();

    }

    public void HideAgent()
    {
        agent.gameObject.SetActive(false);
    }
    void MoveToNextPoint()
    {
        if (tempPos == 0)
        {

            tempPos = 1;
            agent.SetDestination(destinatiionPaths[tempPos].transform.position);
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("walk"))
            {
                animator.SetTrigger("walk");
            }
            reachToDes = false;
        }
        else if (tempPos == 1)
        {
            tempPos = 2;
            agent.SetDestination(destinatiionPaths[tempPos].transform.position);
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("walk"))
            {
                animator.SetTrigger("walk");
            }
            reachToDes = false;
            // Reaching index 1 sends the agent to index 2, then deactivates and removes the
            // reached point and sets tempPos back to 1, so the new target shifts into index 1.
            // Example: with points A, B, C, D the list becomes A, C, D heading to C; on reaching C
            // it becomes A, D heading to D, and with two points left the next arrival ends the
            // route.
            destinatiionPaths[tempPos - 1].gameObject.SetActive(false);
            destinatiionPaths.Remove(destinatiionPaths[tempPos - 1]);
            tempPos = 1;

            // Two separate draws: the first hits 1 with chance 1/3, otherwise the second hits 2
            // with chance 1/3, so the voice-over plays on about 5 of 9 calls, and only while the
            // speech dialog is hidden.
            if (UnityEngine.Random.Range(0, 3) == 1 || UnityEngine.Random.Range(0, 3) == 2)
            {
                if (!GameplayEventTrigerer.Instance.speechDialog.activeSelf)
                {

                    AudioManager.Instance.OnMissionCompleteVoiceOver();

                }

            }

        }


    }

    public int count;

    public void EmitBullet()
    {
        // count cycles 0, 1, 0, so only every second call fires a bullet.
        if (count == 0)
        {
            if (agentBulletCounter > 0)
            {

                gameObject.transform.LookAt(_targetEnemy);
                GameObject bullet_Handler = Pooler.InstantiateAPS("agent_bullet", bulletSpawnPoint.position, bulletSpawnPoint.rotation);
                // The pooled bullet is launched by setting its Rigidbody velocity along the spawn
                // point's forward axis, scaled by bullet_forward_force.
                bullet_Handler.GetComponent<Rigidbody>().velocity = bulletSpawnPoint.forward * bullet_forward_force;
                agentBulletCounter -= 1;
                agentBulletText.text = agentBulletCounter.ToString();

                AudioManager.Instance.AgentFireEffect();
                //Fire Effect 
                if (!agentMuzzle.activeSelf)
                {
                    agentMuzzle.SetActive(true);
                }

            }
            else
            {
                print("OUT OF Amo");
                // The out-of-ammo flag makes the idle trigger fire once rather than on every call.
                if (!agentOutOfAmo)
                {
                    animator.SetTrigger("idle");
                    agentOutOfAmo = true;
                }
            }



        }
        count++;
        if (count == 2)
        {
            count = 0;
        }
    }
    public Transform _targetEnemy;
    public void AttackOnTarget(Transform targetEnemy)
    {
        gameObject.transform.LookAt(targetEnemy);
        // The target is stored so EmitBullet can turn toward it when it fires.
        _targetEnemy = targetEnemy;
        agent.isStopped = true;
        if (agent.isStopped)
        {
            if (!GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("firing"))
            {
                animator.SetTrigger("attack");
            }
        }
    }
    public void ResumeWalk()
    {
        if (!GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("walk"))
        {
            // Any exception while facing the current waypoint or restarting is swallowed, and the
            // remaining steps are skipped.
            try
            {
                gameObject.transform.LookAt(destinatiionPaths[tempPos]);
                agent.isStopped = false;
                animator.SetTrigger("walk");
            }
            catch
            { }


        }

    }

    void ShowMissionCompletePanel()
    {
        GameplayEventTrigerer.Instance.ShowMissionCompleteScreen();
    }
    public void StopAgent()
    {
        if (!GetComponent<NavMeshAgent>().isStopped)
        {
            GetComponent<NavMeshAgent>().isStopped = true;
        }

    }
}
