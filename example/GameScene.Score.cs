using CloudOnce.QuickStart;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>The Game scene's score and save part: the sign-in, the Google-only object and the save-and-quit button.</summary>
public static partial class GameScene
{
    static partial void Score(GameObject gameManager)
    {
        Obj("InitializeCloudOnce", (Transform)null, typeof(InitializeCloudOnce));
        Obj("GooglePlayAchievements", (Transform)null, typeof(Button), typeof(DeactivateOnAwakeIfNotGoogle));

        GameObject saveAndQuit = Obj("SaveAndQuit", (Transform)null, typeof(Canvas), typeof(Button));
        saveAndQuit.GetComponent<Button>().onClick.AddListener(saveAndQuit.AddComponent<SaveAndQuitButton>().OnTouch);
    }
}
