using UnityEngine.UI;
using UnityEngine;

public class FPSCount : MonoBehaviour
{

    Text text;


    void Start()
    {
        text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Shows the rate of a single frame, so the number varies from frame to frame.
        text.text =  (1 / Time.deltaTime).ToString();
    }
}
