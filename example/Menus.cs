using UnityEngine;
using static Build;

/// <summary>The front-end scenes: the main menu and the custom game screen.</summary>
public static partial class Menus
{
    public static void BuildMainMenu()
    {
        Obj("Main Camera", (Transform)null, typeof(Camera)).tag = "MainCamera";
        MainMenu();
        Progression();
    }

    public static void BuildCustomGame()
    {
        Obj("Main Camera", (Transform)null, typeof(Camera)).tag = "MainCamera";
        CustomGame();
    }

    // Parts added by the builders beside this file.
    static partial void MainMenu();
    static partial void Progression();
    static partial void CustomGame();
}
