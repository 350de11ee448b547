/*
 * Loads the pan speed into a 1-to-12 slider on enable, defaulting to 6, and saves the slider value
 * under PAN_SPEED when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanSpeedSlider : MonoBehaviour
{
    Slider slider;
    private void OnEnable()
    {
        slider = GetComponent<Slider>();
        slider.minValue = 1;
        slider.maxValue = 12;
        slider.value = ES3.Load("PAN_SPEED",6.0f);
    }

    private void OnDisable()
    {
        ES3.Save("PAN_SPEED", slider.value);
    }
}
