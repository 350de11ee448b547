/*
 * Maps each of three resource types to a sprite set in the inspector, through a singleton assigned
 * in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconBank : MonoBehaviour
{
    public static IconBank Instance;

    public Sprite Happiness;
    public Sprite Material;
    public Sprite Science;

    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
    }

    public Sprite GetIconForResource(ResourceType resourceType)
    {

        switch (resourceType)
        {
            case ResourceType.Happiness:
                return Happiness;
            case ResourceType.Material:
                return Material;
            case ResourceType.Science:
                return Science;
            default:
                // Any other ResourceType gets null, so callers must handle a missing icon.
                return null;
        }
    }
}
