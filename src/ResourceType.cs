/// <summary>
/// Lists the three resources: material, happiness and science.
/// </summary>
public enum ResourceType
{
    Material,
    Happiness,
    Science
}
