/*
 * Fades to the scene named in NextState, passing false as the third fade argument.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NavigationButton : MonoBehaviour
{
    public string NextState;

    public void GoToState()
    {
        FadeToWhite.FADE_TO_STATE(NextState,1f,false);
    }
}
