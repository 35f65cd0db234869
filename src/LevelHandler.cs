/*
 * Activates the mission chosen on the selection screen. Awake publishes this instance as
 * LevelHandler.Instance. Start reads the selected mission type and ID from LevelSelectionManager,
 * enables that type's root object, then enables the matching entry in the ID array for that type.
 */
using UnityEngine;

public class LevelHandler : MonoBehaviour
{
    [Header("Instance")]
    public static LevelHandler Instance;

    [Header("Mission Types")]
    public GameObject[] MissionTypes;
    
    public int Selected_Mission_Type;
    
    public int Selected_Mission_ID;

    [Header("Mission 0 ID")]
    public GameObject[] Mission_0_IDs;
    public int Selected_Mission_0_ID;
    
    [Header("Mission 1 ID")]
    public GameObject[] Mission_1_IDs;
    public int Selected_Mission_1_ID;

    [Header("Mission 2 ID")]
    public GameObject[] Mission_2_IDs;
    public int Selected_Mission_2_ID;



    void Awake()
    {
        Instance = this;
    }

    void Start()
    {

        Selected_Mission_Type = LevelSelectionManager.Instance.selectedMissionTypeID;
        Selected_Mission_ID = LevelSelectionManager.Instance.selectedMissionID;

        MissionTypes[Selected_Mission_Type].SetActive(true);
        // Only types 0 to 2 have an ID array. The ID indexes that type's array, so it must be
        // within its length.
        if(Selected_Mission_Type == 0)
        {
            Mission_0_IDs[Selected_Mission_ID].SetActive(true);
        }
        else if(Selected_Mission_Type == 1)
        {
            Mission_1_IDs[Selected_Mission_ID].SetActive(true);
        }
        else if(Selected_Mission_Type == 2)
        {
            Mission_2_IDs[Selected_Mission_ID].SetActive(true);
        }
    }

    void Update()
    {
        
    }
}
