/*
 * Shows an overlay that fades in, loads a named scene, then fades out and destroys itself.
 * FADE_TO_STATE instantiates the prefab, calls Init and sets the static IS_FADING flag. The
 * fade-in's completion calls loadState. When the new scene loads, OnLevelFinishedLoading starts
 * the fade-out, whose completion calls destroyThis to clear the flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using I2.Loc;


public class FadeToWhite : MonoBehaviour
{

  private string nextState;
  private Transform cameraTransform;

  public static bool IS_FADING = false;

  public void Init(string stateToLoad, float delay = 1f)
  {
    // Without this the scene load would destroy the overlay before the fade-out could run.
    DontDestroyOnLoad(this.gameObject);

    nextState = stateToLoad;
    SceneManager.sceneLoaded += OnLevelFinishedLoading;

    // ignoretimescale lets the fade-in finish even while the time scale is zero.
    iTween.FadeFrom(this.gameObject, iTween.Hash("oncomplete", "loadState", "oncompletetarget", this.gameObject, "alpha", 0, "ignoretimescale", true, "time", delay));

    return;
  }

  private void loadState()
  {
    // With an empty name no scene is loaded here, so the fade-out waits for the next sceneLoaded
    // event.
    if (nextState == "")
    {
      return;
    }
    SceneManager.LoadScene(nextState);
  }  //private void loadState()

  void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
  {
    iTween.FadeTo(this.gameObject, iTween.Hash("oncomplete", "destroyThis", "oncompletetarget", this.gameObject, "alpha", 0));
    // Unsubscribing keeps later scene loads from restarting the fade on this persistent object.
    SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    return;
  }  //void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)

  void Update()
  {
    // A cached transform reads as null once a scene load destroys its camera, so the new main
    // camera is fetched.
    if (cameraTransform == null && Camera.main != null)
      cameraTransform = Camera.main.transform;

    if (cameraTransform != null)
      gameObject.transform.position = new Vector3(cameraTransform.position.x, cameraTransform.position.y, gameObject.transform.position.z);
      return;
  }  //void Update()

  void OnDisable()
  {
    return;
  }  //void OnDisable()

  void destroyThis()
  {
    IS_FADING = false;
    Destroy(gameObject);
    return;
  }  //void destroyThis()

  public static void FADE_TO_STATE(string state, float delay = 1f, bool tipOn = false)
  {
    GameObject g = (GameObject)GameObject.Instantiate(Resources.Load("FadeToWhite"));
    g.GetComponent<FadeToWhite>().Init(state, delay);
    // Integer Random.Range excludes its maximum, so keys TIP0 to TIP13 are picked.
    if (tipOn)
      g.GetComponentInChildren<UnityEngine.UI.Text>().text = I2.Loc.LocalizationManager.GetTranslation("TIPS/TIP" + Random.Range(0, 14));
    IS_FADING = true;
    return;
  }  //public static void FADE_TO_STATE(string state, float delay = 1f, bool tipOn = false)
}
