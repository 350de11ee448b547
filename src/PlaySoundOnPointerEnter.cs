/*
 * Plays its configured sound through the shared sound manager whenever the pointer enters this UI
 * element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlaySoundOnPointerEnter : MonoBehaviour, IPointerEnterHandler {

    public SoundInfo Sound;

    public void OnPointerEnter(PointerEventData eventData)
    {
        SoundManager.Instance.PlaySound(Sound);
    }
}
