/*
 * Shows ObjectToShow once the camera has stayed farther than DistanceTolerance from the active
 * player's first owned planet, measured in X and Y only, for longer than TimeTolerance seconds.
 * The reference planet is chosen each time the component is enabled. Without one, the object stays
 * hidden.
 */
using UnityEngine;

public class CameraTooFarDetector : MonoBehaviour
{
    GameObject refPlanet;

    public GameObject ObjectToShow;
    public GameObject CameraObject;
    public float DistanceTolerance = 5;
    public float TimeTolerance = 5;

    public float CurrentDistance;

    private float timer;

    private void OnEnable()
    {
        refPlanet = null;

        var player = PlayerManager.Instance.ActivePlayer;

        if (player == null)
        {
            return;
        }

        if (player.OwnedPlanets == null)
        {
            return;
        }

        if (player.OwnedPlanets.Count == 0)
        {
            return;
        }

        refPlanet = player.OwnedPlanets[0].gameObject;
        timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (refPlanet == null)
        {
            ObjectToShow.SetActive(false);
            return;
        }

        var distance = Vector2.Distance(new Vector2(CameraObject.transform.position.x, CameraObject.transform.position.y), new Vector2(refPlanet.transform.position.x, refPlanet.transform.position.y));
        CurrentDistance = distance;

        if (distance > DistanceTolerance)
        {
            timer += Time.deltaTime;

            if (timer > TimeTolerance)
            {
                ObjectToShow.SetActive(true);
            }
        }
        else
        {
            // Coming back within range resets the timer, so with the defaults the camera must stay
            // over 5 units away for over 5 seconds without a break.
            timer = 0;
            ObjectToShow.SetActive(false);
        }
    }
}
