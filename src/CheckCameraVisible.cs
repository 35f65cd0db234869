using UnityEngine;

/// <summary>
/// On the agent: tells the gameplay, and a running tutorial, when the agent enters or leaves the view.
/// </summary>
public class CheckCameraVisible : MonoBehaviour
{
    void OnBecameVisible()
    {
        GameplayEventTrigerer.Instance.isOffScreen = false;
        if (TutorialHandler.Instance != null)
        {
            TutorialHandler.Instance.IsAgentOnScreen();
        }
    }

    void OnBecameInvisible()
    {
        GameplayEventTrigerer.Instance.isOffScreen = true;
        if (TutorialHandler.Instance != null)
        {
            TutorialHandler.Instance.IsAgentOffScreen();
        }
    }
}
