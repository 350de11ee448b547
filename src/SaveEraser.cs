using UnityEngine;

/// <summary>
/// TEMPO SAVE ERASER FOR CONTINUOUS DEV AHEAD OF US
/// </summary>
public class SaveEraser : MonoBehaviour {

   	/// <summary>
   	/// Clears the save every time the scene with this script starts.
   	/// </summary>
   	void Start ()
    {
        LoadSaveManager.CLEAR_SAVE();
	}
}
