/*
 * Component that deactivates its GameObject during Awake on every runtime platform except Android.
 */
using UnityEngine;

namespace CloudOnce.QuickStart
{
    [AddComponentMenu("CloudOnce/Deactivate If Not Google", 6)]
    public class DeactivateOnAwakeIfNotGoogle : MonoBehaviour
    {
        private void Awake()
        {
            if (Application.platform != RuntimePlatform.Android) gameObject.SetActive(false);
        }

    }

}
