/*
 * Component that calls Cloud.Initialize from Start, passing three inspector-set flags that all
 * default to true.
 */
using UnityEngine;

namespace CloudOnce.QuickStart
{
    [AddComponentMenu("CloudOnce/Initialize CloudOnce", 0)]
    public class InitializeCloudOnce : MonoBehaviour
    {
        [SerializeField]
        private bool cloudSaveEnabled = true;

        [SerializeField]
        private bool autoSignIn = true;

        [SerializeField]
        private bool autoCloudLoad = true;


        private void Start()
        {
            // The flags are passed by position, so their order must match Cloud.Initialize's
            // parameter order.
            Cloud.Initialize(cloudSaveEnabled, autoSignIn, autoCloudLoad);

        }

    }

}
