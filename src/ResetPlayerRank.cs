/*
 * Deletes the default ES3 save file, then reloads the CustomGame scene so its menus are rebuilt
 * without saved data.
 */
using UnityEngine;

public class ResetPlayerRank : MonoBehaviour
{
    public void OnTouch()
    {
        ES3.DeleteFile();
        UnityEngine.SceneManagement.SceneManager.LoadScene("CustomGame");
    }
}
