/*
 * Turns on the assigned agent object through AgentEnabler, and can switch this object's
 * AudioSource off twenty seconds after AudioSouceDisabler runs.
 */
using UnityEngine;

public class HelicopterHandler : MonoBehaviour
{
    public GameObject agent;

    public Sprite btnLetsStartSprite;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void AgentEnabler()
    {
        agent.SetActive(true);
    }

    void AudioSouceDisabler()
    {
        Invoke("DisableAudioSource",20);
    }

    void DisableAudioSource()
    {
        GetComponent<AudioSource>().enabled = false;
    }

}
