/*
 * Scans a sphere around the agent each frame for colliders on checkLayer and tells AgentMovement
 * what to do. When there is no live target it attacks the first collider in sorted order. When no
 * colliders are left or ammo is out, it resumes walking. While fireOnObstacle is set, the scan and
 * all decisions are skipped.
 */
using System;
using UnityEngine;

public class Sense : MonoBehaviour
{
    public static Sense Instance;
    public float checkRadius;
    public LayerMask checkLayer;
    public AgentMovement agentMovement;
    public bool selectTarget = true;
    public GameObject targetEnemy;


    public bool isNoEnemy = true;
    public bool multiKill = true;
    public bool fireOnObstacle;

    public Collider[] colliders;
    private void Awake()
    {
        Instance = this;
        agentMovement = GetComponent<AgentMovement>();
    }
    void Update()
    {

        if (!fireOnObstacle)
        {
            colliders = Physics.OverlapSphere(transform.position, checkRadius, checkLayer);
            // DistanceComparer orders the hits relative to this transform, and only the first one
            // can become the target.
            Array.Sort(colliders, new DistanceComparer(transform));
            if (colliders.Length == 0)
            {
                // Since && binds before ||, this runs when the no-enemy flag is still set, when
                // the agent is moving with multiKill set, or while the firing state plays;
                // clearing isNoEnemy below keeps the first case from repeating on the next empty
                // scan.
                if (isNoEnemy && !fireOnObstacle || !agentMovement.agent.isStopped && multiKill && !fireOnObstacle || GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("firing") && !fireOnObstacle)
                {
                    if (!agentMovement.agent.isStopped && multiKill)
                    { multiKill = false; }


                    // In mission type 0, while "C_TutorialMission" is 0, the agent only idles
                    // instead of walking on.
                    if (LevelSelectionManager.Instance.selectedMissionTypeID != 0)
                    {

                        agentMovement.ResumeWalk();
                    }
                    else
                    {
                        if (PlayerPrefs.GetInt("C_TutorialMission") == 0)
                        {
                            GetComponent<Animator>().SetTrigger("idle");
                        }
                        else
                        {

                            agentMovement.ResumeWalk();

                        }

                    }
                    isNoEnemy = false;

                    Array.Clear(colliders, 0, colliders.Length);

                }



            }
            else
            {
                if (!isNoEnemy)
                {
                    isNoEnemy = true;
                }

                // A new target is chosen only when the current one is missing or inactive, so the
                // agent keeps firing at one enemy even if another comes first in the sorted list.
                if (targetEnemy == null && !fireOnObstacle || !targetEnemy.activeSelf && !fireOnObstacle)
                {
                    foreach (var hitCollider in colliders)
                    {
                        if (agentMovement.agentBulletCounter > 0)
                        {
                            targetEnemy = hitCollider.gameObject;
                            agentMovement.AttackOnTarget(targetEnemy.transform);

                        }
                        else
                        {
                            print("Your Agent is Out Of Ammo.");
                            agentMovement.ResumeWalk();
                        }
                        break;
                    }

                }



            }

        }

    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, checkRadius);
    }


    public void TriggerInGameDialog()
    {

        GameplayEventTrigerer.Instance.ShowInGameDialogs();
    }
}
