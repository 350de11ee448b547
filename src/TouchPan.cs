/*
 * Pans the camera with one finger, moving it opposite to the finger's drag and scaling the pan by
 * the camera's current ortho size.
 */
using UnityEngine;

public class TouchPan : PlatformExclusiveControl
{
    public float PanAmplitude = 4f;
    public float ReferenceOrthoSize = 23;
    // Start is called before the first frame update

    protected override void Start()
    {
        base.Start();

    }
    private void OnEnable()
    {
        


        float newPanAmplitude = ES3.Load<float>("PAN_SPEED", 0);

        if (newPanAmplitude != 0)
        {
            // A stored value of 0 keeps the inspector value. Otherwise the stored speed is in
            // hundredths, so 400 gives 4.
            PanAmplitude = newPanAmplitude * 0.01f;
        }

    }

    float computePanAmplitude()
    {
        // At a size of 11.5 against the reference of 23, the pan speed is halved.
        return PanAmplitude * (CameraManager.Instance.GetCurrentSize() / ReferenceOrthoSize);
    }

    // Update is called once per frame
    void Update()
    {


        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved)
            {
                Vector3 v = new Vector3(-touch.deltaPosition.x, -touch.deltaPosition.y, 0);
                CameraManager.Instance.Translate(v * computePanAmplitude());
            }



        }


    }
}
