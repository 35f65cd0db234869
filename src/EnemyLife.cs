/*
 * Defines the enemy kinds and the component that runs one enemy. Start does the setup: Spy-mission
 * soldiers go idle, fire sounds are routed through the scene's "Camera" audio source, and a
 * repeating missile launch at the drone is scheduled unless the mission is EliteTraining. While an
 * object tagged SaveTarget stays inside the trigger, a repeating attack drains its health, and
 * leaving the trigger cancels it. Collisions with colliders tagged Gun, Missile or Bomb lower
 * Health and update the health bar, and the enemy is destroyed once Health reaches zero or below.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Soldier gets its own animations and Vehicles gets the VIP marker in EnemyLife; Tank and Armour
/// have no branch of their own there.
/// </summary>
public enum EnemyType
{
	Soldier,
	Vehicles,
	Tank,
	Armour
}

public class EnemyLife : MonoBehaviour {

	public EnemyType enemytype;
	// Health
	public float Health = 100.0f;
	/// <summary>
	/// InvokeRepeating uses this value in seconds both as the first delay and as the interval, so
	/// 15 gives launches at 15 s, 30 s, 45 s and so on.
	/// </summary>
	public float FiredMissileTimer = 15.0f;
	public float Speed;
	public int LookSpeed;
	public float Timer;
	public float DistanceTillStopLooking;
	public float CalculatedDistance;
    /// <summary>
    /// This amount is subtracted from the target's SaveTargetFormEnemy Health on each
    /// ReduceOpponentHealth tick.
    /// </summary>
    public int Demage;
    public static int Capasity;
    /// <summary>
    /// This is both the first delay and the repeat interval of the attack loop, in seconds.
    /// </summary>
    public float ReloadTime;
    public bool IsFiredMissile = false;
    public bool IsVipEnemy = false;
    public int DeadReward = 0;
    /// <summary>
    /// This holds the SaveTarget that started the current attack loop and is read by
    /// ReduceOpponentHealth on every tick.
    /// </summary>
    private GameObject target;
    /// <summary>
    /// OnTriggerStay runs on every physics step, so this guard makes it start only one attack loop
    /// per stay; without it each step would add another repeating call.
    /// </summary>
    private bool AttackEnable = false;

    public AudioClip FireAudioClip;
    public AudioClip MissileFiredVoiceOver;

    private AudioSource FireAudioSource;
    public static float FiringRate = 2.0f;
    public GameObject EnemyGunFireEffect;
    public GameObject EnemyVehicleFireEffect;
    public GameObject EnemyTankFireEffect;

    void OnBecameInvisible()
    {
        Debug.LogError("OnBecameInvisible");
        enabled = false;
    }

    void OnBecameVisible()
    {
        Debug.LogError("OnBecameVisible");
        enabled = true;
    }

    // Use this for initialization
    void Start () 
    {
        // In Spy missions a soldier starts in its idle pose instead of the default animation
        // state.
        if(LevelManager.Instance.currentLevel.mission == MissionTypes.Spy)
        {
            if (enemytype == EnemyType.Soldier)
            {
                gameObject.GetComponent<Animator>().Play("Idle1");
            }
        }

        // All shots and voice-overs play through this single source, so the scene needs an object
        // named "Camera" that has an AudioSource.
        FireAudioSource = GameObject.Find("Camera").GetComponent<AudioSource>();

        // EliteTraining skips the schedule here, and FireMissileInEliteTraining starts the same
        // schedule later.
        if (!LevelManager.Instance.currentLevel.mission.Equals(MissionTypes.EliteTraining))
        {
            if (IsFiredMissile)
            {
                InvokeRepeating("FireMissileTowardDrone", FiredMissileTimer, FiredMissileTimer);
            }
        }

        if(enemytype == EnemyType.Vehicles)
        {
            if(IsVipEnemy)
            {
                Debug.Log(gameObject.transform.GetChild(0).GetChild(3).gameObject.name);
                // The VIP marker is child 3 of the first child, so this depends on the vehicle
                // prefab keeping that child order.
                gameObject.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
            }
        }
	}

    /// <summary>
    /// This repeats Start's scheduling on request, and each call adds another repeating launch.
    /// </summary>
    public void FireMissileInEliteTraining()
    {
        if (IsFiredMissile)
        {
            InvokeRepeating("FireMissileTowardDrone", FiredMissileTimer, FiredMissileTimer);
        }
    }

    //Firing Missile Toward Drone

    void FireMissileTowardDrone()
    {
        Debug.Log("Missile Hit");
        FireAudioSource.PlayOneShot(MissileFiredVoiceOver);
        // The launch itself is done by the ShootImprovedTracer on the object tagged Shooter, which
        // receives this enemy's object.
        GameObject.FindGameObjectWithTag("Shooter").GetComponent<ShootImprovedTracer>().FireMissilesTowardDrone(gameObject);
    }

    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        // In Spy missions contact with a SpyTarget only logs which of the enemy's child objects
        // are present or active.
        if(LevelManager.Instance.currentLevel.mission == MissionTypes.Spy)
        {
            if (other.gameObject.tag == "SpyTarget")
            {
                Debug.Log(" this.gameObject   :   " +  gameObject.name);

                if (gameObject.transform.GetChild(4).gameObject.GetComponent<CheckCameraVisible>())
                {
                    if (gameObject.transform.GetChild(0).GetChild(5).gameObject.activeSelf)
                    {
                        Debug.Log("Tag Active");
                    }
                    else
                    {
                        Debug.Log("DeActive");
                    }
                }
                else
                {
                    Debug.Log("Tag Correct" + "   :   Name   : " + other.gameObject.transform.GetChild(1).gameObject.name);
                }
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "SaveTarget")
        {
            // This runs on every stay step and keeps the target's child(0).child(1) active while
            // the enemy is in range.
            other.gameObject.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
            if (!AttackEnable)
            {
                if (enemytype == EnemyType.Soldier)
                {
                    gameObject.GetComponent<Animator>().Play("ShotRifle1");
                }
                AttackEnable = true;
                target = other.gameObject;
                // For example, with ReloadTime 2 and Demage 10 the target loses 10 health every 2
                // s, starting 2 s after contact.
                InvokeRepeating("ReduceOpponentHealth", ReloadTime, ReloadTime);		//Invoking	ReduceOpponentHealth	for	Reducing	Save	Target's	Health
            }
        }
    }

    void ReduceOpponentHealth()
    {
        // A destroyed target converts to false, so later ticks do nothing while the loop itself
        // keeps running.
        if (target)
        {
            FireAudioSource.PlayOneShot(FireAudioClip);
            Instantiate(EnemyGunFireEffect, transform.position, transform.rotation);
            target.GetComponent<SaveTargetFormEnemy>().Health -= Demage;
        }
    }

    void OnTriggerExit(Collider other)	//Save	Target	is	outside	of	range
    {
        // In Spy missions leaving only logs, so no attack loop is cancelled in that branch.
        if(LevelManager.Instance.currentLevel.mission == MissionTypes.Spy)
        {
            if (other.gameObject.tag == "SpyTarget")
            {
                Debug.Log("Tag Correct");

                if (other.gameObject.transform.GetChild(4).gameObject.GetComponent<CheckCameraVisible>())
                {
                    if (other.gameObject.transform.GetChild(0).GetChild(5).gameObject.activeSelf)
                    {
                        Debug.Log("Tag Active");
                    }
                    else
                    {
                        Debug.Log("DeActive");
                    }
                }
            }
        }
        else
        {
            if (other.gameObject.tag == "SaveTarget")
            {
                if (enemytype == EnemyType.Soldier)
                {
                    gameObject.GetComponent<Animator>().Play("RunCarryRifle");
                }

                // Out of range: the attack loop stops until the target comes back.
                AttackEnable = false;
                // Clearing AttackEnable lets the next OnTriggerStay start a new loop when the
                // target returns.
                CancelInvoke("ReduceOpponentHealth");
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // If it is hit by bullet / missile / Bomb, it shows health bar and keeps on reducing it's healths
        if (collision.collider.tag == "Gun")
        {
            gameObject.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
            // All three tags read Damage from an Improved_Tracer on the colliding object, so
            // bullets, missiles and bombs each need that component.
            Health -= collision.collider.gameObject.GetComponent<Improved_Tracer>().Damage;
            // The fill is Health over 100: Health 100 hit for 30 becomes 70, which gives a fill of
            // 0.7.
            gameObject.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = Health / 100.0f;
            
        }else if(collision.collider.tag == "Missile")
        {
            gameObject.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
            Health -= collision.collider.gameObject.GetComponent<Improved_Tracer>().Damage;
            gameObject.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = Health / 100.0f;
        }else if(collision.collider.tag == "Bomb")
        {
            gameObject.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
            Health -= collision.collider.gameObject.GetComponent<Improved_Tracer>().Damage;
            gameObject.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = Health / 100.0f;
        }

        // This check runs after any collision, tagged or not.
        if(Health <= 0)
        {
            // Deactivating first hides the enemy and stops its callbacks at once, because Destroy
            // only takes effect at the end of the frame.
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }

}
