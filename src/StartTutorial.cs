/*
 * Clears the tutorial flag on start and sets it just before fading to NextState; while the flag is
 * set, SAVE_GAME skips saving.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartTutorial : MonoBehaviour
{
    public string NextState;

    private void Start()
    {
            TutorialManager.IS_TUTORIAL = false;
    }
    public void GoToState()
    {
        TutorialManager.IS_TUTORIAL = true;

        FadeToWhite.FADE_TO_STATE(NextState, 1f, true);
    }
}
