/*
 * Plays one configured sound at chosen moments: on a button click, on enable, on destroy, or on
 * hover. Click and UI hover are wired once in Start, while the other cases use Unity callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaySoundScript : MonoBehaviour {

    public SoundInfo Sound;
    public bool PlayOnTouch;
    public bool PlayOnEnable;
    public bool PlayOnDestroy;
    public bool PlayOnHover;

    public void PlaySound()
    {
        // Without a sound manager the call is silently skipped, as can happen during teardown.
        if (SoundManager.Instance == null)
            return;

        SoundManager.Instance.PlaySound(Sound);
    }

    void Start()
    {
        if(PlayOnTouch && GetComponent<Button>())
        {
            GetComponent<Button>().onClick.AddListener(OnTouch);
        }

        if(PlayOnHover && GetComponent<Selectable>())
        {
            // UI hover goes through an added component that receives Sound as it is at Start.
            // OnMouseEnter below covers collider-based hover.
            gameObject.AddComponent<PlaySoundOnPointerEnter>().Sound = Sound;
        }
    }

    public void OnTouch()
    {
        PlaySound();
    }

    void OnApplicationQuit()
    {
        // Quit runs before objects are destroyed, so clearing the flag keeps destroy sounds from
        // firing on shutdown.
        PlayOnDestroy = false;
    }

    void OnDestroy()
    {
        if (PlayOnDestroy)
            PlaySound();
    }

    void OnEnable()
    {
        if (PlayOnEnable)
            PlaySound();
    }

    void OnMouseEnter()
    {
        if (PlayOnHover)
            PlaySound();
    }
}
