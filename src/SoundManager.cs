using UnityEngine;

/// <summary>
/// Music on BGMAS; effects are clips played once on normalAS.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public AudioSource BGMAS;
    public AudioSource normalAS;
    public AudioClip[] clips;

    void Awake()
    {
        instance = this;
    }

    public void PlaySound(int i)
    {
        normalAS.PlayOneShot(clips[i]);
    }
}
