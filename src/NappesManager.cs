using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Plays two layers at once: ambient clips and music, each restarted at random after a random delay
/// of up to 15 seconds.
/// </summary>
public class NappesManager : MonoBehaviour {
    
    public AudioClip[] Nappes;
    public AudioClip[] MusicClips;

    public AudioMixerGroup musicMixerGroup;
    public AudioMixerGroup nappeMixerGroup;

    AudioSource nappeSource;
    AudioSource musicSource;

    void Start()
    {
        nappeSource = gameObject.AddComponent<AudioSource>();
        musicSource = gameObject.AddComponent<AudioSource>();

        nappeSource.outputAudioMixerGroup = nappeMixerGroup;
        musicSource.outputAudioMixerGroup = musicMixerGroup;

        nappeSource.playOnAwake = false;
        musicSource.playOnAwake = false;

        UpdateVolumes();
    }
    
    void Update()
    {
        //NAPPE TIME
        if (nappeSource.isPlaying == false)
        {
            // Chosen while not playing; the PlayDelayed wait counts as playing.
            nappeSource.clip = Nappes[Random.Range(0, Nappes.Length)];
            float startDelay = Random.Range(0f, 15f);
            nappeSource.PlayDelayed(startDelay);

            // Fades in as the clip starts, after its start delay.
            iTween.AudioFrom(nappeSource.gameObject, iTween.Hash("audiosource", nappeSource, "volume", 0, "delay", startDelay, "time", 3f));
            // Fade out over the clip's last 3 seconds; clips shorter than 3 seconds start it
            // before the clip does.
            iTween.AudioTo(nappeSource.gameObject, iTween.Hash("audiosource", nappeSource, "volume", 0, "delay", startDelay + nappeSource.clip.length - 3f, "time", 3f));
        }

        if (musicSource.isPlaying == false)
        {
            musicSource.clip = MusicClips[Random.Range(0, MusicClips.Length)];
            musicSource.PlayDelayed(Random.Range(0f, 15f));
        }

    }

    public void UpdateVolumes()
    {
        // Removes a running fade so it does not overwrite the new volume.
        if (nappeSource.gameObject.GetComponent<iTween>())
            DestroyImmediate(nappeSource.GetComponent<iTween>());

        nappeSource.volume = SoundManager.MusicVolume;
        musicSource.volume = SoundManager.MusicVolume;
	}
}
