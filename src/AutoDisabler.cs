/*
 * Each time this component is enabled, it schedules Disabler with Invoke, which switches its own
 * GameObject off after disableTime seconds.
 */
using UnityEngine;

public class AutoDisabler : MonoBehaviour
{

    public float disableTime = 1f;

    private void OnEnable()
    {
        Invoke("Disabler",disableTime);
        if(gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);
        }
    }

    void Disabler()
    {
        if (gameObject.activeSelf == true)
        {
            gameObject.SetActive(false);
        }
    }
}
