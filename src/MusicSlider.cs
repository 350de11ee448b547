/*
 * Binds a 0-to-1 slider to SoundManager.MusicVolume. On each change it tells the music volume
 * controllers found at start, and the NappesManager if there is one, to update.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicSlider : MonoBehaviour {

    private Slider slider;
    private MusicVolumeController[] musicControllers;
    private NappesManager nappes;
    private void Start()
    {
        // Controllers are collected once, so ones created later are not notified.
        musicControllers = FindObjectsOfType<MusicVolumeController>();
        nappes = FindObjectOfType<NappesManager>();
        slider = GetComponent<Slider>();
        slider.minValue = 0.0f;
        slider.maxValue = 1.0f;
        slider.value = SoundManager.MusicVolume;
        slider.onValueChanged.AddListener(delegate { onsliderchange();    });
    }

    private void onsliderchange()
    {
        SoundManager.MusicVolume = slider.value;

        foreach (MusicVolumeController mv in musicControllers)
        {
            mv.OnMusicVolumeChanged();
        }

        // The null-conditional call skips the update in scenes without a NappesManager.
        nappes?.UpdateVolumes();
    }


}
