using UnityEngine;
using Exploder.Utils;
using UnityEngine.UI;

namespace Exploder.Examples
{
    public class EnemyDamage: MonoBehaviour
    {
        public Image healthBar;  // UI Image component to display the enemy's health bar
        public int enemyHealth = 100;  // Current health of the enemy
        private ExploderObject Exploder;  // Exploder object reference for the enemy
        private bool isDie;  // Flag to check if the enemy has died

        private void Start()
        {
            Exploder = ExploderSingleton.ExploderInstance;  // Retrieve the ExploderObject instance from the ExploderSingleton
        }

        void OnCollisionEnter(Collision col)
        {
            if (col.gameObject.tag == "AgentBullet")
            {
                OnBulletHit();  // Call the OnBulletHit method when colliding with a bullet
            }
            else if (col.gameObject.tag == "Gun")
            {
                OnBulletHit();  // Call the OnBulletHit method when colliding with a gun
            }
            else
            if (col.gameObject.tag == "Missile" || col.gameObject.tag == "Bomb")
            {
                enemyHealth = enemyHealth - col.gameObject.GetComponent<Improved_Tracer>().Damage;
                OnBulletHit();  // Call the OnBulletHit method when struck by a missile or bomb
            }
            // This check runs on every collision, whatever the tag.
            if (enemyHealth < -100)
            {
                gameObject.SetActive(false);  // Deactivate the enemy object
            }
            // Shield contact explodes the enemy straight away, without changing health or setting
            // isDie.
            if (col.gameObject.tag == "Shield")
            {
                print("trigger");
                ExplodeObject(gameObject);  // Trigger the explosion effect when colliding with a shield
            }
        }
        /// <summary>
        /// Reset on disable so a pooled enemy returns with full health and a full bar.
        /// </summary>
        private void OnDisable()
        {
            healthBar.fillAmount = 1;
            enemyHealth = 100;
            isDie = false;
        }
        void OnEnable()
        {
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                var child = gameObject.transform.GetChild(i).gameObject;
                if (child != null)
                {
                    child.SetActive(true);
                }
            }
            // After every child is switched on, the first child and the last two stay hidden. The
            // second-to-last child is the health indicator that OnBulletHit reveals.
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
            gameObject.transform.GetChild(transform.childCount - 2).gameObject.SetActive(false);
            gameObject.transform.GetChild(transform.childCount - 1).gameObject.SetActive(false);
        }
        public void IsEnemyStop()
        {
            GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
        }

        public void IsEnemyResume()
        {
            GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = false;
        }

        private void ExplodeObject(GameObject gameObject)
        {
            // Counts a kill on every call, including explosions from shield contact.
            GameManager.instance.dieZombieCounter++;
            ExploderUtils.SetActive(Exploder.gameObject, true);
            // One shared Exploder is moved to this enemy's centre and fired with radius 1.
            Exploder.transform.position = ExploderUtils.GetCentroid(gameObject);
            Exploder.Radius = 1;
            Exploder.ExplodeRadius();
        }

        public void OnBulletHit()
        {
            if (!GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("hit"))
            {
                GetComponent<Animator>().SetTrigger("hit");  // Trigger the "hit" animation when a bullet hits the enemy
            }
            // The bar shows enemyHealth on a 0 to 100 scale. At 50 it is half full.
            healthBar.fillAmount = enemyHealth / 100f;
            if (!gameObject.transform.GetChild(transform.childCount - 2).gameObject.activeSelf)
            {
                gameObject.transform.GetChild(transform.childCount - 2).gameObject.SetActive(true);  // Show the health bar indicator
            }
            // isDie makes the target clear, kill count and explosion happen once per life. It is
            // reset in OnDisable.
            if (enemyHealth <= 0 && !isDie)
            {
                GetComponent<EnemyMovement>().player.GetComponent<Sense>().targetEnemy = null;
                GetComponent<EnemyMovement>().player.gameObject.GetComponent<Sense>().agentMovement.zombieKills++;
                ExplodeObject(gameObject);
                isDie = true;

                // In tutorial mission 0, eight agent kills bring up the appreciation message.
                if (LevelSelectionManager.Instance.selectedMissionTypeID == 0 && PlayerPrefs.GetInt("C_TutorialMission") == 0)
                {
                    if (GetComponent<EnemyMovement>().player.gameObject.GetComponent<AgentMovement>().zombieKills >= 8)
                    {
                        GameplayEventTrigerer.Instance.ShowAppreciationMessage();
                    }
                }
            }
        }
    }
}
