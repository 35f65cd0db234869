/*
 * Makes a civilian follow the object tagged "Agent" on the NavMesh, stopping with an idle
 * animation when within its stopping distance and walking again when the agent moves away.
 */
using UnityEngine;
using UnityEngine.AI;

public class CivilController : MonoBehaviour
{

    private NavMeshAgent agent;
    private Animator animator;
    private GameObject follow_Agent;
    private float stopingDistance;

    public float distance;

    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        follow_Agent = GameObject.FindGameObjectWithTag("Agent");
        // The stopping distance is randomized between the configured value and 0.5 more, so
        // civilians following the same agent stop at different distances.
        stopingDistance = Random.Range(GetComponent<NavMeshAgent>().stoppingDistance, GetComponent<NavMeshAgent>().stoppingDistance + 0.5f);

        GetComponent<NavMeshAgent>().stoppingDistance = stopingDistance;

    }
    void Start()
    {
        animator.SetTrigger("walk");
        agent.destination = follow_Agent.transform.position;
    }

    // Update is called once per frame
    void Update()
    {

        // distance is refreshed only while the NavMesh agent is enabled; otherwise the last value
        // keeps deciding the switch below.
        if (agent.enabled)
        {

            distance = Vector3.Distance(follow_Agent.transform.position, transform.position);

            agent.destination = follow_Agent.transform.position;

        }
        if (distance <= stopingDistance)
        {

            // Checking the animator state and isStopped lets each trigger fire once per switch
            // instead of every frame.
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("idle") && !agent.isStopped)
            {
                agent.isStopped = true;
                animator.SetTrigger("idle");
            }



        }

        else
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("walk") && agent.isStopped)
            {
                agent.isStopped = false;
                animator.SetTrigger("walk");
            }

        }

    }
}
