/*
 * Whenever this object is enabled, it hides the main-menu header, shows the Next button, runs the
 * mission-selection setup and plays its sound.
 */
using UnityEngine;

public class LevelSelectionHandler : MonoBehaviour
{
    void OnEnable()
    {
        LevelSelectionManager.Instance.SetMMHeaderState(false);
        LevelSelectionManager.Instance.btnNext.SetActive(true);
        LevelSelectionManager.Instance.OnMissionSelection_Enable();

        MMAudioManager.Instance.PlayMissionSelectionSound();
    }
}
