/*
 * Receives pointer-enter events from the UI event system but does nothing with them.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlaySoundCanvasButton : MonoBehaviour, IPointerEnterHandler {

    public void OnPointerEnter(PointerEventData eventData)
    {

    }
}
