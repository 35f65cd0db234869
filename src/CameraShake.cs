using UnityEngine;

/// <summary>
/// While shakeDuration is above 0, offsets the camera at random by up to shakeAmount and counts the
/// duration down; then puts the camera back.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public float shakeDuration;
    public float shakeAmount = 0.7f;

    Vector3 originalPos;

    void OnEnable()
    {
        originalPos = transform.localPosition;
    }

    void Update()
    {
        if (shakeDuration > 0)
        {
            transform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
            shakeDuration -= Time.deltaTime;
        }
        else
        {
            shakeDuration = 0f;
            transform.localPosition = originalPos;
        }
    }
}
