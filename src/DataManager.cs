using UnityEngine;

public class DataManager : MonoBehaviour
{

     
    // Start is called before the first frame update
    void Start()
    {
        // When a player installs the game for the first time, this
        // function will be triggered, setting default values in
        // all areas of the game.

        if (PlayerPrefs.GetInt("v1.0") == 0)
        {
            PlayerPrefs.SetInt("userConsent", 0);

            // While this is 0, the agent idles at the end of mission type 0 instead of finishing.
            PlayerPrefs.SetInt("C_TutorialMission", 0);

            PlayerPrefs.SetInt("C_SurvivalMission", 0);
            PlayerPrefs.SetInt("C_RescueMission", 0);

            PlayerPrefs.SetInt("haveMissiles", 2);
            PlayerPrefs.SetInt("haveBigMissiles", 2);

            PlayerPrefs.SetInt("c_missiles", 4);
            PlayerPrefs.SetInt("haveCash", 0);
            PlayerPrefs.SetInt("haveGold", 0);


            PlayerPrefs.SetFloat("OH_Timing", 1f);
            PlayerPrefs.SetInt("sound", 1);
            PlayerPrefs.SetInt("sensivity", 1);

            // SAgent also picks the hurt voice (0 to 2) in AgentHealthHandler.
            PlayerPrefs.SetInt("SAgent", 0); //Agent 1
            PlayerPrefs.SetInt("Agent2", 0);
            PlayerPrefs.SetInt("Agent3", 0);


            PlayerPrefs.SetInt("shieldG", 0);
            PlayerPrefs.SetInt("shieldS", 1);
            PlayerPrefs.SetInt("shieldB", 1);

            PlayerPrefs.SetInt("BMissileStatus", 0);
            PlayerPrefs.SetInt("SIsLocked", 0);
            PlayerPrefs.SetInt("RIsLocked", 0);

            PlayerPrefs.SetInt("civilionCounter", 0);


            PlayerPrefs.SetInt("v1.0", 1);


        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
