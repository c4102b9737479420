using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the game's clips and plays them through one AudioSource.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    public AudioSource audioSource;

    public AudioClip explosion;
    public AudioClip hitFather;
    public AudioClip bulletImpact;
    public AudioClip cabinetOpen;
    public AudioClip doorOpen;
    public AudioClip doorClose;
    public AudioClip doorLocked;
    public AudioClip openLock;
    public AudioClip woodBreak;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Started as a coroutine: waits delay seconds, then plays the clip once.
    /// </summary>
    public IEnumerator PlaySound(AudioClip clip, float volume, float delay = 0)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        audioSource.PlayOneShot(clip, volume);
    }
}
