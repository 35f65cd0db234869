/*
 * Counts down obstacle health by 2 for each collision with an "AgentBullet"-tagged object, so 100
 * takes 50 hits. At 0 or below, after a 1-second delay, it re-enables the spawner, clears the
 * agent's obstacle-fire flag, resumes walking unless isNoEnemy is set, and deactivates itself.
 */
using UnityEngine;

public class ObstacleHealthController : MonoBehaviour
{
    public AgentMovement agentMovement;
    public Sense sense;
    public float obstacleHealth = 100f;
    public GameObject destroyEffect;
    public GameObject spawner;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnCollisionEnter(Collision col)
    {
        if(col.gameObject.tag == "AgentBullet")
        {
            obstacleHealth -= 2f;
        }
        if(obstacleHealth <= 0)
        {
            Invoke("ResumeWalk", 1f);
        }
    }

    public void ResumeWalk()
    {
        spawner.SetActive(true);
        sense.fireOnObstacle = false;
        if (!sense.isNoEnemy)
        {
            agentMovement.ResumeWalk();
        }
        gameObject.SetActive(false);
    }
}
