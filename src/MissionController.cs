/*
 * Prepares a gameplay level from LevelHandler.Instance's chosen mission type and ID. It moves the
 * drone and the agent to their marker transforms. For survival mission 0, the agent runs under
 * TutorialController with movement, sensing and path drawing off and every object in list hidden,
 * until ActivateGameplay reverses this. Start hands the path points to AgentMovement and copies
 * zombie max health into GameManager. On rescue levels it also spawns civilians from the pool and
 * parks the helicopter.
 */
using System.Collections.Generic;
using UnityEngine;


public class MissionController : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Assigned to AgentMovement's path list in Start.
    /// </summary>
    public List<Transform> agentPathPoints;
    public Transform[] zombieSpawners;
    public GameObject Drone;
    public Transform dronePosition;
    public GameObject Agent;
    public Transform agentPosition;

    
    public float intervalBtwSpawner = 5f;


    public int zombieMaxHealth = 100;
    public int zombieDamage = 2;

    /// <summary>
    /// Copied once in Start from GameManager's counter.
    /// </summary>
    public int dieZombies;

    [Header("For Rescue Levels")]
    public PoolingSystem pooler;
    public bool isRescueMission;
    [Range(1, 4)]
    public int civilianCounter;

    [Header("Gameobject which Disable in Level 1 of Survival")]
    public GameObject helicopter;
    public Transform helicopPos;
    public GameObject[] list;
    #endregion
    private void Awake()
    {
        Drone.transform.position = dronePosition.transform.position;

        // This case applies only to type 1 with ID 0, the first survival mission. Every other
        // mission takes the else branch and activates the agent directly.
        if(LevelHandler.Instance.Selected_Mission_Type==1 && LevelHandler.Instance.Selected_Mission_ID == 0)
        {
            helicopter.SetActive(true);
            Agent.transform.position = agentPosition.transform.position;
            Agent.GetComponent<Sense>().enabled = false;
            Agent.GetComponent<PathLineDrawer>().enabled = false;
            Agent.GetComponent<AgentMovement>().enabled = false;
            Agent.GetComponent<TutorialController>().enabled = true;

            print("Agent is not Spawn");

            for (int i=0;i<list.Length; i++)
            {
                list[i].SetActive(false);
            }
        }
        else
        {
            Agent.transform.position = agentPosition.transform.position;
            Agent.SetActive(true);
        }

    }
    void Start()
    {
        Agent.GetComponent<AgentMovement>().destinatiionPaths = agentPathPoints;
        GameManager.instance.zombieMaxHealth = zombieMaxHealth;
        dieZombies = GameManager.instance.dieZombieCounter;

        if (isRescueMission)
        {
            SpawnCivilian(civilianCounter);

            print("Helicopter "+ helicopter);
            // The helicopter may be unassigned on a rescue level. Disabling its Animator keeps the
            // pose set by the rotation and position copied from helicopPos.
            if(helicopter != null)
            {
                helicopter.SetActive(true);
                helicopter.transform.GetChild(3).gameObject.SetActive(false);
                helicopter.transform.GetChild(4).gameObject.SetActive(true);
                helicopter.GetComponent<Animator>().enabled = false;
                helicopter.transform.rotation = helicopPos.transform.rotation;
                helicopter.transform.position = helicopPos.transform.position;
            }
        }


    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Spawns civilians from the pool near the agent's start, offset on X in [0,5) and on Z in
    /// [0,1).
    /// </summary>
    public void SpawnCivilian(int civilians)
    {
        // Spawns one civilian per count from the "civilian" pool key. Zero or a negative count
        // spawns none. Y is copied unchanged from the agent's marker.
        for(int i=0;i< civilians;i++)
        {
            pooler.InstantiateAPS("civilian",new Vector3(agentPosition.transform.position.x + Random.Range(0f ,5f), agentPosition.transform.position.y, agentPosition.transform.position.z+Random.Range(0f , 1f)),Quaternion.identity);
        }
    }

    public void ActivateGameplay()
    {
        Agent.GetComponent<TutorialController>().enabled = false;

        Agent.GetComponent<AgentMovement>().enabled = true;
        Agent.GetComponent<Sense>().enabled = true;
        Agent.GetComponent<PathLineDrawer>().enabled = true;
        print("Agent is not Spawn");

        // Clears isStopped so the NavMeshAgent resumes its current path once normal control
        // returns.
        Agent.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = false;
        for (int i = 0; i < list.Length; i++)
        {
            list[i].SetActive(true);
        }
    }
}
