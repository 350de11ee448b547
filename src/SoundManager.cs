/*
 * Plays one-shot sound effects by creating a new GameObject per sound, with its own AudioSource
 * routed to a chosen mixer group. The instance registers itself as the static Instance in Start.
 * The static SFXVolume scales the volume of every sound played, since all overloads end in the
 * clip-based PlaySound. PlaySoundAtPoint builds on the SoundInfo overload and then turns the
 * source into a positioned 3D sound.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Homebrew;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    public static float SFXVolume = 1;
    public static float MusicVolume = 1;
	public AudioMixerGroup[] SFXMixerGroups;
    public AudioListener Listener;

	[Foldout("Global sounds", true)]
	public SoundInfo errorSound;


	// Use this for initialization
	void Start ()
	{
        // Instance is set only in Start, so a call through it from another object's Awake can find
        // it still null.
        Instance = this;
        if (Listener == null)
        {
            Listener = FindObjectOfType<AudioListener>();
        }
	}

	public GameObject PlaySound(AudioClip sound, float volume, float pitchRange, float basePitch = 1, int mixerGroup = 0)
	{
		GameObject soundGO = new GameObject();

		AudioSource source = soundGO.AddComponent<AudioSource>();
		source.clip = sound;
		soundGO.AddComponent<LifeSpan>();
		// mixerGroup indexes SFXMixerGroups, so it must lie within the array set in the inspector.
		source.outputAudioMixerGroup = SFXMixerGroups[mixerGroup];

		source.volume = volume * SFXVolume;
		// With basePitch 1 and pitchRange 0.1, the pitch falls between 0.9 and 1.1; a pitchRange
		// of 0 gives exactly basePitch.
		source.pitch = Random.Range(basePitch - pitchRange, basePitch + pitchRange);

		source.Play();

		return soundGO;
    }

    public GameObject PlaySound(SoundInfo info)
    {
        // A missing info or clip is logged and returns null, and no object is created.
        if(info == null || info.Sound == null)
        {
            Debug.Log("trying to play a null sound");
            return null;
        }

        return PlaySound(info.Sound, info.Volume, info.PitchRange, info.BasePitch, info.MixerGroupId);
    }
    public void PlaySoundAtPoint(SoundInfo info, Vector3 point)
    {
        GameObject soundGO = PlaySound(info);
        if (soundGO == null) return;
        soundGO.transform.position = point;

        AudioSource source = soundGO.GetComponent<AudioSource>();
        // A spatialBlend of 1 makes the sound fully 3D, attenuated between 10 and 20 units from
        // the listener.
        source.spatialBlend = 1;
        source.minDistance = 10;
        source.maxDistance = 20;
    }

    public void PlayErrorSound()
    {
        PlaySound(errorSound);
    }
}
