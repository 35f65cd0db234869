/*
 * Declares the challenge and mission kinds and a serializable, lazily created singleton that holds
 * one level's settings. Instance builds the single object on first access, and the private
 * constructor blocks any other way of creating one. Other scripts read the level through
 * Instance.currentLevel, such as EnemyLife checking the mission.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public enum ChallengesTypes
{
    Time,
    DoNotWasteBullets,
    MissileWasteN0,
    MechainGunOnly,
    LoseOnlyOneMedia,
    Killing
}

public enum MissionTypes
{
    Spy,
    EliteTraining,
    Rescue,
    VIPTerrorist,
    GroundVehicleTankTerrorist,
    Hostage,
    FrontLineDeployment,
    StandardDemo
}

[Serializable]
public class LevelManager
{
    #region "*** Singleton Pattern ***"
    private static LevelManager instance;

   
    public static LevelManager Instance
    {
        get
        {
            // The first access creates the object with all field defaults and every later access
            // returns that same object.
            if (instance == null)
            {
                instance = new LevelManager();
            }
            return instance;
        }

    }

    private LevelManager()
    {
        
    }
    #endregion

    /// <summary>
    /// This is not assigned in the class itself, so it must be set before any reader such as
    /// EnemyLife.Start dereferences it.
    /// </summary>
    [HideInInspector]
    public LevelManager currentLevel;


    [Header("Mission & Challenegs Types")]
    public MissionTypes mission = MissionTypes.Spy;
    /// <summary>
    /// These are the defaults for a level whose challenges are not set otherwise.
    /// </summary>
    public ChallengesTypes challenge1 = ChallengesTypes.Killing;
    public ChallengesTypes challenge2 = ChallengesTypes.MechainGunOnly;
    public ChallengesTypes challenge3 = ChallengesTypes.DoNotWasteBullets;

    [Header("Time Details")]
    public bool IsTimeBased = false;
    public int Time;

    [Header("Camera Boundary")]
    public int Right;
    public int Top;
    public int Left;
    public int Bottom;

    [HideInInspector]
    public int LevelNumber;

    [Header("Mission Details")]

    public int TotalEnemies;

    public string MissionTitle;
    public string MissionObjective;
    public string MissionDetails;
    public int MissionReward;

    /// <summary>
    /// Each challenge has an enable flag, a title, an integer objective and a reward, grouped by
    /// the number in the field names.
    /// </summary>
    public bool Challenge1IsEnable;
    public string Challenge1Title;
    public int Challenge1Objective;
    public int Challenge1Reward;

    public bool Challenge2IsEnable;
    public string Challenge2Title;
    public int Challenge2Objective;
    public int Challenge2Reward;

    public bool Challenge3IsEnable;
    public string Challenge3Title;
    public int Challenge3Objective;
    public int Challenge3Reward;

}
