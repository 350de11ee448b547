/*
 * Sets its audio source's volume from the shared music volume at start, and again whenever
 * OnMusicVolumeChanged is called.
 */
using UnityEngine;

public class MusicVolumeController : MonoBehaviour {

    public AudioSource Music;

    void Start()
    {
        if (Music == null)
        {
            // Falls back to an AudioSource on the same object when none is assigned.
            Music = GetComponent<AudioSource>();
        }

        Music.volume = SoundManager.MusicVolume;
    }

    public void OnMusicVolumeChanged()
    {
        Music.volume = SoundManager.MusicVolume;
    }
}
