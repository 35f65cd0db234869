using UnityEngine;
using UnityEngine.AI;
/// <summary>
/// Chases the object tagged "Agent" with a NavMeshAgent and switches between walking and attacking.
/// </summary>
public class EnemyMovement : MonoBehaviour
{
    public Enemy enemy; // Reference to the Enemy object containing enemy properties
    public float distance; // Distance between the enemy and the player
    public float navSpeed; // Navigation speed of the enemy
    public LayerMask obstaclesLayer; // Layer used for obstacle detection
    
    public int attackDistance; // Distance at which the enemy will attack the player

    public Transform player; // Reference to the player transform
    [System.NonSerialized] public NavMeshAgent agent; // Reference to the enemy's NavMeshAgent component
    private Animator animator; // Reference to the enemy's Animator component
    private bool follow; // Flag to indicate whether the enemy is following the player
    public bool isDialogTrigger = false; // Flag to check if the dialog has been triggered
    public bool isWalk = true; // Flag to indicate whether the enemy is walking
    public int EnemyDamage = 2; // Damage inflicted by the enemy on the player
    private void Awake()
    {

    }
    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>(); // Get the NavMeshAgent component attached to the enemy
        animator = GetComponent<Animator>(); // Get the Animator component attached to the enemy
        // The float Random.Range includes both ends. The defaults of 3.5 and 3.5 always give 3.5.
        navSpeed = Random.Range(enemy.enemySpeedMin, enemy.enemySpeedMax); // Set a random navigation speed within the enemy's min and max speed range
        GameObject playerObject = GameObject.FindGameObjectWithTag("Agent"); // Find the player GameObject using its tag
        if (playerObject != null)
        {
            player = playerObject.transform; // Store the player transform for later use
        }

        // The integer range excludes 6, so walkChooser gets 1 to 5.
        animator.SetInteger("walkChooser", Random.Range(1, 6)); // Choose a random walk animation

        if (enemy.enemyBehaviour == EnemyBehaviour.Walk)
        {
            animator.SetTrigger("walk"); // Set the walk trigger to start the walking animation
        }
        else if (enemy.enemyBehaviour == EnemyBehaviour.Run)
        {
        }

        if (!gameObject.GetComponent<NavMeshAgent>().enabled)
        {
            gameObject.GetComponent<NavMeshAgent>().enabled = true; // Enable the NavMeshAgent component if it's disabled
        }
    }

    // Update is called once per frame
    void Update()
    {
      
        if (agent.enabled && agent.gameObject.activeSelf)
        {
            // Any exception here, such as no Agent being found, is ignored, and distance keeps its
            // last value.
            try
            {
                distance = Vector3.Distance(player.transform.position, transform.position); // Calculate the distance between the enemy and the player
                if (distance < 60)
                {
                    // The integer range gives 4 to 9, so there is about a 1 in 6 chance.
                    // isDialogTrigger is set either way, so each life gets only one roll on
                    // entering 60 units.
                    if (Random.Range(4, 10) == 5 && !isDialogTrigger)
                    {
                        GameplayEventTrigerer.Instance.ShowInGameDialogs();
                    }
                    isDialogTrigger = true;
                }
                agent.destination = player.position; // Set the agent's destination to the player's position
            }
            catch
            {

            }

            // The 2-unit gap between attacking (distance at most attackDistance) and following
            // (distance beyond attackDistance + 2) keeps the enemy from flipping state at the
            // boundary.
            if (distance <= attackDistance)
            {
                // Stop walking and start attacking the player
                if (!isWalk || !GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("attack"))
                {
                    gameObject.GetComponent<NavMeshAgent>().isStopped = true;
                    animator.SetTrigger("attack");
                    isWalk = true;
                }
            }
            else if (distance > attackDistance +2)
            {
                // Stop attacking and follow the player
                if (isWalk || !GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("walk"))
                {
                    agent.SetDestination(player.position); // Update the destination to the player's position
                    if (enemy.enemyBehaviour == EnemyBehaviour.Walk)
                    {
                        if (!GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("walk"))
                        {
                            animator.SetTrigger("walk");
                        }

                        agent.speed = navSpeed; // Set the agent's speed to the random navigation speed
                    }
                    else if (enemy.enemyBehaviour == EnemyBehaviour.Run)
                    {
                    }

                    isWalk = false;

                    // While the hit animation plays, the agent stays stopped, so each hit pauses
                    // the chase.
                    if (!gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("hit"))
                    {

                        gameObject.GetComponent<NavMeshAgent>().isStopped = false;
                    }
                    else
                    {

                        gameObject.GetComponent<NavMeshAgent>().isStopped = true;
                    }

                   
                }
            }
        }
    }

    private void OnEnable()
    {
        // Re-running Start on each enable lets a pooled enemy pick a new speed and walk animation.
        // On the first enable Unity also calls Start itself, so it runs twice.
        Start(); // Call the Start method when the enemy is enabled
    }

    private void OnDisable()
    {
        isDialogTrigger = false; // Reset the flag to trigger dialog whenever the object is pooled back
    }

    public void setName(int name)
    {
        gameObject.name = name.ToString(); // Set the name of the enemy GameObject
    }

    public void DamageOnAgent()
    {
        // No damage is dealt once the agent has finished its route or has a shield active.
        if (!player.GetComponent<AgentMovement>().isDesCompleted && !player.GetComponent<AgentMovement>().isShieldActivated)
        {
            player.GetComponent<AgentHealthHandler>().Damage_On_Agent(EnemyDamage); // Apply damage to the player's health
        }
    }
}
