/*
 * Awake stores the scene's manager in the static instance and caches its AudioSource, which
 * PlayOneShotClip then plays clips through.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioClip buttonClickClip;
    AudioSource audioSource;

    public static SoundManager instance;

    private void Awake()
    {
        instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayOneShotClip(AudioClip clip)
    {
        audioSource.PlayOneShot(clip);
    }
}
