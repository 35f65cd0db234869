/*
 * Applies damage to the agent, updates the health bar and counter, and reacts to the new value. At
 * zero or below it pauses the game, hides the listed UI objects and shows the mission-failed
 * screen, and under 30 it shows the low-health indicator. Each hit also picks a random
 * hurt-message index. That index selects both a hurt sound and the dialog passed to
 * GameplayEventTrigerer. The hit plays an attack animation unless the AgentMovement shield flag is
 * set.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class AgentHealthHandler : MonoBehaviour
{


    public int Agent_Health = 100;

    public GameObject levelFail;

    public TextMeshProUGUI healthCounter;

    public Image healthBar;

    public GameObject H_LowIndicator;

    public GameObject[] UIComponents;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Damage_On_Agent(int damageAmount)
    {

        Agent_Health -= damageAmount;
        // Health is treated as out of 100, so 45 health gives a fill of 0.45.
        healthBar.fillAmount = (float)Agent_Health / 100;
        healthCounter.text = Agent_Health.ToString();

        // Checked after the damage is subtracted, so the hit that takes health to zero fails the
        // mission. Example: 10 health and 10 damage leaves 0 and fails. A timeScale of 0 pauses the game.
        if (Agent_Health <= 0)
        {

            Time.timeScale = 0;
            DisableAllComponents();
            GameplayEventTrigerer.Instance.ShowMissionFailedScreen();

        }

        // Also compared after subtraction, so the low indicator appears on the hit that takes
        // health under 30.
        if (Agent_Health < 30)
        {

            H_LowIndicator.SetActive(true);

        }

        // Range with int arguments excludes the upper bound, so the index runs from 0 to one less
        // than the number of hurt messages; the same index picks the sound below and the dialog at
        // the end.
        int RndHurtMsg = UnityEngine.Random.Range(0, GameplayEventTrigerer.Instance.hurtMessages.Length);

        if (RndHurtMsg == 0)
        {
            // Index 0 plays the hurt sound of the selected agent stored under "SAgent"; a stored
            // value other than 0, 1 or 2 plays no sound.
            if (PlayerPrefs.GetInt("SAgent") == 0)
            {
                AudioManager.Instance.AgentHurtSoundEffect(0);

            }
            else if (PlayerPrefs.GetInt("SAgent") == 1)
            {
                AudioManager.Instance.AgentHurtSoundEffect(1);

            }
            else if (PlayerPrefs.GetInt("SAgent") == 2)
            {
                AudioManager.Instance.AgentHurtSoundEffect(2);

            }

        }
        else if (RndHurtMsg == 1)
        {
            AudioManager.Instance.PlayHurtSoundEffect(1);
        }
        else if (RndHurtMsg == 7)
        {
            AudioManager.Instance.PlayHurtSoundEffect(2);
        }
        else if (RndHurtMsg == 8)
        {
            AudioManager.Instance.PlayHurtSoundEffect(3);
        }
        else if (RndHurtMsg == 9)
        {
            AudioManager.Instance.PlayHurtSoundEffect(4);
        }
        else if (RndHurtMsg == 10)
        {
            AudioManager.Instance.PlayHurtSoundEffect(5);
        }
        else
        {
            // Every index without its own sound, such as 2 to 6, plays one of sounds 6, 7 or 8 at
            // random.
            int rndSound = UnityEngine.Random.Range(0, 3);
            if (rndSound == 0)
            {
                AudioManager.Instance.PlayHurtSoundEffect(6);
            }
            else if (rndSound == 1)
            {
                AudioManager.Instance.PlayHurtSoundEffect(7);

            }
            else if (rndSound == 2)
            {
                AudioManager.Instance.PlayHurtSoundEffect(8);

            }

        }

        if (!GetComponent<AgentMovement>().isShieldActivated)
        {
            // The attack trigger is skipped while the firing state already plays, so repeated hits
            // don't restart it.
            if (!GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("firing"))
            {
                GetComponent<Animator>().SetTrigger("attack");
            }

        }
        GameplayEventTrigerer.Instance.ShowHurtDialog(RndHurtMsg);


    }

    void DisableAllComponents()
    {
        for (int i = 0; i < UIComponents.Length; i++)
        {

            UIComponents[i].SetActive(false);


        }


    }




}
