using UnityEngine;
using static Build;

/// <summary>The scenes that end a game: the win screen and the game-over screen.</summary>
public static partial class ResultScenes
{
    public static void BuildWin()
    {
        Camera();
    }

    public static void BuildGameover()
    {
        Camera();
    }

    static void Camera()
    {
        Obj("Main Camera", (Transform)null, typeof(Camera)).tag = "MainCamera";
    }
}
