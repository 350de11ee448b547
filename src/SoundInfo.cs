/*
 * Serializable sound settings passed to the sound manager: clip, volume from 0 to 1, base pitch
 * from 0.5 to 2, pitch range, and mixer group id.
 */
using UnityEngine;

[System.Serializable]
public class SoundInfo {

    public AudioClip Sound;
    [Range(0f,1f)]
    public float Volume = 1f;
    [Range(0.5f, 2f)]
    public float BasePitch = 1f;
    [Range(0f, 1f)]
    public float PitchRange;

    public int MixerGroupId;
}
