/*
 * Plays menu audio through one AudioSource reached via the static Instance set in Awake. Menu and
 * mission-selection tracks swap the source's clip, while click and coin effects use PlayOneShot
 * and layer over it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MMAudioManager : MonoBehaviour
{
    [Header("AudioSource")]
    public AudioSource source;
    public static MMAudioManager Instance;

    public AudioClip mmClip;
    public AudioClip missionSelection;
    public AudioClip coinEffect;
    public AudioClip[] clickSoundEffect;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void PlayMMSound()
    {
        // Replacing the clip and calling Play stops whichever track was playing.
        source.clip = mmClip;
        source.Play();
    }
    public void PlayMissionSelectionSound()
    {
        source.clip = missionSelection;
        source.Play();
    }
    /// <summary>
    /// ID 0 plays the click clip and ID 1 the cancel clip.
    /// </summary>
    public void PlayBtnClickSoundEffect(int clickID)
    {
        // IDs other than 0 or 1 play nothing.
        if (clickID == 0)
        {
            source.PlayOneShot(clickSoundEffect[0]);
        }
        else if (clickID == 1)
        {
            //Cancel
            source.PlayOneShot(clickSoundEffect[1]);
        }
    }

    public void CoinSoundEffect()
    {
        // Each coin plays at a random volume between 0.6 and 1, so repeated pickups sound slightly
        // different.
        source.PlayOneShot(coinEffect, Random.Range(0.6f, 1f));
    }

} 
