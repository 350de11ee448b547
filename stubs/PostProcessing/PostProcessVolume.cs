// Stand-in for the Post Processing stack's volume: only whether it is enabled.
namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : MonoBehaviour { }
}
