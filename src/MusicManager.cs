/*
 * Scene singleton that plays the select, error and success clips through one AudioSource.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;

    public AudioClip selectClip;
    public AudioClip errorClip;
    public AudioClip successClip;

    AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        if(instance == null)
        {
            instance = this;
        }

        audioSource = GetComponent<AudioSource>();
    }

    public void PlaySelectClip() {
        // PlayOneShot lets clips overlap without cutting off the one already playing.
        audioSource.PlayOneShot(selectClip);
    }

    public void PlaySuccessClip() {
        audioSource.PlayOneShot(successClip);
    }

    public void PlayErrorClip() {
        audioSource.PlayOneShot(errorClip);
    }
}
