/*
 * Central audio player that other scripts reach through the static Instance set in Awake. Short
 * effects play as one-shots on source. The mission-end methods mute source and play a full clip on
 * source1, so only source1 keeps sounding afterwards. Callers choose sounds by passed IDs, and the
 * fire sound by the saved "SAgent" preference.
 */
using UnityEngine;
using DG.Tweening;

public class AudioManager : MonoBehaviour
{
    #region ExternalVariables
    [HideInInspector]
    public static AudioManager Instance;
    public AudioSource source;
    public AudioSource source1;
    [Header("Agent")]
    public AudioClip[] hurt;
    public AudioClip[] fire;
    [Header("Gatling")]
    public AudioClip gatlingFire;
    [Header("OverHeat")]
    public AudioClip overHeatedEffect;
    [Header ("OverHeat")]
    public AudioClip overHeatClearEffect;
    [Header("Mission Complete")]
    public AudioClip levelCompleteSoundEffect;
    public AudioClip coinEffect;
    [Header("Mission failed")]
    public AudioClip levelFailedSoundEffect;
    public AudioClip[] clickSoundEffects;
    public AudioClip[] hurtSoundEffect;
    public AudioClip[] missionCompleteVoiceOver;
    #endregion

    private void Awake()
    {
        Instance = this;
    }

    #region ExternalFunctions
    public void AgentFireEffect() // Play fire sound effect
    {
        // A missing key reads as 0 and plays fire[0]; any value other than 0, 1 or 2 plays
        // nothing.
        if (PlayerPrefs.GetInt("SAgent") == 0)
        {
            source.PlayOneShot(fire[0], Random.Range(0.2f, 0.4f));
        }
        else if (PlayerPrefs.GetInt("SAgent") == 1)
        {
            source.PlayOneShot(fire[1], Random.Range(0.2f, 0.4f));
        }
        else if (PlayerPrefs.GetInt("SAgent") == 2)
        {
            source.PlayOneShot(fire[2], Random.Range(0.2f, 0.4f));
        }
    }

    public void GatlingGunFire() // Play gatling fire sound effect
    {
        source.PlayOneShot(gatlingFire, 0.8f);
    }

    // When gatling overheated
    public void OverHeatSoundEffect(int ID)
    {
        // IDs other than 0 and 1 play nothing.
        if (ID == 0)
        {
            source.PlayOneShot(overHeatedEffect, 1);
        }
        else if (ID == 1)
        {
            source.PlayOneShot(overHeatClearEffect, 1);
        }
    }

    // When agent hurt
    public void AgentHurtSoundEffect(int soundID)
    {
        // soundID must be a valid index into hurt, or the lookup throws.
        source.PlayOneShot(hurt[soundID], 1);
    }


    // When mission completed
    public void MissionCompleteSoundEffect()
    {
        // Muting source also silences its later one-shots until something unmutes it.
        source.mute = true;
        source1.clip = levelCompleteSoundEffect;
        source1.Play();
    }

    public void OnMissionCompleteVoiceOver()
    {
        // The integer Random.Range excludes its maximum, so every index from 0 to Length-1 can be
        // chosen.
        source.PlayOneShot(missionCompleteVoiceOver[Random.Range(0, missionCompleteVoiceOver.Length)]);
    }

    // When mission failed
    public void MissionFailedSoundEffect()
    {
        source.mute = true;
        source1.clip = levelFailedSoundEffect;
        source1.Play();
        ConsoliAds.Instance.ShowInterstitial(3);
    }

    public void CoinSoundEffect()
    {
        // Uses source1, which stays audible after the mission-end methods mute source.
        source1.PlayOneShot(coinEffect, Random.Range(0.6f, 1f));
    }

    public void PlayButtonClick(int clickID)
    {
        // Any clickID other than 0 plays the second clip.
        if(clickID == 0)
        {
            source.PlayOneShot(clickSoundEffects[0]);
        }
        else
        {
            source.PlayOneShot(clickSoundEffects[1]);
        }
    }

    public void PlayHurtSoundEffect(int ID)
    {
        // Hurt sounds are skipped while the speech dialog object is active.
        if (GameplayEventTrigerer.Instance.speechDialog.activeSelf == false)
        {
            source.PlayOneShot(hurtSoundEffect[ID]);
        }
    }
    #endregion
}
