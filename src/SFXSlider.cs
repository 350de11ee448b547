/*
 * Binds a 0-to-2 slider to SoundManager.SFXVolume and plays the configured sound on each change,
 * so the player hears the effect while adjusting the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class SFXSlider : MonoBehaviour
{
    private Slider slider;
    public SoundInfo soundOnChange;
    private void Start()
    {
        slider = GetComponent<Slider>();
        slider.minValue = 0.0f;
        slider.maxValue = 2.0f;
        slider.value = SoundManager.SFXVolume;
        slider.onValueChanged.AddListener(delegate { onsliderchange(); });
    }

    private void onsliderchange()
    {
        SoundManager.SFXVolume = slider.value;
        SoundManager.Instance.PlaySound(soundOnChange);
    }
}
