/*
 * Keeps its object, and so its AudioSource, alive across scene loads; PlayMusic does nothing if
 * the music is already playing, so it continues without restarting.
 */
using UnityEngine;

public class indestrutivel : MonoBehaviour
{
    private AudioSource _audioSource;
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        _audioSource = GetComponent<AudioSource>();
        
    }

    public void PlayMusic()
    {
        if (_audioSource.isPlaying) return;
        _audioSource.Play();
    }
    public void StopMusic()
    {
        _audioSource.Stop();
    }
}
