/*
 * Smoothly moves and zooms the camera toward a target position and orthographic size that other
 * scripts set through this singleton. Position requests carry a priority, and a lower one is
 * ignored until the camera arrives, so centring moves at priority 10 override drags at priority 0
 * while they are under way. Every target is clamped to Boundaries, which can be replaced and
 * restored one level deep.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public static CameraManager Instance;

    /// <summary>
    /// -1 means no move is in progress, so any priority, even 0, is accepted.
    /// </summary>
    private int movePriority = -1;

    private Camera cam;
    private float targetOrthoSize;
    private Vector3 targetPos;

    public float camSpeed = 4;
    public Rect Boundaries = new Rect();
    private Rect oldBoundaries;
    public float BoundariesTolerance = 4f;

    private void Awake()
    {
        Instance = this;
        cam = this.GetComponent<Camera>();
        targetOrthoSize = cam.orthographicSize;
        targetPos = cam.transform.position;
    }

    public void AdjustBoundariesWithMinMax(float minX,float maxX, float minY, float maxY)
    {
        // Pads the box by BoundariesTolerance on each side: x from -10 to 10 with tolerance 4
        // gives xMin -14 and width 28.
        Boundaries = new Rect(minX - BoundariesTolerance, minY - BoundariesTolerance, maxX - minX + BoundariesTolerance * 2, maxY - minY + BoundariesTolerance * 2);
    }

    public void SetBoundariesAndSaveOld(float minX, float maxX, float minY, float maxY)
    {
        // Only one previous box is kept; a second call overwrites it.
        oldBoundaries = Boundaries;
        AdjustBoundariesWithMinMax(minX, maxX, minY, maxY);
    }

    public void RestoreOldBoundaries()
    {
        Boundaries = oldBoundaries;
    }

    // Update is called once per frame
    void Update()
    {
        if (!Mathf.Approximately(targetOrthoSize, cam.orthographicSize))
        {
            // Lerping by deltaTime * camSpeed closes a share of the remaining gap each frame,
            // about 6.7% at camSpeed 4 and 60 fps, so the motion eases out.
            cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, this.targetOrthoSize, Time.deltaTime * camSpeed);
        }

        if (Vector3.Distance(cam.transform.position, targetPos) > 0.1f)
        {
            cam.transform.position = Vector3.Lerp(cam.transform.position, this.targetPos, Time.deltaTime * camSpeed);
        }
        else
        {
            // Within 0.1 units the move counts as done and the priority lock is released.
            movePriority = -1;
        }
    }

    public void SetTargetPosition(GameObject go)
    {
        SetTargetPosition(go.transform.position);
    }

    public void SetTargetPosition(Vector3 position)
    {
        SetTargetPositionWithPriority(position, 10);
    }

    public void SetTargetPositionWithPriority(Vector3 pos, int prio)
    {
        // An equal priority replaces the target, so repeated drags keep updating it.
        if (prio < this.movePriority) return;

        // boundaries
        targetPos = new Vector3(Mathf.Clamp(pos.x, Boundaries.xMin, Boundaries.xMax), Mathf.Clamp(pos.y, Boundaries.yMin, Boundaries.yMax), cam.transform.position.z);
        this.movePriority = prio;
    }

    public void SetTargetPositionWithPriority(GameObject go, int prio)
    {
        SetTargetPositionWithPriority(go.transform.position, prio);
    }

    public void Translate(Vector3 offset)
    {
        // Offsets the pending target rather than the current position, so successive drags add up.
        SetTargetPositionWithPriority(targetPos + offset, 0);
    }

    public void SetTargetSize(float size)
    {
        this.targetOrthoSize = size;
    }

    public float GetCurrentSize()
    {
        // Returns 0 when called before Awake has found the Camera.
        if (cam != null)
        {
            return cam.orthographicSize;
        }
        else
        {
            return 0;
        }
    }

    public Vector3 GetCurrentPosition()
    {
        return cam.transform.position;
    }

    /// <summary>
    /// Falls back to the first fleet when the player owns no planet; with neither, the target is
    /// left unchanged.
    /// </summary>
    public void SetPosOnPlayerHomeWorld(Player player)
    {
        if (player.OwnedPlanets != null && player.OwnedPlanets.Count > 0)
        {
            SetTargetPosition(player.OwnedPlanets[0].gameObject.transform.position);
        }
        else
        {
            if (player.OwnedFleets != null && player.OwnedFleets.Count > 0)
            SetTargetPosition(player.OwnedFleets[0].gameObject.transform.position);
        }
    }

    public void SetFocusPlanet(Vector3 planetPos)
    {
        SetTargetPosition(planetPos + new Vector3(0, 1));
    }

    /// <summary>
    /// Unlike the Vector3 overload, this one offsets downward and also sets the zoom.
    /// </summary>
    public void SetFocusPlanet(GameObject planet)
    {
        SetTargetPosition(planet.transform.position + new Vector3(0, -4));
        SetTargetSize(15.4f);
    }

    public void SetPositionForFight(Planet p)
    {
        SetTargetPosition(p.transform.position + new Vector3(0, -4));
        SetTargetSize(15.4f);
    }
}
